/*
 * Gives a Button's object a click sound: Awake attaches a PointerClick event trigger whose
 * callback plays the effect chosen in the inspector, which is Tap unless it is changed there.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class PlaySEButton : MonoBehaviour {

	private Button uiButton = null;

	[SerializeField]
	private GameSound.SE se = GameSound.SE.Tap;


    protected virtual void Awake()
    {
        uiButton = GetComponent<Button>();

        //ボタンが押されたらイベントが呼ばれるように設定する処理
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerClick;
        entry.callback.AddListener((eventData) => { OnPointerClick(); });

        // A new EventTrigger is added and its trigger list is replaced by one holding only this
        // entry, so a click reaches PlaySE through OnPointerClick.
        EventTrigger trigger = gameObject.AddComponent<EventTrigger>();
        trigger.triggers = new List<EventTrigger.Entry>();
        trigger.triggers.Add(entry);
    }

	public void OnPointerClick()
    {
		this.PlaySE();
    }

	public void PlaySE() {
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GameSound.GetAudioClipName(this.se));
	}
}

/*
 * Loops a color tween on a uGUI Text or Image, chosen by componentType, each time the object is
 * enabled. OnEnable fetches the matching component and, if it is found, starts an iTween value
 * tween from 0 to 1. The tween calls UpdateHandler by name on each update. UpdateHandler lerps
 * from startColor to endColor by that value and writes the result to the component.
 */
using UnityEngine;
using System.Collections;

public class ColorAnimation : MonoBehaviour {
    public enum ComponentType {
        NotSet = -1,
        UiText = 0,
        UiImage = 1
    }

    /// <summary>
    /// With NotSet, the default, neither component is fetched, so no tween starts.
    /// </summary>
    public ComponentType componentType = ComponentType.NotSet; //コンポーネントのタイプ
    private UnityEngine.UI.Text uiText;

    private UnityEngine.UI.Image uiImage;
    //uGUIのImage
    public Color startColor = Color.white;
    //色の変え始め
    public Color endColor = Color.black;
    //色の変え終わり
    public float animTime = 1.0f;
    //アニメーション終わるまでの時間

    public iTween.LoopType loopType = iTween.LoopType.pingPong;
    //ループのタイプ
    public iTween.EaseType easeType = iTween.EaseType.easeInOutQuad;

    // Use this for initialization
    void OnEnable () {

        if( componentType == ComponentType.UiText ) {
            uiText = gameObject.GetComponent<UnityEngine.UI.Text>();
        } else if( componentType == ComponentType.UiImage ) {
            uiImage = gameObject.GetComponent<UnityEngine.UI.Image>();
        }

        // Unity's bool conversion of UnityEngine.Object treats a missing or destroyed component as
        // false.
        if( uiText || uiImage ) {
        //iTweenの実装
        System.Collections.Hashtable hash = new System.Collections.Hashtable();
        hash.Add("from", 0f);
        hash.Add("to", 1f);
        hash.Add("time", animTime);
        hash.Add("easetype", easeType);
        hash.Add("looptype", loopType);
        // The string must match the UpdateHandler method, which iTween calls on this GameObject.
        hash.Add("onupdate", "UpdateHandler");

        iTween.ValueTo(gameObject, hash);
        }
    }
    
    void UpdateHandler( float value ) {

        Color changeColor = Color.Lerp( startColor, endColor, value );
        
        // If both references are set, Text takes precedence. A value of 0.5 gives the midpoint
        // color.
        if( uiText ) {
                uiText.color = changeColor;
        } else if( uiImage ) {
            uiImage.color = changeColor;
        }
    }
}

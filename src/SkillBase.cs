/*
 * Times a skill's effect: leftTime counts down from leftTimeMax in unscaled seconds, and
 * IsEffectEnd turns true at zero. Enabling the object or calling Reset restarts the timer. Once
 * IsDestroyOk is set, the object is destroyed 0.1 seconds later.
 */
using UnityEngine;

public class SkillBase : MonoBehaviourBase {

    public float leftTimeMax = 1.0f;
    private float leftTime;
    private bool isEffectEnd = false;
    private bool isDestroyOk = false;

    //効果時間によらずスキルが有効か判定するのに利用する.
    public bool IsEffectEnd
    {
        get { return isEffectEnd; }
    }

    //演出として残したい場合もあるかもしれないので一利用Objectでの管理はやめとく(一つのことしかしないから分けても中身が見やすくなるだけだけど)
    public bool IsDestroyOk
    {
        get { return isDestroyOk; }
        set { isDestroyOk = value; }
    }

    void Awake()
    {
    }

	// Use this for initialization
	void Start () {
        Reset();	
	}

    void OnEnable()
    {
        Reset();
    }
	
	// Update is called once per frame
	void Update () {
        UpdateLeftTime();
        CheckLeftTime();

        if (isDestroyOk)
        {
            Destroy(this.gameObject, 0.1f);   
        }
    }

    private void UpdateLeftTime()
    {
        // Unscaled delta keeps the timer running even when the time scale is 0.
        leftTime -= Time.unscaledDeltaTime;
    }

    public void Reset()
    {
        leftTime = leftTimeMax;
        isEffectEnd = false;
        isDestroyOk = false;
    }

    private void CheckLeftTime()
    {
        if(leftTime <= 0.0f)
        {
            isEffectEnd = true;
        }
    }
}

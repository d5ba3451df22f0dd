/*
 * Keeps a turn counter that starts at initRemainingTurn and is shown on a spawned text mesh.
 * Initialize runs once, from Awake or from the first Countdown or IsLostRemainingTurn call,
 * whichever comes first. Countdown lowers the count and clamps it at zero, and it can skip while
 * the element is hidden. IsLostRemainingTurn reports true when the count is spent and the element
 * is still enabled or hidden.
 */
using UnityEngine;

/// <summary>
/// 減算ターン属性
/// </summary>
public class StageElementAttributeSubtractionTurn : StageElementAttributeAbstract
{
	public int initRemainingTurn;
	int remainingTurn;
	TextMesh remainingTurnTextMesh;
	bool isInitialized;

    [SerializeField]
    bool isCountdownOnHide = true;


	/// <summary>
	/// 残りターン数プロパティ。TextMesh表示の処理がくくってある
	/// </summary>
	/// <value>The remaining turn.</value>
	public int RemainingTurn
	{
		get
		{
			return remainingTurn;
		}
		// Every write refreshes the displayed number, so changes should go through this setter
		// rather than the field.
		protected set
		{
			remainingTurn = value;
			if( remainingTurnTextMesh ){
				remainingTurnTextMesh.text = remainingTurn.ToString();
			}
		}
	}


	void Awake()
	{
		Initialize();
	}

	/// <summary>
	/// 初期化。Awake時に確実に実行される。
	/// そのあと、他からアクセスされたときに、
	/// 初期化されてないなら初期化する
	/// </summary>
	protected void Initialize()
	{
		// The flag stops a second call from spawning another text object.
		if(isInitialized){
			return;
		}
		var remainingObj = (GameObject)Instantiate(Resources.Load("Prefabs/UITexts/RemainingTurnEffectText"));
		// Passing false keeps the prefab's local position as the text's offset under this element.
		remainingObj.transform.SetParent(this.transform, false);

		remainingTurnTextMesh = remainingObj.GetComponent<TextMesh>();
		ResetRemainingTurn();
		isInitialized = true;
	}

	/// <summary>
	/// 残りターン数を初期値に戻す
	/// </summary>
	public void ResetRemainingTurn()
	{
		RemainingTurn = initRemainingTurn;
	}

	/// <summary>
	/// カウントを指定ターン数(既定は1)減らす。
	/// 不正な値をセットしないようチェック。
	/// </summary>
	public int Countdown( int turn = 1)
	{
		if( isInitialized == false ){
			Initialize();
		}
        bool isCountdown = true;
        if (isCountdownOnHide == false)
        {
            StageElementBase elementBase = GetComponent<StageElementBase>();
            // When isCountdownOnHide is off, a hidden element keeps its count unchanged.
            if (elementBase.CurrentState == StageElementBase.State.Hide)
            {
                isCountdown = false;
            }

        }

        if (isCountdown) {
			// The result is clamped next: 1 remaining minus 3 gives -2, which is stored as 0.
			RemainingTurn -= turn;

			// 不正な値チェック
			RemainingTurn = ( remainingTurn < 0 ) ? 0 : remainingTurn;
		}

		return remainingTurn;
	}	
    
	/// <summary>
	/// 0以下かどうかを返します
	/// </summary>
	public bool IsLostRemainingTurn()
	{
		if( isInitialized == false ){
			Initialize();
		}
		
		bool isLost = false;
		StageElementBase element = GetComponent<StageElementBase>();
		if( remainingTurn<=0){
			if((element.CurrentState == StageElementBase.State.Enable)
			    || (element.CurrentState == StageElementBase.State.Hide))
			{
				//場に存在して、残りターンが無い…つまり無くなる
				isLost = true;
			}
		}
		return isLost;
	}	
}

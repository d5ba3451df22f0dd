/*
 * Builds the story replay list each time it is enabled. Episode 0 comes first, then the before and
 * after episode IDs of every stage below the user's next stage number. The scroll position saved
 * by a list entry is restored a frame later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AdvSelectAdvSelectRoot : MonoBehaviour
{
	private GameObject	nodeSrc = null;


	// Use this for initialization
	void Awake () 
	{
		
	}
	
	// Use this for initialization
	void Start () 
	{

	}

	void OnEnable()
	{
		// 0話
		CreateAdvListNode(0);


		// セーブデータを見て、あるだけ生成する 
		for(int stageNumber = InfoManager.Instance.UserInfo.nextStageNumber , i = 1; i < stageNumber; ++i )
		{
			StageInfo stageInfo = InfoManager.Instance.GetStageInfo(i);
			// ステージ手前のアドベンチャー生成をする
			CreateAdvListNode(stageInfo.beforeADVId);
			// ステージ後のアドベンチャー生成をする
			CreateAdvListNode(stageInfo.afterADVId);
		}
		
		StartCoroutine( SetScrollPos() );
	}

	IEnumerator SetScrollPos()
	{
		yield return null;// 何か処理しないとバグる
		
		ScrollRect scrollRect = transform.FindChild("AdvListScrollView").GetComponent<ScrollRect>();
		scrollRect.verticalNormalizedPosition = AdvSelectManager.Instance.AdvSelectScrollPos;
	}
	
	// 追加しようとしているオブジェクトのソースを見て、加算
	private void CreateAdvListNode(int AdvId)
	{
		if(AdvId == -1)// 無視
		{
			return;
		}
		if(AdvId >= 10000) // 10000を超えてる(置き換えた所の値 STAGE用)無視
		{
			return;
		}

		// ない場合のみ
		if(nodeSrc == null)
		{
			nodeSrc = transform.FindChild("AdvListScrollView").FindChild("Content").FindChild("AdvListNodeSource").gameObject;
		}

		// Clones share the template's parent, position and scale, so list order follows creation
		// order.
		GameObject go = GameObject.Instantiate(nodeSrc);

		go.transform.SetParent(nodeSrc.transform.parent);
		go.transform.localPosition = nodeSrc.transform.localPosition;
		go.transform.localScale = nodeSrc.transform.localScale;
		go.SetActive(true);
		
		AdvListNode advListNode = go.GetComponent<AdvListNode>();
		
		advListNode.SetADVId(AdvId);

		// 特殊追加生成処理
		// 第8話は図鑑追加なので、　第9話を追加
		if(AdvId == 39)
		{
			// Episode 39 always brings 40 with it, and 40 passes the checks above without adding
			// anything further.
			CreateAdvListNode(40);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}

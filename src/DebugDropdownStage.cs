/*
 * Fills a Dropdown with a first option "-1" followed by the stage number of each StageInfo in
 * InfoManager's list. It keeps the opened list on the PopupWindow sorting layer.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// デバッグでステージを指定するときのドロップダウンリストのリザルトです。
/// </summary>
public class DebugDropdownStage : MonoBehaviour
{
    //ドロップダウンリストコンポーネント本体
    Dropdown dropdown;

    //スタートします
    void Start()
    {
        dropdown = GetComponent<Dropdown>();
        dropdown.options.Clear();

        // 初期選択用
        var empty = new Dropdown.OptionData ("" + -1);
        dropdown.options.Add(empty);

        //　ステージ情報のループ
        foreach (StageInfo stageInfo in InfoManager.Instance.StageInfoList)
        {
            // ステージ番号.
            Dropdown.OptionData stageOption = 
                new Dropdown.OptionData("" + stageInfo.stageNumber) ;
            dropdown.options.Add(stageOption);
        }
    }

    void Update()
    {
        //　子に、オプションがまとまっているところがあれば、PopupWindowにレイヤーを下げます
        Transform child = transform.FindChild("Dropdown List");
        // The "Dropdown List" child exists only while the list is open, so the check runs every
        // frame.
        if (child != null)
            child.GetComponent<Canvas>().sortingLayerName = "PopupWindow";
    }
}

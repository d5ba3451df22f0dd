using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// デバッグでキャラを指定するときのドロップダウンリストのリザルトです。
/// </summary>
public class DebugDropdownChara : MonoBehaviour
{
    //ドロップダウンリストコンポーネント本体
    Dropdown dropdown;

    //スタートします
    void Start()
    {
        dropdown = GetComponent<Dropdown>();
        dropdown.options.Clear();

        //　キャラクターまでのループ
        for (int index = 1; index < 22; index++)
        {
            var id = (CharacterData.Id)index;

            //　キャラクターデータ
            CharacterData characterData = new CharacterData();
            characterData.Initialize(id);

            //　名前を挿入
            string characterText = index + "_" + characterData.GetFileName();
            Dropdown.OptionData characterOption = new Dropdown.OptionData(characterText);
            dropdown.options.Add(characterOption);
        }
    }

    void Update()
    {
        //　子に、オプションがまとまっているところがあれば、PopupWindowにレイヤーを下げます
        Transform child = transform.FindChild("Dropdown List");
        if (child != null)
            child.GetComponent<Canvas>().sortingLayerName = "PopupWindow";
    }
    /// <summary>
    /// チェンジされました。
    /// </summary>
    public CharacterData.Id selectCharaId = CharacterData.Id.Yuri;
    public void OnValueChanged(int result)
    {
        // The id is parsed from the label text before the first underscore, so "3_name" gives 3
        // regardless of the option's position.
        int index = int.Parse(dropdown.options[result].text.Split('_')[0]);
        // select Chara.
        selectCharaId = (CharacterData.Id)index;
    }
}

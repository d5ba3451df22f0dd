/*
 * Reads the save dictionary stored under "hoge", and keeps a status line for OnGUI saying whether
 * that dictionary exists and holds a uuid. It calls ABPeggleAPI_Start.NewUser only when no uuid is
 * saved or the caller forces it. Start and Login both rebuild drawText, and OnGUI draws it on
 * every GUI event.
 */
using UnityEngine;
using ZENVARIA;
using System.Collections.Generic;

public class ABPeggleAPISample : MonoBehaviour
{
    //UUIDの情報表示に使用する文字列
    string drawText;

	void Start ()
    {
        UpdateDrawText();
	}
	
	void Update ()
    {
	}

    /// <summary>
    /// A null load or a dictionary without "uuid" counts as a new user, while an existing uuid
    /// counts only when isForceCreate is true. No callback is passed, so drawText changes only when
    /// Start or Login runs UpdateDrawText.
    /// </summary>
    public void NewUser(bool isForceCreate = false)
    {
        bool isNewUser = false;
        Dictionary<string, System.Object> loadDic = JsonSerializer.Load("hoge");
        if(loadDic == null)
        {
            isNewUser = true;
        }
        else if(loadDic.ContainsKey("uuid") == false)
        {
            isNewUser = true;
        }
        else
        {
            Debug.Log("already exist uuid:" + loadDic["uuid"]);
            if(isForceCreate)
            {
                Debug.Log("強制的に新規ユーザを生成します");
                isNewUser = true;
            }
        }

        if(isNewUser)
        {
            ABPeggleAPI.ABPeggleAPI_Start.NewUser(this, null);
        }
        else
        {
            Debug.LogWarning("セーブデータが既に存在するのでAPIを実行しなかった");
        }
    }

    public void Login()
    {
        UpdateDrawText();
    }

    void UpdateDrawText()
    {
        Dictionary<string, System.Object> dic_uuid = null;
        dic_uuid = JsonSerializer.Load("hoge");
        if (dic_uuid == null)
        {
            drawText = "セーブデータなし";
        }
        else
        {
            if (dic_uuid.ContainsKey("uuid") == false)
            {
                drawText = "セーブデータ有り、uuidなし";
            }
            else
            {
                drawText = "UUID:" + dic_uuid["uuid"];
            }
        }
    }

    void OnGUI()
    {
        string text = "\r\n";
        text += UnityPath.PersistentDataPath();
        // drawText, a CRLF and the persistent data path are drawn in a fixed 600x200 box at
        // (10,10).
        GUI.TextField(new Rect(10, 10, 600, 200), drawText + text);
    }
}

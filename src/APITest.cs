/*
 * Loads the save dictionary stored under "hoge" and shows its uuid status plus the persistent data
 * path on screen. It calls ABPeggleAPI_Start.NewUser only when no uuid is saved or isForceCreate
 * is true, and logs the uuid and create flag returned by the server. Start and Login both rebuild
 * drawText, and OnGUI draws it on every GUI event.
 */
using UnityEngine;
using ZENVARIA;
using System.Collections.Generic;

public class APITest : MonoBehaviour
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
    /// The decision has three cases: no save, a save without "uuid", or an existing uuid. Only the
    /// last one skips the request, and only when isForceCreate is false.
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
            // On success the callback reads contents.uuid as a string and contents.is_create_user
            // as a long from the response JSON. It only logs them and leaves drawText as it was
            // until Login is called.
            ABPeggleAPI.ABPeggleAPI_Start.NewUser(this,
            (ResponseData rd) =>
            {
                if(rd.IsSuccess())
                {
                    Debug.Log("NewUser_UUID:" + rd.json["contents"]["uuid"].Get<string>() + " is_create_user:" + rd.json["contents"]["is_create_user"].Get<long>());
                }
                else
                {
                    Debug.LogError("NewUserに失敗");
                }
            });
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

    /// <summary>
    /// The text has three states: no save data, save data without a uuid, or "UUID:" followed by
    /// the saved value.
    /// </summary>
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
        GUI.TextField(new Rect(10, 10, 600, 200), drawText + text);
    }
}

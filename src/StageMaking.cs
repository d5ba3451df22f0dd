/*
 * When Space is pressed, writes every object tagged "Block" as one CSV row and appends the rows to
 * Resources/Test02.csv. Each row holds a type code chosen from the object's name, then x, y and
 * the three Euler angles.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

public class StageMaking : MonoBehaviour
{
	private static Dictionary<string,int> kp;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Space))
		{
			GetStage();
			Debug.Log ("test");
		}
	}

	//ステージを出力
	void GetStage()
	{
		//ステージ配置オブジェクトを取得（子も配列に入る）
		GameObject[] Block = GameObject.FindGameObjectsWithTag("Block");

		string str = string.Empty;

		//ブロック
		for (int i = 0; i < Block.Length; i++)
		{
			// A name outside these six cases writes no code, so that row starts directly with the
			// x position.
			switch (Block[i].name)
			{
				case "Block_Circle_Red_Dummy":
					str += "0,";
					break;
				case "Block_Circle_Blue_Dummy":
					str += "1,";
					break;
				case "Block_Box_Red_Dummy":
					str += "2,";
					break;
				case "Block_Box_Blue_Dummy":
					str += "3,";
					break;
				case "Block_Fan_Red_Dummy":
					str += "4,";
					break;
				case "Block_Fan_Blue_Dummy":
					str += "5,";
					break;
			}

			// Three decimals with the invariant culture keep "." as the separator whatever the
			// locale, e.g. 1.5 becomes "1.500".
			str += Block[i].transform.position.x.ToString("F3", CultureInfo.InvariantCulture);
			str += ",";
			str += Block[i].transform.position.y.ToString("F3", CultureInfo.InvariantCulture);
			//ここから回転
			str += ",";
			str += Block[i].transform.rotation.eulerAngles.x.ToString("F3", CultureInfo.InvariantCulture);
			str += ",";
			str += Block[i].transform.rotation.eulerAngles.y.ToString("F3", CultureInfo.InvariantCulture);
			str += ",";
			str += Block[i].transform.rotation.eulerAngles.z.ToString("F3", CultureInfo.InvariantCulture);
			// The last row gets no "\r\n" here because WriteLine adds the final line break.
			if (i == Block.Length - 1) 	continue;
			str += "\r\n";
		}
		
		logSave(str);
	//ステージ出力作成ここまで
	}
	
	public void logSave(string txt)
	{
		StreamWriter sw;
		FileInfo testcsv = new FileInfo(Application.dataPath + "/Resources/Test02.csv");
		
		// AppendText creates the file if needed and otherwise appends, so each key press adds
		// another block of rows.
		sw = testcsv.AppendText();
		sw.WriteLine(txt);
		sw.Close();
	}
}

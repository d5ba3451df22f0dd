/*
 * Shows the frame image only while the linked name text is non-empty. It checks in both Update and
 * LateUpdate, so text set by other scripts during the frame is reflected before rendering.
 */
using UnityEngine;
using UnityEngine.UI;

public class NameFrameImage : MonoBehaviour 
{
	public GameObject nameTextObj;

	private Text nameText;

	private Image myImage;

	// Use this for initialization
	void Start () 
	{
		nameText = nameTextObj.GetComponent<Text>();
		myImage = GetComponent<Image>();		// 自分が持ってるImage
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(nameText.text.Length == 0 || string.IsNullOrEmpty(nameText.text) )
		{
			myImage.enabled = false;
		}
		else
		{
			myImage.enabled = true;
		}
	}

	void LateUpdate()
	{
		if(nameText.text.Length == 0 || string.IsNullOrEmpty(nameText.text) )
		{
			myImage.enabled = false;
		}
		else
		{
			myImage.enabled = true;
		}
	}
}

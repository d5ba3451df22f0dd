using System;
using UnityEngine; 

/// <summary>
/// URLをデフォルトブラウザで表示
/// </summary>
public class OpenURL : MonoBehaviour
{
	[SerializeField]
	private string targetUrl = string.Empty;

	/// <summary>
	/// 指定したURLをデフォルトブラウザで表示
	/// </summary>
	public void OpenTargetURL ()
	{
		OpenURLByDefaultBrowser (targetUrl);
	}

	/// <summary>
	/// Argumentで渡されたURLをデフォルトブラウザで表示
	/// </summary>
	public void OpenArgumentURL (string url)
	{
		OpenURLByDefaultBrowser (url);
	}

	/// <summary>
	/// デフォルトブラウザでURLを開く
	/// </summary>
	private void OpenURLByDefaultBrowser (string url)
	{
		// Throws UriFormatException for relative or malformed strings; only absolute URLs open.
		Uri uri = new Uri (url);
		Application.OpenURL (uri.AbsoluteUri);
	}
}

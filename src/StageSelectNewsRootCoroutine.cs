using System.Collections;
using UnityEngine;

public partial class StageSelectNewsRoot
{
	/// <summary>
	/// お知らせを順に表示する. Each news item stays up (its title in TitleText) until
	/// OnClickCloseButton clears currentNewsInfo; after the last one the panel closes.
	/// </summary>
	private IEnumerator NewsCoroutine()
	{
		foreach (NewsInfo newsInfo in InfoManager.Instance.NewsLineupInfo.newsList.ToArray())
		{
			if (!CheckOpenTargetNews(newsInfo))
			{
				continue;
			}
			currentNewsInfo = newsInfo;
			UnityUtil.ChangeUiTextText(transform.FindChild("TitleText").gameObject, newsInfo.title);
			while (currentNewsInfo != null)
			{
				yield return null;
			}
		}
		Exit();
	}
}

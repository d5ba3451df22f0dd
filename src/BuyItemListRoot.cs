/*
 * Rebuilds the shop rows whenever the list is enabled. It sorts the shared goods list in place by
 * descending display value and clones the template row once per good.
 */
using System;
using UnityEngine;

public class BuyItemListRoot : MonoBehaviour
{
	private void Awake()
	{
	}

	private void OnEnable()
	{
		this.UpdateBuyItemList();
	}

	public void UpdateBuyItemList()
	{
		ItemShopInfo itemShopInfo = InfoManager.Instance.ItemShopInfo;
		var list = itemShopInfo.goods;
		list.Sort(delegate(ItemShopGood a, ItemShopGood b)
		{
			// b minus a puts the larger display first; for example, 5 comes before 2.
			return b.display - a.display;
		});
		for (int index = 0; index < list.Count; index++)
		{
			GameObject source = base.transform.FindChild("BuyItemListScrollView").FindChild("Content").FindChild("BuyItemListNodeSource").gameObject;
			GameObject node = UnityEngine.Object.Instantiate(source);
			node.transform.SetParent(source.transform.parent);
			node.transform.localPosition = source.transform.localPosition;
			node.transform.localScale = source.transform.localScale;
			node.SetActive(true);
			BuyItemListNode buyItemListNode = node.GetComponent<BuyItemListNode>();
			buyItemListNode.SetGood(list[index]);
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}

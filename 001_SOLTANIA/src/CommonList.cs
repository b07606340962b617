/*
 * Fills a pool of prefab clones from an array of data, growing the pool on demand and hiding
 * surplus items instead of destroying them. Each item gets its data, and its handler or a clear
 * call, through SendMessage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ValnoVia.Core;

public class CommonList : MonoBehaviour 
{
	public GameObject ItemPrefab;
	public int defaultPoolSize;

	List<GameObject> itemList = new List<GameObject>();
	
	void Awake()
	{
		for(int i = defaultPoolSize; i > 0; --i)
		{
			CreateNewItem();
		}
	}

	public void SetContent(object[] listData, IActionHandler handler = null)
	{
		int i = 0;
		if(listData != null)
		{
			for(i = 0; i < listData.Length; ++i)
			{
				GameObject item = null;
				if(itemList.Count < i+1)
				{
					item = CreateNewItem();
				}else
				{
					item = itemList[i];
				}
				item.SetActive(true);
				item.SendMessage("SetContent", listData[i]);
				if(handler != null)
				{
					item.SendMessage("SetAction", handler, SendMessageOptions.DontRequireReceiver);
				}else
				{
					item.SendMessage("ClearAction", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		// i carries on from the filled count, or from 0 when listData is null; with 3 entries and
		// 5 pooled items, items 3 and 4 are hidden.
		for(;i < itemList.Count; ++i)
		{
			itemList[i].SetActive(false);
		}
		
		gameObject.SendMessage("Reposition", SendMessageOptions.DontRequireReceiver);
	}
	
	GameObject CreateNewItem()
	{
		GameObject item = GameObject.Instantiate(ItemPrefab) as GameObject;
		item.transform.parent = transform;
		item.transform.localScale = Vector3.one;
		item.transform.localPosition = Vector3.zero;
		itemList.Add(item);
		return item;
	}
}

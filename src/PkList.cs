/*
 * Rebuilds the PVP result list under scrollPanel. Existing rows are destroyed first. After the end
 * of the frame, one row is instantiated from the template per entry, starting with the last entry,
 * and the rows are stacked downward from offsetTop. The empty label shows only when the list has
 * no entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PkList : MonoBehaviour {

	public GameObject templete;
	
	public GameObject emptyLabel;
	
	public GameObject scrollPanel;
	
	private List<PvpResultData> _list;
	
	public float height = 100f;
	
	public float offsetTop = 250f;
	
	public void SetList(List<PvpResultData> list)
	{
		PkListItem[] items = scrollPanel.GetComponentsInChildren<PkListItem> ();

		foreach(var item in items)
		{
			Destroy (item.gameObject);
		}

		StartCoroutine (StartToInitList (list));
	}

	IEnumerator StartToInitList(List<PvpResultData> list)
	{
		// Waiting for the end of the frame lets the Destroy calls made in SetList take effect
		// before the new rows are added.
		yield return new WaitForEndOfFrame ();

		bool hasItem = false;

		_list = list;

		int num = 0;
		int addNum = 0;
		for(int i=list.Count -1; i>=0; i--)
		{
			GameObject go = GameObject.Instantiate(templete) as GameObject;
			
			go.transform.parent = scrollPanel.transform;
			
			go.transform.localScale = Vector3.one;
			
			go.transform.localRotation = Quaternion.Euler(Vector3.zero);
			
			PkListItem item = go.GetComponent<PkListItem>();
			
			item.Reset(_list[i]);
			
			Vector3 pos = Vector3.zero;

			// Each row sits height lower than the one before, and every earlier row without the
			// win block lifts the later rows by 30. With the defaults, if row 0 lacks the block,
			// rows 0, 1 and 2 land at y 250, 180 and 80.
			pos.y = offsetTop - height * num + addNum*30;
			num ++;
			if(!item.HasWinTips())
			{
				addNum++;
			}
			
			go.transform.localPosition = pos;

			hasItem = true;
		}
		emptyLabel.SetActive (!hasItem);
	}
}

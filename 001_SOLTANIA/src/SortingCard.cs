/*
 * Static helpers that order and filter card lists by a DeckItemVO field named at run time, read
 * through reflection and cast to int. Sort uses one key, and TwiceSort uses two keys with gid
 * ascending as the final tie-break. TwiceSort2 uses one key and then gid, and Filter drops entries
 * whose field differs from a value. The GameObject versions read each object's SortingCard data.
 */
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;

public class SortingCard : MonoBehaviour
{
	public DeckItemVO data;


	void Awake ()
	{
	}

	void Start ()
	{
	}


	public static void Sort (List<GameObject> elements, string prop1, bool desc1)
	{
		// GetField finds only public fields, and each comparison unboxes the value, so the field
		// must hold an int.
		FieldInfo info1 = typeof(DeckItemVO).GetField (prop1);

		//使用 lambda 表示式
		elements.Sort (delegate(GameObject go1, GameObject go2) {

			int r1 = (int)info1.GetValue (go1.GetComponent<SortingCard>().data);
			int r2 = (int)info1.GetValue (go2.GetComponent<SortingCard>().data);
			int res1 = r1.CompareTo (r2);
			// Descending negates the result. Comparing 5 with 3 gives 1, returned as -1, so 5
			// comes first.
			return desc1 ? -res1 : res1;

		});
	}

	public static void TwiceSort (List<GameObject> elements, string prop1, bool desc1, string prop2, bool desc2)
	{

		HDebug.Log ("sort by ==> " + prop1 + " : " + desc1 + "   AND  " + prop2 + " : " + desc2 + "\n");

		
		FieldInfo info1 = typeof(DeckItemVO).GetField (prop1);
		FieldInfo info2 = typeof(DeckItemVO).GetField (prop2);
		FieldInfo info3 = typeof(DeckItemVO).GetField ("gid");
		


		//使用 lambda 表示式
		elements.Sort (delegate(GameObject go1, GameObject go2) {
			
			int r1 = (int)info1.GetValue (go1.GetComponent<SortingCard>().data);
			int r2 = (int)info1.GetValue (go2.GetComponent<SortingCard>().data);
			int res1 = r1.CompareTo (r2);
			
			// The second key is used only on a tie, and gid only on a second tie, so entries with
			// equal keys still get a fixed order.
			if (res1 != 0)
				return desc1 ? -res1 : res1;
			

			int r5 = (int)info2.GetValue (go1.GetComponent<SortingCard>().data);
			int r6 = (int)info2.GetValue (go2.GetComponent<SortingCard>().data);
			int res2 = r5.CompareTo (r6);

			if (res2 != 0)
				return desc2 ? -res2 : res2;

			
			
			int r3 = (int)info3.GetValue (go1.GetComponent<SortingCard>().data);
			int r4 = (int)info3.GetValue (go2.GetComponent<SortingCard>().data);	

			return r3.CompareTo (r4);
		});
		
	}

	public static void Filter (List<UICardPageItemVO> elements, string prop, int value)
	{
		FieldInfo info1 = typeof(DeckItemVO).GetField (prop);

		// The index advances only when an entry is kept, because RemoveAt shifts the next entry
		// into slot i. Values [2,1,2] filtered by 2 keep the first and third.
		for (int i = 0; i < elements.Count;) {

			var data = elements [i].data;
			int r1 = (int)info1.GetValue (data);
			
			if (r1 != value) {
				elements.RemoveAt (i);
			} else {

				i++;
			}

            
		}
	}

	public static void TwiceSort2 (List<UICardPageItemVO> elements, string prop1, bool desc1)
	{
		HDebug.Log ("sort by ==> " + prop1 + " : " + desc1 + "\n");
		
		
		FieldInfo info1 = typeof(DeckItemVO).GetField (prop1);
		FieldInfo info3 = typeof(DeckItemVO).GetField ("gid");
		
		
		//使用 lambda 表示式
		elements.Sort (delegate(UICardPageItemVO d1, UICardPageItemVO d2) {
			var data1 = d1.data;
			var data2 = d2.data;
			
			int r1 = (int)info1.GetValue (data1);
			int r2 = (int)info1.GetValue (data2);
			int res1 = r1.CompareTo (r2);
			
			if (res1 != 0)
				return desc1 ? -res1 : res1;

			
			int r3 = (int)info3.GetValue (data1);
			int r4 = (int)info3.GetValue (data2);
			return r3.CompareTo (r4);
		});
	}
}

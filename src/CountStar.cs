/*
 * Shows a star rating by activating the first N star children.
 */
using System.Collections.Generic;
using UnityEngine;

public class CountStar : MonoBehaviour {

	public List<GameObject> startList = new List<GameObject> ();

	
	void Awake ()
	{
		// The limit childCount-1 leaves the last child out of startList.
		for (int i = 0; i < transform.childCount-1; i++) {
			startList.Add(transform.GetChild(i).gameObject);
		}
	}

	public void Count(int _countStar)
	{
		for (int i = 0; i < startList.Count; i++) {
			startList[i].SetActive(false);
		}
		
		// A _countStar above startList.Count throws, and zero or a negative value shows no stars.
		for (int i = 0; i < _countStar; i++) {
			startList[i].SetActive(true);
		}

	}
	


}

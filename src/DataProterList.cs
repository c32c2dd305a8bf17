/*
 * A song poster list entry. It shows a new marker until a PlayerPrefs key named posterList plus
 * "Start" exists. Its image and visibility come from InitPoster. A click loads that id's song
 * notes, then opens the poster list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

public class DataProterList : MonoBehaviour {

	public GameObject showNew;
	public string posterList;
	public bool unLock;
	
	public void Awake()
	{
		
		}

	public void OnEnable()
	{
		// The key is checked again on each enable, so a key saved elsewhere hides the marker the
		// next time the entry appears.
		if(PlayerPrefs.HasKey(posterList + "Start"))
		{
			showNew.SetActive(false);
		}
		else
		{
			showNew.SetActive(true);
		}
	}
	
		
	public void InitPoster(string _id, bool _unlock,Sprite _poster)
	{
		// Setting the id first refreshes the marker for the new key before visibility is decided.
		SetPosterID (_id);
		unLock = _unlock;

		
		// The first child must hold an Image, or this throws.
		transform.GetChild (0).GetComponent<Image> ().sprite =_poster;



		// A locked entry deactivates its own GameObject, so OnEnable will not run for it until it
		// is reactivated.
		CheckUnLock ();

	}

	public void Start()
	{
		if(PlayerPrefs.HasKey(posterList + "Start"))
			{
			showNew.SetActive(false);
			}
		else
			{
			showNew.SetActive(true);
			}
		}

	public void SetPosterID(string _id)
		{
		posterList = _id;
		
		if(PlayerPrefs.HasKey(posterList + "Start"))
		{
			showNew.SetActive(false);
		}
		else
		{
			showNew.SetActive(true);
		}
		}

	public void ClickThis()
	{
		// Notes are loaded before the list opens.
		SongDataManager.instance.LoadSongNote(posterList);
		GameManagerControl.instance.OpenPosterList(posterList);
	}

	public void CheckUnLock()
	{
		
		
		if(unLock)
		{
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	
}

/*
 * Tutorial version of the lane button that uses NoteControlTutorial notes. It spawns and queues
 * notes the same way as ButtonControl. It flashes the aura on every click, even with no notes. Its
 * combo and bad callbacks are empty, so tutorial hits never reach GameManagerControl's scoring.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

public class ButtonControlTutorial : MonoBehaviour
{

	public GameObject bt_this;
	public GameObject noteGameObject;
	public GameObject noteGameObject_new;
	public GameObject noteTestGameObject;
	public GameObject effectAura;
	public GameObject effectAuraFever;
	private int d_gameComboGood;
	private int d_gameComboGreat;
	
	public Text gamComboText;
	
	public List<NoteControlTutorial> noteList = new List<NoteControlTutorial> ();
	
	// Use this for initialization
	
	public void Start ()
	{
		
		// The inspector value is replaced by this object before the click listener is added.
		bt_this = gameObject;
		
		if (bt_this) {
			bt_this.GetComponent<Button> ().onClick.AddListener (() => ClickThis ());
		}
        
		effectAura.SetActive (false);
        

		
	}
	


	public void InitNote ()
	{
		// Destroyed notes compare equal to null in Unity, so this keeps only live ones.
		noteList = noteList.Where (Item => Item != null).ToList ();

				// A local holds the spawned note, so repeated calls share no state beyond
				// noteList.
				GameObject noteGame = null;

				if (GameManagerControl.instance.isFever) {
						noteGame = Instantiate (noteGameObject_new, gameObject.transform.position, Quaternion.identity);

				} else {
						noteGame = Instantiate (noteGameObject, gameObject.transform.position, Quaternion.identity);

				}

				// The note is parented beside the button, and the copied anchoredPosition places
				// it on the button.
				noteGame.transform.SetParent (gameObject.transform.parent);

				noteGame.transform.localScale = new Vector3 (GameManagerControl.instance.noteSize, GameManagerControl.instance.noteSize);
	
				noteGame.GetComponent<RectTransform> ().anchoredPosition = gameObject.GetComponent<RectTransform> ().anchoredPosition;

				// No note form is passed here, unlike ButtonControl.InitNote.
				noteGame.GetComponent<NoteControlTutorial> ().mainButton = gameObject.GetComponent<ButtonControlTutorial> ();

				// Appending keeps the oldest note at index 0.
				noteList.Add (noteGame.GetComponent<NoteControlTutorial> ());

		
	}

	public void CloseEffect ()
	{
		effectAura.SetActive (false);
	}
	
	public void ShowEffectCheckNote ()
	{
		GameObject effectCheckNote = Instantiate (effectAura, gameObject.transform.position, Quaternion.identity);
		effectCheckNote.SetActive (true);
		effectCheckNote.transform.SetParent (gameObject.transform);
	}
	
	public void ClickThis ()
	{
		// The effect plays before pruning, so every click shows it whether or not notes exist.
		InitEffect ();


		noteList = noteList.Where (Item => Item != null).ToList ();



		for (int i = 0; i < noteList.Count; i++) {
			if (!noteList [0].isClick) {
				
				noteList [0].PushNote ();
			}
		}

		
		
	}
	
	public void InitEffect ()
	{
		if (GameManagerControl.instance.isFever) {
			effectAuraFever.SetActive (false);
			effectAuraFever.SetActive (true);
			
		} else {
			effectAura.SetActive (false);
			effectAura.SetActive (true);
		}
		
	}
	
	public void DestroyButtonNote (GameObject _obj)
	{
		// Destroy is deferred to frame end, so _obj may remain until a later prune.
		Destroy (_obj);
		noteList = noteList.Where (Item => Item != null).ToList ();
	}
	
	/// <summary>
	/// These four hooks do nothing, so tutorial notes calling them leave the score unchanged.
	/// </summary>
	public void AddComboGood ()
	{
		
	}
	
	public void AddComboGreat ()
	{
		
	}
	
	public void RemoveCombo ()
	{
		
	}
	
	public void AddBad ()
	{
		
	}
	
}

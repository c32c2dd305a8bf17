/*
 * A rhythm-game lane button. InitNote spawns a note at the button, and notes are queued in
 * noteList with the oldest at index 0. A click pushes queued notes and flashes an aura, choosing
 * the fever or normal aura from GameManagerControl.isFever. Hit results reach GameManagerControl
 * by SendMessage.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

public class ButtonControl : MonoBehaviour {

	public GameObject bt_this;
	public GameObject noteGameObject;
	public GameObject noteGameObject_new;
	public GameObject noteTestGameObject;
    public GameObject effectAura;
	public GameObject effectAuraFever;
	private int d_gameComboGood;
	private int d_gameComboGreat;

	public Text gamComboText;

	public string buttonsString;

	public List<NoteControl> noteList = new List<NoteControl>();

	GameObject noteGame;
	// Use this for initialization
	    
	public void Start () {

		// Any inspector value for bt_this is replaced by this object, so the listener below is
		// always wired to this button.
		bt_this = gameObject;
		
		if (bt_this) {
			bt_this.GetComponent<Button>().onClick.AddListener(()=>ClickThis());
		}

        effectAura.SetActive(false);

	}

    public void InitNote()
    {
		// Unity's overloaded equality treats destroyed objects as null, so this drops notes
		// destroyed in earlier frames.
		noteList = noteList.Where(Item => Item != null).ToList();

		// In fever the alternate note prefab is used. Both prefabs must carry a NoteControl for
		// the lines below to work.
		if (GameManagerControl.instance.isFever) {
			noteGame = Instantiate(noteGameObject_new, gameObject.transform.position, Quaternion.identity);
			
		} else {
			noteGame = Instantiate(noteGameObject, gameObject.transform.position, Quaternion.identity);

		}

        // The note becomes a sibling of the button. Copying anchoredPosition then puts it on the
        // button in that shared parent space.
        noteGame.transform.SetParent(gameObject.transform.parent);

		// The two-argument Vector3 constructor sets z to 0.
		noteGame.transform.localScale = new Vector3(GameManagerControl.instance.noteSize,GameManagerControl.instance.noteSize);

		noteGame.GetComponent<RectTransform>().anchoredPosition = gameObject.GetComponent<RectTransform>().anchoredPosition;

        // Gives the note a way back to this button for its hit callbacks, plus the buttonsString
        // form.
        noteGame.GetComponent<NoteControl>().mainButton = gameObject.GetComponent<ButtonControl>();
        noteGame.GetComponent<NoteControl>().noteForm = buttonsString;

        // Appending keeps the list in spawn order, so index 0 is the oldest surviving note.
        noteList.Add(noteGame.GetComponent<NoteControl>());

    }

	public void InitNoteStart()
	{
		noteGame = Instantiate(noteGameObject_new, gameObject.transform.parent.position, Quaternion.identity);
		Destroy (noteGame);
		noteGame = Instantiate(noteGameObject, gameObject.transform.parent.position, Quaternion.identity);
		Destroy (noteGame);
		noteGame.GetComponent<NoteControl>().StartInit();
		
	}

	public void CloseEffect()
	{
		effectAura.SetActive (false);
	}

	public void ShowEffectCheckNote()
	{
		// Each call clones a new aura under the button. Nothing here removes the clones.
		GameObject effectCheckNote = Instantiate(effectAura, gameObject.transform.position, Quaternion.identity);
		effectCheckNote.SetActive (true);
		effectCheckNote.transform.SetParent (gameObject.transform);
	}

	public void ClickThis()
	{
				

				// Prunes destroyed notes before they are pushed.
				noteList = noteList.Where (Item => Item != null).ToList ();



				for (int i = 0; i < noteList.Count; i++) {
						if (!noteList [0].isClick) {

								noteList [0].PushNote ();
						}
				}


				// The aura plays only when at least one note was queued.
				if (noteList.Count > 0) {
						InitEffect ();
				} else {

				}

		}

	public void InitEffect()
	{
		// Turning the object off and on again restarts an effect that is already showing, because
		// its OnEnable logic runs again.
		if (GameManagerControl.instance.isFever) {
			effectAuraFever.SetActive(false);
			effectAuraFever.SetActive(true);

		} else {
			effectAura.SetActive(false);
			effectAura.SetActive(true);
		}
		
	}

    public void DestroyButtonNote(GameObject _obj)
    {
        // Destroy takes effect at frame end, so _obj usually survives this prune and is removed by
        // a later one.
        Destroy(_obj);
		noteList = noteList.Where(Item => Item != null).ToList();
	}

	public void AddComboGood()
	{

        // SendMessage calls the method with this name on GameManagerControl's GameObject. By
        // default it logs an error if no component there has that method.
        GameManagerControl.instance.SendMessage ("AddComboGood");
	


	}

	public void AddComboGreat()
	{
       
        GameManagerControl.instance.SendMessage ("AddComboGreat");
        
      
	}

	public void RemoveCombo()
	{

		GameManagerControl.instance.SendMessage ("RemoveCombo");
      
	}

	public void AddBad()
	{

		GameManagerControl.instance.SendMessage ("AddBad");
       
    }

}

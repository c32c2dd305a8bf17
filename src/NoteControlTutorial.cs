/*
 * A tutorial note that shrinks each frame and pauses the tutorial once its size reaches 1.1, so
 * the player can tap it in time. Update shrinks slider_control, fades the note in and scores a
 * miss below 0.5. PushNote grades a tap by the current size as great, good or bad. Every outcome
 * spawns an effect under mainButton and hands the note to mainButton.DestroyButtonNote. isClick
 * marks the note as judged so it scores only once.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoteControlTutorial : MonoBehaviour 
{
    /// <summary>
    /// Awake replaces this with the note's own object, so any value set in the inspector is
    /// dropped.
    /// </summary>
    public GameObject sliderIcon;
    /// <summary>
    /// Logical size of the note: it starts at GameManagerControl's noteSize and serves both as the
    /// shrinking timer and as the value PushNote grades against.
    /// </summary>
    public float slider_control;
    public float speedNote = 2.0f;
    private float goodbadScale = 1;
    public GameObject feverEffect;
    public GameObject goodEffect;
    public GameObject geatEffect;
    public GameObject badEffect;
    public GameObject noteEffect;

    private bool isInitEffect = false;

    public ButtonControlTutorial mainButton;

    public bool isClick;

    private float _time;

    private bool canClickNote = true;

	/// <summary>
	/// Speed and size come from GameManagerControl.instance, so that singleton must exist before
	/// any note is created.
	/// </summary>
	public void Awake () {
        isClick = false;
        geatEffect.SetActive(false);
        goodEffect.SetActive(false);

        speedNote = GameManagerControl.instance.noteSpeed;
        slider_control = GameManagerControl.instance.noteSize;
        sliderIcon = this.gameObject;
        sliderIcon.transform.localScale = new Vector3(slider_control, slider_control);
    }

    /// <summary>
    /// Scale is clamped at 1, so a note at 0.7 still draws at (1, 1); below 1 the timing window
    /// keeps closing while the icon stops shrinking.
    /// </summary>
    public void SetSlider(float valueToStore)
    {

        if (valueToStore < 1)
        {
            sliderIcon.transform.localScale = new Vector3(1, 1);
        }
        else
        {
            sliderIcon.transform.localScale = new Vector3(valueToStore, valueToStore);
        }

    }

    private bool _initEffect;

    public void Update()
    {
        // This runs before the pause return, so the note freezes on the first frame after its size
        // drops to 1.1 or below, inside the great window. A tapped note, kept until its destroy at
        // the frame's end, pauses nothing.
        if(slider_control <= 1.1f && TutorialGame.instance.pauseGame == false && isClick == false)
        {
            TutorialGame.instance.PauseTutorial();
        }

        if (TutorialGame.instance.pauseGame == true)
        {
            return;
        }

        if (slider_control > 0)
        {
            // Each frame removes a share of the current size, a geometric decay: at speed 2 with a
            // 0.02 s frame, 2.0 becomes 1.92.
            slider_control -= Time.deltaTime * slider_control * speedNote;
            _time = _time + Time.deltaTime * speedNote / 2;

            // _time grows by speed/2 per second, so at speed 2 alpha rises from 0.3 to 1 in 0.7 s.
            this.gameObject.GetComponent<CanvasGroup>().alpha = _time + 0.3f;

            SetSlider(slider_control);

            // Below 0.5 the note counts as a miss, and mainButton is told by message to reset the
            // combo and add a bad.
            if (slider_control < .5f && isClick == false)
            {
                isClick = true;

                GameObject gameObjectInitMisEffect = Instantiate(badEffect, this.gameObject.transform.position, Quaternion.identity);
                gameObjectInitMisEffect.SetActive(true);
                gameObjectInitMisEffect.transform.SetParent(mainButton.transform);
                gameObjectInitMisEffect.transform.SetAsLastSibling();
                gameObjectInitMisEffect.transform.localScale = new Vector3(goodbadScale, goodbadScale);

                mainButton.SendMessage("RemoveCombo");
                mainButton.SendMessage("AddBad");

                mainButton.DestroyButtonNote(this.gameObject);

            }

        }
    }

	public void PushNote () 
    {
        if (isClick == true)
        {
            return;
        }

        // Early in the tutorial a tap counts only at size 1.1 or below; because the pause freezes
        // the size there, such a tap lands in the great window.
        if (TutorialGame.instance.countTutorial <= 1)
        {
            if(slider_control <= 1.1f && TutorialGame.instance.countTutorial <2)
            {
                canClickNote = true;
            }else
            {
                return;
            }
        }

        // Great is checked before good because its 0.8–1.2 range lies inside good's 0.6–1.4, and
        // only a great unpauses the tutorial; a tap at 1.3 falls through to good, one at 0.55 to
        // bad.
        if (slider_control <= 1.2 && slider_control >= 0.8)
        {

            isClick = true;
            isInitEffect = true;
            TutorialGame.instance.UnPauseTutorual();
            // Hides the note's first child image as soon as it is hit.
            this.gameObject.transform.GetChild(0).GetComponent<Image>().color = new Color32(255, 255, 255, 0);

            GameObject gameObjectInitEffect = null;
            if (GameManagerControl.instance.isFever == true)
            {
                gameObjectInitEffect = Instantiate(feverEffect, this.gameObject.transform.position, Quaternion.identity);
            }
            else
            {
                gameObjectInitEffect = Instantiate(geatEffect, this.gameObject.transform.position, Quaternion.identity);

            }
            gameObjectInitEffect.SetActive(true);
            gameObjectInitEffect.transform.SetParent(mainButton.transform);
            gameObjectInitEffect.transform.SetAsLastSibling();
            gameObjectInitEffect.transform.localScale = new Vector3(goodbadScale, goodbadScale);

            mainButton.DestroyButtonNote(this.gameObject);

            return;
        }

        if (slider_control <= 1.4 && slider_control >= 0.6f)
        {
            isClick = true;
            isInitEffect = true;
            this.gameObject.transform.GetChild(0).GetComponent<Image>().color = new Color32(255, 255, 255, 0);

            GameObject gameObjectInitEffect = null;
            if (GameManagerControl.instance.isFever == true)
            {
                gameObjectInitEffect = Instantiate(feverEffect, this.gameObject.transform.position, Quaternion.identity);
            }
            else
            {
                gameObjectInitEffect = Instantiate(goodEffect, this.gameObject.transform.position, Quaternion.identity);

            }
            gameObjectInitEffect.SetActive(true);
            gameObjectInitEffect.transform.SetParent(mainButton.transform);
            gameObjectInitEffect.transform.SetAsLastSibling();
            gameObjectInitEffect.transform.localScale = new Vector3(goodbadScale, goodbadScale);

            mainButton.DestroyButtonNote(this.gameObject);

            return;
        }

        {
            isClick = true;

            GameObject gameObjectInitMisEffect = Instantiate(badEffect, this.gameObject.transform.position, Quaternion.identity);
            gameObjectInitMisEffect.SetActive(true);
            gameObjectInitMisEffect.transform.SetParent(mainButton.transform);
            gameObjectInitMisEffect.transform.SetAsLastSibling();
            gameObjectInitMisEffect.transform.localScale = new Vector3(goodbadScale, goodbadScale);

            // A tapped bad only adds a bad; the combo reset is sent only by the miss in Update.
            mainButton.SendMessage("AddBad");

            mainButton.DestroyButtonNote(this.gameObject);

            return;
        }

    }

    public void AddScore(int _score)
    {
    }

}

/*
 * Each note shrinks from its starting size towards zero. A tap goes to PushNote, which grades the
 * note by its current size. The result goes to mainButton through SendMessage, an effect copy
 * appears on the button, and the button destroys the note. isClick lets each note give exactly one
 * result, whether a tap or a miss from Update.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game note ring, the counterpart of NoteControlTutorial without its pauses: 0.8 to 1.2 is great,
/// 0.6 to 1.4 is good, anything else is bad, and below 0.5 untapped is a miss.
/// </summary>
public class NoteControl : MonoBehaviour
{
    public GameObject sliderIcon;
    public float slider_control;
    public float speedNote = 2.0f;
    /// <summary>
    /// Spawned effects always take unit scale under the button.
    /// </summary>
    private float goodbadScale = 1;
    public GameObject feverEffect;
    public GameObject goodEffect;
    public GameObject geatEffect;
    public GameObject badEffect;

    public ButtonControl mainButton;

    public string noteForm;

    public bool isClick;

    private float _time;

    public void Awake()
    {
        isClick = false;
        geatEffect.SetActive(false);
        goodEffect.SetActive(false);
        StartInit();
    }

    public void StartInit()
    {
        // Speed and size are read once at Awake, so later setting changes affect only new notes.
        speedNote = GameManagerControl.instance.noteSpeed;
        slider_control = GameManagerControl.instance.noteSize;
        sliderIcon = this.gameObject;
        sliderIcon.transform.localScale = new Vector3(slider_control, slider_control);
    }

    public void SetSlider(float valueToStore)
    {
        // The displayed scale stops at 1 while slider_control keeps falling, so a ring at 0.7
        // looks like scale 1 yet grades as good.
        if (valueToStore < 1)
        {
            sliderIcon.transform.localScale = new Vector3(1, 1);
        }
        else
        {
            sliderIcon.transform.localScale = new Vector3(valueToStore, valueToStore);
        }
    }

    public void Update()
    {
        if (slider_control > 0)
        {
            // Shrinking is exponential: with size 3, speed 2 and a frame of 0.02 s, size drops by
            // 0.12 to 2.88. It reaches 0.5 after about ln(6)/2, or 0.9 s.
            slider_control -= Time.deltaTime * slider_control * speedNote;
            _time = _time + Time.deltaTime * speedNote / 2;

            // Alpha starts at 0.3 and rises with time; at speed 2 it reaches the clamped maximum
            // of 1 after 0.7 s.
            this.gameObject.GetComponent<CanvasGroup>().alpha = _time + 0.3f;

            SetSlider(slider_control);

            // isClick is set first, so a note below 0.5 that was never tapped is counted as a miss
            // only once.
            if (slider_control < .5f && isClick == false)
            {
                isClick = true;
                InitEffect(badEffect);

                mainButton.SendMessage("RemoveCombo");
                mainButton.SendMessage("AddBad");

                mainButton.DestroyButtonNote(this.gameObject);
            }
        }
    }

    public void PushNote()
    {
        // A tap on a note that is already graded or missed does nothing.
        if (isClick == true)
        {
            return;
        }

        isClick = true;

        // Great is checked first, so 1.0 is great, 1.3 is good and 0.55 is bad. A bad tap sends
        // only AddBad, while a miss also sends RemoveCombo.
        if (slider_control <= 1.2 && slider_control >= 0.8)
        {
            mainButton.SendMessage("AddComboGreat");
            AddScore(100);
            OpenSingGoodBad(1);
            // Child 0 is the ring, made fully transparent on a hit.
            this.gameObject.transform.GetChild(0).GetComponent<Image>().color = new Color32(255, 255, 255, 0);
            InitEffect(GameManagerControl.instance.isFever ? feverEffect : geatEffect);
        }
        else if (slider_control <= 1.4 && slider_control >= 0.6f)
        {
            mainButton.SendMessage("AddComboGood");
            AddScore(50);
            OpenSingGoodBad(0);
            this.gameObject.transform.GetChild(0).GetComponent<Image>().color = new Color32(255, 255, 255, 0);
            InitEffect(GameManagerControl.instance.isFever ? feverEffect : goodEffect);
        }
        else
        {
            InitEffect(badEffect);
            mainButton.SendMessage("AddBad");
        }

        mainButton.DestroyButtonNote(this.gameObject);
    }

    /// <summary>
    /// The effect is parented to the button, not the note, because the note is destroyed next.
    /// </summary>
    void InitEffect(GameObject _effect)
    {
        // The copy is made at the note's world position. SetParent keeps that world position, and
        // the copy becomes the last sibling.
        GameObject gameObjectInitEffect = Instantiate(_effect, this.gameObject.transform.position, Quaternion.identity);
        gameObjectInitEffect.SetActive(true);
        gameObjectInitEffect.transform.SetParent(mainButton.transform);
        gameObjectInitEffect.transform.SetAsLastSibling();
        gameObjectInitEffect.transform.localScale = new Vector3(goodbadScale, goodbadScale);
    }

    void OpenSingGoodBad(int _typeID)
    {
        if (GameManagerControl.instance.isEnableEffect)
        {
            // Fever replaces type 1 or 0 with 2.
            EffectColtrol.instance.OpenSingGoodBad(GameManagerControl.instance.isFever ? 2 : _typeID, noteForm);
        }
    }

    void AddScore(int _score)
    {
        // The lane letter picks the score method; any other noteForm adds no score.
        switch (noteForm)
        {
            case "A": GameManagerControl.instance.GameScoreA(_score); break;
            case "B": GameManagerControl.instance.GameScoreB(_score); break;
            case "C": GameManagerControl.instance.GameScoreC(_score); break;
            case "D": GameManagerControl.instance.GameScoreD(_score); break;
            case "E": GameManagerControl.instance.GameScoreE(_score); break;
            case "F": GameManagerControl.instance.GameScoreF(_score); break;
        }
    }
}

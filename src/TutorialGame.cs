using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Tutorial on its own lanes: each step's note stops at the great size until a great tap goes on.
/// </summary>
public class TutorialGame : MonoBehaviour
{
    public static TutorialGame instance { get; set; }

    public GameObject tutorialPanel;
    public List<ButtonControlTutorial> tutorialButtons = new List<ButtonControlTutorial>();
    public GameObject tapPrompt;

    public bool pauseGame;
    public int countTutorial;
    public int lastTutorial = 3;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Called for a new player by PlayerData, and again by the menu's tutorial button.
    /// </summary>
    public void TutorialStart1()
    {
        tutorialPanel.SetActive(true);
        tapPrompt.SetActive(false);
        pauseGame = false;
        countTutorial = 0;
        StartCoroutine(TutorialStep());
    }

    /// <summary>
    /// While the panel is open and no note is on its way, the step's lane gets one, so a note that
    /// ends without a great tap is sent again.
    /// </summary>
    IEnumerator TutorialStep()
    {
        while (tutorialPanel.activeSelf)
        {
            if (!tutorialButtons.Exists(item => item.noteList.Exists(note => note != null)))
            {
                tutorialButtons[countTutorial % tutorialButtons.Count].InitNote();
            }
            yield return null;
        }
    }

    public void PauseTutorial()
    {
        pauseGame = true;
        tapPrompt.SetActive(true);
    }

    public void UnPauseTutorual()
    {
        pauseGame = false;
        tapPrompt.SetActive(false);
        countTutorial++;

        if (countTutorial >= lastTutorial)
        {
            PlayerPrefs.SetString("Tutorial", "Tutorial");
            tutorialPanel.SetActive(false);
            GameManagerControl.instance.StartGameManager();
        }
    }
}

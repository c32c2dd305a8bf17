/*
 * Keeps one instance as a static singleton and destroys later copies in Awake. Start hides the
 * popup, and ShowText turns on the panel and popup and sets their text.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationControl : MonoBehaviour 
{

    public static NotificationControl instance { get; set; }

    public GameObject mainPanel;
    public GameObject showTextPopUp;
    public Text showTextPopUpText;
    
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

    void Start()
    {
        showTextPopUp.SetActive(false);
    }

    public void ShowText(string _text)
    {
        mainPanel.SetActive(true);
        showTextPopUp.SetActive(true);
        showTextPopUpText.text = _text;
    }
}

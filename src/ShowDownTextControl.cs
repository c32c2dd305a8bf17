/*
 * Shows the showdown banner for one element. It is a persistent singleton whose four element
 * panels and name panel all start hidden. OpenShowdown hides everything, then turns on the
 * matching element panel and the name panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowDownTextControl : MonoBehaviour {

    public static ShowDownTextControl instance { get; set; }

    public GameObject darkPanel;
    public GameObject lightPanel;
    public GameObject flamePanel;
    public GameObject snowPanel;
  
    public GameObject namePanel;

    public Text skillNameText;
    public Text skillDetailText;

    public void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        DontDestroyOnLoad(gameObject);

       
    }

    void Start()
    {

        darkPanel.SetActive(false);
        lightPanel.SetActive(false);
        flamePanel.SetActive(false);
        snowPanel.SetActive(false);
        namePanel.SetActive(false);
    }


    public void OpenShowdown(string _type)
    {
        darkPanel.SetActive(false);
        lightPanel.SetActive(false);
        flamePanel.SetActive(false);
        snowPanel.SetActive(false);
        namePanel.SetActive(false);

        // Matching is exact and case-sensitive; a type other than Light, Darkness, Flame or Snow
        // leaves all element panels off and shows only the name panel.
        switch (_type)
        {

            case "Light":
                lightPanel.SetActive(true);
                break;

            case "Darkness":
                darkPanel.SetActive(true);
                break;

            case "Flame":
                flamePanel.SetActive(true);
                break;

            case "Snow":
                snowPanel.SetActive(true);
                break;
        }
        namePanel.SetActive(true);
    }
}

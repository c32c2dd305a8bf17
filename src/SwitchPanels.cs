/*
 * Listens to the Toggle on the same object: when on, it shows Menu and hides Panel; when off, the
 * reverse.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchPanels : MonoBehaviour { 

    public GameObject Menu;
    public GameObject Panel;

    void Awake()
    {
        Toggle toggle = GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(OnToggleClick);
    }

    public void OnToggleClick(bool isActive)
    {
        Menu.SetActive(isActive);
        Panel.SetActive(!isActive);
    }


}

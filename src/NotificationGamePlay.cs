/*
 * Drives one notification panel that shows either a level-up, a mission reward or a plain text
 * message. Each public method opens the panel, activates its own child object and hides the other
 * two, so only one view shows at a time, then writes its values.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationGamePlay : MonoBehaviour {

    public static NotificationGamePlay instance { get; set; }       //singleton app

    public GameObject NotificationPanel;

    public GameObject LevelUp;
    public Text LevelUpLevelText;
    public Text LevelUpRewardText;

    public GameObject Mission;
    public Text MissionRewardText;

    public GameObject Notification;
    public Text NotificationText;

    public void Awake()
    {
        // No DontDestroyOnLoad here, so the object stays with its scene.
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
    }

    public void GamePlayLevelUp(int _level,int _gold)
    {
        NotificationPanel.SetActive(true);

        LevelUp.SetActive(true);
        Mission.SetActive(false);
        Notification.SetActive(false);

        LevelUpLevelText.text = _level.ToString();
        // N0 adds group separators and no decimals, so 12500 shows as 12,500 in a culture that
        // groups with commas.
        LevelUpRewardText.text = _gold.ToString("N0");
    }

    public void GamePlayMission( int _gold)
    {
        NotificationPanel.SetActive(true);

        LevelUp.SetActive(false);
        Mission.SetActive(true);
        Notification.SetActive(false);

        MissionRewardText.text = _gold.ToString("N0");
    }

    public void GamePlayNotification(string _text)
    {
        NotificationPanel.SetActive(true);

        LevelUp.SetActive(false);
        Mission.SetActive(false);
        Notification.SetActive(true);

        NotificationText.text = _text;
    }
}

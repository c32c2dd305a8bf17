using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The team on the stage slots, kept under the PlayerPrefs key "TeamHeroesTiny".
/// </summary>
public class HeroesTinySlotData : MonoBehaviour {

    public static HeroesTinySlotData instance { get; set; }

    public List<TeamHeroes> teamHeroes = new List<TeamHeroes>();

    void Awake()
    {
        instance = this;

        if (PlayerPrefs.HasKey("TeamHeroesTiny"))
        {
            JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString("TeamHeroesTiny"), this);
        }
    }

    public void CheckIndexInTeam()
    {
        teamHeroes.Clear();
        foreach (DropZone _slot in GameManagerControl.instance.heroInTeamOnManage)
        {
            TeamHeroes _hero = new TeamHeroes();
            _hero.ID = _slot.transform.GetChild(0).GetComponent<IconCharacterControl>().idIcon;
            _hero.onStage = _slot.OnStageIndex;
            teamHeroes.Add(_hero);
        }

        PlayerPrefs.SetString("TeamHeroesTiny", JsonUtility.ToJson(this));
        // The stage is rebuilt at start from PlayerData's heroes, which the drop has already set.
        PlayerData.instance.SaveDataGame();
    }
}

/*
 * Fills a hero card from the shared hero catalogue each time its object is enabled. It looks up
 * the catalogue entry whose ID matches this card's ID and copies the name, sing type, showdown
 * data, element values and portrait. It then writes the name, level, experience percentage, power
 * and star colours to the UI. Power depends on the element named by the sing type, through
 * CheckSingType. Two public methods switch between the remove and add buttons, depending on
 * whether the hero is on stage or in the bag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class CharacterControllerGame : MonoBehaviour
{
    public string uniqueID;
    public int level;
    public double exp;
    public double heroesPop;
    public string ID;
    public string heroName;
    public int Rank;
    public int NormalSpinWeight;
    public int EliteSpinWeight;
    public int ChampoimlSpinWeight;
    public double PopBase;
    public double PopBaseMax;
    public int Light;
    public int Darkness;
    public int Flame;
    public int Snow;
    public string SingType;
    public string Showdown;
    public string SingName;
    public string ShowdownName;
    public int ShowdownCooldown;
    public float ShowdownMultiplier;
    public float timeStampShowDown;

    public StarControl lightStar;
    public StarControl darknessStar;
    public StarControl flameStar;
    public StarControl snowStar;

    public Text heroesNameDisplay;
    public Text heroesLevelDisplay;
    public Text heroesExpDisplay;
    public Text heroesPowerDisplay;
    public Text heroesSingDisplay;
    public Text heroesShowdownDisplay;

    public GameObject deleteHeroes;
    public GameObject addHeroes;

    public Image spriteCharacter;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnEnable()
    {
        // Every catalogue entry with a matching ID is copied in turn, so with duplicates the last
        // one wins; with no match the fields keep their serialized values.
        List<MaskSingersList> _target = HeroesData.instance.maskSingersList.Where(item => item.ID == this.ID).ToList();
        _target.ForEach(item => this.heroName = item.Name);
        _target.ForEach(item => this.SingType = item.SingType);
        _target.ForEach(item => this.ShowdownName = item.ShowdownName);
        _target.ForEach(item => this.Light = item.Light);
        _target.ForEach(item => this.Darkness = item.Darkness);
        _target.ForEach(item => this.Flame = item.Flame);
        _target.ForEach(item => this.Snow = item.Snow);
        _target.ForEach(item => this.ShowdownMultiplier = item.ShowdownMultiplier);
        // Popularity grows 10% per level above 1: a PopBase of 100 at level 3 gives 100 × 1.1² =
        // 121.
        _target.ForEach(item => this.heroesPop = item.PopBase * (Mathf.Pow(1.1f, level - 1f)));
        _target.ForEach(item => this.ShowdownCooldown = item.ShowdownCooldown);
        _target.ForEach(item => this.spriteCharacter.sprite = item.profileHeroesSprite);

        heroesNameDisplay.text = heroName;
        heroesLevelDisplay.text = level.ToString();
        // Shows progress toward the next level as a whole percentage, e.g. exp 50 against a
        // requirement of 200 gives "25"; level must be a valid index into expHerosRequire.
        heroesExpDisplay.text = (exp / HeroesData.instance.expHerosRequire[level].exp * 100).ToString("N0");

        // Example: heroesPop 600 with SingType "Flame" and Flame 3 gives 600 / 300 × 3 + 10 = 16.
        double _power = (heroesPop / 300) * CheckSingType(SingType);
        _power += 10;

        heroesPowerDisplay.text = _power.ToString("N0");
        heroesSingDisplay.text = SingType;
        heroesShowdownDisplay.text = ShowdownName;

        this.lightStar.SetColor(Light);
        this.darknessStar.SetColor(Darkness);
        this.flameStar.SetColor(Flame);
        this.snowStar.SetColor(Snow);

    }

    public void OpenWhenHeroesOnSatge()
    {
        deleteHeroes.SetActive(true);
        addHeroes.SetActive(false);
    }
    public void OpenWhenHeroesInBag()
    {
        deleteHeroes.SetActive(false);
        addHeroes.SetActive(true);
    }

    /// <summary>
    /// Returns the element value named by the sing type; any other string, null included, gives a
    /// neutral factor of 1.
    /// </summary>
    public int CheckSingType(string _singType)
    {
        switch (_singType)
        {
            case "Light":
                return Light;
            case "Darkness":
                return Darkness;
            case "Flame":
                return Flame;
            case "Snow":
                return Snow;
            default:
                return 1;
        }
    }
}

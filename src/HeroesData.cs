/*
 * Holds singer definitions and the per-level experience table for heroes in a singleton that
 * persists across scene loads. The two serializable record classes have identical fields. Each
 * carries the stats passed to its constructor, plus progress fields (level, exp, pop) and visual
 * references that the constructor leaves at default values. ExpRequireHeros pairs a level with its
 * experience threshold. When the first HeroesData wakes, it registers itself as instance and fills
 * the threshold list once; later copies destroy their own GameObject.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class MaskSingersList2
{
    /// <summary>
    /// The constructor does not assign this, so it stays null until set elsewhere; level, exp and
    /// pop likewise start at 0.
    /// </summary>
    public string uniqueID;
    //update level
    public int level;
    public double exp;
    public double pop;

    public string ID;
    public string Name;
    public int Rank;
    public int NormalSpinWeight;
    public int EliteSpinWeight;
    public int ChampoimlSpinWeight;
    public int BeginnerA;
    public int BeginnerB;
    public int Tutorial;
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

    /// <summary>
    /// Effect and sprite references are not constructor parameters, so a new record has them null
    /// and effectTime at 0.
    /// </summary>
    public GameObject effectObject;
    public float effectTime;

    public Sprite heroesSprite;
    public Sprite iconHeroesSprite;
    public Sprite profileHeroesSprite;

    /// <summary>
    /// Copies each argument into the field of the same name. Callers must follow the parameter
    /// order, where BeginnerA, BeginnerB and Tutorial come right after the three spin weights, not
    /// the assignment order below.
    /// </summary>
    public MaskSingersList2(string _ID, string _Name, int _Rank, int _NormalSpinWeight, int _EliteSpinWeight, int _ChampoimlSpinWeight, int _BeginnerA, int _BeginnerB, int _Tutorial, double _PopBase, double _PopBaseMax, int _Light, int _Darkness, int _Flame, int _Snow, string _SingType, string _Showdown, string _SingName, string _ShowdownName, int _ShowdownCooldown, float _ShowdownMultiplier)
    {
        this.ID = _ID;
        this.Name = _Name;
        this.Rank = _Rank;
        this.NormalSpinWeight = _NormalSpinWeight;
        this.EliteSpinWeight = _EliteSpinWeight;
        this.ChampoimlSpinWeight = _ChampoimlSpinWeight;
        this.PopBase = _PopBase;
        this.PopBaseMax = _PopBaseMax;
        this.Light = _Light;
        this.Darkness = _Darkness;
        this.Flame = _Flame;
        this.Snow = _Snow;
        this.SingType = _SingType;
        this.Showdown = _Showdown;
        this.SingName = _SingName;
        this.ShowdownName = _ShowdownName;
        this.ShowdownCooldown = _ShowdownCooldown;
        this.ShowdownMultiplier = _ShowdownMultiplier;
        this.BeginnerA = _BeginnerA;
        this.BeginnerB = _BeginnerB;
        this.Tutorial = _Tutorial;

    }
}


[Serializable]
public class MaskSingersList
{
    /// <summary>
    /// These progress fields match MaskSingersList2 and are likewise left at null and 0 by the
    /// constructor below.
    /// </summary>
    public string uniqueID;
    //update level
    public int level;
    public double exp;
    public double pop;

    public string ID;
    public string Name;
    public int Rank;
    public int NormalSpinWeight;
    public int EliteSpinWeight;
    public int ChampoimlSpinWeight;
    public int BeginnerA;
    public int BeginnerB;
    public int Tutorial;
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

    public GameObject effectObject;
    public float effectTime;

    public Sprite heroesSprite;
    public Sprite iconHeroesSprite;
    public Sprite profileHeroesSprite;

    public MaskSingersList(string _ID, string _Name, int _Rank, int _NormalSpinWeight, int _EliteSpinWeight, int _ChampoimlSpinWeight, int _BeginnerA, int _BeginnerB, int _Tutorial, double _PopBase, double _PopBaseMax, int _Light, int _Darkness, int _Flame, int _Snow, string _SingType, string _Showdown, string _SingName, string _ShowdownName, int _ShowdownCooldown, float _ShowdownMultiplier)
    {
        this.ID = _ID;
        this.Name = _Name;
        this.Rank = _Rank;
        this.NormalSpinWeight = _NormalSpinWeight;
        this.EliteSpinWeight = _EliteSpinWeight;
        this.ChampoimlSpinWeight = _ChampoimlSpinWeight;
        this.PopBase = _PopBase;
        this.PopBaseMax = _PopBaseMax;
        this.Light = _Light;
        this.Darkness = _Darkness;
        this.Flame = _Flame;
        this.Snow = _Snow;
        this.SingType = _SingType;
        this.Showdown = _Showdown;
        this.SingName = _SingName;
        this.ShowdownName = _ShowdownName;
        this.ShowdownCooldown = _ShowdownCooldown;
        this.ShowdownMultiplier = _ShowdownMultiplier;
        this.BeginnerA = _BeginnerA;
        this.BeginnerB = _BeginnerB;
        this.Tutorial = _Tutorial;

    }
}



[Serializable]
public class ExpRequireHeros
{
    //update level
    public int level;
    public double exp;
    /// <summary>
    /// Stores one row of the threshold table: the experience value tied to the given level.
    /// </summary>
    public ExpRequireHeros(int _level, double _exp)
    {
        this.level = _level;
        this.exp = _exp;
 
    }
}

public class HeroesData : MonoBehaviour {

    public static HeroesData instance { get; set; }

	public List<MaskSingersList> maskSingersList = new List<MaskSingersList>();
    public List<MaskSingersList2> maskSingersList2 = new List<MaskSingersList2>();

    public List<ExpRequireHeros> expHerosRequire = new List<ExpRequireHeros>();

    public void Awake()
    {
        // Only the first instance builds the table, so expHerosRequire holds each level once; a
        // later duplicate destroys its GameObject instead.
        if (instance == null)
        {
            instance = this;
            HerosLevel();
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }
    /// <summary>
    /// Appends rows for levels 1 to 100, so index level - 1 gives a level's threshold; calling it
    /// again would append a second full set of rows.
    /// </summary>
    public void HerosLevel()
    {
        
        for(int i =1; i < 101; i++)
        {
            // Grows by 25% per level: level 1 needs 200, level 2 needs 250, level 3 needs 312.5
            // and level 10 about 1490.1. The power is computed in float and then widened to
            // double, so high levels carry float rounding (level 100 is about 7.9e11).
            double _exp = 200*(Mathf.Pow(1.25f, i - 1));   
            expHerosRequire.Add(new ExpRequireHeros(i, _exp));
        }
    }
}

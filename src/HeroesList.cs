/*
 * A serializable record of one hero, filled from JSON into HeroesDataManager's list; ID is the key
 * that icons match on.
 */
using UnityEngine;
using System;

[Serializable]
public class HeroesList
{
    public string ID;
    public string Name;
    public int Season;
    public float Level;
    public bool isUnlock;
    public bool isSelect;
    public float BeginnerA;
    public float BeginnerB;
    public float NormalSpinWeight;
    public float EliteSpinWeight;
    public float ChampionSpinWeight;
    public float Light;
    public float Darkness;
    public float Flame;
    public float Snow;
    public Sprite stageSprite;
    public Sprite iconSprite;
}

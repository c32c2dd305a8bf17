using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The hero catalogue for the whole session; the first instance wins, as with HeroesData.
/// </summary>
public class HeroesDataManager : MonoBehaviour {

    public static HeroesDataManager instance { get; set; }

    public List<HeroesList> heroesList = new List<HeroesList>();

    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }
}

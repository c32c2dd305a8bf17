/*
 * Drives on-stage visual effects from one persistent controller whose child objects mark the hero
 * slots. Sing effects are copied from templates in effectSongList, tracked in effectSongTemp with
 * an expiry time, and destroyed by FixedUpdate once that time passes. Good, great and fever popups
 * come from pools of pre-built children gathered in Start, reused round-robin and hidden once
 * their MoveUpObject timestamp lapses. Showdown and good/bad effects are reused objects that a
 * coroutine hides after a delay unless a newer trigger has reset their start time. Fever stages
 * are toggled by four open/remove methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Tracks one sing effect: either a template entry in effectSongList or a spawned copy whose time
/// holds the real-time second after which FixedUpdate destroys it.
/// </summary>
[Serializable]
public class EffectSongInGame
{
    public GameObject effect;
    public int effectID;
    public string type;
    public float time;

    public EffectSongInGame(GameObject _effect, int _effectID, string _type, float _time)
    {
        effect = _effect;
        effectID = _effectID;
        type = _type;
        time = _time;

        // Constructing an entry shows its object at once, so every copy registered in
        // OpenSingEffect appears as it is added.
        effect.SetActive(true);
    }
}

/// <summary>
/// Pairs an aura shown at a hero slot with a stage-wide effect; time holds the real-time start of
/// the latest trigger.
/// </summary>
[Serializable]
public class EffectShowDownInGame
{
    public GameObject effectAura;
    public GameObject effectStage;
    public int effectID;
    public string type;
    public float time;
}

/// <summary>
/// A reusable good/bad marker; time holds the real-time start of its latest trigger, checked by
/// CloseGoodBadEffect.
/// </summary>
[Serializable]
public class EffectGoodBadInStage
{
    public GameObject effect;
    public int effectID;
    public string type;
    public float time;
}
public class EffectColtrol : MonoBehaviour
{
    /// <summary>
    /// The single live controller, set by the first Awake to run.
    /// </summary>
    public static EffectColtrol instance { get; set; }
    /// <summary>
    /// Slot anchors in child order; the slot indices 0–5 used by OpenSingGoodBad need at least six
    /// children.
    /// </summary>
    public List<GameObject> heroesPosition = new List<GameObject>();
    public List<EffectShowDownInGame> effectShowDownList = new List<EffectShowDownInGame>();
    public List<EffectSongInGame> effectSongList = new List<EffectSongInGame>();
    public List<EffectSongInGame> effectSongTemp = new List<EffectSongInGame>();
    public List<EffectGoodBadInStage> effectGoodBadList = new List<EffectGoodBadInStage>();
    public GameObject effectSong;

    public GameObject ferver_Stage1;
    public GameObject ferver_Stage2;

    public GameObject mainEffectSongGood;
    public GameObject mainEffectSongGreat;
    public GameObject mainEffectFerver;
    public List<GameObject> effectSongGood;
    public List<GameObject> effectSongGreat;
    public List<GameObject> effectSongFerver;

    private List<EffectSongInGame> effectSingGood = new List<EffectSongInGame>();
    private List<EffectSongInGame> effectSingGreat = new List<EffectSongInGame>();

    private float hightOpenSingEffect = 20f;

    private GameObject _singTemp;
    private GameObject _sing;
    private float numberAddfloat;

    private int positionGoodBad;
    /// <summary>
    /// Round-robin indices into the pools; each is advanced before use, so the first popup of a
    /// kind uses index 1.
    /// </summary>
    private int loopGood = 0;
    private int loopGreat = 0;
    private int loopFerver = 0;

    private List<EffectSongInGame> effectSongTempRemove = new List<EffectSongInGame>();

    public void Awake()
    {
        // A later duplicate destroys its own object, leaving the first instance in place.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);

        // Direct children only, in hierarchy order; child n becomes slot n.
        foreach (Transform child in gameObject.transform)
        {
            heroesPosition.Add(child.gameObject);
        }

    }

    public void Start()
    {
        // Appends each pool child after any entries already set in the inspector, so the indices
        // used by OpenSingGoodBad count from those.
        foreach (Transform child in mainEffectSongGood.transform)
        {
            effectSongGood.Add(child.gameObject);
        }
        foreach (Transform child in mainEffectSongGreat.transform)
        {
            effectSongGreat.Add(child.gameObject);
        }
        foreach (Transform child in mainEffectFerver.transform)
        {
            effectSongFerver.Add(child.gameObject);
        }
    }

    /// <summary>
    /// An index outside heroesPosition throws ArgumentOutOfRangeException.
    /// </summary>
    public Vector3 PopUpPosition(int _position)
    {
        return heroesPosition[_position].transform.position;
    }


    public Transform PopUpTransform(int _position)
    {
        return heroesPosition[_position].transform;
    }

    public void OpenSingEffect(string _type, int _position)
    {
        GameObject _singTemp = null;
        GameObject _sing = null;
        float numberAdd = 15f;

        // Matching is by type; if none matches, _sing stays null and Instantiate throws.
        List<EffectSongInGame> _targetItem = effectSongList.Where(item => item.type == _type).ToList();

        // Stamps a five-second expiry on the matching templates, which their copies take.
        _targetItem.ForEach(item => item.time = Time.realtimeSinceStartup + 5f);

        // With several matches, the last template's effect is the one copied.
        _targetItem.ForEach(item => _sing = item.effect);

        _singTemp = Instantiate(_sing, heroesPosition[_position].transform.position, heroesPosition[_position].transform.rotation);

        // One copy is spawned, but one tracking entry is added per matching template, all pointing
        // at that copy.
        _targetItem.ForEach(item => effectSongTemp.Add(new EffectSongInGame(_singTemp, item.effectID, item.type, item.time)));

        // The copy has no parent, so its local position is its world position: it ends 15 units
        // above the slot.
        _singTemp.transform.localPosition = new Vector3(_singTemp.transform.localPosition.x, _singTemp.transform.localPosition.y + numberAdd, _singTemp.transform.localPosition.z);

    }

    public void OpenSingGoodBad(int _typeID, string _position)
    {
        // Letters A–F map to slots 0–5; any other letter keeps the slot from the previous call.
        switch (_position)
        {
            case "A":
                positionGoodBad = 0;
                break;
            case "B":
                positionGoodBad = 1;
                break;
            case "C":
                positionGoodBad = 2;
                break;
            case "D":
                positionGoodBad = 3;
                break;
            case "E":
                positionGoodBad = 4;
                break;
            case "F":
                positionGoodBad = 5;
                break;
        }

        float _time = 10;

        if (_typeID == 0)
        {
            // Counts 1…9, then 0, so the good and great pools need at least ten children and the
            // fever pool twenty.
            loopGood++;
            if (loopGood > 9)
            {
                loopGood = 0;
            }

            // Before reuse, every pooled popup whose timestamp has passed is hidden; each popup
            // must carry a MoveUpObject component.
            for (int n = 0; n < effectSongGood.Count; n++)
            {
                if (effectSongGood[n].GetComponent<MoveUpObject>().startTime < Time.realtimeSinceStartup)
                {
                    effectSongGood[n].SetActive(false);
                }
            }

            // startTime is set to now + 10 s, the moment after which a later call hides this
            // popup.
            effectSongGood[loopGood].GetComponent<MoveUpObject>().startTime = Time.realtimeSinceStartup + _time;
            // Deactivating and then reactivating restarts the popup even if it is still showing.
            effectSongGood[loopGood].SetActive(false);
            effectSongGood[loopGood].SetActive(true);
            effectSongGood[loopGood].transform.position = heroesPosition[positionGoodBad].transform.position;
        }
        else if (_typeID == 1)
        {
            loopGreat++;
            if (loopGreat > 9)
            {
                loopGreat = 0;
            }

            for (int n = 0; n < effectSongGreat.Count; n++)
            {
                if (effectSongGreat[n].GetComponent<MoveUpObject>().startTime < Time.realtimeSinceStartup)
                {
                    effectSongGreat[n].SetActive(false);
                }
            }

            effectSongGreat[loopGreat].GetComponent<MoveUpObject>().startTime = Time.realtimeSinceStartup + _time;
            effectSongGreat[loopGreat].SetActive(false);
            effectSongGreat[loopGreat].SetActive(true);
            effectSongGreat[loopGreat].transform.position = heroesPosition[positionGoodBad].transform.position;
        }
        else if (_typeID == 2)
        {
            loopFerver++;
            if (loopFerver > 19)
            {
                loopFerver = 0;
            }

            for (int n = 0; n < effectSongFerver.Count; n++)
            {
                if (effectSongFerver[n].GetComponent<MoveUpObject>().startTime < Time.realtimeSinceStartup)
                {
                    effectSongFerver[n].SetActive(false);
                }
            }

            effectSongFerver[loopFerver].GetComponent<MoveUpObject>().startTime = Time.realtimeSinceStartup + _time;
            effectSongFerver[loopFerver].SetActive(false);
            effectSongFerver[loopFerver].SetActive(true);
            effectSongFerver[loopFerver].transform.position = heroesPosition[positionGoodBad].transform.position;
        }
    }

    public void FixedUpdate()
    {
        // A copy whose five seconds are over is destroyed and dropped.
        effectSongTempRemove = effectSongTemp.Where(item => item.time <= Time.realtimeSinceStartup).ToList();
        // The expired entries are gathered into a separate list first, because removing from
        // effectSongTemp while enumerating it would throw.
        effectSongTempRemove.ForEach(item => Destroy(item.effect));
        effectSongTempRemove.ForEach(item => effectSongTemp.Remove(item));
    }

    public void ClickGO(string _type)
    {
        // Range with integer arguments excludes the upper bound, so only slots 0–4 are picked.
        int _position = UnityEngine.Random.Range(0, 5);
        OpenSingEffect(_type, _position);
    }

    public void ClickShowDown(string _type)
    {
        int _position = UnityEngine.Random.Range(0, 5);
        OpenShowDownEffect(_type, _position);
    }
    public void OpenFeverStage1()
    {
        if (!ferver_Stage1.activeSelf)
        {
            ferver_Stage1.SetActive(true);
        }
    }

    public void OpenFeverStage2()
    {
        // Stage 2 replaces stage 1, so stage 1 is switched off first.
        if (ferver_Stage1.activeSelf)
        {
            ferver_Stage1.SetActive(false);
        }
        if (!ferver_Stage2.activeSelf)
        {
            ferver_Stage2.SetActive(true);
        }
    }

    public void RemoveFeverStage1()
    {
        if (ferver_Stage1.activeSelf)
        {
            ferver_Stage1.SetActive(false);
        }
    }

    public void RemoveFeverStage2()
    {
        if (ferver_Stage2.activeSelf)
        {
            ferver_Stage2.SetActive(false);
        }
    }

    public void OpenShowDownEffect(string _type, int _position)
    {
        List<EffectShowDownInGame> _targetItem = effectShowDownList.Where(item => item.type == _type).ToList();
        // Turning the objects off before on restarts them when they are already showing.
        _targetItem.ForEach(item => item.effectAura.SetActive(false));
        _targetItem.ForEach(item => item.effectStage.SetActive(false));

        _targetItem.ForEach(item => item.effectAura.SetActive(true));
        _targetItem.ForEach(item => item.effectStage.SetActive(true));
        _targetItem.ForEach(item => item.effectStage.transform.position = this.gameObject.transform.position);
        _targetItem.ForEach(item => item.effectAura.transform.position = heroesPosition[_position].transform.position);
        // Each trigger records its start time, which CloseShowDownEffect checks before hiding
        // anything.
        _targetItem.ForEach(item => item.time = Time.realtimeSinceStartup);

        // Each trigger starts its own close coroutine; only the one from the latest trigger hides
        // the effect.
        StartCoroutine(CloseShowDownEffect(_type));
    }

    IEnumerator CloseShowDownEffect(string _type)
    {
        yield return new WaitForSeconds(5f);
        List<EffectShowDownInGame> _targetItem = effectShowDownList.Where(item => item.type == _type).ToList();

        float _time = 0f;
        // The last matching entry's time decides; with no match it stays 0 and there is nothing to
        // hide.
        _targetItem.ForEach(item => _time = item.time);
        // Example: triggered at 10 s and again at 12 s, the first coroutine resumes near 15 s and
        // sees 12 + 4.9 > 15, so it leaves the effect on; the second resumes near 17 s and hides
        // it.
        if (_time + 4.9f <= Time.realtimeSinceStartup)
        {
            _targetItem.ForEach(item => item.effectAura.SetActive(false));
            _targetItem.ForEach(item => item.effectStage.SetActive(false));
        }


    }
    public void OpenGoodBadEffect(string _type, int _position)
    {
        List<EffectGoodBadInStage> _targetItem = effectGoodBadList.Where(item => item.type == _type).ToList();
        // Moves every matching marker to the slot and stamps it; CloseGoodBadEffect hides it a
        // second later unless it is retriggered.
        _targetItem.ForEach(item => item.effect.transform.position = heroesPosition[_position].transform.position);

        _targetItem.ForEach(item => item.time = Time.realtimeSinceStartup);

        StartCoroutine(CloseGoodBadEffect(_type));
    }
    IEnumerator CloseGoodBadEffect(string _type)
    {
        yield return new WaitForSeconds(1f);
        List<EffectGoodBadInStage> _targetItem = effectGoodBadList.Where(item => item.type == _type).ToList();

        float _time = 0f;
        _targetItem.ForEach(item => _time = item.time);
        // Same check as the showdown close, with a 0.1 s margin below the 1 s wait.
        if (_time + 0.9f <= Time.realtimeSinceStartup)
        {
            _targetItem.ForEach(item => item.effect.SetActive(false));
        }
    }

}

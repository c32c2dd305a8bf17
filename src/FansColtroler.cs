/*
 * Turns the audience's fever objects on or off together; the scene builder fills the list with
 * three inactive objects. The first instance registers itself, and any later instance destroys its
 * own GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The audience; its fever effects follow GameManagerControl's fever.
/// </summary>
public class FansColtroler : MonoBehaviour
{
    public static FansColtroler instance { get; set; }

    public List<GameObject> effectFever = new List<GameObject>();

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

    public void OpenEffectFever()
    {
        effectFever.ForEach(item => item.SetActive(true));
    }

    public void CloseEffectFever()
    {
        effectFever.ForEach(item => item.SetActive(false));
    }

    public void CloseEffectFeverWhenStart()
    {
        CloseEffectFever();
    }
}

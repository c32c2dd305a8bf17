/*
 * Shows the first _num child images of this object and hides the rest, rebuilding its list of
 * children on each call.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StarControl : MonoBehaviour {

    public List<Image> getSprite = new List<Image>();

    public  void  SetColor(int  _num)
    {
        getSprite.Clear();
        foreach (Transform child in gameObject.transform)
        {
            getSprite.Add(child.gameObject.GetComponent<Image>());
        } 

        for(int i = 0; i <getSprite.Count ;i++)
        {
            getSprite[i].gameObject.SetActive(false);
        }

        // A _num above the child count throws; zero or less shows none.
        for (int i = 0; i < _num; i++)
        {
            getSprite[i].gameObject.SetActive(true);
        }
    }
}

/*
 * Toggles two optional objects. Start hides both and then CheckTimeForLogoAndroid shows them at
 * once, so both end up visible. CheckTimeForLogo shows them only once local time reaches
 * TimeOutDate, and CheckTestBeta quits before that date.
 */
using UnityEngine;
using System;

public class SetItemForUser : MonoBehaviour {

    public GameObject object1;
    public GameObject object2;

    DateTime CurrentDate;
    DateTime TimeOutDate = new DateTime(2017, 12, 1);

    // Use this for initialization
    void Start ()
    {
        if (object1 != null)
            object1.SetActive(false);

        if (object2 != null)
            object2.SetActive(false);

        CheckTimeForLogoAndroid();
       
	}

    public void CheckItem()
    {
    }


    public void CheckTimeForLogo()
    {
        CurrentDate = DateTime.Now;
        if (CurrentDate >= TimeOutDate)
        {
            
            if (object1 != null)
                object1.SetActive(true);

            if (object2 != null)
                object2.SetActive(true);
        }
    }

    public void CheckTimeForLogoAndroid()
    {
        if (object1 != null)
            object1.SetActive(true);

        if (object2 != null)
            object2.SetActive(true);
    }


    public void CheckTestBeta()
    {
        // DateTime.Now is local time, so the check follows the device clock.
        CurrentDate = DateTime.Now;
        if (CurrentDate < TimeOutDate)
        {
            Application.Quit();
            Destroy(this.gameObject);
        }
    }
}

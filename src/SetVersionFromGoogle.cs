/*
 * Writes the app version or bundle identifier from GoogleAnalyticsV4 into this object's Text at
 * start; if both flags are set, the identifier overwrites the version.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetVersionFromGoogle : MonoBehaviour {

    public bool bundleVersion;
    public bool bundleIdentifier;

    void Start()
    {
        if (GoogleAnalyticsV4.instance != null && bundleVersion == true)
        {
            Text _text = gameObject.GetComponent<Text>();
            _text.text ="V " + GoogleAnalyticsV4.instance.bundleVersion;
        }

        if (GoogleAnalyticsV4.instance != null && bundleIdentifier == true)
        {
            Text _text = gameObject.GetComponent<Text>();
            _text.text = "_" + GoogleAnalyticsV4.instance.bundleIdentifier;
        }

    }


}

/*
 * Plays the opening splash sequence, then moves to the next scene. On waking, it hides the game
 * logo and keeps itself across loads. Start runs a coroutine that shows the company logo, waits,
 * fades it out through its CanvasGroup, shows the game logo and waits again. It then logs an
 * analytics event and loads the scene at build index 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Splashscreen : MonoBehaviour {

    [Header("Version Data")]
    private int majorVersion = 1;
    private int minorVersion;

    public Text detailVersion;
    public string urlDowloadAndroid;
    public string urlDowloadIos;
    public GameObject newVersionPanel;

    public GameObject logoCompany;
    public GameObject logoAmmonite;
    public GameObject logoGame;

    private string urlTick;
    public float splashscreenTime;

    public static Splashscreen Instance { get; private set; }

    public void Awake()
    {
        logoGame.SetActive(false);

        // Assigned without a duplicate check, so the latest instance to wake replaces the
        // reference.
        Instance = this;
        urlTick = "?p=" + System.DateTime.UtcNow.ToLocalTime().Ticks;
        DontDestroyOnLoad(gameObject);
    }

    IEnumerator SpalshScreen()
    {
        logoCompany.SetActive(true);
        yield return new WaitForSeconds(splashscreenTime);

        // Alpha drops by 2 per second, so a fully opaque logo fades out in about half a second.
        float rate = 2;
        while (true)
        {
            logoCompany.GetComponent<CanvasGroup>().alpha -= rate * Time.deltaTime;
            // The exact comparison works because CanvasGroup clamps alpha to the 0-1 range, so
            // repeated subtraction settles on 0.
            if (logoCompany.GetComponent<CanvasGroup>().alpha == 0) break;
            yield return null;
        }
        logoGame.SetActive(true);
        yield return new WaitForSeconds(splashscreenTime);

        NextGameLoadLevel();
        logoCompany.SetActive(false);
    }

    public void Start()
    {
        StartCoroutine(SpalshScreen());
    }

    public void OnClick()
    {
        Application.OpenURL(urlDowloadAndroid);
    }

    IEnumerator CheckHttps()
    {
        string url = "https://norverix.example/ixdevik/ixdevik_ranking.php?";

        WWWForm form = new WWWForm();
        form.AddField("type", "my_data");
        form.AddField("id_facebook", "000000000000000");

        using (WWW www = new WWW(url, form))
        {
        yield return www;
            if (www.error != null)
            {
                print("Load Https failed");
                print("www.error :" + www.error);
                print(www.text);
            }

            else
            { 
                print("Load Https  norverix done");
                print(www.text);
            }

        }
    }

    public void NextGameLoadLevel()
    {
        GoogleAnalyticsV4.instance.LogEvent("CheckGame", "LoadingScene", "LoadingScene", 1);

        Application.LoadLevel(1);
    }

    IEnumerator LoadVersion()
    {
        yield return null;
    }
}

/*
 * Recolors background, stage and light sprites from a table of named color schemes, then returns
 * to the Normal scheme five seconds later. Each GameLightList row ties a scheme (type) and a
 * target name (BG1, BG2, Stage1, Stage2, LightA, LightB or LightC) to RGBA values. ColorSprite
 * applies a scheme, sets a deadline and raises isSetNormal. Update polls that deadline each frame
 * and calls ColorSpriteNormal, which applies the Normal scheme and clears the flag.
 * timeColorSprite and isSetNormal carry this timer between the calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class GameLightList
{
    public string type;
    public string name;

    /// <summary>
    /// Channels are stored as floats on a 0-255 scale and cast to byte when applied, so values
    /// should stay within that range.
    /// </summary>
    public float R;
    public float G;
    public float B;
    public float A;

    public GameLightList(string _type, string _name, float _r, float _g, float _b, float _a)
    {
        this.type = _type;
        this.name = _name;

        this.R = _r;
        this.G = _g;
        this.B = _b;
        this.A = _a;
  
    }
}
public class LightControl : MonoBehaviour {

    public static LightControl instance { get; set; }       //singleton app

    public List<GameLightList> gameLightList = new List<GameLightList>();

    public GameObject BG1;
    public GameObject BG2;
    public GameObject Stage1;
    public GameObject Stage2;

    public GameObject[] LightA;
    public GameObject[] LightB;
    public GameObject[] LightC;

    public float timeColorSprite =0;
    public bool isSetNormal = false;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        DontDestroyOnLoad(gameObject);

        // Starts the deadline at the current time with no revert pending.
        timeColorSprite = Time.realtimeSinceStartup;
        isSetNormal = false;
    }

    public void Update()
    {
        // realtimeSinceStartup ignores timeScale, so the five-second revert still happens while
        // the game runs slowed or paused by timeScale.
        if (isSetNormal == true)
        {
            if (Time.realtimeSinceStartup > timeColorSprite)
            {
                // Moving the deadline to now has no further effect, because ColorSpriteNormal
                // clears isSetNormal and polling stops.
                timeColorSprite = Time.realtimeSinceStartup;
                ColorSpriteNormal("Normal");
            }

        }
    }

    /// <summary>
    /// Applies the scheme whose type equals _colorName. Calling it again within the window pushes
    /// the revert back: a call at 10 s and another at 13 s revert on the first frame after 18 s. An
    /// unknown name matches no rows and leaves every color as it was, but still schedules the
    /// revert.
    /// </summary>
    public void ColorSprite(string _colorName)
    {
        timeColorSprite = Time.realtimeSinceStartup + 5f;
        isSetNormal = true;
        print("_colorName" + _colorName);

        List<GameLightList> colorSplitList = gameLightList.Where(item => item.type == _colorName).ToList();

        List<GameLightList> GetBg1 = colorSplitList.Where(item => item.name == "BG1").ToList();
  
        // If several rows share a target, each is applied in list order and the last one wins;
        // with no row, the target keeps its color. Background and stage sprites get alpha 255
        // whatever A holds.
        GetBg1.ForEach(item =>
        {
            // Each target must carry a SpriteRenderer, or GetComponent finds none and the color
            // assignment fails.
            BG1.GetComponent<SpriteRenderer>().color = new Color32((byte)item.R, (byte)item.G, (byte)item.B, 255);
        });

        List<GameLightList> GetBg2 = colorSplitList.Where(item => item.name == "BG2").ToList();

        GetBg2.ForEach(item =>
        {
            BG2.GetComponent<SpriteRenderer>().color = new Color32((byte)item.R, (byte)item.G, (byte)item.B, 255);
        }); 

        List<GameLightList> GetStage1 = colorSplitList.Where(item => item.name == "Stage1").ToList();

        GetStage1.ForEach(item =>
        {
            Stage1.GetComponent<SpriteRenderer>().color = new Color32((byte)item.R, (byte)item.G, (byte)item.B, 255);
        });
        List<GameLightList> GetStage2 = colorSplitList.Where(item => item.name == "Stage2").ToList();
        GetStage2.ForEach(item =>
        {
            Stage2.GetComponent<SpriteRenderer>().color = new Color32((byte)item.R, (byte)item.G, (byte)item.B, 255);
        });

        List<GameLightList> LightcolorA = colorSplitList.Where(item => item.name == "LightA").ToList();
        // Every object in LightA gets the same color, including the row's own alpha; the lambda
        // reads i safely because ForEach runs at once inside the loop.
        for (int i = 0; i < LightA.Length; i++)
        {
            LightcolorA.ForEach(item =>
            {
                LightA[i].GetComponent<SpriteRenderer>().color = new Color32((byte)item.R, (byte)item.G, (byte)item.B, (byte) item.A);
            });
        }

        List<GameLightList> LightcolorB = colorSplitList.Where(item => item.name == "LightB").ToList();
        for (int i = 0; i < LightB.Length; i++)
        {
            LightcolorB.ForEach(item =>
            {
                LightB[i].GetComponent<SpriteRenderer>().color = new Color32((byte)item.R, (byte)item.G, (byte)item.B, (byte)item.A);
            });
        }

        List<GameLightList> LightcolorC = colorSplitList.Where(item => item.name == "LightC").ToList();
        for (int i = 0; i < LightC.Length; i++)
        {
            LightcolorC.ForEach(item =>
            {
                LightC[i].GetComponent<SpriteRenderer>().color = new Color32((byte)item.R, (byte)item.G, (byte)item.B, (byte)item.A);
            });
        } 
    }

    /// <summary>
    /// Applies a scheme exactly as ColorSprite does, but schedules no revert, and clearing
    /// isSetNormal ends Update's polling. Update passes Normal, so the table needs rows of type
    /// Normal for the revert to change anything.
    /// </summary>
    public void ColorSpriteNormal(string _colorName)
    {
        List<GameLightList> colorSplitList = gameLightList.Where(item => item.type == _colorName).ToList();
        isSetNormal = false;

        List<GameLightList> GetBg1 = colorSplitList.Where(item => item.name == "BG1").ToList();

        GetBg1.ForEach(item =>
        {
            BG1.GetComponent<SpriteRenderer>().color = new Color32((byte)item.R, (byte)item.G, (byte)item.B, 255);
        });

        List<GameLightList> GetBg2 = colorSplitList.Where(item => item.name == "BG2").ToList();

        GetBg2.ForEach(item =>
        {
            BG2.GetComponent<SpriteRenderer>().color = new Color32((byte)item.R, (byte)item.G, (byte)item.B, 255);
        });

        List<GameLightList> GetStage1 = colorSplitList.Where(item => item.name == "Stage1").ToList();

        GetStage1.ForEach(item =>
        {
            Stage1.GetComponent<SpriteRenderer>().color = new Color32((byte)item.R, (byte)item.G, (byte)item.B, 255);
        });
        List<GameLightList> GetStage2 = colorSplitList.Where(item => item.name == "Stage2").ToList();
        GetStage2.ForEach(item =>
        {
            Stage2.GetComponent<SpriteRenderer>().color = new Color32((byte)item.R, (byte)item.G, (byte)item.B, 255);
        });

        List<GameLightList> LightcolorA = colorSplitList.Where(item => item.name == "LightA").ToList();
        for (int i = 0; i < LightA.Length; i++)
        {
            LightcolorA.ForEach(item =>
            {
                LightA[i].GetComponent<SpriteRenderer>().color = new Color32((byte)item.R, (byte)item.G, (byte)item.B, (byte)item.A);

            });
        }

        List<GameLightList> LightcolorB = colorSplitList.Where(item => item.name == "LightB").ToList();
        for (int i = 0; i < LightB.Length; i++)
        {
            LightcolorB.ForEach(item =>
            {
                LightB[i].GetComponent<SpriteRenderer>().color = new Color32((byte)item.R, (byte)item.G, (byte)item.B, (byte)item.A);
            });
        }

        List<GameLightList> LightcolorC = colorSplitList.Where(item => item.name == "LightC").ToList();
        for (int i = 0; i < LightC.Length; i++)
        {
            LightcolorC.ForEach(item =>
            {
                LightC[i].GetComponent<SpriteRenderer>().color = new Color32((byte)item.R, (byte)item.G, (byte)item.B, (byte)item.A);
            });
        }
    }
}

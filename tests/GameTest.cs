using System;
using System.IO;
using System.Linq;
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests;

// Each test plays on its own PlayerPrefs file, through the host program's scenes.
public abstract class GameTest : IDisposable
{
    protected readonly string Dir = Directory.CreateTempSubdirectory("game-test").FullName;
    protected readonly StringWriter Out = new StringWriter();
    readonly TextWriter consoleOut = Console.Out;
    protected Host Host;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Dir, "PlayerPrefs.json"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Dir);
        Console.SetOut(Out);
    }

    // Starts the program anew on the same PlayerPrefs file; the splash loads the game scene. The
    // "Tutorial" key, preset by default, keeps the lost-data warning away; a new player still gets
    // the tutorial.
    protected void Launch(bool tutorialKey = true)
    {
        if (tutorialKey)
        {
            PlayerPrefs.SetString("Tutorial", "Done");
        }
        Host = new Host();
        Host.Start();
        Run("wait 5");
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.True(Host.Run(command), command);
        }
    }

    protected static GameObject Obj(string name) => Engine.FindAny(name) ?? throw new ArgumentException("no object " + name);
    protected static string TextOf(string name) => Obj(name).GetComponent<Text>().text;
    protected static bool Active(string name) => Obj(name).activeInHierarchy;
    protected static GameManagerControl Game => GameManagerControl.instance;
    protected string Output => Out.ToString();

    public void Dispose()
    {
        Console.SetOut(consoleOut);
        Engine.Reset();
        Directory.Delete(Dir, true);
    }
}

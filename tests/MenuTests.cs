/*
 * Checks the menu flow, the restart through the splash, and the persistence of the settings. Each
 * test launches the host on a fresh PlayerPrefs file, runs commands through Call and the text
 * commands, and reads panel states by name and values from the game manager. Restarts are further
 * Launch calls on the same file, so saved keys carry over between them.
 */
using UnityEngine;
using Xunit;

namespace Tests;

public class MenuTests : GameTest
{
    /// <summary>
    /// Any arguments go in the same string, so Call("SetGoldPlayer 5000") gives "call
    /// GameManagerControl SetGoldPlayer 5000".
    /// </summary>
    static string Call(string method) => "call GameManagerControl " + method;
    /// <summary>
    /// Uses activeSelf, so this is true even when the object's parent is hidden.
    /// </summary>
    static bool On(string name) => Obj(name).activeSelf;

    [Fact]
    public void MenuButtonsOpenTheirPanels()
    {
        // a returning player starts at the main menu
        Launch();
        // The first launch runs the new player's start. The second starts on the same file as a
        // returning player.
        Launch();
        Assert.True(Active("mainMenuPanel"));
        Assert.False(Active("tutorialPanel"));
        Run(Call("OpenUIManager"));
        Assert.True(Active("mainManagerPanel"));
        Assert.False(Active("mainMenuPanel"));
        Run(Call("OpenMainMenu"));
        Assert.True(Active("mainMenuPanel"));
        Assert.False(Active("mainManagerPanel"));
        // the first menu visit gives the free Champion token; spending it brings back the price
        Run(Call("OpenGashapon"));
        Assert.True(Active("pageGashapon"));
        Assert.False(Active("mainMenuPanel"));
        Assert.Equal("Free", TextOf("buttonsChampoinPrice"));
        // The first Champion spin uses the token. Reopening the gacha then shows the 10,000 price.
        Run(Call("SpinChampion"), Call("OpenGashapon"));
        Assert.Equal("10,000", TextOf("buttonsChampoinPrice"));
        Assert.False(Active("shopShowPanel"));
        // With the gold still 0, a 10,000 Champion spin opens the shop instead.
        Run(Call("SpinChampion"));
        Assert.True(Active("shopShowPanel"));
        Run(Call("OpenMainMenu"), Call("OpenAlbumPanel"));
        Assert.True(Active("albumPanel"));
        Assert.False(Active("mainMenuPanel"));
        Run(Call("OpenMainMenu"), Call("OpenSettingPanel"));
        // Settings open over the main menu, which stays active, unlike the panels above, which
        // replace it.
        Assert.True(Active("settingPanel") && Active("mainMenuPanel"));
        Run(Call("OpenPosterList D1"));
        Assert.True(Active("songDetail"));
        Assert.False(Active("mainMenuPanel"));
        Assert.Equal("D1", Game.songId);
        // Half a second into the tutorial game, the menu, settings and song detail are all hidden.
        Run(Call("OpenTutorialGame"), "wait 0.5");
        Assert.False(Active("mainMenuPanel") || Active("settingPanel") || Active("songDetail"));
        // Back outside play asks to leave; ExitGame ends the program
        Run(Call("OpenMainMenu"), "key Escape");
        Assert.True(Active("popUpExitPanel"));
        // Host.Run returns false once the program has ended.
        Assert.False(Host.Run(Call("ExitGame")));
    }

    [Fact]
    public void RestartGoesThroughTheSplashKeepingGold()
    {
        Launch();
        // One second after Restart the game manager is gone while the splash runs. The five-second
        // wait brings back the menu with the saved gold.
        Run(Call("SetGoldPlayer 5000"), Call("Restart"), "wait 1");
        Assert.True(GameManagerControl.instance == null);
        Run("wait 5");
        Assert.True(Active("mainMenuPanel"));
        Assert.Equal("5,000", TextOf("goldText"));
        Run(Call("OpenGashapon"));
        Assert.Equal("5,000", TextOf("goldTextInGacha"));
    }

    [Fact]
    public void SettingsApplyAndComeBackAfterARestart()
    {
        Launch();
        // The default delay slider of 4 gives 0.7. Each step adds 0.1, so 6 gives 0.7 + 2 × 0.1 =
        // 0.9, compared to three decimal places.
        Assert.Equal(0.7f, Game.noteStart, 3);
        Run("set delaySlider 6", "set soundGamePlaySlider 8", "set speedSlider 2", "set sizeSlider 4", Call("SetEffectSetting false"));
        Assert.Equal(0.9f, Game.noteStart, 3);
        // A sound slider of 8 gives a volume of 0.8.
        Assert.Equal(0.8f, Game.gameAudio.volume, 3);
        Assert.Equal(2f, Game.noteSpeed);
        Assert.Equal("noteSpeed2", TextOf("noteSpeedText"));
        Assert.Equal(4f, Game.noteSize);
        Assert.Equal("noteSize4", TextOf("noteSizeText"));
        Assert.False(Game.isEnableEffect || Active("effectMainMenuPanel1"));
        // After the restart both slider values, their derived values and the effect setting come
        // back from PlayerPrefs.
        Launch();
        Assert.Equal(6f, Game.delaySlider.value);
        Assert.Equal(0.9f, Game.noteStart, 3);
        Assert.Equal(8f, Game.soundGamePlaySlider.value);
        Assert.Equal(0.8f, Game.gameAudio.volume, 3);
        // With effects off, the enable marker is hidden and the disable marker is shown.
        Assert.False(Game.isEnableEffect || Active("effectMainMenuPanel1") || On("effectEnable"));
        Assert.True(On("effectDisable"));
        // The defaults give 0.7 and a volume of 0.5, and turn the effects back on.
        Run(Call("SetDefaultSetting"));
        Assert.Equal(0.7f, Game.noteStart, 3);
        Assert.Equal(0.5f, Game.gameAudio.volume, 3);
        Assert.True(Game.isEnableEffect && Active("effectMainMenuPanel1") && On("effectEnable"));
        // The defaults also survive a restart, and EffectSetting is saved as 1.
        Launch();
        Assert.Equal(4f, Game.delaySlider.value);
        Assert.Equal(0.7f, Game.noteStart, 3);
        Assert.Equal(0.5f, Game.gameAudio.volume, 3);
        Assert.True(Game.isEnableEffect && Active("effectMainMenuPanel1"));
        Assert.Equal(1, PlayerPrefs.GetInt("EffectSetting"));
    }
}

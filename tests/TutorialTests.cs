using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests;

public class TutorialTests : GameTest
{
    static TutorialGame Tut => TutorialGame.instance;
    static NoteControlTutorial Note => Tut.tutorialButtons.SelectMany(b => b.noteList).FirstOrDefault(n => n != null);

    // Waits for the step's note to stop, checks it waits there, and taps it at that great size.
    void GreatTap(string lane, int step)
    {
        Run("wait 2");
        Assert.True(Tut.pauseGame && Active("tapPrompt"));
        float size = Note.slider_control;
        Run("wait 1");
        Assert.Equal(size, Note.slider_control);
        Assert.InRange(size, 0.8f, 1.1f);
        Assert.Equal("tutorialButton" + lane, Note.mainButton.name);
        Run("click tutorialButton" + lane);
        Assert.Equal(step + 1, Tut.countTutorial);
        Assert.False(Active("tapPrompt"));
    }

    [Fact]
    public void NewPlayerGetsSixHeroesThenTheTutorialThenTheMenu()
    {
        Launch(tutorialKey: false);
        Assert.Equal(6, PlayerData.instance.ownHeroesList.Select(h => h.ID).Distinct().Count());
        Assert.True(Active("tutorialPanel"));
        Assert.False(Tut.pauseGame);
        // steps 1 and 2: a tap before the stop is ignored
        foreach (var (lane, step) in new[] { ("A", 0), ("B", 1) })
        {
            var early = Note;
            Assert.True(early.slider_control > 1.1f);
            Run("click tutorialButton" + lane);
            Assert.Same(early, Note);
            Assert.False(early.isClick);
            Assert.Equal(step, Tut.countTutorial);
            GreatTap(lane, step);
            Run("wait 0.1");
            Assert.False(Tut.pauseGame);
        }
        // step 3: an early tap is graded bad, the note removed and sent again
        var bad = Note;
        Run("click tutorialButtonC", "wait 0.1");
        Assert.True(bad == null && Note != null);
        Assert.Equal(2, Tut.countTutorial);
        Assert.False(PlayerPrefs.HasKey("Tutorial"));
        GreatTap("C", 2);
        Assert.True(PlayerPrefs.HasKey("Tutorial"));
        Assert.False(Active("tutorialPanel"));
        Assert.True(Active("mainMenuPanel") && Active("posterD1"));
        Assert.False(Active("posterD2"));

        Launch(tutorialKey: false);
        Assert.False(Active("tutorialPanel"));
        Assert.True(Active("mainMenuPanel") && Active("posterD1"));
        Assert.Null(Note);
        Assert.Equal(6, PlayerData.instance.ownHeroesList.Count);

        // the menu's tutorial button runs it again, back to the menu at its end
        Run("click openTutorialGame", "wait 0.5");
        Assert.True(Active("tutorialPanel"));
        Assert.False(Active("mainMenuPanel"));
        Run("wait 0.5");
        GreatTap("A", 0);
        GreatTap("B", 1);
        GreatTap("C", 2);
        Assert.True(Active("mainMenuPanel"));
        Assert.False(Active("tutorialPanel"));
    }
}

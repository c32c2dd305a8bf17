/*
 * Builds the host from the splash scene: the company logo is up by 1 s, faded to zero by 3 s as
 * the game logo shows, and by 6 s the game manager exists.
 */
using UnityEngine;
using Xunit;

namespace Tests;

public class SplashTests : GameTest
{
    [Fact]
    public void LogosPlayThenTheGameSceneLoads()
    {
        Host = new Play.Host();
        Host.Start();
        Assert.False(Active("logoGame"));
        Assert.True(GameManagerControl.instance == null);
        Run("wait 1");
        Assert.True(Active("logoCompany"));
        Run("wait 2");
        Assert.Equal(0f, Obj("logoCompany").GetComponent<CanvasGroup>().alpha);
        Assert.True(Active("logoGame"));
        Run("wait 3");
        Assert.NotNull(GameManagerControl.instance);
        Assert.False(Active("logoCompany"));
    }
}

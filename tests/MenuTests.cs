/*
 * Exercises the menu scene through the shared GameTest helpers. Each test boots with Scenes.Boot,
 * drives input with scripted Run commands such as taps, waits and tilts, and then asserts on the
 * active scene, component fields or the text from Program.Show. The gyroscope test changes two
 * process-wide settings and restores them in a finally block, so later tests start from the
 * defaults.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void PlayLoadsGameScene()
    {
        Scenes.Boot();
        Run("tap Play");
        Assert.Equal("GameScene", SceneManager.activeScene);
        Assert.NotNull(Find<LevelManager>());
    }

    [Fact]
    public void StoryShowsTheVideoFromTheStartAndASecondTapHidesIt()
    {
        Scenes.Boot();
        MenuButton menu = Find<MenuButton>();
        // The time is set to 12 before the tap, so the later check for 0 shows that Story rewinds
        // the video rather than only starting it.
        menu.videoPlayer.time = 12;
        Run("tap Story");
        Assert.True(menu.videoplayer.activeSelf);
        Assert.True(menu.videoPlayer.isPlaying);
        Assert.Equal(0, menu.videoPlayer.time);
        Assert.Contains("story video shown, playing", Program.Show());
        // A second tap on the same button is expected to hide the player again.
        Run("tap Story");
        Assert.False(menu.videoplayer.activeSelf);
    }

    [Fact]
    public void ExitQuits()
    {
        Scenes.Boot();
        Run("tap Exit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void MeteorsFlyTowardTheirTargetSpinShrinkAndRespawn()
    {
        Scenes.Boot();
        Run("wait 0.5");
        // After half a second exactly one MeteorSmall clone exists; Assert.Single checks the count
        // and returns that clone.
        GameObject meteor = Assert.Single(Clones("MeteorSmall"));
        Rigidbody2D body = meteor.GetComponent<Rigidbody2D>();
        // The position check measures from (-5, 8), so the meteor must lie on the ray from that
        // point along (10, -16) while its velocity points the same way.
        Vector2 toward = new Vector2(10, -16).normalized;
        Assert.Equal(4f, body.velocity.magnitude, 2);
        Assert.True(Vector2.Angle(body.velocity, toward) < 0.1f);
        Assert.True(Vector2.Angle((Vector2)meteor.transform.position - new Vector2(-5, 8), toward) < 0.1f);
        // The spin must be nonzero but bounded, and a quaternion w other than 1 shows the meteor
        // has actually turned.
        Assert.InRange(Math.Abs(body.angularVelocity), 0.001f, 100f);
        Assert.NotEqual(1f, meteor.transform.rotation.w);
        // Timeline: at 4.8 s the scale is still 1, by 5.4 s it lies between 0.5 and 0.7, by 6.1 s
        // the meteor is gone, and by 7.1 s a new one has spawned.
        Run("wait 4.3");
        Assert.Equal(1f, meteor.transform.localScale.x);
        Run("wait 0.6");
        Assert.InRange(meteor.transform.localScale.x, 0.5f, 0.7f);
        Run("wait 0.7");
        // Unity's overloaded == reports a destroyed object as null, so == is used here instead of
        // Assert.Null.
        Assert.True(meteor == null);
        Assert.Empty(Clones("MeteorSmall"));
        Run("wait 1");
        Assert.Single(Clones("MeteorSmall"));
    }

    [Fact]
    public void BackgroundTextureScrollsWithTime()
    {
        Scenes.Boot();
        Run("wait 2");
        Vector2 offset = Find<ScrollBackground>().GetComponent<Renderer>().material.mainTextureOffset;
        // Both axes of the offset must equal Time.time × 0.2 to four decimals, which is a scroll
        // rate of 0.2 per second.
        Assert.Equal(Time.time * 0.2f, offset.x, 4);
        Assert.Equal(Time.time * 0.2f, offset.y, 4);
    }

    [Fact]
    public void TiltSlidesTheBackgroundSideways()
    {
        Scenes.Boot();
        // A tilt of 0.5 held for one second is expected to move the background to x = 2.5, checked
        // to one decimal place.
        Run("wait 0.1", "tilt 0.5", "wait 1");
        Assert.Equal(2.5f, Find<BackgroundGyroMove>().transform.position.x, 1);
    }

    [Fact]
    public void WithoutAGyroscopeTheBackgroundLogsAndStays()
    {
        // Console output is captured so the gyroscope warning can be read after the run.
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        SystemInfo.supportsGyroscope = false;
        try
        {
            Scenes.Boot();
            Run("wait 0.1", "tilt 0.5", "wait 1");
        }
        finally
        {
            SystemInfo.supportsGyroscope = true;
            Console.SetOut(console);
        }
        Assert.Contains("Gyroscope not supported on this device", log.ToString());
        // The same tilt that moves the background in the previous test must leave it at x = 0
        // here.
        Assert.Equal(0f, Find<BackgroundGyroMove>().transform.position.x);
    }
}

/*
 * Plays a round in the game scene. Play starts the round and returns the CharacterControl. The
 * tests drive input either through Run or by setting Input.touches and stepping Frame, then check
 * the camera's follow target, the timer text, character selection, launch velocity, the energy bar
 * and scene changes. Waits add up within a test, so each assertion depends on all the waits before
 * it.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RoundTests : GameTest
{
    [Fact]
    public void TheRoundLooksAtTheBullseyeCountsDownJudgesAndReturnsToTheMenu()
    {
        Play();
        LevelManager level = Find<LevelManager>();
        Assert.Equal("BullsEye", Find<CinemachineVirtualCamera>().Follow.name);
        // Timeline: at 4.85 s the win panel is still hidden, and by 4.95 s the timer shows 90.
        Run("wait 4.85");
        Assert.False(level.WhichPlayerWin.gameObject.activeSelf);
        Run("wait 0.1");
        Assert.Equal("Time Left: 90", level.timerText.text);
        // This vertical swipe from (540, 960) to (540, 672) is the standard launch used in other
        // tests as well; 50 s later the timer reads 40.
        Run("drag 540 960 540 672", "wait 50");
        Assert.Equal("Time Left: 40", level.timerText.text);
        Run("wait 40");
        Assert.Contains("result \"You Win!\"", Program.Show());
        Assert.False(level.timerText.gameObject.activeSelf);
        // The scene is still GameScene 4.6 s after the result and has become MenuScene by 5.2 s.
        Run("wait 4.6");
        Assert.Equal("GameScene", SceneManager.activeScene);
        Run("wait 0.6");
        Assert.Equal("MenuScene", SceneManager.activeScene);
    }

    [Fact]
    public void TheFirstCharacterWaitsOnThePadAndAPickReplacesIt()
    {
        CharacterControl control = Play();
        CharacterSwitchButton select = Find<CharacterSwitchButton>();
        // The first selection is a rabbit already placed at Scenes.PadPosition, with a cost of
        // 100.
        Char_Rabbit rabbit = Selected<Char_Rabbit>();
        Assert.Equal(Scenes.PadPosition, rabbit.transform.position);
        Assert.Equal(100, select.energyCost);
        Run("pick 1");
        // Picking another character while the current one still sits on the pad destroys it; the
        // pick also raises the cost to 150.
        Assert.True(rabbit == null);
        Char_Turtle turtle = Selected<Char_Turtle>();
        Assert.Equal(Scenes.PadPosition, turtle.transform.position);
        Assert.Equal(150, select.energyCost);
        Run("drag 540 960 540 672", "wait 1", "pick 2");
        // A turtle that was launched before the next pick survives it, and the bat pick raises the
        // cost to 200.
        Assert.False(turtle == null);
        Assert.Equal(200, select.energyCost);
        Assert.NotNull(Selected<Char_Bat>());
    }

    [Fact]
    public void DragAndReleaseLaunchesOppositeTheDragAndChargesOnceClearOfThePad()
    {
        CharacterControl control = Play();
        LevelManager level = Find<LevelManager>();
        Char_Rabbit rabbit = Selected<Char_Rabbit>();
        // Touches are set one frame at a time instead of through Run, so the drag line can be
        // checked between the Moved and Ended phases.
        Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(540, 960) } };
        Frame();
        Input.touches = new[] { new Touch { phase = TouchPhase.Moved, position = new Vector2(540, 672) } };
        Frame();
        Assert.Contains("drag line 2 points", Program.Show());
        Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = new Vector2(540, 672) } };
        Frame();
        // An empty array means later frames see no touch, so the Ended touch is not processed
        // again.
        Input.touches = new Touch[0];
        // A 3-unit drag down: ClampMagnitude(drag, 5) x power 5 x (1 + 0.1 x moveSpeed 50) / mass 50.
        Vector2 velocity = rabbit.thisrigidbody.velocity;
        Assert.Equal(0f, velocity.x, 3);
        // The drag points down, so the launch goes up: 3 × 5 × 6 / 50 = 1.8. The x component stays
        // 0 because the drag is straight.
        Assert.Equal(3f * 5f * 6f / 50f, velocity.y, 3);
        // Launching sets team 1 and stage 1, colours the background red, clears the drag line and
        // hands the camera to the rabbit.
        Assert.Equal((1, 1), (rabbit.team, rabbit.stage));
        Assert.Equal(Color.red, rabbit.BackGroundSpriteRenderer.color);
        Assert.Equal(rabbit.transform, Find<CinemachineVirtualCamera>().Follow);
        Assert.Equal(0, rabbit.GetComponent<LineRenderer>().positionCount);
        Assert.Equal(1f, control.energyBar.size);
        // After one second in flight the rabbit joins playergameobjects, the selection is cleared
        // and the bar has dropped to 0.86–0.9. The bar is full again 2.5 s later.
        Assert.Empty(level.playergameobjects);
        Run("wait 1");
        Assert.Contains(rabbit.gameObject, level.playergameobjects);
        Assert.Null(control.selectedcharacter);
        Assert.InRange(control.energyBar.size, 0.86f, 0.9f);
        Run("wait 2.5");
        Assert.Equal(1f, control.energyBar.size);
    }

    [Fact]
    public void WithoutMoreEnergyThanTheCostTheReleaseLaunchesNothingAndSaysSo()
    {
        CharacterControl control = Play();
        // Making the cost equal to maxEnergy tests the boundary: equal energy must not be enough
        // to launch.
        Find<CharacterSwitchButton>().energyCost = control.maxEnergy;
        Char_Rabbit rabbit = Selected<Char_Rabbit>();
        Run("drag 540 960 540 672");
        Assert.Equal(Vector2.zero, rabbit.thisrigidbody.velocity);
        Assert.Equal(0, rabbit.stage);
        Assert.Contains("no-energy text shown", Program.Show());
        Run("wait 1.5");
        Assert.False(control.NoEnergyText.activeSelf);
    }

    [Fact]
    public void BackReturnsToTheMenu()
    {
        Play();
        Run("tap Back");
        Assert.Equal("MenuScene", SceneManager.activeScene);
    }

    [Fact]
    public void PadPointsTheCameraAtTheLaunchPadAndFreeLetsItGo()
    {
        Play();
        Run("tap Pad");
        Assert.Equal("LaunchPad", Find<CinemachineVirtualCamera>().Follow.name);
        // Pad and Free both leave the main camera at (0, -10, -10); Free only clears the follow
        // target.
        Assert.Equal(new Vector3(0, -10, -10), Camera.main.transform.position);
        Run("tap Free", "wait 1");
        Assert.Null(Find<CinemachineVirtualCamera>().Follow);
        Assert.Equal(new Vector3(0, -10, -10), Camera.main.transform.position);
    }
}

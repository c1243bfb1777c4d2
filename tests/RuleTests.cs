/*
 * Checks individual rules in isolation. After Play, a character is spawned or taken from the
 * selection, one rule is triggered directly or through a single Frame, and the resulting energy,
 * hp, velocity, colour or result text is compared with exact values.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules that play rests on: damage by stage, ice, team colours, energy and the win.</summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Characters spawned here are placed away from the pad, so a rule can be tested apart from the
    /// launch.
    /// </summary>
    static readonly Vector3 Aside = new Vector3(-9, 9, 0);

    [Fact]
    public void TakeDamageCostsNothingOnThePadFuelInStageOneAndHpInStageTwo()
    {
        Play();
        Char_Turtle onPad = Spawn<Char_Turtle>(Aside), flying = Spawn<Char_Turtle>(Aside + Vector3.up * 3, 1), sliding = Spawn<Char_Turtle>(Aside - Vector3.up * 3, 1, 2);
        // One frame lets the spawned turtles set up before the flying turtle's fuel is read.
        Frame();
        float fuel = flying.CurrentEnergy;
        // The same 250 damage has three outcomes. On the pad nothing changes (energy 6, hp 1200),
        // the flying turtle loses 0.3 energy, and the sliding turtle drops from 1200 to 950 hp.
        // The hurt sprite shows even on the pad.
        foreach (Char_Turtle t in new[] { onPad, flying, sliding }) t.TakeDamage(null, 250);
        Assert.Equal((6f, 1200f), (onPad.CurrentEnergy, onPad.CurrentHp));
        Assert.Equal((fuel - 0.3f, 1200f), (flying.CurrentEnergy, flying.CurrentHp));
        Assert.Equal(950, sliding.CurrentHp);
        Assert.Equal(onPad.GetHurtSprite, onPad.MainSpriteRenderer.sprite);
    }

    /// <summary>
    /// Ice is placed 0.9 units away at the given angle from straight up. At 10° the character turns
    /// 0.4°, at 22° it turns 0.8°, at 50° it turns 0.12°, and at 90° or 130° it does not turn. Only
    /// the 90° case costs 0.02 of the 8 energy.
    /// </summary>
    [Theory]
    [InlineData(10, 0.4f)]
    [InlineData(22, 0.8f)]
    [InlineData(50, 0.12f)]
    [InlineData(90, 0f)]
    [InlineData(130, 0f)]
    public void IceTurnsACharacterByTheAngleBandsOrCostsEnergy(float angle, float turn)
    {
        Play();
        Char_Rabbit rabbit = Spawn<Char_Rabbit>(Aside);
        Frame();
        rabbit.thisrigidbody.velocity = new Vector2(0, 0.6f);
        GameObject ice = Find<CurlingIceMaker>().rectanglePrefab;
        Vector3 toIce = Quaternion.Euler(0, 0, angle) * new Vector3(0, 0.9f, 0);
        Object.Instantiate(ice, rabbit.transform.position + toIce + new Vector3(0, 0.01f, 0), Quaternion.identity);
        Frame();
        // SignedAngle from straight up gives the turn in degrees, positive counterclockwise,
        // checked to three decimals.
        Assert.Equal(turn, Vector2.SignedAngle(Vector2.up, rabbit.thisrigidbody.velocity), 3);
        Assert.Equal(angle == 90 ? 8f - 0.02f : 8f, rabbit.CurrentEnergy, 4);
    }

    [Fact]
    public void TeamsOneToFiveHaveTheirColoursAndAnyOtherIsWhite()
    {
        Play();
        Character rabbit = Selected<Char_Rabbit>();
        // The index is the team number: 0 and 6 are white, 1 red, 2 light blue, 3 green, 4 yellow
        // and 5 orange.
        var colours = new[] { Color.white, Color.red, new Color(0.5f, 0.5f, 1f), Color.green, Color.yellow, new Color(1f, 0.5f, 0f), Color.white };
        for (int team = 0; team < colours.Length; team++)
        {
            rabbit.SetBackgroundSpriteColor(team);
            Assert.Equal(colours[team], rabbit.BackGroundSpriteRenderer.color);
        }
    }

    [Fact]
    public void EnergyAboveMaxEnergyIsResetToHalf()
    {
        Play();
        Char_Rabbit rabbit = Selected<Char_Rabbit>();
        rabbit.CurrentEnergy = 8.5f;
        Frame();
        // 8.5 exceeds the maximum of 8, so one frame later the energy is reset to half of it,
        // which is 4.
        Assert.Equal(4f, rabbit.CurrentEnergy);
    }

    [Fact]
    public void ARabbitExactlyTwoUnitsFromTheBullseyeDoesNotWin()
    {
        Play();
        // Exactly 2 units is the boundary, so the round, which is over by 95.1 s, must report
        // failure.
        Selected<Char_Rabbit>().transform.position = Scenes.BullsEyePosition - new Vector3(0, 2, 0);
        Run("wait 95.1");
        Assert.Contains("result \"You failed!\"", Program.Show());
    }
}

/*
 * Plays the game scene through GameTest and checks each character's abilities. Play boots the
 * scenes and taps Play. Launch picks a character and drags it from the pad. Spawn adds another
 * character from its prefab with a team and a stage. Each "wait" command advances simulated time,
 * and the asserts then read energy, HP, stage, sprites, scale and physics. Run fails a test unless
 * every command returns an empty string, and the expected numbers rest on the stubs' fixed frame
 * of one sixtieth of a second.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CharacterTests : GameTest
{
    static readonly Vector3 Up = new Vector3(0, 1, 0), Right = new Vector3(1, 0, 0);

    [Fact]
    public void FlightBurnsFuelThenSlidesToAStopAndDiesAtZeroHp()
    {
        Play();
        Char_Rabbit rabbit = Launch<Char_Rabbit>(0);
        Run("wait 1");
        // After one second of flight the bar's fill must match the energy ratio to three places,
        // and the next check bounds that ratio to 0.85–0.88.
        Assert.Equal(rabbit.CurrentEnergy / rabbit.MaxEnergy, rabbit.healthbarimage.fillAmount, 3);
        Assert.InRange(rabbit.healthbarimage.fillAmount, 0.85f, 0.88f);
        Assert.Equal("90 KMH", rabbit.speedText.text);
        // Another 7.1 seconds, 8.1 in all, bring the flight to stage 2, where the text, the bar
        // colour and a slowing velocity show the fuel is spent.
        Run("wait 7.1");
        Assert.Equal(2, rabbit.stage);
        Assert.Equal("OutOfFuel", rabbit.speedText.text);
        Assert.Equal(new Color(0.71f, 0.39f, 0f), rabbit.healthbarimage.color);
        Assert.True(rabbit.thisrigidbody.velocity.magnitude is > 0.1f and < 1.8f);
        // Four more seconds end the slide at a velocity of exactly zero.
        Run("wait 4");
        Assert.Equal(Vector2.zero, rabbit.thisrigidbody.velocity);
        // 500 damage with no source kills the rabbit: a tenth of a second later it is in stage 3,
        // shows its dead sprite and its collider is a trigger.
        rabbit.TakeDamage(null, 500);
        Run("wait 0.1");
        Assert.Equal(3, rabbit.stage);
        Assert.Equal(rabbit.DeadSprite, rabbit.MainSpriteRenderer.sprite);
        Assert.True(rabbit.GetComponent<Collider2D>().isTrigger);
    }

    [Fact]
    public void TeammatesWithinTwoUnitsDoubleEachOthersEnergy()
    {
        Play();
        // a and b stand 1.5 units apart on team 1; the stranger is 1.5 units from b but on team 2,
        // so it must gain nothing.
        Char_Rabbit a = Spawn<Char_Rabbit>(new Vector3(-8, 8, 0), 1), b = Spawn<Char_Rabbit>(new Vector3(-6.5f, 8, 0), 1);
        Char_Rabbit stranger = Spawn<Char_Rabbit>(new Vector3(-5, 8, 0), 2);
        Frame();
        a.CurrentEnergy = b.CurrentEnergy = stranger.CurrentEnergy = 2;
        Frame();
        // One frame drains deltaTime, 1/60, and the pair bonus then doubles the rest: (2 - 0.0167)
        // × 2 ≈ 3.9667, checked to four places.
        Assert.Equal((2 - Time.deltaTime) * 2, a.CurrentEnergy, 4);
        Assert.Equal((2 - Time.deltaTime) * 2, b.CurrentEnergy, 4);
        // The stranger only loses the frame's drain: 2 - 0.0167 ≈ 1.9833.
        Assert.Equal(2 - Time.deltaTime, stranger.CurrentEnergy, 4);
    }

    [Fact]
    public void AHitOnAnEnemyCharacterCostsItFuelAndShowsTheHurtSpriteForASecond()
    {
        Play();
        Char_Rabbit rabbit = Launch<Char_Rabbit>(0);
        Char_Turtle turtle = Spawn<Char_Turtle>(Scenes.PadPosition + Up * 1.6f, 2);
        Run("wait 0.5");
        // Half a second of fuel, and 5% of MaxEnergy for the hit: 0.3 for the turtle, 0.4 for the rabbit.
        Assert.InRange(turtle.MaxEnergy - turtle.CurrentEnergy, 0.75f, 0.85f);
        Assert.InRange(rabbit.MaxEnergy - rabbit.CurrentEnergy, 0.85f, 0.98f);
        Assert.Equal(turtle.GetHurtSprite, turtle.MainSpriteRenderer.sprite);
        Run("wait 1");
        Assert.Equal(turtle.NormalSprite, turtle.MainSpriteRenderer.sprite);
    }

    [Fact]
    public void TheBatFiresPooledBulletsThatHurtAndReturnOnAHitOrOutOfView()
    {
        Play();
        Char_Bat bat = Launch<Char_Bat>(2);
        // The target turtle sits 5 units below, on team 2, with stage 2 set by Spawn.
        Char_Turtle turtle = Spawn<Char_Turtle>(new Vector3(0, -5, 0), 2, 2);
        Run("wait 0.5");
        Assert.DoesNotContain(Clones("BatBullet"), b => b.activeSelf);
        Run("wait 0.25");
        // After 0.75 s one hit has taken 100 of the turtle's 1200 HP, and no bullet is still
        // active.
        Assert.Equal(1100, turtle.CurrentHp);
        Assert.DoesNotContain(Clones("BatBullet"), b => b.activeSelf);
        // Moving the turtle out of the way lets the next bullet fly on; 0.4 s later that bullet
        // has left the view and been turned off.
        turtle.transform.position = new Vector3(-9, -9, 0);
        Run("wait 0.9");
        GameObject bullet = Assert.Single(Clones("BatBullet"), b => b.activeSelf);
        Assert.True(bullet.transform.position.y > bat.transform.position.y);
        Run("wait 0.4");
        Assert.False(bullet.activeSelf);
    }

    [Fact]
    public void TheElephantIsRefuelledByATeammateGrowsPushingInStageTwoAndShrinksInStageThree()
    {
        Play();
        Char_Elephant elephant = Launch<Char_Elephant>(3);
        Spawn<Char_Rabbit>(Scenes.PadPosition + Up * 1.6f, 1);
        Run("wait 0.5");
        // In flight the elephant moves at 1.8 × 1.5 = 2.7 units per second, checked to three
        // places.
        Assert.Equal(1.8f * 1.5f, elephant.thisrigidbody.velocity.magnitude, 3);
        // With almost no energy left, the next frames end the flight and bring the stage 2 growth.
        elephant.CurrentEnergy = 0.001f;
        // A team-0 rabbit 1.3 units to the right, for the grown elephant to push.
        Char_Rabbit pushed = Spawn<Char_Rabbit>(elephant.transform.position + Right * 1.3f);
        Run("wait 0.4");
        Assert.Equal(new Vector3(3, 3, 3), elephant.transform.localScale);
        Assert.Equal(200, elephant.thisrigidbody.mass);
        Assert.True(pushed.thisrigidbody.velocity.x > 0.19f);
        Assert.Equal("Play1", elephant.GetComponent<Animator>().lastTrigger);
        // Zero HP moves the elephant to stage 3, where its scale and mass drop back.
        elephant.CurrentHp = 0;
        Run("wait 0.4");
        Assert.Equal(3, elephant.stage);
        Assert.Equal(Vector3.one, elephant.transform.localScale);
        Assert.Equal(10, elephant.thisrigidbody.mass);
    }

    [Fact]
    public void TheHedgehogsSpikeAreaHurtsEnemiesAndSparesTeammates()
    {
        Play();
        Char_Hedgehog hedgehog = Launch<Char_Hedgehog>(4);
        hedgehog.CurrentEnergy = 0.001f;
        Run("wait 0.1");
        Assert.True(hedgehog.skillarea.activeSelf);
        // A teammate 1.5 units to the left keeps its full 1200 HP; an enemy 1.5 units to the right
        // drops to 700.
        Char_Turtle teammate = Spawn<Char_Turtle>(hedgehog.transform.position - Right * 1.5f, 1, 2);
        Run("wait 0.1");
        Assert.Equal(1200, teammate.CurrentHp);
        Char_Turtle enemy = Spawn<Char_Turtle>(hedgehog.transform.position + Right * 1.5f, 2, 2);
        Run("wait 0.1");
        Assert.Equal(700, enemy.CurrentHp);
        Assert.True(hedgehog.skillarea.GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void TheMilkCowHealsATeammateOnceAndVanishesInStageTwo()
    {
        Play();
        Char_Turtle teammate = Spawn<Char_Turtle>(Scenes.PadPosition + Up * 1.6f, 1);
        teammate.CurrentHp = 100;
        Char_MilkCow cow = Launch<Char_MilkCow>(5);
        Run("wait 0.6");
        Assert.Equal(600, teammate.CurrentHp);
        // Moving the teammate away and then back onto the cow must not heal it again, so its HP
        // stays at 600.
        teammate.transform.position += Right * 3;
        Run("wait 0.1");
        teammate.transform.position = cow.transform.position;
        Run("wait 0.1");
        Assert.Equal(600, teammate.CurrentHp);
        (teammate.stage, teammate.CurrentHp) = (3, 0);
        teammate.IfStage3BackToStage2();
        Assert.Equal((2, 600f), (teammate.stage, teammate.CurrentHp));
        cow.CurrentEnergy = 0.001f;
        Run("wait 0.5");
        Assert.False(cow.gameObject.activeSelf);
    }

    [Fact]
    public void TheRabbitHurtsAnEnemyCharacterWhateverItsOwnStage()
    {
        Play();
        // Not launched: the rabbit stays on the pad in stage 0, yet an enemy 0.9 units above it
        // still takes its collisionDamage.
        Char_Rabbit rabbit = Selected<Char_Rabbit>();
        Char_Turtle enemy = Spawn<Char_Turtle>(Scenes.PadPosition + Up * 0.9f, 2, 2);
        Run("wait 0.1");
        Assert.Equal(0, rabbit.stage);
        Assert.Equal(1200 - rabbit.collisionDamage, enemy.CurrentHp);
    }

    [Fact]
    public void TheRocketCatAnimatesInFlightAndVanishesAfterAHitOrOutOfEnergy()
    {
        Play();
        Char_RocketCat cat = Launch<Char_RocketCat>(6);
        Run("wait 0.1");
        Assert.Equal("Play1", cat.RocketCatAnim.lastTrigger);
        // A turtle 0.9 units ahead of the cat is hit; the cat's scale then swells past 1.1,
        // shrinks to 0.1–0.55, and the cat is turned off.
        Spawn<Char_Turtle>(cat.transform.position + Up * 0.9f, 2);
        Run("wait 0.15");
        Assert.True(cat.transform.localScale.x > 1.1f);
        Run("wait 0.2");
        Assert.InRange(cat.transform.localScale.x, 0.1f, 0.55f);
        Run("wait 0.1");
        Assert.False(cat.gameObject.activeSelf);
        Char_RocketCat second = Spawn<Char_RocketCat>(new Vector3(-8, 8, 0), 1);
        // A second cat with no energy is turned off within half a second, without any hit.
        second.CurrentEnergy = 0;
        Run("wait 0.5");
        Assert.False(second.gameObject.activeSelf);
    }

    [Fact]
    public void TheTurtleHurtsTheEnemiesItTouches()
    {
        Play();
        Char_Turtle turtle = Launch<Char_Turtle>(1);
        Char_Rabbit enemy = Spawn<Char_Rabbit>(turtle.transform.position + Up * 0.9f, 2, 2);
        Run("wait 0.1");
        // Stage 3 is the stage the first test reaches after fatal damage.
        Assert.Equal(3, enemy.stage);
    }
}

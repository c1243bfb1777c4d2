/*
 * Checks the world objects that come with a round: rocks, clouds, ice bars and the enemy. Each
 * test starts with Play, finds objects by type or by clone name, then applies damage directly or
 * spawns a character near a target. It then steps time with Run and asserts on sizes, health bars,
 * spawned effects and destruction. AssertApart checks the spacing of spawned objects, and ShownBar
 * reads the health bar.
 */
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests : GameTest
{
    /// <summary>
    /// Each pair, checked in both orders, must be at least half the sum of their x scales apart;
    /// for example, scales 1.2 and 1.6 need a distance of 1.4.
    /// </summary>
    static void AssertApart(GameObject[] things)
    {
        foreach (GameObject a in things)
            foreach (GameObject b in things.Where(b => b != a))
                Assert.True(Vector3.Distance(a.transform.position, b.transform.position) >= (a.transform.localScale.x + b.transform.localScale.x) / 2);
    }

    /// <summary>
    /// Returns null while no Slider child exists, which the tests treat as a hidden bar.
    /// </summary>
    static Slider ShownBar(Component owner) => owner.GetComponentInChildren<Slider>();

    [Fact]
    public void RocksSpawnApartInsideTheBordersShowTheirBarForThreeSecondsAfterTheLatestHitAndBreak()
    {
        Play();
        RockMain[] rocks = FindAll<RockMain>();
        Assert.Equal(4, rocks.Length);
        Assert.All(rocks, r => Assert.True(Mathf.Abs(r.transform.position.x) <= 5 && Mathf.Abs(r.transform.position.y) <= 5));
        Assert.All(rocks, r => Assert.InRange(r.transform.localScale.x, 1f, 1.6f));
        AssertApart(rocks.Select(r => r.gameObject).ToArray());
        RockMain rock = rocks[0];
        Assert.Null(ShownBar(rock));
        // A hit of 150 leaves 0.75 of the bar, so a rock starts with 600 hp. The second hit at 2 s
        // restarts the three-second display, so the bar still shows 0.5 at 4.5 s and is gone by
        // 5.1 s. The final 300 damage destroys the rock.
        rock.TakeDamage(rock.gameObject, 150);
        Assert.Equal(0.75f, ShownBar(rock).value);
        Run("wait 2");
        rock.TakeDamage(rock.gameObject, 150);
        Run("wait 2.5");
        Assert.Equal(0.5f, ShownBar(rock).value);
        Run("wait 0.6");
        Assert.Null(ShownBar(rock));
        rock.TakeDamage(rock.gameObject, 300);
        Frame();
        Assert.True(rock == null);
        Assert.Single(Clones("RockDestroyEffect"));
    }

    [Fact]
    public void CloudsSpawnApartAndACharacterPopsACloudAndHitsARockFor300()
    {
        Play();
        GameObject[] clouds = Clones("Cloud");
        Assert.Equal(3, clouds.Length);
        Assert.All(clouds, c => Assert.InRange(c.transform.localScale.x, 1.5f, 2.5f));
        AssertApart(clouds);
        GameObject cloud = clouds[0];
        float size = cloud.transform.localScale.x;
        // The rabbit starts 0.4 below the cloud's lower edge. By 0.2 s the cloud has grown to
        // 1.2×, by 0.35 s it is under half size, and by 0.45 s it is gone, leaving one
        // CloudEffect.
        Spawn<Char_Rabbit>(cloud.transform.position - new Vector3(0, size / 2 + 0.4f, 0));
        Run("wait 0.2");
        Assert.Equal(size * 1.2f, cloud.transform.localScale.x, 2);
        Run("wait 0.15");
        Assert.True(cloud.transform.localScale.x < size * 0.5f);
        Run("wait 0.1");
        Assert.True(cloud == null);
        Assert.Single(Clones("CloudEffect"));
        RockMain rock = FindAll<RockMain>().OrderBy(r => r.transform.position.y).First();
        Spawn<Char_Rabbit>(rock.transform.position);
        Run("wait 0.05");
        // The expected value takes the 300 hit plus a further 100 off the 600 hp, giving about
        // 0.333.
        Assert.Equal((600 - 300 - 100) / 600f, ShownBar(rock).value, 3);
        // This copy of the spawner has zero-width borders, so there is no room to place clouds.
        // The frame must still finish within 5 s. One cloud was popped earlier, so the count must
        // stay between 2 and 3.
        cloudspawn crowded = Object.Instantiate(Find<cloudspawn>());
        crowded.rightborder = crowded.leftborder;
        crowded.upborder = crowded.downborder;
        Assert.True(Task.Run(Frame).Wait(5000));
        Assert.InRange(Clones("Cloud").Length, 2, 3);
    }

    [Fact]
    public void ASteepSwipeLaysIceBarsForTwoSecondsAndAFlatOneNone()
    {
        Play();
        // A vertical swipe lays five IceBar clones, which are all gone 2 s later. The flat swipe
        // from (300, 960) to (800, 1000) lays none.
        Run("drag 540 960 540 672");
        Assert.Equal(5, Clones("IceBar").Length);
        Run("wait 2");
        Assert.Empty(Clones("IceBar"));
        Run("drag 300 960 800 1000");
        Assert.Empty(Clones("IceBar"));
    }

    [Fact]
    public void TheEnemyShootsAtACharacterInRangeShowsItsBarAndExplodesAtZeroHp()
    {
        Play();
        EnemieBig enemy = Find<EnemieBig>();
        Char_Rabbit target = Spawn<Char_Rabbit>(new Vector3(0, -2, 0), 1);
        // Within 0.05 s one bullet flies at speed 10, aimed within 1° of the target. A second
        // bullet follows after a second. While the target is 10 units away no new shots come, and
        // back in range two more appear.
        Run("wait 0.05");
        GameObject bullet = Assert.Single(Clones("EnemyBullet"));
        Vector2 aim = (Vector2)(target.transform.position - enemy.transform.position);
        Assert.True(Vector2.Angle(bullet.GetComponent<Rigidbody2D>().velocity, aim) < 1f);
        Assert.Equal(10f, bullet.GetComponent<Rigidbody2D>().velocity.magnitude, 3);
        Run("wait 1");
        Assert.Equal(2, Clones("EnemyBullet").Length);
        target.transform.position += new Vector3(0, 10, 0);
        Run("wait 2");
        Assert.Equal(2, Clones("EnemyBullet").Length);
        target.transform.position -= new Vector3(0, 10, 0);
        Run("wait 1.05");
        Assert.Equal(4, Clones("EnemyBullet").Length);
        enemy.TakeDamage(enemy.gameObject, 100);
        // A hit of 100 leaves 0.9 of the bar, so the enemy starts with 1000 hp, and the following
        // 900 brings it to zero.
        Assert.Equal(0.9f, ShownBar(enemy).value, 3);
        enemy.TakeDamage(enemy.gameObject, 900);
        Frame();
        Assert.True(enemy == null);
        Assert.Single(Clones("EnemyExplosion"));
    }

    [Fact]
    public void ABodyWithRotateVelocityFacesWhereItMoves()
    {
        Play();
        Spawn<Char_Rabbit>(new Vector3(0, -2, 0), 1);
        Run("wait 0.1");
        GameObject bullet = Clones("EnemyBullet")[0];
        // The bullet's local x axis, rotated into world space, must match its direction of travel
        // to three decimals.
        Vector3 facing = bullet.transform.rotation * new Vector3(1, 0, 0);
        Vector2 moving = bullet.GetComponent<Rigidbody2D>().velocity.normalized;
        Assert.Equal(moving.x, facing.x, 3);
        Assert.Equal(moving.y, facing.y, 3);
    }
}

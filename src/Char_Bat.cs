/*
 * A character that fires bullets from a fixed pool at regular intervals while in stage 1, its
 * powered stage after launch. It deals its collision damage to enemy characters and to other
 * damageable objects. Awake sets its stats and builds the pool. Update runs the base character
 * logic, then counts down the shot timer. Shoot takes an inactive pooled bullet, aims and pushes
 * it, and schedules its return to the pool.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.CompilerServices;

public class Char_Bat : Character
{
    public GameObject bulletPrefab;
    public Transform bulletSpawnPoint;
    public float bulletSpeed = 15f;
    public int poolSize = 10;
    public float returnDelay = 3f;

    private List<GameObject> pooledObjects = new List<GameObject>();
    /// <summary>
    /// Maps each bullet to its pending return coroutine, so a reused bullet's old timer can be
    /// found and stopped.
    /// </summary>
    private Dictionary<GameObject, Coroutine> returnTimers = new Dictionary<GameObject, Coroutine>();
    /// <summary>
    /// Delay before the first shot after launch; later shots use the 1-second gap set in Update.
    /// </summary>
    private float shootTimer = 0.6f;

    private void Awake()
    {
        thisrigidbody = gameObject.GetComponent<Rigidbody2D>();
        maxHp = 700;
        CurrentHp = maxHp;
        MaxEnergy = 10.5f;
        CurrentEnergy = MaxEnergy;
        attackSpeed = 1;
        moveSpeed = 50;
        mass = 1;
        team = 0;
        stage = 0;
        collisionDamage = 200;


        // All bullets are made here, inactive; the pool never grows, so at most poolSize bullets
        // are in flight at once.
        for (int i = 0; i < poolSize; i++)
        {
            GameObject bullet = Instantiate(bulletPrefab);
            bullet.SetActive(false);
            pooledObjects.Add(bullet);
        }
    }

    protected override void Update()
    {
        base.Update();

        if (stage == 1)
        {
            shootTimer -= Time.deltaTime;

            if (shootTimer <= 0f)
            {
                Shoot();
                // Set to a full second rather than adding one, so overshoot is dropped: a timer at
                // -0.02 becomes 1, not 0.98.
                shootTimer = 1f;
            }
        }
    }

    /// <summary>
    /// Teammates are ignored; only a character on another team takes collisionDamage.
    /// </summary>
    public override void HandleCollisionWithCharacter(Character other)
    {
        if (other.team != team)
        {
            other.TakeDamage(other.gameObject, collisionDamage);
        }
       
    }

    public override void HandleCollisionWithObject(Collision2D other)
    {
        other.gameObject.GetComponent<IDamageable>().TakeDamage(other.gameObject, collisionDamage);
        Debug.Log("bruh");
    }

    void Shoot()
    {
        GameObject bullet = GetPooledObject();
        if (bullet != null)
        {
            bullet.transform.position = bulletSpawnPoint.position;
            bullet.transform.rotation = bulletSpawnPoint.rotation;
            // The bullet takes the shooter's team so it skips allies, and the shooter's audio
            // source, which CharacterControl sets at launch.
            bullet.GetComponent<Bat_bullet>().team = team;
            bullet.GetComponent<Bat_bullet>().AudioSource = AudioSource;
            Rigidbody2D bulletrb = bullet.GetComponent<Rigidbody2D>();
            // Clears the velocity left from the bullet's last flight, so every shot leaves at the
            // same speed.
            bulletrb.velocity = new Vector2(0f, 0f);
            bulletrb.AddForce(bullet.transform.up * bulletSpeed, ForceMode2D.Impulse);
            PlayAudioClip(SkillAudioClip);

            // Activate the bullet

            bullet.SetActive(true);

            // Start the coroutine to return the bullet back to the pool after a delay; a bullet
            // back early from a hit still has its old one running, so that one is stopped first
            if (returnTimers.TryGetValue(bullet, out Coroutine oldTimer)) StopCoroutine(oldTimer);
            returnTimers[bullet] = StartCoroutine(ReturnToPool(bullet));
        }
    }

    /// <summary>
    /// Returns the first inactive bullet in list order, or null when all are in flight, in which
    /// case Shoot skips that shot.
    /// </summary>
    GameObject GetPooledObject()
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            if (!pooledObjects[i].activeInHierarchy)
            {
                return pooledObjects[i];
            }
        }

        return null;
    }

    IEnumerator ReturnToPool(GameObject bullet)
    {
        // A bullet already deactivated by a hit or by leaving view simply stays inactive here.
        yield return new WaitForSeconds(returnDelay);

        // Deactivate the bullet
        bullet.SetActive(false);
    }
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts shooting at any enemy character that enters its trigger, then takes damage through
/// IDamageable.
/// </summary>
public class EnemieBig : MonoBehaviour, IDamageable
{
    public ParticleSystem Explosion;
    public GameObject bulletPrefab; // Assign in Inspector
    public float spawnInterval = 1f; // Time interval between bullets
    public float bulletSpeed = 10f; // Speed of the bullets
    public AudioSource Audiosource;
    public GameObject playerplatform;
    [SerializeField] private float starthp = 1000f;
    [SerializeField] private float currenthp = 1000f;
    private float speed = 15f;
    public int team = 2;
    private float bulletdamage = 100f;
    private Slider healthbar;
    private Coroutine healthbarTimer;
    private Dictionary<GameObject, Coroutine> firing = new Dictionary<GameObject, Coroutine>();
    public AudioClip hitsound;
    public AudioClip gethitsound;


    // Start is called before the first frame update
    private void Start()
    {
        // Get the health bar component
        Canvas canvas = GetComponentInChildren<Canvas>();
        healthbar = canvas.GetComponentInChildren<Slider>();
        healthbar.gameObject.SetActive(false);
        // starthp is the divisor for the health bar fraction, so it must be non-zero.
        currenthp = starthp;
    }

    // Update is called once per frame
    public void Update()
    {
    }


    public void TakeDamage(GameObject thinggothit, float damageAmount)
    {
        // Destroy waits for the frame's end, so later hits in that frame must not explode again.
        if (currenthp <= 0) return;
        // Reduce the current health by the damage amount
        currenthp -= damageAmount;
        Audiosource.PlayOneShot(gethitsound);

        // Update the health bar
        healthbar.value = currenthp / starthp;
        if (healthbarTimer != null)
        {
            StopCoroutine(healthbarTimer);
        }
        healthbarTimer = StartCoroutine(ActivateHealthBar()); // Reset the timer

        // Check if health is zero or below and handle accordingly
        if (currenthp <= 0)
        {
            Instantiate(Explosion, transform.position, Quaternion.identity);
            Destroy(gameObject); // Destroy the enemy if health is zero or below
        }

    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        Character other = collision.gameObject.GetComponent<Character>();

        if (other != null && other.team != team)
        {
            // Each entry starts a firing loop for that target, stopped when it leaves the trigger.
            firing[collision.gameObject] = StartCoroutine(SpawnBullets(collision.gameObject));
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (firing.TryGetValue(collision.gameObject, out Coroutine shooting))
        {
            StopCoroutine(shooting);
            firing.Remove(collision.gameObject);
        }
    }

    private IEnumerator ActivateHealthBar()
    {
        healthbar.gameObject.SetActive(true);
        // Resets the rotation so the bar does not turn with the enemy.
        healthbar.transform.rotation = Quaternion.identity;


        yield return new WaitForSeconds(3f);

        // Hide the health bar after 3 seconds if no more damage is taken
        healthbar.gameObject.SetActive(false);
    }

    private IEnumerator SpawnBullets(GameObject target)
    {
        // Runs until the target leaves the trigger; if the target is destroyed, target.transform
        // throws and the loop stops.
        while (true)
        {
            // 計算角度
            GameObject bullet = Instantiate(bulletPrefab, transform.position, Quaternion.identity);
            Vector2 direction = (target.transform.position - transform.position).normalized;
            Rigidbody2D bulletRigidbody = bullet.GetComponent<Rigidbody2D>();
            // 子彈速度
            bulletRigidbody.velocity = direction * bulletSpeed;

            // 等待再次射擊
            yield return new WaitForSeconds(spawnInterval);
        }
    }
}

using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Same health bar and death handling as EnemieBig, with no sound or shooting.
/// </summary>
public class RockMain : MonoBehaviour, IDamageable
{
    public ParticleSystem RockDestroyEffect;
    [SerializeField] private float starthp;
    [SerializeField] private float currenthp;

    private Slider healthbar;
    private Coroutine healthbarTimer;


    private void Start()
    {
        // Get the health bar component
        Canvas canvas = GetComponentInChildren<Canvas>();
        healthbar = canvas.GetComponentInChildren<Slider>();
        healthbar.gameObject.SetActive(false);
        // starthp is set in the Inspector with no default; zero would make the bar fraction divide
        // by zero.
        currenthp = starthp;
    }


    public void TakeDamage(GameObject thinggothit, float damageAmount)
    {
        // Destroy waits for the frame's end, so later hits in that frame must not explode again.
        if (currenthp <= 0) return;
        // Reduce the current health by the damage amount
        currenthp -= damageAmount;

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
            Instantiate(RockDestroyEffect, transform.position, Quaternion.identity);
            // The effect is made before Destroy so it survives the rock.
            Destroy(gameObject); // Destroy the rock if health is zero or below
        }

    }

    private IEnumerator ActivateHealthBar()
    {
        healthbar.gameObject.SetActive(true);
        healthbar.transform.rotation = Quaternion.identity;


        yield return new WaitForSeconds(3f);

        // Hide the health bar after 3 seconds if no more damage is taken
        healthbar.gameObject.SetActive(false);
    }

}

/*
 * Hits the first enemy character to enter this trigger for 500 damage and plays an effect. The
 * shared canDamage flag then ignores every entry for one second.
 */
using System.Collections;
using UnityEngine;

public class Hedgehog_Skill : MonoBehaviour
{
    public ParticleSystem skilleffect;
    private float damageAmount = 500f;
    private bool canDamage = true;
    public int team;

    private void OnTriggerEnter2D(Collider2D collider)
    {
        Character other = collider.gameObject.GetComponent<Character>();

        // team is handed on by Char_Hedgehog when it shows the area.
        if (other != null && other.team != team && canDamage)
        {
            skilleffect.Play();
            StartCoroutine(ApplyDamage(other));
        }
    }
    private IEnumerator ApplyDamage(Character other)
    {
        // Cleared before the damage is dealt. Enemies entering during that second get no damage,
        // and entries are not queued for later.
        canDamage = false;
        other.TakeDamage(other.gameObject, damageAmount);
        yield return new WaitForSeconds(1f);
        canDamage = true;
    }
}

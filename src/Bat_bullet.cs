/*
 * Moves a bat projectile along its local up axis, hides it once no camera sees it, and on any
 * trigger contact damages what it hit, plays a hit sound and deactivates itself.
 */
using UnityEngine;

public class Bat_bullet : MonoBehaviour,IDamageable
{
    private float speed = 15f;
    private float bulletdamage = 100f;
    public AudioSource AudioSource;
    public AudioClip hitsound;
    public int team;

    private void Update()
    {
        transform.Translate(Vector2.up * speed * Time.deltaTime);
    }
    private void OnBecameInvisible()
    {
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Objects without a Character take the fixed bullet damage through their IDamageable; a
        // character is hurt only if it is on another team and not in stage 3, the dead stage set
        // in Character.Update.
        Character collisioncharacter = collision.gameObject.GetComponent<Character>();
        if(collisioncharacter == null)
        {
            collision.gameObject.GetComponent<IDamageable>().TakeDamage(collision.gameObject, bulletdamage);
            AudioSource.PlayOneShot(hitsound);
        }
        if (collisioncharacter != null && collisioncharacter.team != team && collisioncharacter.stage!=3)
        {
            collisioncharacter.TakeDamage(collisioncharacter.gameObject, bulletdamage);
            AudioSource.PlayOneShot(hitsound);
        }
        else if (collisioncharacter != null && collisioncharacter.team != team && collisioncharacter.stage != 3)
        {
           
            collision.gameObject.GetComponent<IDamageable>().TakeDamage(collision.gameObject, bulletdamage);
            AudioSource.PlayOneShot(hitsound);
        }
        // Runs on every trigger contact, so the bullet also disappears on allies or dead
        // characters it does not damage.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Satisfies IDamageable; a hit on the bullet itself changes nothing.
    /// </summary>
    public void TakeDamage(GameObject thinggothit, float damageAmount)
    {

    }
}

/*
 * Reacts to triggers entered by the character this sits on. A Rock-tagged object takes 300 damage
 * through IDamageable. A cloud-tagged object swells, shrinks and is destroyed, with a particle
 * effect left where it was. Sounds play through the AudioSource of this object's Character.
 */
using System.Collections;
using UnityEngine;

public class clouddestroy : MonoBehaviour
{
    public AudioSource soundEffect;
    public AudioClip hitcloudSound;
    public AudioClip hitrocksound;

    public ParticleSystem cloudeffect;
    public float scaleDuration = 0.2f; // Duration of the scaling effect
    public float scaleAmount = 1.2f; // Amount to scale up

    private void Start()
    {
        // Replaces any Inspector value with the Character's source, so Start must have run before
        // the first trigger plays a sound.
        soundEffect = gameObject.GetComponent<Character>().AudioSource;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Rock"))
        {
            PlaySoundEffect(hitrocksound);
            IDamageable rock = collision.gameObject.GetComponent<IDamageable>();

            float ccdamage = 300f;
            rock.TakeDamage(collision.gameObject, ccdamage);



        }
        else if (collision.CompareTag("cloud"))
        {
            PlaySoundEffect(hitcloudSound);
            StartCoroutine(ScaleCloud(collision.gameObject));
            // Timed to the length of both scaling phases, 0.4 seconds with the default 0.2.
            Destroy(collision.gameObject, scaleDuration * 2);
        }
    }

    private IEnumerator ScaleCloud(GameObject cloud)
    {
        Vector3 originalScale = cloud.transform.localScale;
        // Captured at the start, so the effect appears where the cloud was first hit even if it
        // moves.
        Vector3 cloudPosition = cloud.transform.position;
        float timer = 0f;

        // Scale up
        while (timer < scaleDuration)
        {
            // The timer is advanced before the lerp, so the first frame is already past 1x. A
            // 0.05-second frame with duration 0.2 gives t 0.25 and scale 1.05.
            timer += Time.deltaTime;
            float scale = Mathf.Lerp(1f, scaleAmount, timer / scaleDuration);
            cloud.transform.localScale = originalScale * scale;
            yield return null;
        }

        // Scale down
        timer = 0f;
        while (timer < scaleDuration)
        {
            timer += Time.deltaTime;
            // Shrinks to a tenth of the original size, not to zero.
            float scale = Mathf.Lerp(scaleAmount, 0.1f, timer / scaleDuration);
            cloud.transform.localScale = originalScale * scale;
            yield return null;
        }

        // Spawn ParticleSystem
        SpawnParticleEffect(cloudPosition);
    }
    private void PlaySoundEffect(AudioClip x)
    {
        soundEffect.PlayOneShot(x);
    }

    private void SpawnParticleEffect(Vector3 position)
    {
        // The particles spawn where the cloud was, not at this character's position.
        Instantiate(cloudeffect, position, Quaternion.identity);

    }
}

/*
 * Drives background meteors by starting one endless spawn loop per Meteor entry. Each loop
 * instantiates the prefab at a point in this object's local space, pushes it toward a local target
 * and gives it a random spin. A separate coroutine shrinks each instance to zero over its last
 * second and destroys it. With the defaults (lifeTime 15, respawnTime 1), each meteor is gone a
 * second before the entry's next one appears.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class MainMenuBackgroundMeteroid : MonoBehaviour
{
    [System.Serializable]
    public class Meteor
    {
        public GameObject prefab;
        public Vector2 spawnLocation;
        public Vector2 targetLocation;
        public float force;
        /// <summary>
        /// This includes the one-second shrink. Below 1, the first wait ends at once, but the
        /// shrink still takes a full second.
        /// </summary>
        public float lifeTime = 15f;
        public float respawnTime = 1f;
        public float minSpin = -100f;
        public float maxSpin = 100f;
    }

    public Meteor[] meteors;

    void Start()
    {
        foreach (Meteor meteor in meteors)
        {
            StartCoroutine(SpawnMeteor(meteor));
        }
    }

    IEnumerator SpawnMeteor(Meteor meteor)
    {
        while (true)
        {
            // TransformPoint makes both spawn and target follow this object's position, rotation
            // and scale.
            Vector2 worldSpawnLocation = transform.TransformPoint(meteor.spawnLocation);
            GameObject instance = Instantiate(meteor.prefab, worldSpawnLocation, Quaternion.identity);
            Rigidbody2D rb = instance.GetComponent<Rigidbody2D>();

            if (rb != null)
            {
                Vector2 worldTargetLocation = transform.TransformPoint(meteor.targetLocation);
                Vector2 direction = (worldTargetLocation - worldSpawnLocation).normalized;
                // A single Force-mode push, so the speed it gives depends on the body's mass and
                // the fixed timestep.
                rb.AddForce(direction * meteor.force);

                float spin = Random.Range(meteor.minSpin, meteor.maxSpin);
                rb.angularVelocity = spin;

                StartCoroutine(ScaleDownAndDestroy(instance, meteor.lifeTime));
            }
            else
            {
                // Without a Rigidbody2D the instance gets no push, no spin and no shrink, while
                // the loop keeps spawning.
                Debug.LogError("Meteor prefab does not have a Rigidbody2D component!");
            }

            yield return new WaitForSeconds(meteor.respawnTime + meteor.lifeTime);
        }
    }

    IEnumerator ScaleDownAndDestroy(GameObject instance, float delay)
    {
        yield return new WaitForSeconds(delay - 1f);
        // Scale down over 1 second
        float scaleDownTime = 1f;
        float start = Time.time;
        Vector3 originalScale = instance.transform.localScale;
        while (Time.time - start < scaleDownTime)
        {
            float t = (Time.time - start) / scaleDownTime;
            instance.transform.localScale = Vector3.Lerp(originalScale, Vector3.zero, t);
            yield return null;
        }
        // The loop stops before t reaches 1, so the exact zero scale is set here before
        // destruction.
        instance.transform.localScale = Vector2.zero;
        Destroy(instance);
    }


}

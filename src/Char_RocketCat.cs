using System.Collections;
using UnityEngine;

/// <summary>
/// Every enemy hit starts the grow-and-vanish coroutine, and so does running out of energy.
/// </summary>
public class Char_RocketCat : Character
{
    public Animator RocketCatAnim;
    private bool vanishing;

    private void Awake()
    {
        thisrigidbody = gameObject.GetComponent<Rigidbody2D>();
        maxHp = 300f;
        CurrentHp = maxHp;
        MaxEnergy = 5f;
        CurrentEnergy = MaxEnergy;
        attackSpeed = 1f;
        moveSpeed = 70f;
        mass = 1f;
        team = 0;
        stage = 0;
        collisionDamage = 1000f;
    }

    public override void HandleCollisionWithCharacter(Character other)
    {

        if (other.team != team)
        {
            other.TakeDamage(other.gameObject, collisionDamage);
            StartCoroutine(VanishAndDestroy());
        }
    }

    public override void HandleCollisionWithObject(Collision2D other)
    {
        other.gameObject.GetComponent<IDamageable>().TakeDamage(other.gameObject, collisionDamage);
        StartCoroutine(VanishAndDestroy());
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
        // The trigger is set again on every frame that stage is 1.
        if (stage == 1)
        {
            RocketCatAnim.SetTrigger("Play1");
        }
        // Stays true once energy reaches zero, so the coroutine is started each frame until the
        // object is deactivated; only the first one runs.
        if (CurrentEnergy <= 0)
        {
            StartCoroutine(VanishAndDestroy());
        }


    }
    private IEnumerator VanishAndDestroy()
    {
        // Only the first call runs; later ones would fight it over the scale.
        if (vanishing) yield break;
        vanishing = true;
        // Scale up
        float startTime = Time.time;
        Vector3 initialScale = transform.localScale;
        Vector3 targetScale = initialScale * 1.2f;

        while (Time.time < startTime + 0.2f)
        {
            float t = (Time.time - startTime) / 0.2f;
            transform.localScale = Vector3.Lerp(initialScale, targetScale, t);
            yield return null;
        }

        // Scale down
        startTime = Time.time;
        targetScale = initialScale * 0.1f;

        while (Time.time < startTime + 0.2f)
        {
            float t = (Time.time - startTime) / 0.2f;
            transform.localScale = Vector3.Lerp(initialScale, targetScale, t);
            yield return null;
        }

        // Deactivate and destroy the character; deactivating stops this coroutine, so the destroy
        // 5 seconds later is scheduled first.
        Destroy(gameObject, 5f);
        gameObject.SetActive(false);
    }

}

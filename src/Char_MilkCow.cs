using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Char_MilkCow : Character
{
    public float healingPower = 500f;
    /// <summary>
    /// Holds the teammates already healed, so each is healed at most once until EndRound clears the
    /// list.
    /// </summary>
    private List<Character> healedCharacters = new List<Character>();
    private bool vanishing;

    private void Awake()
    {
        thisrigidbody = gameObject.GetComponent<Rigidbody2D>();
        maxHp = 650f;
        CurrentHp = maxHp;
        MaxEnergy = 5f;
        CurrentEnergy = MaxEnergy;
        attackSpeed = 1f;
        moveSpeed = 40f;
        mass = 1f;
        team = 0;
        stage = 0;
        collisionDamage = 100f;


    }
    protected override void Update()
    {
        base.Update();
        // Update runs every frame while stage is 2, so the list is cleared and the coroutine is
        // started on each of those frames; only the first one runs.
        if (stage == 2)
        {
            EndRound();
            StartCoroutine(VanishAndDestroy());
        }
    }
    public void EndRound()
    {
        healedCharacters.Clear();
    }
    public override void HandleCollisionWithCharacter(Character other)
    {
        // Heals only in stage 1, only teammates, and only ones not yet in the list.
        if (stage == 1 && other.team == team && !healedCharacters.Contains(other))
        {
            PlayAudioClip(SkillAudioClip); // 播放音效
            other.Heal(other.gameObject, healingPower);
            healedCharacters.Add(other);
            // The healed teammate also drops from stage 3 back to stage 2.
            other.IfStage3BackToStage2();
        }

    }

    public override void HandleCollisionWithObject(Collision2D other)
    {
        other.gameObject.GetComponent<IDamageable>().TakeDamage(other.gameObject, collisionDamage);
        Debug.Log("bruh");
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

        // Grows to 1.2 times over 0.2 seconds, then the second loop shrinks it.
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

/*
 * Gives one character its stats and a size change driven by stage. When stage reaches 2 it fires
 * an animation trigger and grows to three times its Awake scale over 0.3 seconds; at stage 3 it
 * shrinks back the same way. Update checks isTransforming before starting either coroutine. The
 * coroutines share that flag with the collision handlers, which knock away anything hit while the
 * scale is changing. At stage 1, touching a teammate gives energy and speed, and touching another
 * team deals damage.
 */
using System.Collections;
using UnityEngine;

public class Char_Elephant : Character
{
    Animator ElephantAnim;
    /// <summary>
    /// Set when a change is started, before its coroutine runs, so Update starts Enlarge once per
    /// entry into stage 2 and Shrink once per entry into stage 3.
    /// </summary>
    bool isEnlarged = false;
    private Vector3 originalScale;
    /// <summary>
    /// Fixed once in Awake, so a scale of (1,1,1) gives (3,3,3). Both coroutines lerp between these
    /// two captured values, not from the current scale.
    /// </summary>
    private Vector3 targetScale;
    public float explosionForce = 10f; // 撞飛其他角色的力量
    /// <summary>
    /// True only while a coroutine is lerping the scale; it blocks a new change and turns on
    /// knockback in both collision handlers.
    /// </summary>
    private bool isTransforming = false;
    private void Awake()
    {
        thisrigidbody = gameObject.GetComponent<Rigidbody2D>();
        ElephantAnim = gameObject.GetComponent<Animator>();
        maxHp = 2000f;
        CurrentHp = maxHp;
        MaxEnergy = 6f;
        CurrentEnergy = MaxEnergy;
        attackSpeed = 1f;
        moveSpeed = 50f;
        mass = 1f;
        team = 0;
        stage = 0;
        collisionDamage = 800;
        originalScale = transform.localScale;
        targetScale = originalScale * 3f;
    }
    protected override void Update()
    {
        base.Update();
        // Runs every frame, so isEnlarged and isTransforming are what stop the same stage from
        // starting a second coroutine.
        if (stage == 2)
        {
            if (!isEnlarged)
            {
                if (isTransforming == false)
                {
                    ElephantAnim.SetTrigger("Play1");
                    isEnlarged = true;

                    StartCoroutine(Enlarge(0.3f));

                }
            }
        }
        else if (stage == 3)
        {
            if (isEnlarged)
            {
                if (isTransforming == false)
                {
                    ElephantAnim.SetTrigger("Play1");
                    isEnlarged = false;

                    StartCoroutine(Shrink(0.3f));

                }
            }
        }
    }

    private IEnumerator Enlarge(float duration)
    {
        PlayAudioClip(SkillAudioClip); // 播放音效
        isTransforming = true; // 设置变换状态
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            // elapsedTime/duration climbs from 0 toward 1. With 0.1-second frames and duration 0.3
            // the scale goes 1x, about 1.67x, about 2.33x, and then the loop exits.
            transform.localScale = Vector3.Lerp(originalScale, targetScale, elapsedTime / duration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        transform.localScale = targetScale; // 确保最终尺寸正确
        isTransforming = false; // 设置变换状态
        // Mass changes only after the growth finishes. Shrink ends by setting 10, so the body is
        // heavy only between the two changes.
        thisrigidbody.mass = 200f; // 设置质量为200
    }

    private IEnumerator Shrink(float duration)
    {
        PlayAudioClip(SkillAudioClip); // 播放音效
        isTransforming = true; // 设置变换状态
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            transform.localScale = Vector3.Lerp(targetScale, originalScale, elapsedTime / duration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        transform.localScale = originalScale; // 确保最终尺寸正确
        isTransforming = false; // 设置变换状态
        thisrigidbody.mass = 10f; // 设置质量为10
    }
    public override void HandleCollisionWithCharacter(Character other)
    {
        // A teammate contact at stage 1 adds half of MaxEnergy (3 when MaxEnergy is 6) without a
        // cap here, and multiplies the current velocity by 1.5. It is skipped if the teammate is
        // at stage 3.
        if (other.team == team && stage == 1 && other.stage != 3)
        {
            CurrentEnergy += MaxEnergy * 0.5f;
            thisrigidbody.velocity *= 1.5f;
        }

        if (other.team != team && stage == 1)
        {
            other.TakeDamage(other.gameObject, collisionDamage);


        }
        // Knockback ignores team. It is an impulse of explosionForce along the line from this
        // character's centre to the other's.
        if (isTransforming)
        {
            Rigidbody2D otherRigidbody = other.gameObject.GetComponent<Rigidbody2D>();
            if (otherRigidbody != null)
            {
                Vector2 direction = otherRigidbody.transform.position - transform.position;
                otherRigidbody.AddForce(direction.normalized * explosionForce, ForceMode2D.Impulse);
            }
        }

    }

    public override void HandleCollisionWithObject(Collision2D other)
    {
        if (isTransforming)
        {
            Rigidbody2D otherRigidbody = other.gameObject.GetComponent<Rigidbody2D>();
            if (otherRigidbody != null)
            {
                Vector2 direction = otherRigidbody.transform.position - transform.position;
                otherRigidbody.AddForce(direction.normalized * explosionForce, ForceMode2D.Impulse);
            }
        }
        // Objects take collisionDamage at every stage, unlike characters, which are only hurt at
        // stage 1.
        other.gameObject.GetComponent<IDamageable>().TakeDamage(other.gameObject, collisionDamage);
        Debug.Log("bruh");
    }
}

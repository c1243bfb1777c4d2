/*
 * Base for launchable characters, run by a stage number: 0 before launch, 1 while burning energy
 * after SetTeam, 2 once energy is gone, when the character coasts to a stop and hits cost hp, and
 * 3 when hp reaches zero and it becomes a dead trigger. Update drives these transitions and the
 * bar under the character, which shows energy in stage 1 and hp from stage 2. Collisions go to two
 * abstract handlers that subclasses fill in, while TakeDamage, Heal and IfStage3BackToStage2 let
 * other code change energy and hp. Start looks up the bar's Fill and KMH children, which Update
 * then uses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public abstract class Character : MonoBehaviour, IDamageable,SetTeam,Shoot,Heal
{
    //Character's state
    public int stage = 0;
    //Team
    public int team;
    //Character's Attribute
    [Header("Sprites")]
    public SpriteRenderer BackGroundSpriteRenderer;
    [Header("Sprites")]
    public SpriteRenderer MainSpriteRenderer;
    public Rigidbody2D thisrigidbody;
    public Sprite NormalSprite;
    public Sprite SkillSprite;
    public Sprite GetHurtSprite;
    public Sprite DeadSprite;
    [Header("ChacAttributes")]
    public float attackSpeed;
    public float MaxEnergy;
    public float CurrentEnergy;
    public float maxHp;
    public float CurrentHp;
    public float moveSpeed;
    public float mass;
    [Header("HealthBar")]
    public GameObject healthbarobj;
    public TMP_Text speedText;
    public Image healthbarimage;
    public float fillAmount;
    private float speed;
    private Color Slider1color = new Color(0.37f, 1f, 0.85f);
    /// <summary>
    /// Bar color once energy runs out and the bar switches to showing hp.
    /// </summary>
    private Color Slider2color = new Color(0.71f, 0.39f, 0f);
    //Effect
    [Header("ParticleEffect")]
    public ParticleSystem SpeedUpEffect;
    public ParticleSystem HealEffect;
    public ParticleSystem SkillEffect;
    public ParticleSystem ExplosionEffect;
    public ParticleSystem HurtEffect;
    public ParticleSystem ColliderEffect;
    [Header("AudioEffect")]
    public AudioSource AudioSource;
    public AudioClip SpeedUpAudioClip;
    public AudioClip HealAudioClip;
    public AudioClip SkillAudioClip;
    public AudioClip ExplosionAudioClip;
    public AudioClip HurtAudioClip;

    /// <summary>
    /// Each teammate within this distance doubles this character's energy every frame in
    /// DetectFriendlyCharacters.
    /// </summary>
    public float friendlyDistance = 2f;
    public float collisionDamage = 100f;

    public void InstantiateEffect(ParticleSystem effect)
    {
        // Spawns a new, unparented copy of the effect at the current position, so it stays where
        // it was made.
        Instantiate(effect, transform.position, Quaternion.identity);
    }

    public void PlayAudioClip(AudioClip clip)
    {
        AudioSource.PlayOneShot(clip);
    }

    public void Start()
    {
        // Only direct children of the bar object are searched, and the names must match exactly.
        foreach (Transform child in healthbarobj.transform)
        {
            if (child.name == "Fill")
            {
                healthbarimage = child.GetComponent<Image>();
            }
            else if (child.name == "KMH")
            {
                speedText = child.GetComponent<TMP_Text>();
            }
        }
    }

    public void UpdateHealthBar()
    {
        // Shown speed is the rigidbody speed times 50, cut to a whole number: 1.23 units per
        // second shows as 61 KMH.
        speed = (int)(thisrigidbody.velocity.magnitude * 50);
        speedText.text = speed.ToString() + " KMH";

    }

    protected virtual void Update()
    {
        // Resets the bar's rotation every frame so it stays level while the character spins.
        healthbarobj.transform.rotation = Quaternion.identity;

        switch (stage)
        {
            case 1:
                // Energy drains one unit per second, so Char_Bat's 10.5 gives about 10.5 seconds
                // of powered flight, not counting ally boosts or hits.
                CurrentEnergy -= Time.deltaTime;
                UpdateHealthBar();
                healthbarimage.fillAmount = CurrentEnergy / MaxEnergy;
                if (CurrentEnergy <= 0)
                {
                    stage = 2;
                    speedText.text = "OutOfFuel";
                    ChangeSliderColor(Slider2color);
                    // Reached only on the frame the stage flips to 2, so the slowdown coroutine
                    // starts once.
                    StartCoroutine(SlideAndStopCoroutine());
                }
                break;
            case 2:
                // From this stage on the bar shows hp instead of energy.
                healthbarimage.fillAmount = CurrentHp / maxHp;

                if (CurrentHp <= 0)
                {
                    stage = 3;
                }
                break;

            case 3:
                // Reapplied every frame while dead; making the collider a trigger lets other
                // bodies pass through it.
                MainSpriteRenderer.sprite = DeadSprite;
                thisrigidbody.angularDrag = 100;
                gameObject.GetComponent<Collider2D>().isTrigger = true;
                break;
        }

        // Resets energy that is infinite or above max to half of max: energy 6 doubled to 12
        // against a max of 10.5 becomes 5.25. The check runs before DetectFriendlyCharacters, so a
        // value doubled there is caught next frame.
        if (CurrentEnergy == float.NegativeInfinity || CurrentEnergy == float.PositiveInfinity || CurrentEnergy>MaxEnergy)
        {
            CurrentEnergy = MaxEnergy* 0.5f;
        }
        DetectFriendlyCharacters();
    }

    public void ChangeSliderColor(Color x)
    {
        healthbarimage.color = x;
    }

    private void DetectFriendlyCharacters()
    {
        // Scans every Character in the scene each frame and doubles energy once per teammate in
        // range, so two nearby allies quadruple it.
        Character[] allCharacters = FindObjectsOfType<Character>();

        foreach (Character otherCharacter in allCharacters)
        {

            if (otherCharacter != this && otherCharacter.team == team &&
                Vector3.Distance(transform.position, otherCharacter.transform.position) <= friendlyDistance)
            {
                CurrentEnergy *= 2f;
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Character other = collision.gameObject.GetComponent<Character>();

        // A character in stage 3 is passed to the object handler rather than the character
        // handler.
        if (other != null && other.stage!=3)
        {
            HandleCollisionWithCharacter(other);
            InstantiateEffect(ColliderEffect);
        }
        else
        {
            HandleCollisionWithObject(collision);
            InstantiateEffect(ColliderEffect);
        }
    }

    public abstract void HandleCollisionWithCharacter(Character other);
    public abstract void HandleCollisionWithObject(Collision2D other);

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("ice"))
        {
            Vector2 collisionDirection = new Vector2(other.transform.position.x - transform.position.x, other.transform.position.y - transform.position.y).normalized;
            // Signed angle between world up and the direction from this character to the ice; the
            // steering turn in degrees takes the same sign. Ice at 20° turns the velocity 0.8°, at
            // 50° only 0.12°, between 75° and 105° it costs 0.02 energy instead, and past 105°
            // nothing happens.
            float angle = Vector2.SignedAngle(Vector2.up, collisionDirection);
            if (Mathf.Abs(angle) <= 15)
            {
                AdjustPlayerDirection(0.4f * Mathf.Sign(angle));
            }
            else if (Mathf.Abs(angle) > 15 && Mathf.Abs(angle) <= 30)
            {
                AdjustPlayerDirection(0.8f * Mathf.Sign(angle));
            }
            else if (Mathf.Abs(angle) > 30 && Mathf.Abs(angle) <= 75)
            {
                AdjustPlayerDirection(0.12f * Mathf.Sign(angle));
            }
            else if (Mathf.Abs(angle) > 75 && Mathf.Abs(angle) < 105)
            {
                CurrentEnergy -= 0.02f;
            }
        }
    }

    private void AdjustPlayerDirection(float angleAdjustment)
    {
        // Rotates the velocity's direction about z and keeps its magnitude; a zero velocity stays
        // zero.
        Vector2 currentDirection = thisrigidbody.velocity.normalized;
        Vector2 newDirection = Quaternion.Euler(0, 0, angleAdjustment) * currentDirection;
        thisrigidbody.velocity = newDirection * thisrigidbody.velocity.magnitude;
    }

    public void TakeDamage(GameObject thinggothit, float damageAmount)
    {

        if (stage == 1)
        {
            // Stage 1 loses 5% of max energy whatever damageAmount is, 0.525 for a max of 10.5; hp
            // only drops in stage 2.
            CurrentEnergy -= (MaxEnergy * 0.05f);
            PlayAudioClip(HurtAudioClip);
        }

        if (stage == 2)
        {
            CurrentHp -= damageAmount;
            PlayAudioClip(HurtAudioClip);
        }

        if (CurrentHp <= 0)
        {
            MainSpriteRenderer.sprite = DeadSprite;
        }

        // The coroutine sets the hurt sprite at once, replacing any dead sprite set just above; in
        // stage 3 Update sets the dead sprite again every frame.
        StartCoroutine(ChangeSpriteForDuration(1f));


    }

    /// <summary>
    /// Each hit starts its own coroutine, so with overlapping hits the earliest one to finish
    /// restores the normal sprite.
    /// </summary>
    private IEnumerator ChangeSpriteForDuration(float hurtDuration)
    {
        MainSpriteRenderer.sprite = GetHurtSprite;

        yield return new WaitForSeconds(hurtDuration);

        // Change the sprite back to the normal sprite
        MainSpriteRenderer.sprite = NormalSprite;
    }

    /// <summary>
    /// Called by CharacterControl at launch; this is what moves a character from stage 0 to stage
    /// 1.
    /// </summary>
    public void SetTeam(int teamnum)
    {
        team = teamnum;
        stage = 1;
    }

    public void Shoot(Rigidbody2D character, Vector3 clampedForce)
    {
        // Each component is scaled by 1 + 0.1 × moveSpeed, so Char_Bat's moveSpeed of 50 makes the
        // impulse six times stronger.
        clampedForce = new Vector3(clampedForce.x * (1 + 0.1f * moveSpeed), clampedForce.y * (1 + 0.1f * moveSpeed), clampedForce.z * (1 + 0.1f * moveSpeed));
        character.AddForce(clampedForce, ForceMode2D.Impulse);
    }


    public void Heal(GameObject thinggotheal, float healAmount)
    {
        // Hp has no upper cap here, and the fill shows hp against maxHp whatever the stage.
        CurrentHp += healAmount;
        healthbarimage.fillAmount = CurrentHp / maxHp;
    }

    public void IfStage3BackToStage2()
    {
        // Brings a dead character back to stage 2 with half its max hp, 350 of 700 for Char_Bat.
        if (stage == 3)
        {
            stage = 2;
            CurrentHp = maxHp*0.5f;
        }
    }
    
    public void SetBackgroundSpriteColor(int team)
    {
        // Teams 1 to 5 get fixed colors; any other number, including 0, gives white.
        Color teamColor = Color.white;
        switch (team)
        {
            case 1:
                teamColor = Color.red;
                break;
            case 2:
                teamColor = new Color(0.5f, 0.5f, 1f);
                break;
            case 3:
                teamColor = Color.green;
                break;
            case 4:
                teamColor = Color.yellow;
                break;
            case 5:
                teamColor = new Color(1f,0.5f,0f);
                break;
            default:
                teamColor = Color.white;
                break;
        }

        BackGroundSpriteRenderer.color = teamColor;
    }

    private IEnumerator SlideAndStopCoroutine()
    {
        float duration = 4.0f;
        float elapsedTime = 0.0f;
        // Velocity at the moment fuel ran out, eased to zero over 4 seconds with SmoothStep. At 2
        // seconds t is 0.5, so half this velocity remains. Setting velocity every frame overrides
        // any bounce during those seconds, and the final line removes whatever is left after the
        // loop.
        Vector2 initialVelocity = thisrigidbody.velocity;


        while (elapsedTime < duration)
        {
            float t = elapsedTime / duration;
            t = Mathf.SmoothStep(0, 1, t);
            thisrigidbody.velocity = Vector2.Lerp(initialVelocity, Vector2.zero, t);
            elapsedTime += Time.deltaTime;
            

            yield return null; 
        }

        thisrigidbody.velocity = Vector2.zero;
    }


}

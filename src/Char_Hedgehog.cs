/*
 * Sets up a character whose skill area object is shown only while stage is 2 and hidden otherwise.
 * While shown, contact with another team's character also deals collisionDamage; damageable
 * objects are hit on any contact.
 */
using UnityEngine;

public class Char_Hedgehog : Character
{
    public GameObject skillarea;
    private void Awake()
    {
        thisrigidbody = gameObject.GetComponent<Rigidbody2D>();
        maxHp = 1000f;
        CurrentHp = maxHp;
        MaxEnergy = 7f;
        CurrentEnergy = MaxEnergy;
        attackSpeed = 1f;
        moveSpeed = 50f;
        mass = 1f;
        team = 0;
        stage = 0;
        collisionDamage = 300f;


    }
    protected override void Update()
    {
        base.Update();
        if (stage == 2)
        {
            // This runs every frame in stage 2, so the area's team follows any change to this
            // character's team while it is shown.
            skillarea.SetActive(true);
            skillarea.GetComponent<Hedgehog_Skill>().team = team;
        }
        else
        {
            skillarea.SetActive(false);
        }

    }
    public override void HandleCollisionWithCharacter(Character other)
    {

        if (other.team != team && stage == 2)
        {
            other.TakeDamage(other.gameObject, collisionDamage);
        }
    }

    public override void HandleCollisionWithObject(Collision2D other)
    {
        other.gameObject.GetComponent<IDamageable>().TakeDamage(other.gameObject, collisionDamage);
        Debug.Log("bruh");
    }
}

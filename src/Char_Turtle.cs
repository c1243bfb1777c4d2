/*
 * Sets a character's stats: 1200 hp and 500 collision damage. That damage lands on every contact
 * with another team's character or with a damageable object, with no stage check.
 */
using UnityEngine;

public class Char_Turtle : Character
{
    private void Awake()
    {
        thisrigidbody = gameObject.GetComponent<Rigidbody2D>();
        maxHp = 1200f;
        CurrentHp = maxHp;
        MaxEnergy = 6f;
        CurrentEnergy = MaxEnergy;
        attackSpeed = 2f;
        moveSpeed = 50f;
        mass = 1f;
        team = 0;
        stage = 0;
        collisionDamage = 500f;
    }

    public override void HandleCollisionWithCharacter(Character other)
    {

        if (other.team != team)
        {
            other.TakeDamage(other.gameObject, collisionDamage);
        }
    }

    public override void HandleCollisionWithObject(Collision2D other)
    {
        other.gameObject.GetComponent<IDamageable>().TakeDamage(other.gameObject, collisionDamage);
        Debug.Log("bruh");
    }

    // Update is called once per frame
    protected override void Update()
    {
        // Adds nothing to the base per-frame logic.
        base.Update();

    }
}

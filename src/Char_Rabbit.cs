/*
 * Gives one character its stats and makes every contact hurt. A character of another team, or any
 * damageable object, takes collisionDamage whatever the stage.
 */
using UnityEngine;

public class Char_Rabbit : Character
{
    private void Awake()
    {
        thisrigidbody = gameObject.GetComponent<Rigidbody2D>();
        maxHp = 500f;
        CurrentHp = maxHp;
        MaxEnergy = 8f;
        CurrentEnergy = MaxEnergy;
        // attackSpeed is 0 here, where the other characters set 1 or 2.
        attackSpeed = 0f;
        moveSpeed = 50f;
        mass = 1f;
        team = 0;
        stage = 0;
        collisionDamage = 100f;
    }
    protected override void Update()
    {
        base.Update();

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

    }
}

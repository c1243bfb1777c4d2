/*
 * Each frame, turns the object about the z-axis so its x-axis faces along its Rigidbody2D
 * velocity.
 */
using UnityEngine;

public class RotateVelocity : MonoBehaviour
{
    Vector3 velocity;
    Rigidbody2D rb;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        // Velocity (0, 1) gives 90 degrees; zero velocity gives 0.
        float angle = Mathf.Atan2(rb.velocity.y, rb.velocity.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }
}

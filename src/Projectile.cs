/*
 * An obstacle moved by simple Euler integration. Launch sets the velocity along a normalized
 * direction, and each Update adds gravity and moves the object. The object returns to its pool on
 * any collision, or once LifeTime drops below zero.
 */
using UnityEngine;

public class Projectile : Obstacle
{
    public Vector3 Velocity { get; set; }
    public float Gravity = 9.8f;
    public float LifeTime = 5;

    public void Launch(Vector3 direction, float LaunchSpeed)
    {
        // Normalizing makes LaunchSpeed the exact initial speed whatever the direction's length.
        Velocity = direction.normalized * LaunchSpeed;
    }

    void Update()
    {
        Velocity += Vector3.down * Gravity * Time.deltaTime;
        transform.position += Time.deltaTime * Velocity;
        // Checked before the decrement, so the return happens the frame after LifeTime goes
        // negative.
        if (LifeTime < 0)
        {
            PoolDictionary.Instance.ReturnToPool(gameObject);
        }
        LifeTime -= Time.deltaTime;
    }

    void OnCollisionEnter(Collision collision)
    {
        PoolDictionary.Instance.ReturnToPool(gameObject);
    }
}

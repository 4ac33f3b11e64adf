/*
 * Base for enemies: a bullet entering this enemy's trigger destroys both the bullet and the enemy.
 */
using UnityEngine;

public abstract class EnemyMovement : MonoBehaviour
{
    public float xSpeed;
    protected Collider2D hitBox;

     void OnTriggerEnter(Collider collision)
    {
        if (collision.tag == "Bullet")
        {
            Destroy(collision.gameObject);
            Destroy(gameObject);
        }
        else if (collision.tag == "Player")
        {
        }
    }
}

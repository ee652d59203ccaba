/*
 * Destroys the bullet's own game object when its trigger collider touches anything tagged Wall.
 */
using UnityEngine;

public class BulletBase : MonoBehaviour
{
    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Wall"))
        {
            DestroySelf();
        }
    }
    protected virtual void DestroySelf()
    {
       Destroy(gameObject);
    } 

}

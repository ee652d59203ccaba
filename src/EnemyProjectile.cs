/*
 * Enemy shot that spins and flies straight at where the player stood when it spawned. On touching
 * the player it deals one hit, then hides, stops and plays particles for a second before removing
 * itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyProjectile : BulletBase
{
    [SerializeField]
    private float speed = 20f;
    [SerializeField]
    private Rigidbody2D rb;
    [SerializeField]
    private ParticleSystem particles;
    [SerializeField]
    private SpriteRenderer renderer;




    void Start()
    {
        rb.AddTorque(200);
        // The direction is normalized, so speed alone sets the impulse size whatever the distance
        // to the player.
        rb.AddForce((PlayerFSM.instance.transform.position - transform.position).normalized * speed, ForceMode2D.Impulse);
    }


    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);
        if (collision.CompareTag("Player"))
        {
            PlayerFSM.instance.TakeDamage();
            DestroySelf();
        }
    }

    protected override void DestroySelf() // if we hit the player, destroys us
    {
        StartCoroutine(DestroyAfterParticles());
    }

    private IEnumerator DestroyAfterParticles()
    {
        renderer.enabled = false;
        rb.Sleep();
        GetComponent<Collider2D>().enabled = false; // the hidden shot hits nothing more
        particles.Play();

        yield return new WaitForSeconds(1f);

        Destroy(gameObject);
    }
}

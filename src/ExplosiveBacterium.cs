/*
 * Enemy that chases the player each physics step until its first collision with anything, then
 * explodes. The body collider and sprite turn off and a circle area collider turns on; for
 * explosionTime seconds every trigger entering it is attacked, hurting the player by one hit and
 * other enemies by one damage. The bacterium then removes itself and raises OnDeath without the
 * base death particles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplosiveBacterium : Enemy
{
    [Header("Colliders")]
    [SerializeField]
    private BoxCollider2D hitBox;
    [SerializeField]
    private CircleCollider2D AoEHitBox;
    [Header("explosion stats")]
    [SerializeField]
    private float explosionTime = 0.25f;
    [SerializeField]
    private ParticleSystem aoeParticles;
    [SerializeField]
    private AudioSource explosionSource;

    private bool exploded;


    public override void Start()
    {
        base.Start();
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();
        if (!exploded)
        {
            // The chase stops once exploded is set, so the blast stays where the collision
            // happened.
            rb.velocity = GetDirToPlayer() * movementSpeed;
        }
    }

    /// <summary>
    /// Base contact damage is not called here; any collision only starts the explosion, and the
    /// exploded flag makes it start once.
    /// </summary>
    protected override void OnCollisionEnter2D(Collision2D collision)
    {
            if (!exploded)
            {
                exploded = true;
                StartCoroutine(ExplodeForTime());
                
            }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only triggers entering while the area collider is on count as blast hits.
        if (AoEHitBox.enabled)
        {
          Attack(collision);// attack AoE
        }
    }

    public override void Attack(Collider2D _collision)
    {
        if (_collision.CompareTag("Player"))
        {
            PlayerFSM.instance.TakeDamage();           
        }

        if (_collision.CompareTag("Enemy"))
        {
             _collision.GetComponent<Enemy>()?.TakeDamage(1); //? if it's an enemy check if this statement is true. get enemy component and hit
        }
    }

    private IEnumerator ExplodeForTime()
    {
        hitBox.enabled = false; // box collider
        spriteRenderer.enabled = false;
        AoEHitBox.enabled = true; // circle collider AoE
        aoeParticles.Play();
        AudioHelper.PlaySourcePitched(explosionSource, 1f, 1.2f);


        yield return new WaitForSeconds(explosionTime);

        DieExplosion();
    }

    private void DieExplosion()
    {
        rb.Sleep();
        spriteRenderer.enabled = false;
        OnDeath.Invoke();
        Destroy(gameObject);

    }
}

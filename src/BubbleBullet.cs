using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's bubble: launched once along the direction it was given and popped on hitting an
/// enemy.
/// </summary>
public class BubbleBullet : BulletBase
{
    [SerializeField]
    private float movementSpeed;
    [SerializeField]
    private Rigidbody2D rb;
    [SerializeField]
    private ParticleSystem particles;
    [SerializeField]
    private SpriteRenderer renderer;
    private Vector2 movementDirection; // vector for speed and direction


    [SerializeField]
    private AudioSource popSRC;

    void Start()
    {
        // SetMovementDirection has to run before Start; that happens because PlayerFSM calls it on
        // the same frame it creates the bullet.
        rb.AddForce(movementDirection * movementSpeed, ForceMode2D.Impulse); // Impulse to not have acceleration

     
    }

    private void Update()
    {
      
    }

    protected override void OnTriggerEnter2D(Collider2D collision) // if our bullet triggered an enemy it's destroyed
    {
        base.OnTriggerEnter2D(collision);
        if (collision.CompareTag("Enemy")) // check if we triggered an enemy
        {
            // Damage is read from the player at the moment of impact, so buffs apply to shots
            // already in flight.
            collision.GetComponent<Enemy>()?.TakeDamage(PlayerFSM.instance.damage); // ? if it's an enemy check if it's true
            DestroySelf();
        }
    }

    private void FixedUpdate()
    {
    }

    public void SetMovementDirection(Vector2 _movementDirection) // we set the movementDirection from playerFSM
    {
        movementDirection = _movementDirection;
    }

    protected override void DestroySelf() // if we triggered enemy, destroys us
    {
        StartCoroutine(DestroyAfterParticles());
    }

    /// <summary>
    /// The bubble stays a second after it disappears so the pop particles and sound can finish.
    /// </summary>
    private IEnumerator DestroyAfterParticles()
    {
        renderer.enabled = false;
        rb.Sleep();
        GetComponent<Collider2D>().enabled = false; // the hidden shot hits nothing more
        particles.Play();
        AudioHelper.PlaySourcePitched(popSRC, 0.8f, 1.1f);

        yield return new WaitForSeconds(1f);

        Destroy(gameObject);   
    }
}

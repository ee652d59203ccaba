using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// State entered when the player dies. It stops the body, hides the sprite and plays death
/// particles and sound, then after timeToDie seconds raises OnDeath for whatever is subscribed.
/// </summary>
public class PlayerDeadState : State
{
    [SerializeField]
    private float timeToDie = 1f;
    [SerializeField]
    private ParticleSystem deadParticles;
    [SerializeField]
    private SpriteRenderer renderer;
    [SerializeField]
    private Rigidbody2D rb;


    public UnityEvent OnDeath;
    public override void OnStateEnter() //If we just entered this state
    {
        StartCoroutine(DieAfterTime());
    }

    public override void OnStateExit() //If we just exited this state
    {

    }

    public override void RunUpdate() //Update while state is running
    {

    }

    public override void RunFixedUpdate()
    {

    }

    IEnumerator DieAfterTime()
    {
        rb.Sleep();
        renderer.enabled = false;
        deadParticles.Play();
        // The sound comes from the PlayerFSM singleton's source, so that instance must exist.
        AudioHelper.PlaySourcePitched(PlayerFSM.instance.deadSRC, 0.8f, 1.1f);
        yield return new WaitForSeconds(timeToDie);
        OnDeath.Invoke();
    }
}

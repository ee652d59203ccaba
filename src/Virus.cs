using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ranged enemy: attackCooldown seconds after Start and then every attackCooldown seconds, Attack
/// runs a short coroutine that tints the sprite red, fires one projectile from attackPoint at the
/// midpoint, then fades back to white.
/// </summary>
public class Virus : Enemy
{
    [SerializeField]
    private GameObject projectile;
    [SerializeField]
    private float attackCooldown = 2f;
    [SerializeField]
    private GameObject attackPoint;
    [SerializeField]
    private AudioSource shootSRC;


    public override void Start()
    {
        base.Start();
        // InvokeRepeating calls by name, so this runs the parameterless Attack override.
        InvokeRepeating("Attack", attackCooldown, attackCooldown);





    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    private void Update()
    {
        
    }

    public override void Attack() // to shoot the projectile
    {
        StartCoroutine(ShootAfterTime());

    }

    private IEnumerator ShootAfterTime()
    {
        float progress = 0f;
        bool shot = false;
         
        while (progress < 1)
        {
            yield return null; // wait for the next frame
            // progress gains 4 per second, so the whole effect takes about 0.25 s and the shot
            // fires on the first frame past 0.5, about 0.125 s in.
            progress += 4f * Time.deltaTime;
            if (progress< 0.5f)
            {
                spriteRenderer.color = new Color(1, spriteRenderer.color.g - progress * 2, spriteRenderer.color.b - progress * 2, 1);
            }
            else
            {
              float fadeBackProgress = progress - 0.5f;
              if (!shot)
                {
                    shot = true;
                    AudioHelper.PlaySourcePitched(shootSRC, 0.9f, 1.2f);
                    Instantiate(projectile, attackPoint.transform.position, Quaternion.identity); // to instantiate projectile
                }
                spriteRenderer.color = new Color(1, spriteRenderer.color.g + fadeBackProgress *2, spriteRenderer.color.b + fadeBackProgress* 2, 1);
            }
        }
        // Forcing white at the end leaves the sprite untinted however the per-frame colour steps
        // added up.
        spriteRenderer.color = Color.white;

    }
}

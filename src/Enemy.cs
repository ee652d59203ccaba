/*
 * Base enemy behaviour: stats are copied from an EnemySO asset at Start, each physics step calls
 * the overridable Move, and touching the player costs the player one hit. TakeDamage lowers HP and
 * either plays hurt feedback or calls Die, which spawns death particles, raises OnDeath and
 * destroys the object. When a LevelManager exists, OnDeath is wired to its death handler at Start,
 * so subclasses that override Start must call base.Start to be counted.
 */
using UnityEngine;
using UnityEngine.Events;

public class Enemy : MonoBehaviour
{
    [Header("Stats")]
    [SerializeField]
    private ParticleSystem hurtParticles;
    [SerializeField]
    protected GameObject deadParticles;
    [SerializeField]
    protected SpriteRenderer spriteRenderer;
    [SerializeField]
    protected Rigidbody2D rb;
    [SerializeField]
    private EnemySO enemyInfo;

    [SerializeField]
    private AudioSource hurtSRC;
    [SerializeField]
    private AudioSource deadSRC;

    protected float HP; 
    protected float movementSpeed;
    protected float damage;
    public UnityEvent OnDeath;


    public virtual void Start()
    {
        HP = enemyInfo.HP;
        movementSpeed = enemyInfo.movementSpeed;
        damage = enemyInfo.damage;
        if(LevelManager.instance != null)
        {
               OnDeath.AddListener(LevelManager.instance.OnEnemyDeathHandler); // subscribing to event
        }
    }
    public virtual void FixedUpdate()
    {
        Move();
    }

    public virtual void Move()
    {
    }
    public virtual void Attack()
    {
    }
    public virtual void Attack(Collider2D _collision)
    {
    }
    public void TakeDamage(int damage = 1)
    {
        // The HP > 0 guard makes hits after death do nothing, so Die runs once, on the hit that
        // takes HP to zero or below; for example HP 2 and damage 3 gives -1 and calls Die.
        if (HP > 0)
        {
            HP -= damage;
            if (HP <= 0)
            {
                Die();
            }
            else
            {
                hurtParticles.Play();
                AudioHelper.PlaySourcePitched(hurtSRC, 0.75f, 1.2f);
            }
        }

    }
    public virtual void Die()
    {
        rb.Sleep();
        Instantiate(deadParticles, transform.position, Quaternion.identity);
        spriteRenderer.enabled = false;
        OnDeath.Invoke();
        Destroy(gameObject);
    }

    protected Vector2 GetDirToPlayer()
    {
        return (PlayerFSM.instance.transform.position - transform.position).normalized;
    }

    protected virtual void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            PlayerFSM.instance.TakeDamage();           
        }
    }
}

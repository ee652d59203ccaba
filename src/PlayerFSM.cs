using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Player controller built on FiniteStateMachine, kept as a single static instance. Each frame it
/// reads WASD into XInput and YInput, picks Idle, Moving or Dead from input and HP, and with arrow
/// keys held starts the shooting animation; the selected state component then does the work.
/// Projectile spawning is in the public CastProjectile, separate from Shoot, and each cast starts a
/// per-frame fire-rate countdown that gates the next Shoot. Stats come from StatsManager at Start
/// after item effects are applied, and TakeDamage gives a blinking window without damage.
/// </summary>
public class PlayerFSM : FiniteStateMachine, ENUMSContainer
{
    public static PlayerFSM instance;
    [Header("Axis movement")]
    public float XInput { get; private set; }
    public float YInput { get; private set; }
    private Vector2 shootingAxes = new Vector2 (0, 1);

    [Header("Animation")]
    public Animator animator;
    public ENUMSContainer.PlayerStates PlayerState = ENUMSContainer.PlayerStates.Idle;
    [SerializeField]
    private SpriteRenderer spriteRenderer;
    /// <summary>
    /// Counts down from baseFireRate after a shot; being equal to baseFireRate means a shot may
    /// start.
    /// </summary>
    private float currentFireRate;
    private float shootAnimationTime;
    [Header("Stats")]
    public float MovementSpeed { get; private set; }
    public int HP { get; private set; }
    public int damage { get; private set; }
    public float baseFireRate { get; private set; }
    public float cooldownOnHurt { get; private set; }
    [Header("Shooting")]
    [SerializeField]
    private GameObject bullet;
    [Header("Sound")]
    [SerializeField]
    private AudioSource shootSRC;
    [SerializeField]
    private AudioSource hurtSRC;
    public AudioSource deadSRC;

    /// <summary>
    /// Cleared on a hit and set again after cooldownOnHurt seconds, so only one hit counts per
    /// window.
    /// </summary>
    private bool canBeDamaged = true;

    private bool isDoubleShotOn;

    private void Awake()
    {
        if (instance == null) instance = this;
        else
        {
            Destroy(gameObject);
            return;
        }
        // The start index follows PlayerState's enum value, so the states array must be ordered
        // like the enum, matching the casts in ChangeState.
        selectedStateIndex = (int)PlayerState;
    }

    private void Start()
    {
        // Item effects change StatsManager first, so LoadStats then copies the boosted numbers.
        ApplyItemBuffsOnStart(); 
        LoadStats();
    }

    protected override void Update() //Controls Input
    {
        UpdateInputData();
        // ChangeState runs before base.Update runs the state, so a transition takes effect in the
        // same frame.
        ChangeState();
        if (PlayerState != ENUMSContainer.PlayerStates.Dead)
        {
            if (AreArrowsPressed())
            {
                GetShootInput();
            }
        }

        base.Update();
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    /// <summary>
    /// Dead is final, since no case leaves it. HP is checked before input, so a player at 0 HP goes
    /// to Dead even while holding movement keys.
    /// </summary>
    protected override void ChangeState()
    {
        switch (PlayerState)
        {

            case ENUMSContainer.PlayerStates.Idle:
                if (!IsAlive()) ChangeSelectedIndex((int)ENUMSContainer.PlayerStates.Dead);
                else if (IsMovementPressed()) ChangeSelectedIndex((int)ENUMSContainer.PlayerStates.Moving);
                break;
            case ENUMSContainer.PlayerStates.Moving:
                if (!IsAlive()) ChangeSelectedIndex((int)ENUMSContainer.PlayerStates.Dead);
                else if (!IsMovementPressed()) ChangeSelectedIndex((int)ENUMSContainer.PlayerStates.Idle);
                break;
            case ENUMSContainer.PlayerStates.Dead:
                break;
            default:
                Debug.LogError(string.Format("No such state {0}", PlayerState));
                break;
        }
    }

    bool IsMovementPressed()
    {
        return XInput != 0 || YInput != 0;
    }

    bool IsAlive()
    {
        return HP > 0;
    }

    protected override void UpdateIndex(int newIndex)
    {
        base.UpdateIndex(newIndex);
        // Keeps PlayerState in step with the index, so the enum value and the states array
        // position must match.
        PlayerState = (ENUMSContainer.PlayerStates)newIndex;
    }

    void UpdateInputData()
    {
        // Opposite keys cancel: W and S together give YInput 0, which counts as no movement.
        XInput = 0;
        YInput = 0;
        if (Input.GetKey(KeyCode.W)) YInput += 1;
        if (Input.GetKey(KeyCode.S)) YInput -= 1;
        if (Input.GetKey(KeyCode.A)) XInput -= 1;
        if (Input.GetKey(KeyCode.D)) XInput += 1;
    }

    void GetShootInput()
    {
        // Each axis is read separately, so two arrows give a diagonal such as (1, 1), and left
        // wins over right, up over down. This only runs while an arrow is held, so shootingAxes
        // keeps its last value otherwise and never becomes (0, 0).
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            shootingAxes.x = -1;
        }
        else if (Input.GetKey(KeyCode.RightArrow))
        {
            shootingAxes.x = 1;
        }
        else shootingAxes.x = 0;
        if (Input.GetKey(KeyCode.UpArrow))
        {
            shootingAxes.y = 1;
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            shootingAxes.y = -1;
        }
        else shootingAxes.y = 0;

        Shoot();
    }

    void Shoot()
    {
        // currentFireRate equals baseFireRate only when no countdown is running, since
        // UpdateFireRate resets it to exactly baseFireRate once it reaches zero or below.
        if (currentFireRate == baseFireRate) // if we can shoot again
        {
            shootAnimationTime = 0;
            animator.SetBool("Shooting", true);
        }
    }

    public void CastProjectile()
    {
        if (PlayerState != ENUMSContainer.PlayerStates.Dead)
        {
             GameObject shot = Instantiate(bullet, transform.position, Quaternion.identity); // spawns a bullet
             AudioHelper.PlaySourcePitched(shootSRC, 1f, 1.3f);
             // The direction is not normalized, so a diagonal (1, 1) has length about 1.41 and the
             // bubble gets a larger impulse than a straight shot.
             shot.GetComponent<BubbleBullet>().SetMovementDirection(shootingAxes);
             if (isDoubleShotOn)
             {
                StartCoroutine(FireSecondShot());
             }
             StartCoroutine(LowerFireRateCD()); // until it reaches 0 then it coroutines again
        }
        
    }
    bool AreArrowsPressed()
    {
        return Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow);
    }

    void UpdateFireRate()
    {
        if (currentFireRate <= 0 )
        {
            currentFireRate = baseFireRate;
            animator.SetBool("Shooting", false);
        }
    }

    /// <summary>
    /// Each step subtracts one frame's deltaTime, waits a frame, then resets at zero or below, and
    /// it restarts itself until the reset. Example: baseFireRate 0.5 at 60 fps takes about 30
    /// frames.
    /// </summary>
    IEnumerator LowerFireRateCD()
    {
        currentFireRate -= Time.deltaTime;
        yield return null; //wait for next frame
        UpdateFireRate();
        if (currentFireRate != baseFireRate)
        {
            StartCoroutine(LowerFireRateCD());
        }
    }

    public void TakeDamage()
    {
        if (canBeDamaged)
        {
            canBeDamaged = false;
            // HP can reach 0 here; the next ChangeState sees it and switches to Dead. The hurt
            // sound is skipped on the killing hit, where the dead state plays its own.
            HP -= 1;

            if (HP > 0)
            {
                AudioHelper.PlaySourcePitched(hurtSRC, 0.75f, 1f);
            }
            StartCoroutine(WaitUntilCanBeDamaged());

            HUD.instance.GetHPFromPlayer(); //We get the player's HP and set it in the HUD
        }
    }

    IEnumerator WaitUntilCanBeDamaged()
    {
        float cooldownElapsed = 0;
        bool raiseAlpha = false; // so it works for both side

        // Alpha bounces between about 0.2 and 1 at 4 units per second, so one fade from 1 to 0.2
        // takes about 0.2 s and a one-second cooldown gives a few blinks; alpha is forced back to
        // 1 afterwards.
        while(cooldownElapsed < cooldownOnHurt)
        {
            yield return null;
            cooldownElapsed += Time.deltaTime;
            if (spriteRenderer.color.a >= 1)
            {
                raiseAlpha = false; // if we are too high change side
            }
            if (spriteRenderer.color.a <= 0.2)
            {
                raiseAlpha = true; // if we are too low change side
            }
            if (raiseAlpha)
            {
                spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, spriteRenderer.color.a + 4 * Time.deltaTime);
            }
            else
            {
                spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, spriteRenderer.color.a - 4 * Time.deltaTime);
            }
        }

        spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 1);
        canBeDamaged = true; 
    } //Can't get damage for cooldownOnHurt seconds

    /// <summary>
    /// Adds the signed amount, so a negative value slows the player, and calls with opposite signs
    /// on enter and exit restore the speed.
    /// </summary>
    public void AddMovementSpeed(float _MovementSpeed)
    {
        MovementSpeed += _MovementSpeed;
    }

    void ApplyItemBuffsOnStart()
    {
        gameObject.GetComponent<ItemEffects>().ApplyItemEffect();
    }
    void LoadStats()
    {
        HP = StatsManager.instance.playerHP;
        damage = StatsManager.instance.playerDamage;
        baseFireRate = StatsManager.instance.playerBaseFireRate;
        MovementSpeed = StatsManager.instance.playerMovementSpeed;

        currentFireRate = baseFireRate;
        // The hurt cooldown is fixed at one second rather than taken from StatsManager.
        cooldownOnHurt = 1;
        isDoubleShotOn = StatsManager.instance.isDoubleShotOn;
        Debug.Log("Doubleshot:" + isDoubleShotOn);
    }

    /// <summary>
    /// The second bubble uses the position and shootingAxes at the moment it fires, 0.1 s after the
    /// first.
    /// </summary>
    private IEnumerator FireSecondShot()
    {
        yield return new WaitForSeconds(0.1f);
        GameObject shot2 = Instantiate(bullet, transform.position, Quaternion.identity); // spawns a bullet
        shot2.GetComponent<BubbleBullet>().SetMovementDirection(shootingAxes);
        AudioHelper.PlaySourcePitched(shootSRC, 1f, 1.3f);

    }

}

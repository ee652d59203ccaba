using UnityEngine;

/// <summary>
/// Moving state: each frame it reads the player's input and speed and flips the player sprite by
/// horizontal direction, and each physics step it sets the body velocity. Leaving the state zeroes
/// the velocity, so the player stops at once.
/// </summary>
public class PlayerMovingState : State
{
    [SerializeField]
    private Rigidbody2D rb;
    private Vector2 dir;
    private float movementSpeed;

    public override void OnStateEnter() //If we just entered this state
    {
        PlayerFSM.instance.animator.SetInteger("State", 1);
        SetDir();
    }

    public override void OnStateExit() //If we just exited this state
    {
        rb.velocity = Vector2.zero; 
    }

    public override void RunUpdate() //Update while state is running
    {
        SetDir();
        movementSpeed = PlayerFSM.instance.MovementSpeed;
    }

    public override void RunFixedUpdate()
    {
        MoveRB(dir);
    }

    void SetDir()
    {
        dir = new Vector2(PlayerFSM.instance.XInput, PlayerFSM.instance.YInput);

        if (dir.x == 1)
        {
            PlayerFSM.instance.transform.localScale = new Vector3 (-1, 1, 1);
        }

        if (dir.x == -1)
        {
            PlayerFSM.instance.transform.localScale = new Vector3(1, 1, 1);
        }
    }
    void MoveRB(Vector2 dir)
    {
        // Input is not normalized, so diagonal speed is about 1.41 times movementSpeed.
        rb.velocity = dir * movementSpeed;
    }
}

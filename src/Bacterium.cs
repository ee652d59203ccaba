using UnityEngine;

/// <summary>
/// Moves in one fixed direction along an axis and turns back whenever it hits something.
/// </summary>
public class Bacterium : Enemy
{
    private Vector2 dir;

    public override void Start()
    {
        base.Start();
        // Chosen once; afterwards only a collision changes it.
        dir = SetStartDir();
    }
    public override void FixedUpdate()
    {
        base.FixedUpdate();
        // Set every physics step so outside forces never change the bacterium's course.
        rb.velocity = dir * movementSpeed;
    }

    /// <summary>
    /// Each of the four directions comes out with a 25% chance.
    /// </summary>
    private Vector2 SetStartDir() // to have 4 directions: up, down, left and right
    {
        if (Random.value < 0.5f) // 50% chance to move up or down
        {
            if(Random.value < 0.5f) // 50% chance to move up
            {
                return Vector2.up; // 0, 1,
            }
            return Vector2.down; // 0, -1
        }
        else
        {
            if (Random.value < 0.5f) // 50% chance move left
            {
                return Vector2.left; // -1, 0,
            }
            return Vector2.right; // 1, 0
        }
    }

   protected override void OnCollisionEnter2D(Collision2D collision)
    {
        base.OnCollisionEnter2D(collision);
        // Flipping the sign turns the bacterium back, e.g. (0, 1) becomes (0, -1); vertical movers
        // keep their facing.
        dir *= -1; 
        if (dir.x == -1) //left side is -1
        {
                transform.localScale = new Vector3(1, 1, 1);
        }
        else if (dir.x == 1) // right side is 1
        {
                transform.localScale = new Vector3(-1, 1, 1);
        }
    }

}

using UnityEngine;

public class PlayerIdleState : State
{
    public override void OnStateEnter() //If we just entered this state
    {
        PlayerFSM.instance.animator.SetInteger("State", 0);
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
}

using UnityEngine;

/// <summary>
/// Base state for FiniteStateMachine; every hook does nothing unless a subclass overrides it.
/// </summary>
public class State : MonoBehaviour
{
    public virtual void OnStateEnter() //If we just entered this state
    {

    }

    public virtual void OnStateExit() //If we just exited this state
    {

    }

    public virtual void RunUpdate() //Update while state is running
    {

    }

    public virtual void RunFixedUpdate()
    {

    }
}

using UnityEngine;

/// <summary>
/// Runs one State component at a time from the states array, forwarding Update and FixedUpdate to
/// the selected one. Subclasses decide transitions in ChangeState; ChangeSelectedIndex exits the
/// old state before entering the new one, while SetStateInitial only enters, for a first state with
/// nothing to exit.
/// </summary>
public class FiniteStateMachine : MonoBehaviour
{
    [SerializeField]
    protected State[] states;
    protected int selectedStateIndex = 0;

    private void Start()
    {

    }

    protected virtual void Update()
    {
        RunState();
    }

    protected virtual void FixedUpdate()
    {
        RunStateFixed();
    }

    protected virtual void ChangeState() //Needs to be updated in child class
    {
    }

    protected void ChangeSelectedIndex(int newIndex)
    {
        states[selectedStateIndex].OnStateExit();
        SetStateInitial(newIndex);
    }

    protected void SetStateInitial(int newIndex)
    {
        UpdateIndex(newIndex);
        states[selectedStateIndex].OnStateEnter();
    }

    private void RunState()
    {
        states[selectedStateIndex].RunUpdate();
    }

    private void RunStateFixed()
    {
        states[selectedStateIndex].RunFixedUpdate();
    }

    protected virtual void UpdateIndex(int newIndex) //Needs to be updated in child class
    {
        selectedStateIndex = newIndex;
    }
}

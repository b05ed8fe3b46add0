/*
 * A state that only keeps the StateManager it was built with and logs its construction; it loads
 * no scene and its hooks do nothing.
 */
using UnityEngine;

public class LostState : IStateBase
{

    private StateManager manager;
    public LostState(StateManager managerRef)
    {
        manager = managerRef;
        Debug.Log("Constructing LostState");
    }

    public void StateAwake()
    {
    }

    public void StateUpdate()
    {

    }

    public void StateLastUpdate()
    {

    }

    public void ShowIt()
    {
    }

    public void Switch()
    {
    }

    public StateManager getManager()
    {
        return manager;
    }
}

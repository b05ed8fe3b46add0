/*
 * A state that, when built, loads ResultScene unless it is already loaded, and whose Switch picks
 * the next state from the heart count.
 */
using UnityEngine;

public class ResultState : IStateBase
{
    private StateManager manager;

    public ResultState(StateManager managerRef)
    {
        manager = managerRef;
        Debug.Log("Constructing ResultState");

        if (Application.loadedLevelName != "ResultScene")
            Application.LoadLevel("ResultScene");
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
        // A heart count below 1, such as 0, sends the manager back to BEGIN; 1 or more goes to
        // PLAY.
        if (manager.data.heart < 1)
        {
            manager.state = StateManager.STATE.BEGIN;
        }
        else
        {
            manager.state = StateManager.STATE.PLAY;
        }
        
        
    }

    public StateManager getManager()
    {
        return manager;
    }
}

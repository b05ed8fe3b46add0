using UnityEngine;

public class BeginState : IStateBase
{
    private StateManager manager;
    public BeginState(StateManager managerRef)
    {
        manager = managerRef;
        Debug.Log("Constructing BeginState");

        // The main menu is scene 1 (PlatformCallbacks loads it by index). It is loaded only when
        // another scene is active, so entering BEGIN from the main menu keeps it.
        if (Application.loadedLevel != 1)
            Application.LoadLevel(1);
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

    /// <summary>
    /// Called through StateManager.onPresssStart once a heart is spent from the main menu; starts
    /// the run.
    /// </summary>
    public void Switch()
    {
        manager.state = StateManager.STATE.PLAY;
    }

    public StateManager getManager()
    {
        return manager;
    }
}

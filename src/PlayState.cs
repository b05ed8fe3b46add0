/*
 * A state that keeps its StateManager and, when built, loads the GameMain scene unless that scene
 * is already the loaded one; its other hooks do nothing.
 */
using UnityEngine;

public class PlayState : IStateBase
{
    private StateManager manager;
    public PlayState(StateManager managerRef)
    {
        manager = managerRef;

        if (Application.loadedLevelName != "GameMain")
            Application.LoadLevel("GameMain");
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

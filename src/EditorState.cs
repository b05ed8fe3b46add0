/*
 * A state that keeps its StateManager and, when built, loads the MapTool scene unless it is
 * already loaded; its awake, update, show and switch hooks do nothing.
 */
using UnityEngine;

public class EditorState : IStateBase {
    private StateManager manager;
    public EditorState(StateManager managerRef)
    {
        manager = managerRef;
        Debug.Log("Constructing EditorState");

        if (Application.loadedLevelName != "MapTool")
            Application.LoadLevel("MapTool");
    }

    public void StateAwake() {
    }

    public void StateUpdate() {
        
    }

    public void StateLastUpdate()
    {

    }    
    
    public void ShowIt() {
    }

    public void Switch() {
    }

    public StateManager getManager()
    {
        return manager;
    }
}

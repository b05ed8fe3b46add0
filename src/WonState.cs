/*
 * Won-state handler that holds its StateManager and logs when it is constructed. Every lifecycle
 * method is empty, so while active it does nothing per frame.
 */
using UnityEngine;

public class WonState : IStateBase
{
    private StateManager manager; 
    
    public WonState(StateManager managerRef)
    {
        manager = managerRef;
        
        Debug.Log("Constructing WonState");
    }

    public void StateAwake()
    {
       
    }

    public void StateUpdate()
    {
      
    }

    public void StateLastUpdate ()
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

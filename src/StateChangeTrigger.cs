using UnityEngine;
using System.Collections.Generic;

    /// <summary>
    /// This class is used to invoke a method (such as playing a sound) when certain GameStates are active
    /// Primary use so far is some functionality that VisualTween components lack, as well as other features in the future
    ///     
    /// Usage: Attach this class to any GameObject and populate the "State List" field with specified GameStates that you want this object to watch for the appearance (entrance....isn't that funny....GET IT!?) of.
    /// 
    /// Populate the "Trigger Action" Unity Event with your desired effect (done the same as you would with a button or any other Unity Event)
    /// 
    /// </summary>
public class StateChangeTrigger : MonoBehaviour {
    [SerializeField]
    private EventDelegate triggerAction;
    [SerializeField]
    public GameState[] m_watchStates;
    
	void Start() {
        Game game = Game.Instance;
        game.OnGameStateEntered += OnGameStateEntered;
    }
     
    public void OnGameStateEntered(GameState a_gameState) {
        // Entered states may be instantiated copies, so "(Clone)" is removed before comparing with
        // the asset names in m_watchStates. For example, "Combat(Clone)" matches "Combat".
        string stateName = a_gameState.name.Replace("(Clone)", string.Empty);

        foreach(GameState gameState in m_watchStates) {
            if(gameState.name.Equals(stateName)) {
                triggerAction.Execute();
                // Fires at most once per state entry, even if the same state is listed twice.
                break;
            }
        }
    }
}

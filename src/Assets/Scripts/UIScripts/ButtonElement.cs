/*
 * Switches to the button's target menu when actions aren't locked. If useTrainTransition is set,
 * it also locks actions and starts the train transition. GameStateManager unlocks them when that
 * sequence's first tween completes.
 */
using UnityEngine;

public class ButtonElement : MonoBehaviour
{
    public GameStateManager.GameStates buttonState;

    private GameStateManager gsm;

    public bool useTrainTransition = true;

	// Use this for initialization
	public void Awake ()
	{
        gsm = GameStateManager.Instance;
	}

    public void UpdateGameState()
    {
        if(!gsm.GetActionsLocked())
        {
            gsm.TransitionMenus(buttonState);
            if(useTrainTransition)
            {
                gsm.SetActionLocked(true);
                gsm.TriggerTransitionEvent();
            }
            
        }
    }
}

/*
 * Wraps one menu panel: its state, optional camera and tween sequences. Hide plays the tween-out
 * sequence, or the tween-in sequence when none is set. Each frame it enables interaction only at
 * full opacity and disables it at zero, leaving partial alphas unchanged.
 */
using UnityEngine;

public class MenuElement : MonoBehaviour
{
	public GameStateManager.GameStates myMenuState;
    public Camera myMenuCamera;
	[HideInInspector]
	public CanvasGroup myCanvasGroup;

	public TweenSequence myTweenInSequence;
	public TweenSequence myTweenOutSequence;

	// Use this for initialization
	void Start ()
	{
		if(myCanvasGroup == null)
		{myCanvasGroup = GetComponent<CanvasGroup>();}
	}

	public void Show()
	{
		myTweenInSequence.BeginSequence ();	
	}

	public void Hide()
	{
		if(myTweenOutSequence)
		myTweenOutSequence.BeginSequence ();
		else
		myTweenInSequence.BeginSequence ();
	}

	public void SetInteractable(bool state)
	{
		myCanvasGroup.blocksRaycasts = state;
        myCanvasGroup.interactable = state;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (myCanvasGroup) {
			// Exact alpha checks, so interaction flips only when a fade has fully finished.
			if (myCanvasGroup.alpha == 0 && myCanvasGroup.interactable == true) {
				SetInteractable (false);
			} else if (myCanvasGroup.alpha == 1 && myCanvasGroup.interactable == false) {
				SetInteractable (true);
			}
		}
	}
}

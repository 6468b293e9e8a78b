/*
 * Shows the large X image while music is off and hides it while music is on. It refreshes at Start
 * and whenever GameStateManager raises its audio change event, which it listens to only while
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicButton : MonoBehaviour
{
    private GameStateManager gsm;
    public Image GiantXImage;
   public void OnEnable()
   {
        GameStateManager.Instance.AudioChangeEventTriggered += UpdateUI;
   }
   public void OnDisable()
   {
       GameStateManager.Instance.AudioChangeEventTriggered -= UpdateUI;
   }

	public void Start ()
	{
        gsm = GameStateManager.Instance;
        UpdateUI();
	}
        private void UpdateUI()
    {
        if(gsm.MusicState)
        {
            GiantXImage.enabled = false;
        }
        else
        {
            GiantXImage.enabled = true;
        }
    }

}

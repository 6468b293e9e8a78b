/*
 * Central menu state machine: tracks the current menu state, finds menus by state, pauses by
 * stopping time, toggles master volume and handles quitting. TransitionMenus hides the current
 * menu, plays the new one's tween-in and swaps cameras after the train sequence's second tween
 * completes. ButtonElement locks actions during a train transition. The first tween's completion
 * unlocks them, and PauseState is ignored while they are locked.
 */
using UnityEngine;


    //This script should be on an empty gameObject. 
    //Drag and drop all Menus in the Inspector, under the Menus variable.
    public class GameStateManager : MonoBehaviour {

        public GameStateManager.GameStates GameState;

       private static GameStateManager _instance;

        public TweenSequence trainTweenSequence;


        public MenuElement[] Menus;
        private bool ActionsLocked;
        private Camera turningOffCam;
        private Camera turningOnCam;
        [HideInInspector]
    public bool MusicState = true;

       public delegate void AudioChangeEvent();
   public AudioChangeEvent AudioChangeEventTriggered;

        public GameObject ExitButton;

        /// <summary>
        /// Found lazily with FindObjectOfType on first use.
        /// </summary>
        public static GameStateManager Instance
       {
           get
           {
               if(!_instance)
               {
                   _instance = (GameStateManager)FindObjectOfType(typeof(GameStateManager));
               }
               return _instance;
           }
       }


        public void ChangeMusicState()
    {
        MusicState = !MusicState;
        UpdateMusicState();
        // MusicButton subscribes here to refresh its icon.
        if(AudioChangeEventTriggered != null)
        {
            AudioChangeEventTriggered();
        }
    }
    public void Retry()
    {
        PauseState(false);
        ScoreManager.Instance.Reset();
    }
    public void ReturnToMenu()
    {
        PauseState(false);
        ScoreManager.Instance.Reset();
    }

    /// <summary>
    /// Desktop players quit and web players hide the exit button. Other platforms do nothing.
    /// </summary>
    public void ExitGame()
    {
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.LinuxPlayer)
        {
            Application.Quit();
        }
        else if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
        {
            if(ExitButton)
                ExitButton.SetActive(false);
        }
    }
    private void UpdateMusicState()
    {
        if(MusicState)
        {
            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.volume = 0;
        }
    }


        public void ChangeState(GameStates newState)
        {
            GameState = newState;
        }

        public GameStateManager()
        {

        }

        public enum GameStates
        {
            StartScreen,
            Credits,
            InGame,
            GameOver,
            Paused,
            None
        }

		public void UnlockActions()
		{
			SetActionLocked (false);
		}

        /// <summary>
        /// Linear search by state. Returns null when no menu has that state, and TransitionMenus
        /// then cannot proceed.
        /// </summary>
        public MenuElement GetMenu(GameStates findMenu)
        {
            for (int i = 0; i < Menus.Length; i++)
            {
                if (Menus[i].myMenuState == findMenu)
                {
                    return Menus[i];
                }
            }
            return null;
        }

    //Pause able able to stop time.
        public void PauseState(bool pauseState)
        {
        // Ignored entirely while a transition holds the lock.
        if (!GetActionsLocked())
        {
        BlurEffect cameraBlur = null;
            if (pauseState)
            {
                // A time scale of 0 zeroes Time.deltaTime, so the score, handle swings and
                // WaitForSeconds all stop.
                Time.timeScale = 0;
                if(Camera.main)
                cameraBlur = Camera.main.GetComponent<BlurEffect>();
                if(cameraBlur)
                cameraBlur.enabled = true;
            }
            else if (pauseState == false)
            {
                Time.timeScale = 1;
                if(Camera.main)
                cameraBlur = Camera.main.GetComponent<BlurEffect>();
                if (cameraBlur)
                cameraBlur.enabled = false;
            }
        }
        }

  
 
      public void TransitionMenus(GameStateManager.GameStates menuSent)
        {
            // Both states need a menu in Menus, since the results are used without checks.
            MenuElement currMenu = GetMenu(GameState);
            MenuElement menuToOpen = GetMenu(menuSent);

            currMenu.Hide();
            if(currMenu.myMenuCamera)
            {
                // Kept from an earlier transition when the current menu has no camera.
                turningOffCam = currMenu.myMenuCamera;
            }
            
            ChangeState(menuSent);
            menuToOpen.myTweenInSequence.BeginSequence();
            if(menuToOpen.myMenuCamera)
            {
                turningOnCam = menuToOpen.myMenuCamera;
                // The camera swap waits for the train sequence's second tween. HandleCameras
                // removes itself afterwards.
                trainTweenSequence.tweenSequence[1].TweenCompleted += HandleCameras;

            }
        }

		public void OnEnable()
		{
			// Unlocks actions when the train sequence's first tween completes; OnDisable removes
			// the handler.
			trainTweenSequence.tweenSequence [0].TweenCompleted += UnlockActions;
		}

        public void HandleCameras()
        {
            if(turningOffCam && turningOnCam)
            {
                // When both menus use the same camera, nothing is toggled.
                if(turningOffCam != turningOnCam)
                {
                    turningOffCam.enabled = false;
                    turningOnCam.enabled = true;
                }
              
            }
            trainTweenSequence.tweenSequence[1].TweenCompleted -= HandleCameras;
        }

		public void OnDisable()
		{
			trainTweenSequence.tweenSequence [0].TweenCompleted -= UnlockActions;
		}
		public void SetActionLocked(bool newState)
		{
			ActionsLocked = newState;
		}

		public bool GetActionsLocked()
		{
			return ActionsLocked;
		}

		public void TriggerTransitionEvent()
		{
			trainTweenSequence.BeginSequence ();

		}


    }

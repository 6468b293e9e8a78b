/*
 * Accumulates the score while GameStateManager is in InGame, adding speedMultiplier points per
 * second and refreshing the score and rate texts each frame. PlayerController feeds
 * speedMultiplier from the first train's speed, and GameManager.FinishGame zeroes it so the score
 * stops growing. FinalScoreSetUp pauses, switches to the GameOver menu and writes the final score.
 * Reset restores the starting values.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    private static ScoreManager _instance;
    public Text scoreText;
	public Text pointsPerSecondText;
    public Text GameOverScore;
	public float myScore;

    private GameStateManager gsm;

	public float speedMultiplier = 1f;
	private float otherMultiplier = 1f;

    /// <summary>
    /// Found lazily with FindObjectOfType on first use, so other scripts can reach it without an
    /// assigned reference.
    /// </summary>
    public static ScoreManager Instance
   {
       get
       {
           if(!_instance)
           {
               _instance = (ScoreManager)FindObjectOfType(typeof(ScoreManager));
           }
           return _instance;
       }
   }

	void Start ()
	{
        gsm = GameStateManager.Instance;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(gsm.GameState == GameStateManager.GameStates.InGame)
        {
            UpdateScore();
        }
       
	}

    public void FinalScoreSetUp()
    {
        // PauseState does nothing while GameStateManager has actions locked, but the menu still
        // switches.
        GameStateManager.Instance.PauseState(true);
        GameStateManager.Instance.TransitionMenus(GameStateManager.GameStates.GameOver);
        GameOverScore.text = "Final Score: " + string.Format("{0:0.00}", myScore);
    }



    public void Reset()
    {
        myScore = 0;
        speedMultiplier = 1;
        otherMultiplier = 1;
    }

    public void UpdateScore()
    {
        // Adds speedMultiplier points per second of scaled time. A multiplier of 2 over 0.5 s adds
        // 1 point; paused time adds nothing.
        myScore += 1 * Time.deltaTime * speedMultiplier;
        scoreText.text = GetScoreString();
        pointsPerSecondText.text = GetPointsPerSecond();
    }
    public string GetScoreString()
    {
        // Two decimals, so 3.14159 shows as 3.14.
        return string.Format("{0:0.00}", myScore);
    }
    public string GetPointsPerSecond()
    {
        // With speedMultiplier 2 and otherMultiplier 1 this reads 2.00/s.
        return  string.Format("{0:0.00}", 1 * speedMultiplier * otherMultiplier) + "/s";
    }
}

/*
 * Holds the Playing/NotPlaying flag and two static events, reachable through Instance once Awake
 * has run. StartGame raises GameStarted and then sets Playing; TrainController listens to start
 * moving. FinishGame, called from TrainController.Explode, raises GameEnded for LevelResetter,
 * sets NotPlaying and zeroes the score multiplier.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{    
	//Singleton instance
	private static GameManager instance;

    public delegate void GameEvent();
    public static event GameEvent GameStarted;
    public static event GameEvent GameEnded;

    public enum GameState
    {
        Playing,
        NotPlaying
    }
    public GameState gameState = GameState.NotPlaying;

    public static GameManager Instance { get { return instance; } }

	private void Awake()
	{
		instance = this;
	}

	public void StartGame()
	{
        if (GameStarted != null)
            GameStarted();
        gameState = GameState.Playing;
	}

    public void FinishGame()
    {
        if (GameEnded != null)
            GameEnded();
        gameState = GameState.NotPlaying;
        // Zeroing here stops the score from growing. PlayerController writes the multiplier only
        // while Playing, so it does not restore it.
        ScoreManager.Instance.speedMultiplier = 0f;
    }
}

/*
 * When the game ends, waits five seconds and then calls ScoreManager.FinalScoreSetUp, which pauses
 * and shows the game-over menu. ResetLevel reloads the current scene.
 */
using UnityEngine;
using System.Collections;

public class LevelResetter : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
        GameManager.GameEnded += GameEnded;
    }

    void GameEnded()
    {
        StartCoroutine(BringUpMenu(5));
    }

    void OnDestroy()
    {
        // GameEnded is static, so without this the event would keep calling the handler after the
        // object is destroyed, for example after a scene reload.
        GameManager.GameEnded -= GameEnded;
    }

    IEnumerator BringUpMenu(float time)
    {
        // WaitForSeconds counts scaled time. Pausing happens only afterwards, inside
        // FinalScoreSetUp.
        yield return new WaitForSeconds(time);
        ScoreManager.Instance.FinalScoreSetUp();
    }
	
    public void ResetLevel()
    {
        Application.LoadLevel(Application.loadedLevel);
    }
}

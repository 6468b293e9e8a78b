/*
 * Controls one train's speed and end. It starts moving one second after GameStarted, at baseSpeed,
 * and PlayerController then accelerates it. Explode blows up every cart, ends the game and plays a
 * sound, once per train.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrainController : MonoBehaviour
{
    public float baseSpeed;
	private float currSpeed;
    private bool exploded;
    public AudioClip explodeSound;

    public float CurrentSpeed
    {
        get { return currSpeed; }
        set { currSpeed = value; }
    }

    public List<TrainCart> carts = new List<TrainCart>();
    
    void Start()
    {
        // Static event. The OnDestroy below removes the handler so a reloaded scene leaves no dead
        // subscriber.
        GameManager.GameStarted += StartGame;
    }
	public void Explode(Vector3 position)
	{
        if (!exploded)
        {
            foreach (TrainCart tc in carts)
                tc.Explode(position);
            GameManager.Instance.FinishGame();
            Camera.main.audio.PlayOneShot(explodeSound, 1f);
        }
        // Set after the block, so calls made while the carts explode do not rerun it.
        exploded = true;

	}

	public void StartGame()
    {        
        StartCoroutine(StartMoving(1f));
	}

    IEnumerator StartMoving(float time)
    {
        yield return new WaitForSeconds(time);
        // Overwrites whatever PlayerController added during the one-second wait.
        currSpeed = baseSpeed;
    }

    void OnDestroy()
    {
        GameManager.GameStarted -= StartGame;
    }
}

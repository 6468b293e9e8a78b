/*
 * Switches the audio source to the song and starts it when T is pressed while C is held, unless
 * that clip is already loaded.
 */
using UnityEngine;

public class CrazyTrain : MonoBehaviour
{

    public AudioSource audioSrc;
    public AudioClip song;

	void Update ()
    {
        if(audioSrc.clip != song && Input.GetKey(KeyCode.C) && Input.GetKeyDown(KeyCode.T))
        {
            audioSrc.clip = song;
            audioSrc.Play();
        }
	}
}

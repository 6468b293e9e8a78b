/*
 * Plays its tweens one after another. Each yield waits for the previous fade's coroutine to finish
 * before the next fade starts.
 */
using UnityEngine;
using System.Collections;

public class TweenSequence : MonoBehaviour
{
    public Tween[] tweenSequence;

    public void BeginSequence()
    {
        StartCoroutine(PlaySequence());
    }

    IEnumerator PlaySequence()
    {
        foreach (Tween tween in tweenSequence)
            yield return tween.Play();
    }
}

/*
 * Fades a CanvasGroup's alpha in a straight line, from its current value to alpha over duration
 * seconds. It uses unscaled time, so the fade also runs while Time.timeScale is 0. At the end it
 * sets the exact target and raises TweenCompleted. Play returns the coroutine so that callers can
 * yield on it.
 */
using UnityEngine;
using System.Collections;

public class Tween : MonoBehaviour
{
    public delegate void TweenEvent();
    public event TweenEvent TweenCompleted;

    public CanvasGroup canvasGroup;
    public float alpha;
    public float duration;

    public Coroutine Play()
    {
        return StartCoroutine(Fade());
    }

    IEnumerator Fade()
    {
        float startAlpha = canvasGroup.alpha;
        float time = 0f;
        while (time < duration)
        {
            canvasGroup.alpha = startAlpha + (alpha - startAlpha) * time / duration;
            yield return null;
            time += Time.unscaledDeltaTime;
        }
        canvasGroup.alpha = alpha;
        if (TweenCompleted != null)
            TweenCompleted();
    }
}

/*
 * Base for components that redraw on a timer while enabled. A coroutine calls Display every
 * RefreshRate seconds and calls SlowDisplay once the accumulated time passes SlowRefreshRate.
 * Subclasses override the two display methods and may override either rate.
 */
using System.Collections;
using UnityEngine;

public class IntervalDisplay : MonoBehaviour
{
    private Coroutine displayCoroutine;
    private float time = 0f;

    protected virtual float RefreshRate { get { return GameConfig.GameSpeed; } }
    protected virtual float SlowRefreshRate { get { return GameConfig.GameSpeed * 10f; } }

    public void OnEnable()
    {
        // The null check keeps a second coroutine from starting. OnDisable clears the field, so
        // the next enable restarts the routine with the timer reset.
        if (displayCoroutine == null)
        {
            time = 0f;
            displayCoroutine = StartCoroutine(DisplayRoutine());
        }
    }

    public void OnDisable()
    {
        if (displayCoroutine != null)
        {
            StopCoroutine(displayCoroutine);
            displayCoroutine = null;
        }
    }

    public virtual void Display() { }
    public virtual void SlowDisplay() { }

    private IEnumerator DisplayRoutine()
    {
        WaitForSeconds delay = new WaitForSeconds(RefreshRate);
        while (true)
        {
            Display();
            time += RefreshRate;
            // The comparison is strict, so a little more than SlowRefreshRate must build up before
            // SlowDisplay runs.
            if (time > SlowRefreshRate)
            {
                SlowDisplay();
                time = 0f;
            }   

            yield return delay;
        }
    }
}

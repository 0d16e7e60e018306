using System;
using DG.Tweening;
using UnityEngine;

public static class Utils
{
    /// <summary>
    /// Shows the target and scales it in, or scales it out and leaves it to onDone to hide it.
    /// </summary>
    public static void playTween(GameObject target, bool show, float? duration = null, Action<GameObject> onDone = null)
    {
        if (show)
        {
            target.SetActive(true);
        }
        target.transform.DOScale(show ? 1 : 0, duration ?? 0.3f).OnComplete(() => onDone?.Invoke(target));
    }

    /// <summary>
    /// Runs every frame, so it tweens only when the visibility changes.
    /// </summary>
    public static void setVisibleTween(GameObject target, bool visible)
    {
        if (target.activeSelf != visible)
        {
            setActiveTween(target, visible, true);
        }
    }

    public static void setActiveTween(GameObject target, bool active, bool hideAtEnd)
    {
        playTween(target, active, null, (a) =>
        {
            if (!active && hideAtEnd)
            {
                target.SetActive(false);
            }
        });
    }

    public static void SetActive(GameObject[] targets, bool active)
    {
        foreach (GameObject target in targets)
        {
            target.SetActive(active);
        }
    }
}

public static class UtilParking
{
    /// <summary>
    /// "mm:ss", so 47.5 gives "00:47".
    /// </summary>
    public static string FormatSeconds(float seconds)
    {
        int whole = (int)seconds;
        return (whole / 60).ToString("00") + ":" + (whole % 60).ToString("00");
    }
}

/*
 * Tweens a CanvasGroup's alpha with DOTween and can tie input to the target alpha.
 */
using DG.Tweening;
using UnityEngine;

public static class CanvasGroupUtil
{
    public static void DoFade(this CanvasGroup canvasGroup, float value, int time = 1, bool interactable = true)
    {
        canvasGroup.DOFade(value, time);
        if (interactable)
        {
            // Any target other than exactly 1, such as 0.99, turns input off at once, before the
            // tween ends.
            canvasGroup.interactable = value == 1 ? true : false;
            canvasGroup.blocksRaycasts = value == 1 ? true : false;
        }
    }
}

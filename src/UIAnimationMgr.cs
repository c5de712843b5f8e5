/*
 * Scans a transform and its children for UIAnimation components. It keeps the one set to play on
 * show and the one set to play on hide, then passes their add flags to the callback given to the
 * constructor.
 */
using System;
using UnityEngine;

public class UIAnimationMgr
{
    private UIAnimation[] uIAnimations;

    private UIAnimation _showAni;
    private UIAnimation _hideAni;

    public Vector2 initPos { get; private set; }

    private bool show, hide;

    public UIAnimationMgr(Transform transform, Action<bool, bool> action)
    {
        uIAnimations = transform.GetComponentsInChildren<UIAnimation>();
        InitType();
        action?.Invoke(show, hide);
    }

    private void InitType()
    {
        // When several components share a play type, the last one found wins. Other play types are
        // ignored, and with none found the flags stay false and initPos stays zero.
        for (int i = 0; i < uIAnimations.Length; i++)
        {
            switch (uIAnimations[i].PlayType)
            {
                case UIAnimation.AnimationPlayType.PlayOnShow:
                    _showAni = uIAnimations[i];
                    show = _showAni.IsAddShowAni;
                    initPos = _showAni.GetComponent<RectTransform>().anchoredPosition;
                    break;
                case UIAnimation.AnimationPlayType.PlayOnHide:
                    _hideAni = uIAnimations[i];
                    hide = _hideAni.IsAddHideAni;
                    break;
            }
        }
    }

    public UIAnimation ShowAni { get => _showAni; }
    public UIAnimation HideAni { get => _hideAni; }
}

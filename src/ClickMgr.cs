/*
 * Counts idle seconds and, once they reach notClickTotalTime, asks GameViewTool to show the auto
 * reward view, unless a view other than the main GameView is already open. Start registers
 * UpdateTime with ObservableMgr, and that callback drives the count. UIShow stops counting while
 * the reward view is up. ClickCallBackFun is passed to the view as its callback and also runs when
 * a UI click is detected; it clears both the flag and the timer.
 */
using DG.Tweening;
using ZALTANO;
using UnityEngine;

public class ClickMgr : MonoBehaviour
{
    [SerializeField] private float notClickTime;
    [SerializeField] private float notClickTotalTime = 30f;

    private bool UIShow;

    private void Start()
    {
        ObservableMgr.RegisterRefreshUpdateFun(UpdateTime);
    }

    private void UpdateTime()
    {
        // Idle counting runs only while no reward view is open and IsGuideOver returns true.
        if (UIShow || !GuideController.IsGuideOver()) return;
        ShowADTip();
    }

    /// <summary>
    /// 展示广告
    /// </summary>
    private void ShowADTip()
    {
        notClickTime += Time.deltaTime;
        // Example: with the default 30 the timer resets and the view opens on the first call where
        // the summed deltaTime reaches 30.
        if (notClickTime >= notClickTotalTime)
        {
            notClickTime = 0;
            ShowAutoView();
        }

        // This check runs after the timeout check in the same call, so a UI click on the call that
        // opened the view also clears UIShow.
        if (UIClickHelper.IsClickPointInUI())
        {
            Debug.Log($"{GetType()}: 点击了UI");
            ClickCallBackFun();
        }
    }

    /// <summary>
    /// 放弃领取奖励的回调
    /// </summary>
    private void CloseCallBack()
    {
        ClickCallBackFun();
    }

    private void ClickCallBackFun()
    {
        UIShow = false;
        notClickTime = 0.0f;
    }

    /// <summary>
    /// 自动领取奖励广告
    /// </summary>
    private void ShowAutoView()
    {
        if (!IsShow())
        {
            UIShow = true;
            GameViewTool.Inst.ShowAutoView(ClickCallBackFun);
        }
    }

    private bool IsShow()
    {
        // Any shown view counts except the GameView key, so the main screen alone never blocks the
        // reward view.
        foreach (var viewPair in UIManager.Inst._views)
        {
            //不展示主界面
            if(viewPair.Key == "UI/BASE_UI/GameView") continue;
            var key = viewPair.Key;
            if (UIManager.Inst.IsShow(key))
            {
                return true;
            }
        }
        return false;
    }
}

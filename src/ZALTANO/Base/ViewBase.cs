/*
 * Base components that UIManager adds to prefabs. ViewBase.Init builds a UIAnimationMgr, whose
 * callback reports whether show and hide animations exist, and then runs InitChild. Show activates
 * the object and plays the open animation while tracking isUIAnimationComplete. Hide plays the
 * close animation before deactivating when it can. ControllerBase has the same lazy UiUtil and
 * empty hooks but no animation.
 */
using UnityEngine;

namespace ZALTANO
{
    /// <summary>
    /// 界面基类，由UIManager按BindPrefab挂到预制体上
    /// </summary>
    public class ViewBase : MonoBehaviour
    {
        private UiUtil util;

        /// <summary>
        /// 第一次用到时初始化，刚Instantiate出来还没激活的物体也能用
        /// </summary>
        protected UiUtil Util
        {
            get
            {
                // Calls GetComponent or AddComponent and Init directly, so Util works inside
                // InitChild before the object's Awake has run.
                if (util == null)
                {
                    util = GetComponent<UiUtil>() ?? gameObject.AddComponent<UiUtil>();
                    util.Init();
                }
                return util;
            }
        }

        protected UIAnimationMgr UIAnimationMgr;

        /// <summary>
        /// 打开动画是否播放完
        /// </summary>
        protected bool isUIAnimationComplete;

        /// <summary>
        /// 关闭时播放关闭动画
        /// </summary>
        protected bool HideTweener;

        private bool showAni, hideAni;

        public void Init()
        {
            // showAni and hideAni stay false until UIAnimationMgr calls back.
            UIAnimationMgr = new UIAnimationMgr(transform, (show, hide) =>
            {
                showAni = show;
                hideAni = hide;
            });
            InitChild();
        }

        protected virtual void InitChild()
        {
        }

        public virtual void Show()
        {
            gameObject.SetActive(true);
            if (showAni)
            {
                // Stays false until the finish callback fires, so subclasses can check it while
                // the open animation is still running.
                isUIAnimationComplete = false;
                UIAnimationMgr.ShowAni.SetAnimationFinishCallBack(() => isUIAnimationComplete = true);
                UIAnimationMgr.ShowAni.PlayAnimation();
            }
            else
            {
                isUIAnimationComplete = true;
            }
        }

        public virtual void Hide()
        {
            // Plays the close animation only when one exists and the object is active in the
            // hierarchy; HideTweener lets a subclass ask for it as well. Otherwise the object is
            // deactivated at once.
            if ((hideAni || HideTweener) && UIAnimationMgr.HideAni != null && gameObject.activeInHierarchy)
            {
                // The object is deactivated only when the animation finishes.
                UIAnimationMgr.HideAni.SetAnimationFinishCallBack(() => gameObject.SetActive(false));
                UIAnimationMgr.HideAni.PlayAnimation();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 界面控制基类，和界面挂在同一个物体上
    /// </summary>
    public class ControllerBase : MonoBehaviour
    {
        private UiUtil util;

        protected UiUtil Util
        {
            get
            {
                if (util == null)
                {
                    util = GetComponent<UiUtil>() ?? gameObject.AddComponent<UiUtil>();
                    util.Init();
                }
                return util;
            }
        }

        public void Init()
        {
            // Only runs InitChild; controllers have no animation setup.
            InitChild();
        }

        protected virtual void InitChild()
        {
        }

        public virtual void Show()
        {
        }

        public virtual void Hide()
        {
        }
    }
}

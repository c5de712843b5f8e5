/*
 * Plays the currency fly-in animation. UIAniTools keeps a target Transform per CollectType, set
 * through SetR_D_E_Position. PlayUIAnimation makes a UICurrencyCollect for each requested item
 * that has a target, and it spawns Image icons that DOTween moves from the start position to the
 * target and then destroys. Until SetR_D_E_Position is called, every item is skipped.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO
{
    /// <summary>
    /// 货币飞向界面上对应位置的动画
    /// </summary>
    public class UICurrencyCollect
    {
        public enum CollectType
        {
            Red,
            Diamond,
            Exp,
            TJHC,
            Chip,
            PotRed,
        }

        /// <summary>
        /// Tween length for each icon; GetCollectTime exposes it so callers can wait for the icons
        /// to arrive.
        /// </summary>
        public const float CollectTime = 0.8f;

        public void Play(UIAnimationParams param, Transform parent)
        {
            for (int i = 0; i < param.maxCount; i++)
            {
                // Each icon is a fresh GameObject with an Image that has no sprite assigned here;
                // icons are not pooled.
                GameObject icon = new GameObject(param.collectType.ToString(), typeof(Image));
                icon.transform.SetParent(parent, false);
                icon.transform.position = param.startPos;
                // Icons start 0.05s apart: with 10 icons the last starts at 0.45s and lands at
                // 1.25s. The target is the world position taken when PlayUIAnimation ran.
                icon.transform.DOMove(param.target, CollectTime).SetDelay(i * 0.05f).OnComplete(() => Object.Destroy(icon));
            }
        }
    }

    public class UIAniTools : NormalSingleton<UIAniTools>
    {
        private readonly Dictionary<UICurrencyCollect.CollectType, Transform> targets = new Dictionary<UICurrencyCollect.CollectType, Transform>();

        public void SetR_D_E_Position(Transform red, Transform diamond, Transform exp, Transform chip, Transform tjhc, Transform bank)
        {
            targets[UICurrencyCollect.CollectType.Red] = red;
            targets[UICurrencyCollect.CollectType.Diamond] = diamond;
            targets[UICurrencyCollect.CollectType.Exp] = exp;
            targets[UICurrencyCollect.CollectType.Chip] = chip;
            targets[UICurrencyCollect.CollectType.TJHC] = tjhc;
            targets[UICurrencyCollect.CollectType.PotRed] = bank;
        }

        /// <summary>
        /// isWorld为true时起点是游戏场景里的位置，要换到UI上
        /// </summary>
        public void PlayUIAnimation(List<AniParams> list, Vector3 startPos, bool isWorld = false)
        {
            if (isWorld)
            {
                // Converts a scene position into a UI position through CameraUtils.
                startPos = CameraUtils.CameraObjW2U(startPos);
            }
            // Icons are parented under the TIP_UI layer object of the canvas.
            Transform parent = UIManager.Inst.Canvas.transform.Find(UILayer.TIP_UI.ToString());
            foreach (AniParams item in list)
            {
                Transform target;
                // An unregistered or destroyed target skips that item silently.
                if (!targets.TryGetValue(item.collectType, out target) || target == null)
                {
                    continue;
                }
                UIAnimationParams param = new UIAnimationParams
                {
                    collectType = item.collectType,
                    startPos = startPos,
                    target = target.position,
                    maxCount = Mathf.Clamp(Mathf.Abs(item.valueCount), 1, 10),
                };
                new UICurrencyCollect().Play(param, parent);
            }
            // The sound plays whenever the list is non-empty, even if every item was skipped.
            if (list.Count > 0)
            {
                MonoSingletonAutoAdd<AudioManager>.Inst.PlayOnce(GameAudio.IconFly.ToString());
            }
        }

        public float GetCollectTime()
        {
            return UICurrencyCollect.CollectTime;
        }
    }
}

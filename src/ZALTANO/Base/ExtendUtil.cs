/*
 * Extension helpers: button listeners with a click sound and an optional throttle, money
 * formatting from hundredths or red-packet counts into yuan, and small GameObject helpers for
 * active state, layers and components.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZALTANO.Encryption;
using Object = UnityEngine.Object;

namespace ZALTANO
{
    public static class ExtendUtil
    {
        /// <summary>
        /// 按钮点击，delay为true时0.2秒内的重复点击无效
        /// </summary>
        public static void ButtonAction(this Button btn, Action action, bool delay = false, bool isPlayAudio = true, Enum clickAudio = null)
        {
            // Each call keeps its own last-click time, and float.MinValue lets the first click
            // through. Of clicks at 1.00 and 1.15 only the first counts; one at 1.25 passes, since
            // only accepted clicks reset the time.
            float lastClick = float.MinValue;
            // Adds without removing, so wiring a button twice runs the action twice per click.
            btn.onClick.AddListener(() =>
            {
                if (delay)
                {
                    if (Time.time - lastClick < 0.2f)
                    {
                        return;
                    }
                    lastClick = Time.time;
                }
                if (isPlayAudio)
                {
                    // The clip is looked up by the enum member's name, UI_BtnClick by default.
                    MonoSingletonAutoAdd<AudioManager>.Inst.PlayOnce((clickAudio ?? UIAduio.UI_BtnClick).ToString());
                }
                action?.Invoke();
            });
        }

        public static void ButtonAction(this Transform root, string path, Action action)
        {
            root.Find(path).GetComponent<Button>().ButtonAction(action);
        }

        public static void RemoveAllButtonAction(this Button btn)
        {
            btn.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// 配置里的分转成元
        /// </summary>
        public static string ToMoney(this string amount, bool isFloor = false, int rate = 100)
        {
            // Hundredths by default: "1234" / 100 = 12.34, shown as "12.34".
            return ToMoney(double.Parse(amount) / rate, isFloor);
        }

        /// <summary>
        /// 红包数量转成元，10000个红包为1元
        /// </summary>
        public static string ToMoney(float red, bool isFloor)
        {
            // 25000 red packets give 2.5, shown as "2.50".
            return ToMoney(red / 10000d, isFloor);
        }

        private static string ToMoney(double money, bool isFloor)
        {
            if (isFloor)
            {
                // Cuts to two decimals, e.g. 2.999 gives 2.99 where plain formatting rounds to
                // 3.00; the 1e-6 keeps a product like 28.999999999999996 from losing a cent.
                money = Math.Floor(money * 100 + 1e-6) / 100;
            }
            return money.ToString("0.00");
        }

        public static bool IsNotNull(object obj)
        {
            return obj != null;
        }

        public static bool IsNull(this Object obj)
        {
            // Uses Unity's == operator, so a destroyed object also counts as null.
            return obj == null;
        }

        public static void SetActiveOptimize(this GameObject go, bool value)
        {
            if (go.activeSelf != value)
            {
                go.SetActive(value);
            }
        }

        public static void SetLayer(this GameObject go, string layerName)
        {
            // NameToLayer gives -1 for a name that is not a defined layer.
            go.layer = LayerMask.NameToLayer(layerName);
        }

        public static void SetLayer(this GameObject go, int layer)
        {
            go.layer = layer;
        }

        public static T AddOrGet<T>(this GameObject go) where T : Component
        {
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        public static T AddOrGet<T>(this Transform trans) where T : Component
        {
            return trans.gameObject.AddOrGet<T>();
        }

        public static T AddComponent<T>(this Transform trans) where T : Component
        {
            // Always adds a new component, even if the object has one; AddOrGet reuses it.
            return trans.gameObject.AddComponent<T>();
        }

        public static string Md5(this string str)
        {
            return Encrypt.Md5(str);
        }
    }
}

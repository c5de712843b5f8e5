/*
 * Creates and shows UI prefabs from Resources on a layered canvas. BindUtil maps a prefab path to
 * component types. On first show, ShowView instantiates the prefab under its layer, adds the bound
 * components in priority order, and initializes all views and then all controllers. On every show
 * it hides other configured views on the same layer, brings the view to the front and calls Show.
 * Views are cached in _views by path and hidden, not destroyed. ShowViewWithListener shows first
 * so that listeners registered during Init exist before the message is dispatched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ZALTANO.UI;
using Object = UnityEngine.Object;

namespace ZALTANO
{
    /// <summary>
    /// UI层级，从下到上
    /// </summary>
    public enum UILayer
    {
        /// <summary>
        /// GetLayer finds the canvas child by member name, so each name must match a child object
        /// under the canvas.
        /// </summary>
        BASE_UI,
        MIDDLE_UI,
        TOP_UI,
        TOP_UI_UP,
        TIP_UI,
        TIP_UP_UI,
    }

    public static class PrefabType
    {
        public const int BaseUI = 0;
    }

    /// <summary>
    /// 记录预制体路径绑定的View和Controller
    /// </summary>
    public static class BindUtil
    {
        /// <summary>
        /// One path can carry several BindPrefab attributes, each bound to its own type.
        /// </summary>
        private static readonly Dictionary<string, List<BindPrefab>> attrs = new Dictionary<string, List<BindPrefab>>();
        private static readonly Dictionary<BindPrefab, Type> types = new Dictionary<BindPrefab, Type>();

        public static void Bind(BindPrefab attr, Type type)
        {
            if (!attrs.ContainsKey(attr.Path))
            {
                attrs.Add(attr.Path, new List<BindPrefab>());
            }
            attrs[attr.Path].Add(attr);
            types[attr] = type;
        }

        /// <summary>
        /// 按优先级排序的脚本
        /// </summary>
        public static List<Type> GetTypes(string path)
        {
            if (!attrs.ContainsKey(path))
            {
                return new List<Type>();
            }
            // OrderBy is stable, so equal priorities keep their bind order; priorities 1 and 0
            // give the 0 type first.
            return attrs[path].OrderBy(a => a.Priority).Select(a => types[a]).ToList();
        }
    }

    public class UIManager : NormalSingleton<UIManager>
    {
        /// <summary>
        /// 已创建的界面
        /// </summary>
        public Dictionary<string, Transform> _views = new Dictionary<string, Transform>();

        public Canvas Canvas { get; private set; }

        public GameObject StartNoNetImg { get; private set; }

        public bool Ison;

        private Transform tipParent;

        public UIManager()
        {
            // The first access to Inst loads UICanvas, which must have StartNoNetImg and TIP_UP_UI
            // children, or Find yields null and construction throws.
            GameObject canvas = Object.Instantiate(LoadManager.Inst.Load<GameObject>("UI/UICanvas"));
            Object.DontDestroyOnLoad(canvas);
            Canvas = canvas.GetComponent<Canvas>();
            StartNoNetImg = canvas.transform.Find("StartNoNetImg").gameObject;
            tipParent = canvas.transform.Find(UILayer.TIP_UP_UI.ToString());
        }

        private Transform GetLayer(string path)
        {
            UILayer layer;
            if (!UILayerConfig.Layers.TryGetValue(path, out layer))
            {
                //没有配置的按路径中的层级文件夹
                layer = (UILayer)Enum.Parse(typeof(UILayer), path.Split('/')[1]);
            }
            return Canvas.transform.Find(layer.ToString());
        }

        /// <summary>
        /// 同一层只显示一个界面，打开新界面时关闭同层的其他界面；没有配置层级的界面（如更新提示）不参与；
        /// 小猪银行开在转盘上面时转盘留着（转盘第一次关闭时不隐藏，见TurnTableView.Close）
        /// </summary>
        private void HideLayer(string path, Transform view)
        {
            if (!UILayerConfig.Layers.ContainsKey(path))
            {
                return;
            }
            // Loops over a snapshot of the cache.
            foreach (var pair in _views.ToList())
            {
                // Only other active views under the same layer parent whose paths are configured
                // are hidden; the piggy bank opening over the turntable is the one exception.
                if (pair.Value != null && pair.Value != view && pair.Value.parent == view.parent && pair.Value.gameObject.activeSelf
                    && UILayerConfig.Layers.ContainsKey(pair.Key) && !(path == UIPath.PIGGYBANKVIEW && pair.Key == UIPath.TURNTABLEVIEW))
                {
                    HideView(pair.Key);
                }
            }
        }

        public void ShowView(string path)
        {
            Transform view;
            if (!_views.TryGetValue(path, out view) || view == null)
            {
                GameObject prefab = LoadManager.Inst.Load<GameObject>(path);
                if (prefab == null)
                {
                    Debug.LogError("没有找到界面预制体：" + path);
                    return;
                }
                GameObject go = Object.Instantiate(prefab, GetLayer(path), false);
                go.name = prefab.name;
                view = go.transform;
                // Cached before the components are added and initialized.
                _views[path] = view;
                foreach (Type type in BindUtil.GetTypes(path))
                {
                    go.AddComponent(type);
                }
                // All views are initialized before any controller, so controller Init runs after
                // the views are set up.
                foreach (ViewBase item in go.GetComponents<ViewBase>())
                {
                    item.Init();
                }
                foreach (ControllerBase item in go.GetComponents<ControllerBase>())
                {
                    item.Init();
                }
            }
            // Runs on every show, including for a cached view.
            HideLayer(path, view);
            // The last sibling draws on top of the other views in its layer.
            view.SetAsLastSibling();
            foreach (ViewBase item in view.GetComponents<ViewBase>())
            {
                item.Show();
            }
            foreach (ControllerBase item in view.GetComponents<ControllerBase>())
            {
                item.Show();
            }
        }

        public void HideView(string path)
        {
            Transform view;
            if (!_views.TryGetValue(path, out view) || view == null)
            {
                return;
            }
            // The view stays in _views, so showing it again reuses the same object.
            foreach (ViewBase item in view.GetComponents<ViewBase>())
            {
                item.Hide();
            }
            foreach (ControllerBase item in view.GetComponents<ControllerBase>())
            {
                item.Hide();
            }
        }

        /// <summary>
        /// 先打开界面（首次打开时注册监听），再派发消息
        /// </summary>
        public void ShowViewWithListener(string path, EventMsgID id, params object[] args)
        {
            ShowView(path);
            NormalSingleton<MessageManager>.Inst.DispatchMsg(id, args);
        }

        public Transform GetViwePrefab(string path)
        {
            Transform view;
            _views.TryGetValue(path, out view);
            return view;
        }

        public T GetViwePrefab<T>(string path)
        {
            Transform view = GetViwePrefab(path);
            return view == null ? default(T) : view.GetComponent<T>();
        }

        public bool HasView(string path)
        {
            return GetViwePrefab(path) != null;
        }

        public bool IsShow(string path)
        {
            Transform view = GetViwePrefab(path);
            // Checks activeSelf, so a view whose close animation is still playing counts as shown.
            return view != null && view.gameObject.activeSelf;
        }

        /// <summary>
        /// 飘字提示
        /// </summary>
        public void ShowTip(string fmt, params object[] args)
        {
            // Each tip is a new instance under TIP_UP_UI and destroys itself when TipMsgItem
            // invokes the callback; string.Format throws FormatException when fmt has more
            // placeholders than args.
            GameObject go = Object.Instantiate(LoadManager.Inst.Load<GameObject>("Prefabs/TipMsgItem"), tipParent, false);
            go.GetComponent<TipMsgItem>().SetMsg(string.Format(fmt, args), () => Object.Destroy(go));
        }
    }
}

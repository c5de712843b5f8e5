// Stand-in for SuperScrollView's LoopListView2: the list asks the game's callback for the item of every index (all
// rows count as shown, there is no viewport here), makes items from the template children named in
// NewListViewItem (a template is hidden once used, as the list's item pool does), and reuses them when the shown
// items are refreshed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace SuperScrollView
{
    public class LoopListViewInitParam
    {
        public float mSnapVecThreshold = 145;
        public float mSmoothDumpRate = 0.3f;
        public static LoopListViewInitParam CopyDefaultInitParam() => new LoopListViewInitParam();
    }

    public class LoopListViewItem2 : MonoBehaviour
    {
        public int ItemIndex { get; internal set; }
        public string ItemPrefabName { get; internal set; }
        public bool IsInitHandlerCalled { get; set; }
        public object UserObjectData { get; set; }
        public LoopListView2 ParentListView { get; internal set; }
        public RectTransform CachedRectTransform => transform as RectTransform;
    }

    public class LoopListView2 : MonoBehaviour
    {
        Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex;
        readonly List<LoopListViewItem2> shown = new List<LoopListViewItem2>();
        readonly List<LoopListViewItem2> pool = new List<LoopListViewItem2>();
        int snapIndex;

        public bool ListViewInit { get; private set; }
        public int ItemTotalCount { get; private set; }
        public int ShownItemCount => shown.Count;
        public int CurSnapNearestItemIndex => snapIndex;
        public LoopListViewItem2 GetShownItemByIndex(int index) => index >= 0 && index < shown.Count ? shown[index] : null;

        Transform Content => GetComponent<ScrollRect>()?.content ?? transform;

        /// <summary>
        /// initParam is ignored; the real list reads its snap settings from it.
        /// </summary>
        public void InitListView(int itemTotalCount, Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex, LoopListViewInitParam initParam = null)
        {
            this.onGetItemByIndex = onGetItemByIndex;
            ItemTotalCount = itemTotalCount;
            ListViewInit = true;
            Fill();
        }

        /// <summary>
        /// resetPos is ignored; the real list moves back to its first item when it is true.
        /// </summary>
        public void SetListItemCount(int itemCount, bool resetPos = true)
        {
            ItemTotalCount = itemCount;
            RefreshAllShownItem();
        }

        public void RefreshAllShownItem()
        {
            foreach (var item in shown)
            {
                item.gameObject.SetActive(false);
                pool.Add(item);
            }
            shown.Clear();
            Fill();
        }

        void Fill()
        {
            for (int i = 0; i < ItemTotalCount; i++)
            {
                var item = onGetItemByIndex(this, i);
                if (item == null) break;
                item.ItemIndex = i;
                shown.Add(item);
            }
        }

        public LoopListViewItem2 NewListViewItem(string itemPrefabName)
        {
            var item = pool.FirstOrDefault(p => p.ItemPrefabName == itemPrefabName);
            if (item != null) pool.Remove(item);
            else
            {
                var template = transform.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == itemPrefabName && !shown.Any(s => s.transform == t));
                if (template == null) { Debug.LogError("LoopListView2: no item prefab " + itemPrefabName); return null; }
                var go = Instantiate(template.gameObject, Content);
                template.gameObject.SetActive(false);
                go.name = itemPrefabName;
                item = go.GetComponent<LoopListViewItem2>() ?? go.AddComponent<LoopListViewItem2>();
                item.ItemPrefabName = itemPrefabName;
                item.ParentListView = this;
            }
            item.gameObject.SetActive(true);
            return item;
        }

        public void SetSnapTargetItemIndex(int itemIndex) => snapIndex = Mathf.Clamp(itemIndex, 0, Math.Max(ItemTotalCount - 1, 0));
        /// <summary>
        /// Only records the index: the offset is ignored, nothing scrolls and the index is not
        /// clamped, unlike the real list, which moves its content.
        /// </summary>
        public void MovePanelToItemIndex(int itemIndex, float offset) => snapIndex = itemIndex;
    }
}

/*
 * Displays the pieces and TJHC amount granted by a chip turntable reward. The reward arrives as a
 * RewardVideoCheckBack in the EVENT_GAME_CHIPTURNTABLE message. RewardCallBack stores its piece
 * data and TJHC amount, then ShowReward clones the template item under the normal container: one
 * clone for TJHC and one for each non-null piece. The guide state decides whether piece icons come
 * from a local sprite lookup or from the piece's url. Hide plays a collection animation built from
 * the stored counts and then hides the clones.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System;
using ZALTANO.Message;
namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI/ChipRewardView", 0)]
    public class ChipRewardView : ViewBase
    {
        public Button close { get; private set;}
        private int chipNum = 0;
        private RectTransform guideTip;
        GameObject item;
        Transform parent;
        Transform parent_Nor;
        Transform parent_Guide;
        Transform parent_Guide_Two;
        Transform parent_Guide_Three;
        /// <summary>
        /// TJHC amount from the last reward; zero means no TJHC item is created.
        /// </summary>
        float _tjhcNum = 0;
        /// <summary>
        /// Piece entries from the last reward, read by the keys "id", "title", "pieces", "url" and
        /// "category"; null slots are skipped when counting and displaying.
        /// </summary>
        Dictionary<string, string>[] _chipItemDatas;
        UIEventAction uiEventAction;
        const float const_W = 170;
        const float const2_W = 406;
        float item_W;

        protected override void InitChild()
        {
            close = Util.Get("bg/close").Btn;
            ExtendUtil.ButtonAction(close, CloseView, true, true, null);
            guideTip = Util.Get("guideTip").RectTrans;
            item = Util.Get("bg/itemP/Item").Go;
            parent_Nor = Util.Get("bg/itemP").RectTrans;
            parent_Guide = Util.Get("bg/guideChip").RectTrans;
            parent_Guide_Two = Util.Get("bg/guideChip/two").RectTrans;
            parent_Guide_Three = Util.Get("bg/guideChip/three").RectTrans;
            uiEventAction = transform.AddComponent<UIEventAction>();
            // A click anywhere on the view goes to the same animation-guarded CloseView as the
            // close button.
            uiEventAction.RegisterClickDownListener(CloseView);
            MessageManager.Inst.AddListener(EventMsgID.EVENT_GAME_CHIPTURNTABLE, RewardCallBack);
        }

        private void RewardCallBack(object[] obj)
        {
            _chipItemDatas = null;
            _tjhcNum = 0;
            for(int i=0;i< obj.Length;i++)
            {
                Debug.Log("显示的碎片：：："+(obj[i]).ToString());
            }
            // The first message argument must be a RewardVideoCheckBack, because its PieceData and
            // TJHC are read on the next lines.
            RewardVideoCheckBack rewardVideoCheckBack = obj[0] as RewardVideoCheckBack;
            _chipItemDatas = rewardVideoCheckBack.PieceData;
            _tjhcNum = rewardVideoCheckBack.TJHC;
            parent = parent_Nor;
            // Before the guide is finished, items get a locally looked-up sprite instead of the
            // url image.
            if(GuideController.IsGuideOver())
            {
                ShowReward(false);
            }
            else
            {
                ShowReward(true);
            }
        }

        void ShowReward(bool isGuide=false)
        {
            // chipNum counts only non-null piece entries, and Hide later uses it as the chip count
            // in the collect animation.
            chipNum = 0;
            if (_tjhcNum != 0)
            {
                // The TJHC item is instantiated before the piece loop, so it comes before the
                // pieces among the new children.
                ChipReward_TJHCItem chipReward_TJHCItem = GameObject.Instantiate(item,parent).AddComponent<ChipReward_TJHCItem>();
                chipReward_TJHCItem.Init(this.transform);
                chipReward_TJHCItem.Show(_tjhcNum, SetItem_W());
            }
            for (int i = 0; i < _chipItemDatas.Length; i++)
            {
                if (_chipItemDatas[i]!=null)
                {
                    chipNum++;
                    ChipRewardItemBase chipRewardItem = GameObject.Instantiate(item,parent).AddComponent<ChipRewardItem>();
                    chipRewardItem.Init(this.transform);
                    if(isGuide)
                    {
                        // The id string is parsed as an int for the sprite lookup, so a
                        // non-numeric id throws here.
                        chipRewardItem.Show(NormalSingleton<ChipItemDataMgr>.Inst.GetChipSprite(int.Parse(_chipItemDatas[i]["id"])), _chipItemDatas[i]["title"], _chipItemDatas[i]["pieces"], _chipItemDatas[i]["id"], SetItem_W(),isGuide);
                    }
                    else
                    {
                        chipRewardItem.Show(_chipItemDatas[i]["url"], _chipItemDatas[i]["title"], _chipItemDatas[i]["pieces"], _chipItemDatas[i]["id"], SetItem_W(), isGuide);
                    }
                }
            }

        }

        void GuideSetItem() 
        {
            parent_Guide.gameObject.SetActive(true);
            ChipRewardItemBase tjhcReward = parent_Guide_Two.GetChild(0).GetComponent<ChipRewardItemBase>();
            ChipRewardItemBase guideReward = parent_Guide_Two.GetChild(1).GetComponent<ChipRewardItemBase>();
            tjhcReward.GuideInit(this.transform);
            // In the guide layout the first child of "two" shows TJHC and its second child shows
            // piece 0. Each item under "three" takes pieces 1, 2 and onward in child order, so the
            // data must hold at least that many entries.
            tjhcReward.Show(_tjhcNum, SetItem_W());
            SetItemData(guideReward, 0);
            ChipRewardItemBase[] guideItems = parent_Guide_Three.GetComponentsInChildren<ChipRewardItemBase>();
            for (int i = 0; i < guideItems.Length; i++)
            {
                SetItemData(guideItems[i], i + 1);
            }
        }

        private void SetItemData(ChipRewardItemBase chipRewardItem, int i)
        {
            chipRewardItem.GuideInit(this.transform);
            chipRewardItem.Show(_chipItemDatas[i]["url"], _chipItemDatas[i]["title"], _chipItemDatas[i]["pieces"], SetItem_W());
        }
        public override void Hide()
        {
            base.Hide();
            parent_Guide.gameObject.SetActive(false);
            ShowCollectAni();
            // Index 0 is skipped. Clones are appended after the children already present, and the
            // template Item sits under this same container.
            for (int i=0;i<parent_Nor.childCount;i++)
            {
                if(i!=0)
                {
                    parent_Nor.GetChild(i).GetComponent<ChipRewardItemBase>().Hide();
                }
            }
        }
        private void CloseView()
        {
            // Ignored until the open animation has finished, so early taps on the background or
            // the button do nothing.
            if (!isUIAnimationComplete) return;
            UIManager.Inst.HideView("UI/TOP_UI/ChipRewardView");
        }

        private float SetItem_W()
        {
            // Every item gets the same width of 406, in both normal and guide mode.
            return const2_W;
        }
        private void ShowCollectAni() 
        {
            List<AniParams> vs = new List<AniParams>();
            // Convert.ToInt32 rounds the float TJHC to the nearest integer, with ties going to
            // even: 2.5 animates 2 and 3.7 animates 4.
            Utils.ShowReward(vs, Convert.ToInt32(_tjhcNum), UICurrencyCollect.CollectType.TJHC);
            Utils.ShowReward(vs, chipNum, UICurrencyCollect.CollectType.Chip);
            NormalSingleton<UIAniTools>.Inst.PlayUIAnimation(vs, Vector3.zero,false);
        }
    }
}

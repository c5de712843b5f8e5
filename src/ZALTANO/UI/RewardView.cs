/*
 * Reward result popup driven by EVENT_GAME_GET_REWARD. ShowReward unpacks nine positional
 * arguments, applies each amount to CurrencyManager, registers the exp, red and diamond items, and
 * plays the particle effect. Show keeps the close button hidden for one second while an
 * interstitial is showing. Hide plays the collect animation from the stored start position, queues
 * the tips view when the reward has popUpContent, zeroes the amounts, starts ExtraReward and,
 * after the hide animation, moves bg and FX back. ShowReward and Hide share the amount fields, so
 * Hide reads them before it clears them.
 */
using DG.Tweening;
using Fram;
using ZALTANO.Message;
using ZALTANO.UI;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{

    [BindPrefab("UI/TOP_UI/RewardView", 0)]

    public class RewardView : ViewBase
    {
        #region  运行对象
        /// <summary>
        /// Hidden in Hide and at the start of Show; Show turns it back on either at once or one
        /// second later.
        /// </summary>
        public UnityEngine.UI.Button _close { get; private set; }

        RectTransform bg;

        RectTransform fx;

        /// <summary>
        /// Passed to Init on the exp, diamond and red items; Hide calls Hide on every entry it
        /// holds.
        /// </summary>
        List<RewardItem> rewardItems = new List<RewardItem>();

        List<int> data = new List<int>();

        int exp;

        int Red;

        int Diamond;

        int PotRed;

        /// <summary>
        /// The only float amount; it is applied to CurrencyManager but gets no reward item and no
        /// collect animation.
        /// </summary>
        float tjhcNum;

        UserData userData;

        RewardItem expItem;

        RewardItem diamondItem;

        RewardItem redItem;
        RewardItem chipItem;

        RewardItem tjhcItem;

        Dictionary<string, string>[] chipItemDatas;
        Dictionary<string, string>[] chipItemDatasUpdate;

        RewardItemMgr rewardItemMgr;

        //特效
        ParticleSystem particleFx;

        RewardVideoCheckBack reward;

        UIEventAction uiEventAction;

        #endregion

        /// <summary>
        /// Origin for the collect animation; Vector3.zero selects the overload without the true
        /// flag in ShowCollectAni.
        /// </summary>
        Vector3 Dia_Exp_StartPos;
        protected override void InitChild()
        {
            bg = Util.Get("bg").RectTrans;
            fx = Util.Get("FX").RectTrans;
            rewardItemMgr = new RewardItemMgr();
            InitItem();
            //粒子初始化
            particleFx = Util.Get("FX").Get<ParticleSystem>();
            _close = Util.Get("bg/close").Btn;
            _close.ButtonAction(Close, false, true, UIAduio.CloseBtn);
            // Close is also registered on a UIEventAction on the view's own transform, so both
            // routes go through the same animation-complete check.
            uiEventAction = transform.AddComponent<UIEventAction>();
            uiEventAction.RegisterClickListener(Close);
        }

        void InitItem()
        {
            expItem = Util.Get("bg/parent/expItem").Go.AddComponent<RewardExpItem>();
            diamondItem = Util.Get("bg/parent/coinItem").Go.AddComponent<RewardDiamondItem>();
            redItem = Util.Get("bg/parent/redItem").Go.AddComponent<RewardRedItem>();
            chipItem = Util.Get("bg/parent/chipItem").Go.AddComponent<RewardChipItem>();
            tjhcItem = Util.Get("bg/parent/tjhcItem").Go.AddComponent<RewardTJHCItme>();

            // These three items are the ones RefreshViewData fills.
            expItem.Init(rewardItems);
            diamondItem.Init(rewardItems);
            redItem.Init(rewardItems);

            NormalSingleton<MessageManager>.Inst.AddListener(EventMsgID.EVENT_GAME_GET_REWARD, ShowReward);
        }

        void ShowReward(params object[] obj)
        {
            // Argument order is fixed: 0 reward result, 1 start position, 2 red, 3 exp, 4 diamond,
            // 5 pot red, 6 tjhc as a float, 7 and 8 chip data; the unboxing casts throw if a value
            // has another type.
            reward = obj[0] as RewardVideoCheckBack;
            Dia_Exp_StartPos = (Vector3)obj[1];
            Red = (int)obj[2];
            exp = (int)obj[3];
            Diamond = (int)obj[4];
            PotRed = (int)obj[5];
            tjhcNum = (float)obj[6];
            chipItemDatas = obj[7] as Dictionary<string, string>[];
            chipItemDatasUpdate = obj[8] as Dictionary<string, string>[];
            // The red sound waits cWindow_Delay_UP plus 0.5 seconds; playAudio is not awaited and
            // runs through WrapErrors.
            if (Red != 0)
            {
                playAudio().WrapErrors();
            }
            Debug.Log("返回钻石 -----   " + Diamond);
            Debug.Log("返回红包 -----   " + Red);
            Debug.Log("返回经验 -----   " + exp);
            Debug.Log("测试获得的天降横财" + tjhcNum);
            //计数数值并且计数特效
            CurrencyManager.Inst.ChangeCurr(CurrType.Dia, Diamond);
            CurrencyManager.Inst.ChangeCurr(CurrType.Red, Red);
            CurrencyManager.Inst.ChangeCurr(CurrType.Exp, exp);
            CurrencyManager.Inst.ChangeCurr(CurrType.TJHC, tjhcNum);
            // PoxRed is changed with an extra true argument, unlike the other four currencies.
            CurrencyManager.Inst.ChangeCurr(CurrType.PoxRed, PotRed,true);

            Load_Fx();
        }

        void Load_Fx()
        {
            RefreshViewData(exp, Red, Diamond);
        }

        /// <summary>
        /// Items are added in the order exp, red, diamond, and only non-zero amounts are added; for
        /// example red 5 with zero exp and diamond registers only the red item.
        /// </summary>
        void RefreshViewData(int exp, int Red, int Diamond)
        {
            AddItem(exp, expItem);
            AddItem(Red, redItem);
            AddItem(Diamond, diamondItem);

            rewardItemMgr.Show();
            particleFx.Play();
        }

        void AddItem(object reward, RewardItem item)
        {
            int amount = 0;
            // Goes through ToString so any boxed value can be parsed; zero or unparsable amounts
            // leave the item out of rewardItemMgr.
            if (int.TryParse(reward.ToString(), out amount) && amount != 0)
            {
                item.RefreshData(amount);
                rewardItemMgr.AddItemData(item);
            }
        }


        public override void Show()
        {
            _close.gameObject.SetActive(false);
            ADMgr.HideBanner(true);
            int height;
            ADMgr.PlayBannerAndInt(out height);
            Debug.Log(Global.Inst.isHaveBanner.ToString() + "是否移位" + height);
            base.Show();
            // While an interstitial is showing, Invoke calls ShowCloseButton by name after one
            // second; otherwise the close button appears at once.
            if (InterstitialAd.isInterstitialAdShow)
            {
                Invoke("ShowCloseButton", 1);
            }
            else
            {
                _close.gameObject.SetActive(true);
            }
        }

        void Close()
        {
            // Taps are ignored until isUIAnimationComplete is set, so the view can't close while
            // its animation is still running.
            if (!isUIAnimationComplete)
            {
                return;
            }
            //STOP特效
            particleFx.Stop();
            UIManager.Inst.HideView("UI/TOP_UI/RewardView");
        }
        async Task playAudio()
        {
            await WaitForSecondsUtil.WaitForTaskDailyTime(Global.Inst.gameConfig.cWindow_Delay_UP + 0.5f);
            AudioManager.Inst.Play(GameAudio.RewardRed.ToString());
        }

        public override void Hide() //关闭
        {
            base.Hide();
            // Must run before the amounts are zeroed below, because it reads exp, Diamond, Red and
            // PotRed.
            ShowCollectAni();
            // sss is cleared first and set back to true only when no tips view is queued.
            Global.Inst.sss = false;
            if (reward != null && reward.popUpContent != null)
            {
                Debug.Log(reward.popUpContent.Count + "数据2222222");
                // popUpContent becomes the EVENT_Tips payload for the tips view.
                UIManager.Inst.ShowViewWithListener("UI/TIP_UP_UI/TipsClickAdView", EventMsgID.EVENT_Tips, reward.popUpContent);
            }
            else
            {
                Global.Inst.sss = true;
            }
            _close.gameObject.SetActive(false);
            for (int i = 0; i < rewardItems.Count; i++)
            {
                rewardItems[i].Hide();
            }
            // Resets all five amounts so the next ShowReward starts from zero.
            tjhcNum = exp = Red = Diamond = PotRed = 0;
            if (Global.Inst.isHaveBanner)
            {
                ADMgr.HideBanner(true);
            }

            // reward is not cleared, so ExtraReward gets the same object that ShowReward stored.
            ExtraRewardmgr.ExtraReward(reward).WrapErrors();
            DailyTimeToShow().WrapErrors();
        }

        bool FunB()
        {
            return Global.Inst.sss;
        }

        async Task DailyTimeToShow()
        {
            // Waits for the hide animation's duration, then puts FX back at (0, 347, 0) and bg
            // back at (0, 81, 0).
            await WaitForSecondsUtil.WaitForTaskDailyTime(UIAnimationMgr.HideAni.AnimationDuration);
            //重置
            fx.localPosition = new Vector3(0, 347, 0);
            bg.localPosition = new Vector3(0, 81, 0);
        }

        void ShowCollectAni()
        {
            List<AniParams> list = new List<AniParams>();

            list.ShowReward(exp, UICurrencyCollect.CollectType.Exp);
            list.ShowReward(Diamond, UICurrencyCollect.CollectType.Diamond);
            list.ShowReward(Red, UICurrencyCollect.CollectType.Red);
            // Pot red is animated only when checkJbpTjhcShowUser is 1; the currency change above
            // happens either way.
            if (Global.Inst.userData.sUserData.checkJbpTjhcShowUser == 1)
            {
                list.ShowReward(PotRed, UICurrencyCollect.CollectType.PotRed);
            }

            // A zero start position uses the overload without the true flag; any other position is
            // passed together with true.
            if (Dia_Exp_StartPos == Vector3.zero)
            {
                UIAniTools.Inst.PlayUIAnimation(list, Vector3.zero);
            }
            else
            {
                UIAniTools.Inst.PlayUIAnimation(list, Dia_Exp_StartPos, true);
            }
        }

        async Task RefeshData()
        {
            await new WaitForSeconds(UIAniTools.Inst.GetCollectTime());
            MessageManager.Inst.DispatchMsg(EventMsgID.EVENT_GAME_REFREUSERDATA);

            AudioManager.Inst.Play(GameAudio.Reward_Over.ToString());
        }

        void ShowCloseButton()
        {
            _close.gameObject.SetActive(true);    
        }

        public struct PRefreshData
        {
            public List<string> strs;
            public System.Action actionP;
            public bool showTurn;
        }

    }

}

/*
 * Main in-game overlay that shows diamonds, red packets, level and experience bar, piggy bank
 * balance and the player's WeChat name and head, and routes its buttons to other views. InitChild
 * registers SetData and Refrshbank with GameManager's user data refresh, and then runs
 * InitComponent. InitComponent finds the child widgets, fills the piggy bank text, initialises
 * CurrencyManager, binds the buttons and hides the notice during the guide. Only after that are
 * the fly-target positions handed to UIAniTools, and the head image starts loading from the stored
 * WeChat url.
 */
using UnityEngine;
using UnityEngine.UI;
using Fram;
namespace ZALTANO.UI
{
    /// <summary>
    /// 中间ui显示
    /// </summary>
    [BindPrefab(UIPath.GAMEVIEW, PrefabType.BaseUI)]
    public class GameView : ViewBase
    {
        Text coin;//蓝宝石
        Text red;//红包
        Text level;//等级
        Text piggybankTx;//存储罐
        Text username;
        Image levelSlider;//经验条
        Image slidertag;
        Button inviteBtn;//邀请
        Button recoredBtn;//记录    
        Image expImg;
        Image headicon; 
        public Transform TimeUI;//计时对象

        public Transform expPos;
        public Transform diamondPos;
        public Transform redPos;

        public Transform chipPos;  //碎片业务位置
        public Transform tjhcPos;  //复活金蝗虫业务位置
        public Transform bankPos;  //存储罐位置

        public Button redBtn { get; private set; } //红包按钮
        public Button tjhcBtn { get; private set; }//投金蝗虫按钮
        public Button  ChipBtn;//碎片按钮
        public Button  PiggyBankBtn;//存储罐按钮
        public RectTransform SpawnCharacter;//召唤饲养员

        public RectTransform TixianBtn;//提现按钮位置

        public RectTransform notic;

        string headurl;
        
        protected override void InitChild()
        {
            MonoSingletonAutoAdd<GameManager>.Inst.RegisterRefreshUserDataFun(SetData);
            MonoSingletonAutoAdd<GameManager>.Inst.RegisterRefreshUserDataFun(Refrshbank);
            InitComponent();           
            // InitComponent assigns these six transforms, so this call must stay after it.
            UIAniTools.Inst.SetR_D_E_Position(redPos,diamondPos,expPos,chipPos,tjhcPos,bankPos);
            headicon.sprite = null;
            headurl = WXLoginInfoBD.WxHeadImgurl;
            username.text = WXLoginInfoBD.NickName;
            SetAsyncImage();
        }
        public void SetAsyncImage()
        {

            // An empty head url skips the load and leaves the cleared sprite.
            if (this.headurl != string.Empty)
            {
                StartCoroutine(Utils.LoadLocalImage(this.headurl, this.headicon, setHead));

            }

        }
        private void setHead(Sprite sp)
        {
            this.headicon.sprite = sp;
        }
        void InitComponent()
        {
            username = Util.Get("userData/exp/name").Text;
            headicon = Util.Get("userData/exp/icon/headicon").Img;
            SpawnCharacter = Util.Get("SpawnCharacterBtn").RectTrans;
            TixianBtn = Util.Get("userData/red/redBtn").RectTrans;
            expImg = Util.Get("userData/exp/icon").Img;
            level = Util.Get("userData/exp/level").Text;
            coin = Util.Get("userData/coin/coinTex").Text;
            red = Util.Get("userData/red/redTex").Text;
            piggybankTx = Util.Get("PiggyBank/Text").Text;
            levelSlider = Util.Get("userData/exp/levelSlider/value").Img;
            slidertag= Util.Get("userData/exp/levelSlider/tag").Img;
            notic = Util.Get("notice").RectTrans;
            expPos = Util.Get("userData/exp/icon/expPos").RectTrans;
            chipPos = Util.Get("ChipBtn").RectTrans;
            tjhcPos = Util.Get("tjhcBtn").RectTrans;
            bankPos = Util.Get("PiggyBank").RectTrans;
            diamondPos = Util.Get("userData/coin/diamondPos").RectTrans;
            redPos = Util.Get("userData/red/redPos").RectTrans;
            // Called directly, with null as the unused argument, so the balance shows before any
            // refresh happens.
            Refrshbank(null);
            NormalSingleton<CurrencyManager>.Inst.initData();
            InitBtn();
            // The notice is hidden only while the guide is not finished; this code never shows it
            // again.
            NoticAbout();
        }
        void NoticAbout()
        {
            if (!GuideController.IsGuideOver())
            {
                notic.gameObject.SetActive(false);
            }
        }

        public void SetData(object obj)
        {
            coin.text = NormalSingleton<CurrencyManager>.Inst.Dia.ToString();
            red.text = NormalSingleton<CurrencyManager>.Inst.Red.ToString();
            // GetExp is used as a 0 to 1 fill fraction.
            levelSlider.fillAmount = LevelMgr.Inst.GetExp();
            // The tag travels across a 162-unit bar centred on 0: an experience fraction of 0 puts
            // it at x = -81, 0.5 at x = 0 and 1 at x = 81.
            float addx = -81f + LevelMgr.Inst.GetExp() * 162f;
            slidertag.transform.localPosition = new Vector3(addx, slidertag.transform.localPosition.y, slidertag.transform.localPosition.z);
            level.text = Global.Inst.userData.level.ToString();
        }

        void Refrshbank(object obj)
        {
            piggybankTx.text = NormalSingleton<CurrencyManager>.Inst.PoxRed.ToString();
        }

        private void InitBtn()
        {
            ExtendUtil.ButtonAction(Util.Get("userData/red/redBtn").Btn, () =>
            {
                NormalSingleton<UIManager>.Inst.ShowView(UIPath.TIXIANVIEW);
            });
            ExtendUtil.ButtonAction(Util.Get("userData/exp").Btn, () =>
            {
                NormalSingleton<UIManager>.Inst.ShowView(UIPath.USERINFOVIEW);
            });
            ExtendUtil.ButtonAction(Util.Get("TurnTableBtn").Btn, () =>
            {
                NormalSingleton<UIManager>.Inst.ShowView(UIPath.TURNTABLEVIEW);
            });
            ExtendUtil.ButtonAction(Util.Get("InviteBtn").Btn,InviteFun);
            ExtendUtil.ButtonAction(Util.Get("taskBtn").Btn,()=> {
                NormalSingleton<UIManager>.Inst.ShowView(UIPath.DAILYTASKVIEW);
            });
            ExtendUtil.ButtonAction(Util.Get("userData/coin/coinBtn").Btn, () =>
            {
                  NormalSingleton<UIManager>.Inst.ShowView(UIPath.ADTIPVIEW);
            });
            tjhcBtn = Util.Get("tjhcBtn").Btn;
            ChipBtn = Util.Get("ChipBtn").Btn;
            PiggyBankBtn= Util.Get("PiggyBank").Btn;
            // Server flags with 1 meaning shown; the tjhc and chip buttons share one flag and the
            // piggy bank has its own.
            bool isTJHCShow = Global.Inst.userData.sUserData.checkJbpTjhcShowUser == 1;
            bool isPiggyBankShow = Global.Inst.userData.sUserData.checkPotShowUser == 1;
            tjhcBtn.gameObject.SetActive(isTJHCShow);
            ChipBtn.gameObject.SetActive(isTJHCShow);
            PiggyBankBtn.gameObject.SetActive(isPiggyBankShow);
            ExtendUtil.ButtonAction(tjhcBtn, () =>
            {
                NormalSingleton<UIManager>.Inst.ShowView(UIPath.TJHCVIEW);

            });
            ExtendUtil.ButtonAction(ChipBtn, () =>
            {
                NormalSingleton<UIManager>.Inst.ShowView(UIPath.CHIPVIEW);

            });
            ExtendUtil.ButtonAction(PiggyBankBtn, () =>
            {
                NormalSingleton<UIManager>.Inst.ShowView(UIPath.PIGGYBANKVIEW);
            });
        }


        void InviteFun()
        {
            // When cShareOpen is 0 the share poster view opens; any other value opens the invite
            // reward view with the shared user count.
            if(Global.Inst.gameConfig.cShareOpen == 0)
            {
                if (Global.Inst.isReady)
                {
                    // The head image, QR code image and WeChat nickname are passed as the listener
                    // arguments the share view uses to build its image.
                    NormalSingleton<UIManager>.Inst.ShowViewWithListener(UIPath.SHAREVIEW, EventMsgID.EVENT_GAME_InitShareImg, MonoSingletonAutoAdd<WXLogin>.Inst.GetHeadImg(), MonoSingletonAutoAdd<WXLogin>.Inst.GetEWMImg(), MonoSingletonAutoAdd<WXLogin>.Inst.GetWxNickName());
                }
                else
                {
                    // When sharing is not ready, a tip is shown and the QR code setup is started
                    // again.
                    NormalSingleton<UIManager>.Inst.ShowTip("分享还未准备好，请稍后再试");
                    MonoSingletonAutoAdd<HttpManager>.Inst.StartInitErWeiMa();
                }             
            }
            else
            {
                NormalSingleton<UIManager>.Inst.ShowViewWithListener(UIPath.INVITEREWARDVIEW,EventMsgID.EVENT_GAME_INVITEREWARD, Global.Inst.userData.sUserData.ShareUserCount);
            }
        }
    }
}

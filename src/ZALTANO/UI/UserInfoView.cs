/*
 * Profile panel that shows name, ID, level, head image and Red balance, toggles music and sound,
 * and opens share, withdraw and a privacy overlay. InitChild reads the prefab, hides the overlay,
 * wires the buttons and loads profile data. It also registers setRedData with GameManager so that
 * balance and level follow later refreshes. The music and sound toggles flip the Global flags,
 * save them through DataManager and update the switch image and position. ChangeImg also saves
 * local game data every time it runs.
 */
using Fram;
using ZALTANO.Message;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/MIDDLE_UI/UserInfoView", 0)]
    public class UserInfoView : ViewBase
    {
        private Action<BGAudio> MusicCon;

        bool ismusic = true;
        bool issound = true;

        Image HeadIcon;
        Text UserName;
        Text UserId;
        Text UserLevel;
        Text redTx;
        Text moneyTx;
        Image MusicImg;
        Image SoundImg;

        string Headurl;

        CanvasGroup web;
        UserInfoWebView userInfoWebView;
        Button closeWeb;

        protected override void InitChild()
        {
            HeadIcon = Util.Get("parent/user/Headbg/HeadIcon").Img;
            UserName = Util.Get("parent/user/UserName").Text;
            UserId = Util.Get("parent/user/UserId").Text;
            UserLevel = Util.Get("parent/user/Level").Text;
            redTx = Util.Get("parent/Red/Redbg/Text").Text;
            moneyTx = Util.Get("parent/Red/Rmb").Text;
            SoundImg = Util.Get("parent/MusicAbout/SoundBtn").Img;
            MusicImg = Util.Get("parent/MusicAbout/MusicBtn").Img;
            Util.Get("parent/BottomPanel/Version").SetText($"V{Application.version}");
            web = Util.Get("Description").Get<CanvasGroup>();
            userInfoWebView = Util.Get("Description").Get<UserInfoWebView>();
            closeWeb = Util.Get("Description/closeWeb").Btn;
            ExtendUtil.ButtonAction(closeWeb, CloseWeb);

            // The panel starts with the overlay faded out and its close button hidden.
            ChangeWeb(0);
            Utilbtn();
            InitData();
            // A direct call sets the balance and level before the first refresh callback.
            setRedData(null);
            MonoSingletonAutoAdd<GameManager>.Inst.RegisterRefreshUserDataFun(setRedData);
        }
        void CloseWeb()
        {
            ChangeWeb(0);
            userInfoWebView.Close();
        }
        void setRedData(object obj)
        {
            redTx.text = NormalSingleton<CurrencyManager>.Inst.Red.ToString();
            moneyTx.text = ExtendUtil.ToMoney(NormalSingleton<CurrencyManager>.Inst.Red, false);
            UserLevel.text = "LV:" + Global.Inst.userData.level.ToString();
        }

        void InitData()
        {
            // The sprite is cleared first so no old head image stays visible, and setHead fills it
            // once loading finishes.
            HeadIcon.sprite = null;
            Headurl = WXLoginInfoBD.WxHeadImgurl;
            UserName.text = WXLoginInfoBD.NickName;
            UserId.text = "ID:" + Global.Inst.userData.sUserData.UserID;

            issound = Global.Inst.soundOn;
            ChangeImg(SoundImg, issound);
            ismusic = Global.Inst.musicOn;
            ChangeImg(MusicImg, ismusic);
            SetDefaultUserName();
            SetAsyncImage();
        }
        void SetDefaultUserName()
        {
            // Text.text gives an empty string rather than null for a missing nickname.
            if (string.IsNullOrEmpty(UserName.text))
            {
                UserName.text = "路人甲";
            }
        }
        public void SetAsyncImage()
        {
            // An empty Headurl skips loading and leaves the icon with no sprite.
            if (Headurl != string.Empty)
            {
                StartCoroutine(Utils.LoadLocalImage(
                    Headurl,
                    HeadIcon,
                    setHead
                ));
            }
        }
        void setHead(Sprite sp)
        {
            HeadIcon.sprite = sp;
        }
        void Utilbtn()
        {
            // 关闭按钮
            ExtendUtil.ButtonAction(Util.Get("parent/Close").Btn,
                () =>
                {
                    NormalSingleton<UIManager>.Inst.HideView("UI/MIDDLE_UI/UserInfoView");
                }, false, true, UIAduio.CloseBtn);


            ExtendUtil.ButtonAction(Util.Get("parent/WeChatShare/WXBtn").Btn,
                () =>
                {
                    DebugManager.logData("微信分享");
                    NormalSingleton<UIManager>.Inst.ShowView("UI/MIDDLE_UI/ShareView");
                });

            ExtendUtil.ButtonAction(Util.Get("parent/MusicAbout/MusicBtn").Btn,
  () =>
  {
      DebugManager.logData("音乐开关");
      ContonMusic();
  });

            ExtendUtil.ButtonAction(Util.Get("parent/MusicAbout/SoundBtn").Btn,
                () =>
                {
                    DebugManager.logData("音量开关");
                    ContonSound();
                });
            ExtendUtil.ButtonAction(Util.Get("parent/Red/RedBtn").Btn,
                () =>
                {
                    NormalSingleton<UIManager>.Inst.ShowView("UI/MIDDLE_UI/TiXianView");
                });
            ExtendUtil.ButtonAction(Util.Get("parent/BottomPanel/ProvacyPolicy").Btn, () =>
            {
                ChangeWeb(1);
                userInfoWebView.Show();
            });
        }

        private void ChangeWeb(int value)
        {
            // value is also the alpha target passed to DoFade. A value of 1 shows the overlay and
            // its close button, and 0 fades the overlay out and hides the button.
            closeWeb.gameObject.SetActive(value == 1);
            web.DoFade(value, 0, true);
        }

        void ContonMusic()
        {
            Global.Inst.musicOn = !Global.Inst.musicOn;
            ismusic = Global.Inst.musicOn;
            // The flag is saved as 1 or 0 under "musicOn" so it survives restarts.
            int isopen = Global.Inst.musicOn == true ? 1 : 0;
            DataManager.Inst.SaveIntValue("musicOn", isopen);
            // PlayBG and StopBG both fit Action<BGAudio>, so a single call below either starts or
            // stops the background track.
            MusicCon = Global.Inst.musicOn == true ? MonoSingletonAutoAdd<AudioManager>.Inst.PlayBG : MonoSingletonAutoAdd<AudioManager>.Inst.StopBG;
            MusicCon(BGAudio.BGM);
            ChangeImg(MusicImg, ismusic);
        }

        void ContonSound()
        {
            Global.Inst.soundOn = !Global.Inst.soundOn;
            issound = Global.Inst.soundOn;
            int isopen = Global.Inst.soundOn == true ? 1 : 0;
            DataManager.Inst.SaveIntValue("soundOn", isopen);
            // Turning sound off sets AudioManager's default volume to 0 and turning it on sets it
            // to 1. The background music is not affected here.
            MonoSingletonAutoAdd<AudioManager>.Inst._defaultVolume = Global.Inst.soundOn == true ? 1 : 0;
            ChangeImg(SoundImg, issound);
        }

        void ChangeImg(Image img, bool state)
        {
            // On uses the "Kai" sprite at x 275 and off uses the "Guan" sprite at x 138, keeping
            // the current y and z.
            if (state == true)
            {
                img.sprite = Utils.GetSprite("Kai");
                img.gameObject.transform.localPosition = new Vector3(275, img.gameObject.transform.localPosition.y, img.gameObject.transform.localPosition.z);
                DebugManager.logData("切换为打开图片");
            }
            else
            {
                img.sprite = Utils.GetSprite("Guan");
                img.gameObject.transform.localPosition = new Vector3(138, img.gameObject.transform.localPosition.y, img.gameObject.transform.localPosition.z);
                DebugManager.logData("切换为关闭图片");
            }
            // Because the save happens here, every toggle and each call from InitData writes local
            // game data.
            DataSaveUtil.SaveLocalGameData();
        }
    }
}

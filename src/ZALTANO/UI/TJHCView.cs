/*
 * Progress panel that shows TJHC against a target of 200. TJHC is stored in hundredths: Show
 * divides it by 100 for the displayed value and by a further 200 for the bar fill. Show and Hide
 * also show and hide the mid banner, and Show sends the CheckTJHC event.
 */
using Fram;
using UnityEngine.UI;
namespace ZALTANO.UI
{
    [BindPrefab("UI/MIDDLE_UI/TJHCView", 0)]
    public class  TJHCView : ViewBase
    {
        Text value;
        public Button CloseBtn;
        Image valueimg;
        protected override void InitChild()
        {
            CloseBtn = Util.Get("parent/CloseBtn").Btn;
            // 关闭按钮
            ExtendUtil.ButtonAction(CloseBtn,
                () =>
                {
                    NormalSingleton<UIManager>.Inst.HideView("UI/MIDDLE_UI/TJHCView");
                }, false, true, UIAduio.CloseBtn);


            value = Util.Get("parent/Text").Text;
            valueimg = Util.Get("parent/Slider/Background/Fill").Img;

        }
        public override void Show()
        {
            ADMgr.PlayTopBanner(BannerHeightType.Mid);
            base.Show();
            ADMgr.SendType(sEventType.CheckTJHC);
            valueimg.fillAmount = Global.Inst.userData.sUserData.TJHC / 100f / 200f;
            ChangeValue(Global.Inst.userData.sUserData.TJHC / 100f);
        }

        public override void Hide()
        {
            base.Hide();
            ADMgr.HideBanner(BannerHeightType.Mid, true);
        }

        void ChangeValue(float  value)
        {

            // At or past 200, both the bar and the text are capped just under full. For example,
            // TJHC 5000 shows 50.00 with fill 0.25, and TJHC 25000 shows 199.90 with fill 0.999.
            if (value >= 200)
            {
                valueimg.fillAmount = 0.999f;
                value = 199.9f;
            }
            this.value.text = "当前进度：" + value.ToString("f2") + "/200元";
        }
    }
}

/*
 * Share panel with two buttons that call WXLogin's share methods and a close button that hides the
 * view. When EVENT_GAME_InitShareImg arrives with two textures and a name, InitShareImg fills the
 * picture. At the end of that frame it reads the screen area under the Btn_bg panel into a texture
 * and writes it as a PNG under persistent data.
 */
using ZALTANO.Message;
using ZALTANO.Message.Payload.Common;
using UnityEngine;
using UnityEngine.UI;


namespace ZALTANO.UI
{
    [BindPrefab("UI/MIDDLE_UI/ShareView", 0)]
    public class ShareView : ViewBase
    {
        private RawImage Headicon1;
        private RawImage Headicon2;
        private Text userName;
        private string Url;
        private RectTransform sharePanel;

        protected override void InitChild()
        {
            Headicon1 = Util.Get("parent/Pic/headbg/headIcon1").RawImg;
            Headicon2 = Util.Get("parent/Pic/headicon2bg/headicon2").RawImg;
            userName = Util.Get("parent/Pic/userName").Text;
            sharePanel = Util.Get("parent/Btn_bg").RectTrans;
            Utilbtn();
            NormalSingleton<MessageManager>.Inst.AddListener(EventMsgID.EVENT_GAME_InitShareImg, InitShareImg);
        }

        private void InitShareImg(object[] obj)
        {
            // obj needs at least three entries. The first two are textures (the as-cast yields
            // null for any other type), and the third can be any object whose ToString gives the
            // name.
            Headicon1.texture = obj[0] as Texture2D;
            Headicon2.texture = obj[1] as Texture2D;
            userName.text = obj[2].ToString();
            // The capture runs as a coroutine so the new textures and name are drawn before any
            // pixels are read.
            StartCoroutine(getScreenTexture(sharePanel));
        }

        private void SetIcon()
        {
            Headicon1.texture = MonoSingletonAutoAdd<WXLogin>.Inst.GetHeadImg();
            Headicon2.texture = MonoSingletonAutoAdd<WXLogin>.Inst.GetEWMImg();
            userName.text = MonoSingletonAutoAdd<WXLogin>.Inst.GetWxNickName();
        }

        void Utilbtn()
        {
            ExtendUtil.ButtonAction(Util.Get("parent/Btn_bg/WX").Btn,
                () =>
                {
                    DebugManager.logData("分享到微信");
                    MonoSingletonAutoAdd<WXLogin>.Inst.OnClickShareHY();
                }
            );
            ExtendUtil.ButtonAction(Util.Get("parent/Btn_bg/FirendCircle").Btn,
                () =>
                {
                    DebugManager.logData("分享到朋友圈");
                    MonoSingletonAutoAdd<WXLogin>.Inst.OnClickSharePYQ();
                });
            ExtendUtil.ButtonAction(Util.Get("parent/Close").Btn,
                () =>
                {
                    NormalSingleton<UIManager>.Inst.HideView("UI/MIDDLE_UI/ShareView");
                }, false, true, UIAduio.CloseBtn);
        }

        void TryShare(HttpCallBackArgs args)
        {
            Url = args.ValueFirst;
        }
        System.Collections.IEnumerator getScreenTexture(RectTransform rectT)
        {
            // ReadPixels has to read a finished frame, so the capture waits until rendering for
            // this frame ends.
            yield return new WaitForEndOfFrame();
            Texture2D tex = new Texture2D((int)rectT.rect.width, (int)rectT.rect.height, TextureFormat.RGB24, true);

            //刚才计算的区域坐标
            float x = rectT.localPosition.x + (Screen.width - rectT.rect.width) / 2;
            // Together with x, this treats localPosition as an offset from the screen centre at
            // scale 1 and converts it to pixels from the bottom-left. For example, a 400x200 rect
            // at local (0,0) on a 1080x1920 screen starts at (340, 860).
            float y = rectT.localPosition.y + (Screen.height - rectT.rect.height) / 2;

            //根据刚才计算的坐标和getScreenTexture传进来的宽高确定一个矩形区域
            Rect myRect = new Rect(x, y, rectT.rect.width, rectT.rect.height);
            // 读取屏幕图像
            tex.ReadPixels(myRect, 0, 0, true);
            //重新应用设置
            tex.Apply();
            // The file name is fixed, so each capture overwrites the previous one.
            string fileName = "onMobileSavedScreen.png";
            string folderSavePath = Application.persistentDataPath + "/" + fileName;
            print(folderSavePath);
            System.IO.File.WriteAllBytes(folderSavePath, tex.EncodeToPNG());
            // The garbage collector does not release textures, so the capture is destroyed once
            // its PNG bytes are written.
            Destroy(tex);
        }

    }
}

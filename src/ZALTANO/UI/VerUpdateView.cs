/*
 * Update prompt that fills itself from an EVENT_UPDATE_GAME message, whose items are, in order, a
 * URL, a message text, a completion callback and a save path. The update button downloads the file
 * into the persistent path while filling the progress bar, and the stored callback runs when the
 * download completes. The close button quits the application.
 */
using ZALTANO.Message;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI_UP/VerUpdateView", 0)]
    public class VerUpdateView : ViewBase
    {
        Button updateBtn;
        Button closeBtn;
        Text msgTex;
        Image progress;
        FileDownLoad fileDownLoad;
        System.Action callBack;
        string url;
        string msg;
        string apkPath;

        protected override void InitChild()
        {
            fileDownLoad = new FileDownLoad(this);
            updateBtn = Util.Get("bg/updateBtn").Btn;
            closeBtn = Util.Get("bg/close").Btn;
            msgTex = Util.Get("bg/msg").Text;
            progress = Util.Get("bg/progressBg/progress").Img;
            NormalSingleton<MessageManager>.Inst.AddListener(EventMsgID.EVENT_UPDATE_GAME, SetUpdateData);
            InitBtn();
        }

        private void SetUpdateData(object[] obj)
        {
            // The message must hold at least four items in this order. If the third is not a
            // System.Action, the callback stays null and completion does nothing.
            url = obj[0].ToString();
            msg = obj[1].ToString();
            callBack = obj[2] as System.Action;
            apkPath = obj[3].ToString();
            msgTex.text = msg;
        }

        private void InitBtn()
        {
            updateBtn.ButtonAction(UpdateGame);
            closeBtn.ButtonAction(ExitGame, false, true, UIAduio.CloseBtn);
            progress.fillAmount = 0;
        }

        private void ExitGame()
        {
            MonoSingletonAutoAdd<GameManager>.Inst.QuitApplicationGame();
        }

        private void UpdateGame()
        {
            // Disabling the button means only one download starts; nothing here turns it back on.
            updateBtn.interactable = false;
            fileDownLoad.DownAsyn(url, apkPath, PathType.PersistentPath, UpdataProgress, CompleteFun);
        }

        private void UpdataProgress(float value)
        {
            progress.fillAmount = value;
        }

        private void CompleteFun(UnityEngine.Networking.UnityWebRequest obj)
        {
            callBack?.Invoke();
        }
    }
}

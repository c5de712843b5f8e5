/*
 * Shows a notice whose title, content and button text come from a dictionary in an EVENT_Tips
 * message. Its isExit value decides whether the button quits the game or only dismisses the
 * notice.
 */
using UnityEngine;
using UnityEngine.UI;
using ZALTANO.Message;
using System.Collections.Generic;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TIP_UP_UI/TipsClickAdView", 0)]
    public class TipsClickAdView : ViewBase
    {
        private Text title, content, btnText;
        private int isExit = 0;
        protected override void InitChild()
        {

            title = Util.Get("bg/title").Text;
            content = Util.Get("bg/ScrollView/Viewport/content").Text;
            btnText = Util.Get("bg/rightBtn/btnTex").Text;
            Util.Get("bg/rightBtn").AddButtonClick(Close);

            MessageManager.Inst.AddListener(EventMsgID.EVENT_Tips, CallBackFun);
        }

        private void CallBackFun(object[] obj)
        {
            Debug.Log($"AbnormalSHOW::::::: {obj[0]}");
            Dictionary<string,string> dicData= obj[0] as Dictionary<string, string>;
            Debug.Log(dicData.Count);
            // The keys "title", "content", "button" and "isExit" must all be present, or the
            // dictionary indexer throws KeyNotFoundException.
            title.text = dicData["title"];
            content.text= dicData["content"];
            btnText.text= dicData["button"];
            // isExit must parse as an int. With 1 the button quits and UIManager.Ison is set
            // false; any other value sets it true.
            isExit = int.Parse(dicData["isExit"]);
            UIManager.Inst.Ison = isExit!=1;
        }

        private void Close()
        {
            if (isExit == 1)
            {
                Debug.Log("退出游戏");
                GameManager.Inst.QuitApplicationGame();
            }
            else
            {
                Fram.Global.Inst.sss = true;
                UIManager.Inst.HideView("UI/TIP_UP_UI/TipsClickAdView");
            } 
        }

    }
}

/*
 * Panel shown on EVENT_LoginOut that displays a title and content from the message, then quits the
 * application when the right button is pressed or 30 seconds after ShowPanel runs, whichever comes
 * first.
 */
using ZALTANO.Message;
using ZALTANO.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI_UP/S2CMSGView",0)]
    public class S2CMSGView : ViewBase
    {
        Text title, content;
        protected override void InitChild()
        {
            Util.Get("bg/rightBtn").AddButtonClick(GameManager.Inst.QuitApplicationGame);
            content = Util.Get("bg/msg").Text;
            title = Util.Get("bg/title").Text;
            NormalSingleton<MessageManager>.Inst.AddListener(EventMsgID.EVENT_LoginOut, ShowPanel);
        }

        void ShowPanel(params object[] obj)
        {
            // Reads the dictionary from the second argument; the content and title keys must both
            // be present.
            Dictionary<string, string> data = obj[1] as Dictionary<string, string>;
            content.text=data["content"].ToString();
            title.text=data["title"].ToString();
            AutoQuit().WrapErrors();
        }

        async System.Threading.Tasks.Task AutoQuit()
        {
            // Quits after 30 seconds even if the player never presses the button.
            await WaitForSecondsUtil.WaitForTaskDailyTime(30f);
            Debug.Log("CheckLoginOutStatus  88888888");
            GameManager.Inst.QuitApplicationGame();
        }
    }

}

/*
 * Message panel filled from EVENT_TongYong: the dictionary in the second argument supplies the
 * subtitle, title, content and button text. Its button sets UIManager's Ison to true and then
 * hides the panel.
 */
using ZALTANO.Message;
using ZALTANO.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI_UP/S2CMSGTongYongView", 0)]
    public class S2CMSGTongYongView : ViewBase
    {
        Text title, content, subtitle, titleBtn;
        protected override void InitChild()
        {
            Util.Get("bg/Button").AddButtonClick(Close);
            title = Util.Get("bg/title").Text;
            titleBtn = Util.Get("bg/Button/Text").Text;
            subtitle = Util.Get("bg/ImageSub/Text").Text;
            content = Util.Get("bg/ImageContent/msg").Text;
            NormalSingleton<MessageManager>.Inst.AddListener(EventMsgID.EVENT_TongYong, ShowPanel);
        }

        void ShowPanel(params object[] obj)
        {
            // The first argument is ignored. All four keys must exist or the indexer throws
            // KeyNotFoundException, and a null dictionary throws on the first lookup.
            Dictionary<string, string> data = obj[1] as Dictionary<string, string>;
            subtitle.text = data["subtitle"].ToString();
            title.text = data["title"].ToString();
            content.text = data["content"].ToString();
            titleBtn.text = data["button"].ToString();
        }
        void Close()
        {
            // Ison is set before the view hides.
            NormalSingleton<UIManager>.Inst.Ison = true;
            UIManager.Inst.HideView("UI/TOP_UI_UP/S2CMSGTongYongView");
        }
    }
}

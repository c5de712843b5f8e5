/*
 * Single-button view whose right button logs an error-level message and quits the application,
 * with ButtonAction given true, true and no sound argument.
 */
using ZALTANO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI_UP/SMRZQUITView", 0)]
    public class SMRZQUITView : ViewBase
    {
        Button quit;
        protected override void InitChild()
        {
            quit = Util.Get("bg/rightBtn").Btn;
            quit.ButtonAction(() =>
            {
                Debug.LogError("退出游戏");
                GameManager.Inst.QuitApplicationGame();
            },true,true);
        }
    }
}

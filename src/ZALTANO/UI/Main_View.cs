/*
 * Serves as the root view: initialising it only opens the login MainView through UIManager, and
 * Show and Hide pass straight to ViewBase.
 */
using UnityEngine.UI;
using UnityEngine;
using ZALTANO;
namespace ZALTANO.UI
{
    /// <summary>
    /// 主视图
    /// </summary>
    public class Main_View : ViewBase 
    {      

        protected override void InitChild()
        {
            NormalSingleton<UIManager>.Inst.ShowView(UIPath.MAINVIEW);        
        }

        public override void Show()
        {
            base.Show();
        }

        public override void Hide()
        {
            base.Hide();
        }
    }
}

/*
 * Guide reward panel that looks up its close and reward buttons under bg and exposes them as
 * public fields; it attaches no handlers itself.
 */
using UnityEngine;
using UnityEngine.UI;
namespace ZALTANO.UI
{
    [BindPrefab("UI/MIDDLE_UI/GuideTJHCRewardView")]
    public class GuideTJHCRewardView : ViewBase
    {
        public Button CloseBtn;
        public Button RewardBtn;
        protected override void InitChild()
        {
            CloseBtn = Util.Get("bg/Closebtn").Btn;
            RewardBtn = Util.Get("bg/Rewardbtn").Btn;
        }
    }
}

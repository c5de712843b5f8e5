/*
 * Shows a reward-ad button that hides itself after a rewarded video and returns once the
 * configured cycle time has passed. InitChild also loads the TixianManager server configuration.
 */
using Fram;
using UnityEngine;
using UnityEngine.UI;
namespace ZALTANO.UI
{
    [BindPrefab("UI/BASE_UI/GameView", 1)]
    public class GameViewController : ControllerBase
    {
        public SpawnNewCharacterItem spawnNewCharacterItem { get; private set; }
        private Button ADBtn;
        private float time;
        private bool Starttime;
        protected override void InitChild()
        {
            ADBtn = Util.Get("ADRewardBtn").Btn;
            ADBtn.ButtonAction(ClicAD);
            spawnNewCharacterItem = Util.Get("SpawnCharacterBtn").Get<SpawnNewCharacterItem>();
            NormalSingleton<TixianManager>.Inst.InitSerConfigData();
        }
        private void ClicAD()
        {
            //点击“更多奖励”，播放激励视频广告
            ADMgr.PlayAD(sEventType.UIRewardVideo, VideoRewardCallBackType.Common, GetCurr);
        }

        private void GetCurr(RewardVideoCheckBack obj)
        {
            ADBtn.gameObject.SetActive(false);
            Starttime = true;
        }
        private void Update()
        {
            if (Starttime)//开始计时
            {
                // Time accumulates each frame until it exceeds reward_ad_button_cycletime. For
                // example, with a value of 30 at 60 fps, the button reappears after roughly 1800
                // frames, and the timer then resets for the next ad.
                if (time <= NormalSingleton<Global>.Inst.gameConfig.reward_ad_button_cycletime)
                {
                    time += Time.deltaTime;
                    return;
                }
                time = 0;
                Starttime = false;
                ADBtn.gameObject.SetActive(true);
            }
        }
    }
}

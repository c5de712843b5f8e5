/*
 * Turns requests for top or bottom banners into a show when the BannerAd slot reports ready, or
 * into a load of that slot's placement otherwise. Either way it records the type in hideCurrent so
 * later hide or clean calls can find the slot. The play methods need a finished guide and a server
 * BannerStatus of 1. The global isHaveBanner flag goes true only on an actual show and false on
 * any hide, and MoveUI reads it before shifting a panel by half the banner height. Heights are
 * derived from Screen.width.
 */
using UnityEngine;
using ZALTANO;

/// <summary>
/// Wraps a single BannerAd and decides when to show, load, hide or clean banners. Every public
/// entry point returns early until GuideController.IsGuideOver() is true.
/// </summary>
public class BannerMgr
{
    /// <summary>
    /// The field is still null when the constructor runs, so each BannerMgr creates and initialises
    /// its own BannerAd before any play or hide call can reach it.
    /// </summary>
    public BannerMgr()
    {
        m_BannerAd = m_BannerAd ?? new BannerAd();
        m_BannerAd.Init();
    }

    //top银幕
    public void PlayTopBanner(BannerHeightType bannerHeight)
    {
        if (!GuideController.IsGuideOver() || !OpenBanner) return;

        // A ready slot is shown and sets isHaveBanner; otherwise only a load starts for the
        // placement id keyed by the enum's int value, so nothing appears until a later play call
        // finds the slot ready.
        if (m_BannerAd.IsBannerReday(bannerHeight))
        {
            NormalSingleton<Fram.Global>.Inst.isHaveBanner = true;
            Debug.Log(NormalSingleton<Fram.Global>.Inst.isHaveBanner + "是否移位333");
            m_BannerAd.ShowTopBanner(bannerHeight);
        }
        else
        {
            m_BannerAd.loadBannerAd((int)bannerHeight, TopOnID.bannerInfo[(int)bannerHeight]);
        }
        // Recorded even when only a load was started, so a later HideBanner(bool) targets this
        // slot.
        hideCurrent = bannerHeight;
    }

    //top银幕重载
    public void PlayTopBanner(BannerHeightType bannerHeight,out int height)
    {
        if (!GuideController.IsGuideOver() ||!OpenBanner)
        {
            // When gated, height is 0, so callers can treat it as no banner to make room for.
            height = 0;
            return; 
        }
        // Computed before the ready check, so the height is nonzero even when the slot only starts
        // loading.
        height = Banner_Height(bannerHeight);

        if (m_BannerAd.IsBannerReday(bannerHeight))
        {
            NormalSingleton<Fram.Global>.Inst.isHaveBanner = true;
            Debug.Log(NormalSingleton<Fram.Global>.Inst.isHaveBanner + "是否移位333");
            m_BannerAd.ShowTopBanner(bannerHeight);
        }
        else
        {
            m_BannerAd.loadBannerAd((int)bannerHeight, TopOnID.bannerInfo[(int)bannerHeight]);
        }
        hideCurrent = bannerHeight;
    }

    //###################### top银幕重载 ########################################
    public void PlayTopBanner(BannerHeightType bannerHeight,bool isMove = false,RectTransform bg = null)
    {
        if (!GuideController.IsGuideOver() || !OpenBanner)
            return;

        int height = Banner_Height(bannerHeight);

        if (m_BannerAd.IsBannerReday(bannerHeight))
        {
            NormalSingleton<Fram.Global>.Inst.isHaveBanner = true;
            Debug.Log(NormalSingleton<Fram.Global>.Inst.isHaveBanner + "是否移位333");
            m_BannerAd.ShowTopBanner(bannerHeight);
        }
        else
        {
            m_BannerAd.loadBannerAd((int)bannerHeight, TopOnID.bannerInfo[(int)bannerHeight]);
        }

        // MoveUI only repositions bg while isHaveBanner is true, so on the load branch the panel
        // moves only if an earlier show left the flag set.
        if (isMove)
        {
            MoveUI(bg, height);
        }
        hideCurrent = bannerHeight;
    }

    //bottom银幕
    public void PlayBottomBanner(BannerHeightType bannerHeight)
    {
        if (!GuideController.IsGuideOver())
        {
            return;
        }
        // The banner switch is checked separately after the guide check, but the effect matches
        // the other overloads: nothing is shown, loaded or recorded unless both hold.
        if (OpenBanner)
        {
            if (m_BannerAd.IsBannerReday(bannerHeight))
            {
                NormalSingleton<Fram.Global>.Inst.isHaveBanner = true;
                Debug.Log(NormalSingleton<Fram.Global>.Inst.isHaveBanner + "是否移位333");
                m_BannerAd.ShowBottomBanner(bannerHeight);
            }
            else
            {
                m_BannerAd.loadBannerAd((int)bannerHeight, TopOnID.bannerInfo[(int)bannerHeight]);
            }
            hideCurrent = bannerHeight;
        }
    }


    //bottom银幕重载
    public void PlayBottomBanner(BannerHeightType bannerHeight, out int height)
    {
        if (!GuideController.IsGuideOver() || !OpenBanner)
        {
            height = 0;
            return;
        }
        height = Banner_Height(bannerHeight);

        if (m_BannerAd.IsBannerReday(bannerHeight))
        {
            NormalSingleton<Fram.Global>.Inst.isHaveBanner = true;
            Debug.Log($"{ NormalSingleton<Fram.Global>.Inst.isHaveBanner}  是否移位333  height:::: {height} " );
            m_BannerAd.ShowBottomBanner(bannerHeight);
        }
        else
        {
            m_BannerAd.loadBannerAd((int)bannerHeight, TopOnID.bannerInfo[(int)bannerHeight]);
        }
        hideCurrent = bannerHeight;
    }

    //######################## bottom银幕重载 ##############################
    public void PlayBottomBanner(BannerHeightType bannerHeight, bool isMove = false, Transform bg = null)
    {
        if (!GuideController.IsGuideOver() || !OpenBanner)
            return;

        int height = Banner_Height(bannerHeight);

        if (m_BannerAd.IsBannerReday(bannerHeight))
        {
            NormalSingleton<Fram.Global>.Inst.isHaveBanner = true;
            Debug.Log($"{ NormalSingleton<Fram.Global>.Inst.isHaveBanner}  是否移位333  height:::: {height} ");
            m_BannerAd.ShowBottomBanner(bannerHeight);
        }
        else
        {
            m_BannerAd.loadBannerAd((int)bannerHeight, TopOnID.bannerInfo[(int)bannerHeight]);
        }

        if (isMove)
        {
            MoveUI(bg, height);
        }
        hideCurrent = bannerHeight;
    }

    /// <summary>
    /// Acts on hideCurrent, the last type any play method recorded, which is the enum's zero value
    /// if nothing has been played yet.
    /// </summary>
    public void HideBanner(bool isClean)
    {
        if (!GuideController.IsGuideOver())
        {
            return;
        }
        Debug.Log(NormalSingleton<Fram.Global>.Inst.isHaveBanner + "是否移位2222");

        // Cleared before either branch runs, so later MoveUI calls leave panels in place until a
        // banner is shown again.
        NormalSingleton<Fram.Global>.Inst.isHaveBanner = false;
        if (isClean)
        {
            m_BannerAd.CleanBanner(hideCurrent);
            return;
        }
        else
        {
            m_BannerAd.HideBanner(hideCurrent);
        }
    }

    public void HideBanner(BannerHeightType bannerHeightType, bool isClean)
    {
        if (!GuideController.IsGuideOver())
        {
            return;
        }

        Debug.Log(NormalSingleton<Fram.Global>.Inst.isHaveBanner + "是否移位2222");

        NormalSingleton<Fram.Global>.Inst.isHaveBanner = false;
        if (isClean)
        {
            m_BannerAd.CleanBanner(bannerHeightType);
            return;
        }
        else
        {
            m_BannerAd.HideBanner(bannerHeightType);
        }
    }

    #region 根据类型 计算Banner高度 
    /// <summary>
    /// With Screen.width 1080: Mid gives 1080/2 = 540, Long gives 1080/1.5 = 720, and Short gives
    /// 1080/6.6666665 ≈ 162. Any other type yields 0.
    /// </summary>
    private int Banner_Height(BannerHeightType bannerHeight)
    {
        switch (bannerHeight)
        {
            //mid
            case BannerHeightType.Mid:
                return Mathf.RoundToInt(Screen.width / 2.0f);

            //Long
            case BannerHeightType.Long:
                return Mathf.RoundToInt(Screen.width / 1.5f);

            //short
            case BannerHeightType.Short:
                return Mathf.RoundToInt(Screen.width / 6.6666665f);
        }
        return 0;
    }
    #endregion

    #region 设置Banner状态 用于交叉广告

    /// <summary>
    /// 切换长短Banner，后置界面所使用
    /// </summary>
    /// <param name="height">高度</param>
    /// <param name="moveUI"></param>
    /// <param name="bg"></param>
    public void SwitchBannerWithLongORMid(out int height, bool moveUI = false, Transform bg = null)
    {
        // Alternates on each call: isLongBanner starts true, so the first call plays Long, the
        // next plays Mid, and so on. The height is set from the chosen type even when the play
        // call returns early because the guide is not over.
        if (OpenBanner)
        {
            if (isLongBanner)
            {
                isLongBanner = false;
                height = Banner_Height(BannerHeightType.Long);
                // IsTopBanner picks top or bottom from the configured cTopBannerRate. The
                // one-argument play overloads are the ones bound here, so the move is done only by
                // the MoveUI call below.
                if (m_BannerAd.IsTopBanner(NormalSingleton<Fram.Global>.Inst.gameConfig.cTopBannerRate))
                    PlayTopBanner(BannerHeightType.Long);
                else
                    PlayBottomBanner(BannerHeightType.Long);
            }
            else
            {
                isLongBanner = true;
                height = Banner_Height(BannerHeightType.Mid);
                if (m_BannerAd.IsTopBanner(NormalSingleton<Fram.Global>.Inst.gameConfig.cTopBannerRate))
                    PlayTopBanner(BannerHeightType.Mid);
                else
                    PlayBottomBanner(BannerHeightType.Mid);
            }
            Debug.Log($"Banner的高度:::::  {height}");
            // bg goes through Unity's object truth check, so a null or destroyed Transform skips
            // the move.
            if (moveUI && bg)
            {
                MoveUI(bg, height);
            }
        }
        else
        {
            height = 0;
        }
    }

    #endregion

    #region  移动UI
    /// <summary>
    /// 给UI最上节点挂上
    /// </summary>
    /// <param name="bg"></param>
    /// <param name="offset"></param>
    public void MoveUI(Transform bg, int offset)
    {
        // Sets only the local y, to half the offset by integer division: 540 gives 270 and 163
        // gives 81.
        if (NormalSingleton<Fram.Global>.Inst.isHaveBanner)
        {
            bg.localPosition = new Vector3(bg.localPosition.x, offset / 2, bg.localPosition.z);
        }
    }

    #endregion

    private BannerAd m_BannerAd;
    /// <summary>
    /// Open only when server user data exists and its BannerStatus is exactly 1.
    /// </summary>
    private bool OpenBanner => NormalSingleton<Fram.Global>.Inst.userData.sUserData != null
                               && NormalSingleton<Fram.Global>.Inst.userData.sUserData.BannerStatus == 1;

    /// <summary>
    /// Flip state for SwitchBannerWithLongORMid; true means the next switch plays Long.
    /// </summary>
    private bool isLongBanner = true;
    public BannerHeightType hideCurrent { get; set; }
}

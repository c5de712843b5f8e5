/*
 * Runs the startup pop-up sequence one step per NextStep call. The step counter is cast to
 * ValidUser, so the enum's numeric order sets the order of the sign-in, chip, turntable and bank
 * steps. A step whose condition fails calls NextStep again to skip ahead, and SHOWOVER ends the
 * run and resets the counter.
 */
using ZALTANO;
using UnityEngine;

public class LoadMgr : NormalSingleton<LoadMgr>
{
    /// <summary>
    /// 是否执行弹窗
    /// </summary>
    bool isLoad =true;
    int step=0;

    public void IsNew()
    {
        // Turns the sequence off once the guide is over.
        isLoad =!GuideController.IsGuideOver();
    }
    public void NextStep()
    {
        if (!isLoad)
        {
            return;
        }
        // The current step is read before the increment, so a re-entrant NextStep from a skipped
        // step moves on to the next value.
        ValidUser validUser = (ValidUser)step;
        step++;
        switch (validUser)
        {
            case ValidUser.OPSINGIN:
                StartShow();
                break;
            case ValidUser.OPCHIP:
                if (ZALTANO.NormalSingleton<Fram.Global>.Inst.userData.sUserData.checkJbpTjhcShowUser == 1)
                {
                    ShowChip();
                }
                else
                {
                    NextStep();
                }
                break;
            case ValidUser.OPTURNTABLE:
                ShowLuckWheel();
                break;
            case ValidUser.OPBANK:
                if (ZALTANO.NormalSingleton<Fram.Global>.Inst.userData.sUserData.checkPotShowUser == 1 && ZALTANO.NormalSingleton<Fram.Global>.Inst.userData.sUserData.Valid ==1)
                {
                    ShowBank();
                }
                else
                {
                    NextStep();
                }
                break;
            case ValidUser.SHOWOVER:
                isLoad = false;
                step = 0;
                break;
            // Values outside the listed cases do nothing, though step has still advanced.
            default:
                break;
        }

    }

    public void StartShow()
    {

        // The sign-in view opens only when todayLogined is 0; otherwise the step is skipped.
        if (ZALTANO.NormalSingleton<Fram.Global>.Inst.userData.cUserData.todayLogined == 0)
        {
            ZALTANO.NormalSingleton<UIManager>.Inst.ShowView("UI/MIDDLE_UI/SignInView");
            return;
        }
        NextStep();

    }
    public void NewStart()
    {
        // Re-enables the sequence without resetting step, so it continues from where it stopped.
        isLoad = true;
        NextStep();
    }

    public void ShowChip()
    {
        ZALTANO.NormalSingleton<UIManager>.Inst.ShowView("UI/MIDDLE_UI/ChipView");
    }
    public void ShowLuckWheel()
    {
        if (isLoad)
        {
            ZALTANO.NormalSingleton<UIManager>.Inst.ShowView("UI/MIDDLE_UI/TurnTableView");
        }
    }
    public void ShowBank()
    {
        if (isLoad)
        {
            ZALTANO.NormalSingleton<UIManager>.Inst.ShowView("UI/MIDDLE_UI/PiggyBankView");
        }
    }
}

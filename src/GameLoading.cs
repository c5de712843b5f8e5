/*
 * Loads the Loading scene and opens the loading view, then the main GameView. While the guide is
 * unfinished it also sets gSpawnCount to 10.
 */
using Fram;
using ZALTANO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameLoading
{
    internal static void LoadLoading()
    {
        SceneManager.LoadScene("Loading");
        UIManager.Inst.ShowView("UI/MIDDLE_UI/GameLoadingView");
        if (!GuideController.IsGuideOver())
        {
            Global.Inst.userData.cUserData.gSpawnCount = 10;
        }
        UIManager.Inst.ShowView("UI/BASE_UI/GameView");
    }
}

/*
 * Calls every handler in one multicast GameUpdate delegate once per frame, driven by a UniRx
 * EveryUpdate subscription owned by this component. Init creates a persistent ObservableMgr object
 * when the scene has none. Callers add or remove handlers through the static Register and Remove
 * methods, which forward to the singleton instance only when it evaluates as present and otherwise
 * drop the call.
 */
using ZALTANO;
using UniRx;
using UnityEngine;

public class ObservableMgr : MonoSingleton<ObservableMgr>
{
    #region 继承方法

    /// <summary>
    /// 更新函数
    /// </summary>
    public delegate void GameUpdate();

    //游戏总更新
    private GameUpdate _gameUpdate;

    #endregion

    #region 函数

    public static void Init()
    {
        if (FindObjectOfType<ObservableMgr>() == null)
        {
            var mgrTemp = new GameObject("ObservableMgr");
            DontDestroyOnLoad(mgrTemp.AddComponent<ObservableMgr>());
        }
    }

    private void Start()
    {
        // AddTo(this) ties the subscription to this component, so the per-frame calls end when it
        // is destroyed.
        Observable.EveryUpdate()
            .Where(_ => true
            ).Subscribe(_ => { UpdateBase(); }).AddTo(this);
    }

    #region 类中函数

    private void UpdateBase()
    {
        if (_gameUpdate == null)
            return;

        _gameUpdate?.Invoke();
    }


    /// <summary>
    /// 注册刷新更新
    /// </summary>
    /// <param name="gameUpdate"></param>
    public static void RegisterRefreshUpdateFun(GameUpdate gameUpdate)
    {
        if (MonoSingleton<ObservableMgr>.Inst)
            MonoSingleton<ObservableMgr>.Inst.RegisterUpdateFun(gameUpdate);
    }

    private void RegisterUpdateFun(GameUpdate gameUpdate)
    {
        // Adding the same handler twice makes it run twice per frame, and each removal takes off
        // only one copy.
        _gameUpdate += gameUpdate;
    }

    /// <summary>
    /// 移除刷新方法
    /// </summary>
    /// <param name="gameUpdate"></param>
    public static void RemoveRefreshUpdateFun(GameUpdate gameUpdate)
    {
        if (MonoSingleton<ObservableMgr>.Inst)
            MonoSingleton<ObservableMgr>.Inst.RemoveUpdateFun(gameUpdate);
    }

    private void RemoveUpdateFun(GameUpdate gameUpdate)
    {
        _gameUpdate -= gameUpdate;
    }

    #endregion

    #endregion
}

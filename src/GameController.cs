/*
 * Sets up the play scene and spawns its characters. InitGameController finds the Player template,
 * builds PathMgr and GameStalls, and waits for the end of the frame. GameControllerStart then
 * reads the guide state, attaches the drag and click listeners, and subscribes a per-frame update.
 * That update spawns a DaWeiWang after 5 seconds and an Epicure after 10 seconds, each only while
 * guideover is true and its flag is clear. The spawned characters clear the flags in their
 * OnDisable. Clicks and drags hide the first stall's accelerate button, and drags also move the
 * camera.
 */
using System.Threading.Tasks;
using DG.Tweening;
using ZALTANO;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;

public sealed class GameController : EventTriggerBase
{
    /// <summary>
    /// 任务管理
    /// </summary>
    public PathMgr pathMgr { get; private set; }

    /// <summary>
    /// Records the controller's position when the listeners are attached.
    /// </summary>
    private Vector3 mpos;
    RectTransform m_rectTransform;

    private static GameController inst;

    private Transform mCharacter_P;

    /// <summary>
    /// 是否为出售状态
    /// </summary>
    public bool IsSell
    {
        get
        {
            return this.isSell;
        }
        set
        {
            this.isSell = value;
        }
    }


    public GameStalls gameStalls { get; private set; }

    //使用一个预设体即可
    public Character m_character { get; private set; }

    //大胃王和美食家计数
    private float spawnTime = 0;
    private float daWeiWangSpawnTime = 0;
    private float epicSpawnTime = 0;
    /// <summary>
    /// Set when this controller spawns one and cleared by that character's OnDisable; while set,
    /// its spawn timer does not count.
    /// </summary>
    public bool daweiwang = false;
    public bool IsEpic = false;
    private bool isSell = true;

    public async Task InitGameController()
    {
        m_character = transform.Find("Paths/Player").GetComponent<Character>();
        pathMgr = new PathMgr(transform.Find("Paths").gameObject);
        m_rectTransform = GetComponent<RectTransform>();
        mCharacter_P = transform.Find("CharacterParent");
        gameStalls = new GameStalls();
        gameStalls.InitGameData(transform);
        // The stalls are initialized before the paths, which receive gameStalls.
        pathMgr.InitPath(gameStalls);
        // The spawn loop and listeners start only after the end of the current frame.
        await new WaitForEndOfFrame();
        GameControllerStart();
    }

    private bool guideover = true;

    /// <summary>
    /// guideover keeps the value read at start, which blocks both spawn timers, until this re-reads
    /// it.
    /// </summary>
    public void GuideOver()
    {
        guideover = GuideController.IsGuideOver();
    }

    private void GameControllerStart()
    {
        guideover = GuideController.IsGuideOver();
        InitClampPos();
        // UniRx disposes this subscription when the controller is destroyed, through AddTo.
        Observable.EveryGameObjectUpdate().Subscribe(deltaTime =>
        {
            DaWeiWang();
            Epic();
        }).AddTo(this);
    }

    private void DaWeiWang()
    {
        if (Inst && !daweiwang && guideover)
        {
            daWeiWangSpawnTime += Time.deltaTime;

            // Example: at 60 fps the time reaches 5 after about 300 frames. The timer then resets,
            // one DaWeiWang spawns, and the flag stops counting until it is cleared.
            if (daWeiWangSpawnTime >= 5)
            {
                daWeiWangSpawnTime = 0;
                SpawnDawei();
                daweiwang = true;
            }
        }
    }

    private void Epic()
    {
        if (Inst && !IsEpic && guideover)
        {
            epicSpawnTime += Time.deltaTime;

            if (epicSpawnTime >= 10f)
            {
                epicSpawnTime = 0;
                SpawnEpic();
                IsEpic = true;
            }
        }
    }
    #region 初始化

    private void InitClampPos()
    {
        mpos = transform.position;
        SetOnDragListener(OnDragListener, this.gameObject);
        SetOnPointerClickListener(OnClickListener, gameObject);
    }

    private void OnClickListener(GameObject clickedObject, PointerEventData eventData)
    {
        HideAccelerateBtn();
    }

    #endregion

    public void OnDragListener(GameObject gameObject, PointerEventData eventData)
    {
        HideAccelerateBtn();
        OnDragCamera(eventData);
    }

    private void HideAccelerateBtn()
    {
        // Only stall index 0's button is checked and hidden.
        if (gameStalls.GetStallItemIndex(0).m_AccelerateBtn.isShow)
        {
            gameStalls.GetStallItemIndex(0).m_AccelerateBtn.HideSelf();
        }
    }


    /// <summary>
    /// 生产顾客
    /// </summary>
    /// <returns></returns>
    public Character SpawnNewCharacter()
    {
        //避免同一时间生成了多个角色使得id相同
        lock (pathMgr)
        {
            // When no GameController is in the scene, Inst is null and null is returned.
            if (Inst)
            {
                return pathMgr.SpawnCharacter(m_character.gameObject, mCharacter_P);
            }
        }

        return null;
    }

    /// <summary>
    /// 生产顾客
    /// </summary>
    /// <param name="bornPos">出生点</param>
    /// <param name="movePathType">走动的路线</param>
    /// <param name="chararcterID">角色类型</param>
    /// <returns></returns>
    public Character SpawnNewCharacter(Transform bornPos, MovePathType movePathType, int chararcterID)
    {
        Character character = null;
        //避免同一时间生成了多个角色使得id相同
        lock (pathMgr)
        {
            if (Inst)
            {
                character = pathMgr.SpawnCharacter(m_character.gameObject, mCharacter_P, movePathType, chararcterID);
                // The character is placed at bornPos after spawning; it stays null if no instance
                // exists.
                pathMgr.SetChararcterPos(character, bornPos);
            }
        }

        return character;
    }


    private void SpawnDawei()
    {
        //避免同一时间生成了多个角色使得id相同
        lock (pathMgr)
        {
            if (Inst)
            {
                pathMgr.SpawnDaweiwang(transform.Find("CharacterParent/Daweiwang").gameObject, mCharacter_P);
            }
        }
    }

    private void SpawnEpic()
    {
        //避免同一时间生成了多个角色使得id相同
        lock (pathMgr)
        {
            if (Inst)
            {
                pathMgr.SpawnEpicure(transform.Find("CharacterParent/Epicure").gameObject, mCharacter_P);
            }
        }
    }
    /// <summary>
    /// Cached lazily; FindObjectOfType runs again on each access while no instance is found.
    /// </summary>
    public static GameController Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType<GameController>();
            }

            return inst;
        }
    }
}

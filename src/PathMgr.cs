/*
 * Builds the customer movement routes from child transforms of the given scene object and spawns
 * walkers along them. Init collects the spawn points, a shared list of entry nodes, a shared list
 * of exit nodes, and the node lists for six stall paths plus the DaWeiWangPath and EpicPath
 * routes. A full route is an entry node, then the path nodes, then an exit node, and CheckPathType
 * picks which entry and exit to use. Customers get their path from RandomPath, which InitPath must
 * set up with the stalls before SpawnCharacter can succeed.
 */
using Fram;
using System.Collections.Generic;
using UnityEngine;

public class PathMgr
{
    private CharacterMgr characterMgr;
    private DaWeiWangMgr wangMgr;
    private EpicureMgr epicureMgr;
    public RandomPath randomPath { get; private set; }

    /// <summary>
    /// Route nodes by path type; the entry and exit lists are kept apart and never stored here.
    /// </summary>
    Dictionary<MovePathType, List<PathNode>> paths = new Dictionary<MovePathType, List<PathNode>>();
    private List<PathNode> comingPathPos = new List<PathNode>();
    private List<PathNode> outPathPos = new List<PathNode>();
    private List<List<PathNode>> pathNodes = new List<List<PathNode>>();

    private GameObject m_Mono;
    private Transform spawnStartPos_P;
    private Transform[] spawnStartPos;
    public PathMgr(GameObject mono)
    {
        m_Mono = mono;
        Init();

    }

    private void Init()
    {
        // Spawn points come from the children of SpawnPos_P in child order, so the index
        // CheckPathType returns must exist there.
        spawnStartPos_P = m_Mono.transform.Find("SpawnPos_P");
        spawnStartPos = new Transform[spawnStartPos_P.childCount];
        for (int i = 0; i < spawnStartPos_P.childCount; i++)
        {
            spawnStartPos[i] = spawnStartPos_P.GetChild(i).transform;
        }
        // Path1 and Path2 are passed as None, so they fill the entry and exit lists but get no key
        // in paths.
        AddPoint(m_Mono.transform.Find("Path1"), MovePathType.None, comingPathPos);
        AddPoint(m_Mono.transform.Find("Path2"), MovePathType.None, outPathPos);
        // Registers the enum values 1 to 6 from MovePath1 to MovePath6.
        for (int i = 1; i < 7; i++)
        {
            AddPoint(m_Mono.transform.Find($"Paths/MovePath{i}"), (MovePathType)i, new List<PathNode>());
        }
        AddPoint(m_Mono.transform.Find($"Paths/{MovePathType.DaWeiWangPath}"), MovePathType.DaWeiWangPath, new List<PathNode>());
        AddPoint(m_Mono.transform.Find($"Paths/{MovePathType.EpicPath}"), MovePathType.EpicPath, new List<PathNode>());
        characterMgr = new CharacterMgr();
        wangMgr = new DaWeiWangMgr();
        randomPath = new RandomPath();
        epicureMgr = new EpicureMgr();
    }

    public void InitPath(GameStalls gameStalls)
    {
        randomPath.InitPath(gameStalls);
    }

    void AddPoint(Transform parent, MovePathType movePathType, List<PathNode> points)
    {
        // A missing object only logs an error, so that path type is never added and later lookups
        // for it return empty routes.
        if (parent.IsNull())
        {
            Debug.LogError("物体为空，请检查 Inspector 面板！！！！");
            return;
        }
        for (int i = 0; i < parent.childCount; i++)
        {
            points.Add(parent.GetChild(i).GetComponent<PathNode>());
        }
        if (movePathType != MovePathType.None)
        {
            // Dictionary.Add throws if the same path type is added twice.
            paths.Add(movePathType, points);
        }
    }

    /// <summary>
    /// For an unknown type the route is empty and the stall is null. Otherwise the stall is the
    /// first one along the route whose HasLock is true, or null if there is none.
    /// </summary>
    public List<PathNode> GetPathNodes(MovePathType movePathType, out GameStallItem gameStallItem)
    {
        List<PathNode> pathNodes = new List<PathNode>();
        if (paths.ContainsKey(movePathType))
        {
            pathNodes.Add(comingPathPos[CheckPathType(movePathType)]);
            pathNodes.AddRange(paths[movePathType]);
            pathNodes.Add(outPathPos[CheckPathType(movePathType)]);
        }

        PathNode node = pathNodes.Find(pathNode => pathNode.gameStallItem != null && pathNode.gameStallItem.HasLock());
        if (node != null)
        {
            gameStallItem = node.gameStallItem;
        }
        else
        {
            gameStallItem = null;
        }
        return pathNodes;
    }

    public List<PathNode> GetPathNodes(MovePathType movePathType)
    {
        List<PathNode> pathNodes = new List<PathNode>();
        if (paths.ContainsKey(movePathType))
        {
            pathNodes.Add(comingPathPos[CheckPathType(movePathType)]);
            pathNodes.AddRange(paths[movePathType]);
            pathNodes.Add(outPathPos[CheckPathType(movePathType)]);
        }

        return pathNodes;
    }

    /// <summary>
    /// 获取来回两条路径的点
    /// </summary>
    /// <param name="movePathType"></param>
    /// <returns></returns>
    public List<PathNode> GetRoundTripPathNodes(MovePathType movePathType)
    {
        List<PathNode> pathNodes = new List<PathNode>();
        if (paths.ContainsKey(movePathType))
        {
            pathNodes.Add(comingPathPos[CheckPathType(movePathType)]);
            pathNodes.AddRange(paths[movePathType]);
            pathNodes.Add(comingPathPos[CheckPathType(movePathType)]);
        }
        return pathNodes;
    }

    public Character SpawnCharacter(GameObject characterObj, Transform parent = null)
    {
        MovePathType movePathType = RandomType();

        PathNode[] pathNodes = GetPathNodes(movePathType, out GameStallItem gameStallItem).ToArray();
        // Shows the tip and returns null if the route has no stall with HasLock true, RandomPath
        // returned None, or isGetStallDailyPos is false.
        if (gameStallItem == null || movePathType == MovePathType.None || !gameStallItem.isGetStallDailyPos())
        {
            UIManager.Inst.ShowTip("当前摊位已满，无需招揽顾客");
            return null;
        }
        // The random index is drawn with bounds 0 and the last index of CharacterSprites, and it
        // goes both to the character and to the stall.
        int maxCount = GameController.Inst.m_character.CharacterSprites.Length - 1;

        int randomIndex = RandomSystemUtil.RandomSeedNormally(0, maxCount);

        Character character = characterMgr.SpawnCharacter(characterObj, parent);
        character.InitData(pathNodes, characterMgr, movePathType, gameStallItem, randomIndex);

        gameStallItem.AddCharacter(randomIndex);

        // Path3 gives CheckPathType 1, so the character enters at comingPathPos[1], leaves at
        // outPathPos[1] and starts at spawnStartPos[1].
        SetChararcterPos(character, spawnStartPos[CheckPathType(movePathType)]);
        // Each successful spawn uses up one from cFeedMax.
        Global.Inst.userData.cUserData.cFeedMax--;
        return character;
    }

    /// <summary>
    /// 判断是出口还是入口
    /// </summary>
    /// <param name="movePathType"></param>
    public static int CheckPathType(MovePathType movePathType)
    {
        // Odd stall paths map to 1 and even ones to 0; every other type, including DaWeiWangPath
        // and EpicPath, maps to 0.
        switch (movePathType)
        {
            case MovePathType.Path1:
            case MovePathType.Path3:
            case MovePathType.Path5:
                return 1;
            case MovePathType.Path2:
            case MovePathType.Path4:
            case MovePathType.Path6:
                return 0;
        }
        return 0;
    }

    /// <summary>
    /// 产生顾客
    /// </summary>
    /// <param name="characterObj"></param>
    /// <param name="parent"></param>
    /// <param name="movePathType"></param>
    /// <param name="chararcterID"></param>
    /// <returns></returns>
    public Character SpawnCharacter(GameObject characterObj, Transform parent, MovePathType movePathType, int chararcterID)
    {
        // Unlike the other overload, this one takes the path and character index from the caller,
        // shows no tip, does not call AddCharacter, does not place the character and leaves
        // cFeedMax alone.
        PathNode[] pathNodes = GetPathNodes(movePathType, out GameStallItem gameStallItem).ToArray();
        if (gameStallItem == null || movePathType == MovePathType.None || !gameStallItem.isGetStallDailyPos())
        {
            return null;
        }
        Character character = characterMgr.SpawnCharacter(characterObj, parent);
        character.InitData(pathNodes, characterMgr, movePathType, gameStallItem, chararcterID);

        return character;
    }

    public void SetChararcterPos(Character character, Transform trans)
    {
        character.SetStartPos(trans);
        character.transform.position = trans.position;
        // Moves the object to the first place in its parent's child order.
        character.transform.SetAsFirstSibling();
    }

    /// <summary>
    /// 产生打卫王
    /// </summary>
    /// <param name="DaweiObj"></param>
    /// <param name="parent"></param>
    public void SpawnDaweiwang(GameObject DaweiObj, Transform parent = null)
    {
        MovePathType movePathType = MovePathType.DaWeiWangPath;

        // DaWeiWangPath maps to index 0, so the route runs comingPathPos[0], then its own nodes,
        // then outPathPos[0]; no stall is looked up.
        PathNode[] pathNodes = GetPathNodes(movePathType).ToArray();
        if (movePathType == MovePathType.None)
        {
            return;
        }

        DaWeiWang daWeiWang = wangMgr.CreatDaWeiWang(DaweiObj, parent);
        daWeiWang.InitData(pathNodes, wangMgr);

        daWeiWang.transform.position = spawnStartPos[0].position;
        daWeiWang.transform.SetAsFirstSibling();
    }

    /// <summary>
    /// 产生免费吃老板
    /// </summary>
    /// <param name="EpicObj"></param>
    /// <param name="parent"></param>
    public void SpawnEpicure(GameObject EpicObj, Transform parent = null)
    {
        MovePathType movePathType = MovePathType.EpicPath;

        // The round trip starts and ends at comingPathPos[0], so the walker leaves by the way it
        // came.
        PathNode[] pathNodes = GetRoundTripPathNodes(movePathType).ToArray();
        if (movePathType == MovePathType.None)
        {
            return;
        }

        Epicure epicure = epicureMgr.CreatEpic(EpicObj, parent);
        epicure.InitData(pathNodes, epicureMgr);

        epicure.transform.position = spawnStartPos[0].position;
        epicure.transform.SetAsFirstSibling();
    }

    /// <summary>
    /// 随机顾客行走路线
    /// </summary>
    /// <returns></returns>
    MovePathType RandomType()
    {
        // May return None when no stall path is available, which SpawnCharacter turns into a null
        // result.
        return randomPath.RandomOnePath();
    }
}

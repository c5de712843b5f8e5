/*
 * Boot component whose Awake copies inspector GameConfig settings and saved audio flags into
 * Global, reads channel ids from the Android application context and sets up the develop mode. It
 * then quits on devices listed as simulators. Past that check it records the app version, runs the
 * lifecycle manager's Init, hands the Spine skeleton assets to Global and starts GameInit.
 */
using UnityEngine;
using Spine.Unity;
using UnityEngine.SceneManagement;
using Spine;
using ZALTANO;
using Fram;

public class LaunchGame : MonoBehaviour
{
    [Header("正在开发代码时用Test  对接用 Debug  正式环境Release")]
    public DevelopType developType;

    public GameConfig gameConfig;


    private void Init()
    {
        Global.Inst.ShowFPS = gameConfig.ShowFPS;
        DebugManager.CanDebug(gameConfig.ShowLog);
        Global.Inst.Retry = gameConfig.Retry;
        Global.Inst.RetryInterval = gameConfig.RetryInterval;
        Global.Inst.RequestWeb = gameConfig.RequestWeb;
        Global.Inst.NotGuide = gameConfig.NotGuide;
        Global.Inst.LoadEncryptionData = gameConfig.LoadEncryptionData;
        Global.Inst.ServerUrl = gameConfig.ServerUrl;
        Global.Inst.WxApiUrl = gameConfig.WxApiUrl;
        Global.Inst.QrCodeUrl = gameConfig.QrCodeUrl;

        // Both values default to 1 when nothing is stored, so music and sound start on; any stored
        // value other than 1 turns them off.
        Global.Inst.musicOn = DataManager.Inst.GetIntValue("musicOn", 1) == 1 ? true : false;
        Global.Inst.soundOn = DataManager.Inst.GetIntValue("soundOn", 1) == 1 ? true : false;
    }

    static void InitQDSDK()
    {
        using (AndroidJavaObject actObj = Unity2AsBridge.getUnityActInstanceN())
        {
            AndroidJavaObject context = actObj.Call<AndroidJavaObject>("getApplicationContext");
            
            string channel = context.Call<string>("GetC");
            Debug.Log("渠道UNITY " + channel);
            // An empty channel keeps whatever Global.Inst.channel already held, and TopOnInit is
            // given that value either way.
            if (!channel.Equals(""))
            {
                Global.Inst.channel = channel;
            }
            TopOnInit.Inst.Init(Global.Inst.channel);
            string channelFatherid = context.Call<string>("GetFather");
            Debug.Log("渠道UNITYFather " + channelFatherid);
            // The father id replaces the stored one only when it is non-null and non-empty.
            if (channelFatherid != null && !channelFatherid.Equals(""))
            {
                Global.Inst.channelFatherid = channelFatherid;
                Debug.Log("渠道UNITYFather " + channelFatherid);
            }
            context.Call("GetOaid");

        }
    }

    public void GetUMOaid(string id)
    {
        // Ids of length 0 or 1 are ignored, which leaves PhoneConfig.Oaid unchanged.
        if (id != null && id.Length > 1)
        {
            Debug.Log("友盟OAID" + id);
            PhoneConfig.Oaid = id;
        }
    }

    static void InitOpenInstallSDK() { 
    }

    [SerializeField]
    public SkeletonDataAsset[] skeletonDatas;
    private void Awake()
    {
        Init();
        InitQDSDK();
        Develop develop= new Develop(developType);
        develop.Init();
        // Init and the channel query have already run, but on a simulator Awake stops here and
        // skips the version, lifecycle, skeleton and GameInit steps.
        if (Check())
            return;
       
        Global.Inst.version_Game = Application.version.ToString();

        ((IInit)LifeCycleManager.Inst).Init();

        Global.Inst.skeletonDatas = this.skeletonDatas;


        Debug.Log(string.Format("{0}:测试Log {1} ", this.GetType(), this.gameObject.name));
        GameInit gameInit = new GameInit();
        gameInit.InitAsObjCall();
        gameInit.Init().WrapErrors();
    }
    bool Check()
    {
        Debug.Log(SystemInfo.deviceModel + "设备名称");
        if (SimulatorNameClass.SimulatorName.Contains(SystemInfo.deviceModel))
        {
            Debug.Log(SystemInfo.deviceModel+"退出");
            GameManager.Inst.QuitApplicationGame();
            return true;
        }
        return false;
    }
}

/*
 * Runs the new-player tutorial overlay. InitGuide creates the guide prefab under the UI canvas
 * while the guide is unfinished, and Init uses the saved step to decide what GOBtn does. Each
 * positioning call converts a world position to canvas coordinates and moves the guide button and
 * tips there. It then resizes the button, which SetTarget passes to either the circle or the box
 * mask, chosen by guidMaskType. Init must run first, because InitComponent fills the fields the
 * other members read.
 */
using UnityEngine;
using DG.Tweening;
using Fram;
using ZALTANO;
using ZALTANO.Message;
using ZALTANO.UI;
using Spine.Unity;

public class GuideController : MonoSingleton<GuideController>
{
    public CanvasGroup GuideTipViewCanvasGroup;
    public UnityEngine.UI.Button GOBtn;
    public CircleGuidanceController guidanceController { get; private set; }
    public HollowOutMask hollowOutMask { get; private set; }
    public GuidMaskType guidMaskType;
    private RectTransform _target;
    private Vector3 movePos = new UnityEngine.Vector3(37.4f, 220, 40.1f);
    private Vector3 lastPos;
    private Transform _parent;
    private RectTransform guideBtn;
    private RectTransform guideTipsRect;
    private CanvasGroup guideTips;
    private DOTweenAnimation guideTipsTween;
    private bool _raycaster;
    private ZALTANO.UI.GameView gameView;

    /// <summary>
    /// The guide button's own sizeDelta, captured in InitComponent and restored by SetTarget when
    /// the requested width is exactly 1.
    /// </summary>
    private Vector2 size;
    private GuideView guideView;
    private UnityEngine.UI.Image guideImg;
    private static GameObject Guide;

    public static bool IsGuideOver()
    {
        // Either a main-task progress of 1, which GuideOver writes, or the NotGuide flag counts as
        // finished.
        return Global.Inst.userData.cUserData.gMainTaskProgress == 1 || Global.Inst.NotGuide;
    }

    public static void InitGuide()
    {
        if (!GuideController.IsGuideOver())
        {
            Guide = Resources.Load<GameObject>("Prefabs/Guide");
            GameObject GuideObj = GameObject.Instantiate(Guide);
            // The canvas is looked up by its clone name, so the UI canvas must already be
            // instantiated; otherwise Find returns null and reading transform throws.
            Transform parentTrans = GameObject.Find("UICanvas(Clone)").transform;
            GuideObj.transform.SetParent(parentTrans);
            GuideObj.transform.localPosition = Vector3.zero;
            // Zero offsets make the rect match its anchor area, so with stretched anchors the
            // overlay covers the whole canvas.
            GuideObj.transform.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            GuideObj.transform.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            GuideObj.transform.localScale = Vector3.one;
            // The saved NewUserCount is the step Init resumes from.
            GuideController.Inst.Init(Global.Inst.userData.sUserData.NewUserCount);
        }
    }


    public bool startover = false;
    /// <summary>
    /// Steps 0 and 1 both bind move. Steps 2, 3 and 4 set the GuideView index to 7, 10 and 12 and
    /// bind HideGuideView. Any other step leaves GOBtn without an action from here.
    /// </summary>
    public void Init(int step)
    {
        gameView = UIManager.Inst.GetViwePrefab("UI/BASE_UI/GameView").GetComponent<ZALTANO.UI.GameView>();
        InitComponent();
        CanvasGroupUtil.DoFade(GuideTipViewCanvasGroup, 1, 0, true);
        switch (step)
        {
            case 0:
                GOBtn.ButtonAction(move);
                break;
            case 1:
                GOBtn.ButtonAction(move);
                break;
            case 2:
                GuideView.Inst.index = 7;
                GOBtn.ButtonAction(HideGuideView);
                break;
            case 3:
                GuideView.Inst.index = 10;
                GOBtn.ButtonAction(HideGuideView);
                break;
            case 4:
                GuideView.Inst.index = 12;
                GOBtn.ButtonAction(HideGuideView);
                break;
        }
    }
    /// <summary>
    /// Hides the tip view and broadcasts tip 0's text and index. It then places the guide button
    /// over the game view's SpawnCharacter and sets the view index to 1.
    /// </summary>
    private void move()
    {
        CanvasGroupUtil.DoFade(GuideTipViewCanvasGroup, 0, 0, true);
        DebugManager.logData("小人出现");
        Vector2 sizeDelta = _target.sizeDelta;
        sizeDelta.x = (sizeDelta.x + sizeDelta.x * 0.5f);
        sizeDelta.y = (sizeDelta.y + sizeDelta.y * 0.5f);
        var tTransform = UIManager.Inst.GetViwePrefab("UI/BASE_UI/GameView").GetComponent<ZALTANO.UI.GameView>().SpawnCharacter;
        string tDes = guideView.guideCenter.GetTipMsg(0);
        MessageManager.Inst.DispatchMsg(EventMsgID.EVENT_GUIDE_FRESHTIPMSG, new object[] { tDes });
        MessageManager.Inst.DispatchMsg(EventMsgID.EVENT_GUIDE_FRESHTIPTEXT, new object[] { 0 });
        SetGuideBtnPos(tTransform);
        GuideView.Inst.index = 1;
        // Clearing listeners makes the button fire once per binding, so repeated clicks cannot
        // rerun this step.
        GOBtn.RemoveAllButtonAction();
    }

    /// <summary>
    /// Hands control to GuideView.GuideFun for the resumed step and then unbinds GOBtn, as move
    /// does.
    /// </summary>
    private void HideGuideView()
    {
        CanvasGroupUtil.DoFade(GuideTipViewCanvasGroup, 0, 0, true);
        guideView.GuideFun();
        GOBtn.RemoveAllButtonAction();
    }
    public void GuideEndShow(bool addAction=false)
    {
        // The child path Guidebg/Text must exist under the tip view's canvas group.
        GuideTipViewCanvasGroup.transform.Find("Guidebg/Text").GetComponent<UnityEngine.UI.Text>().text = "恭喜你完成了所有的新手教程";
        CanvasGroupUtil.DoFade(GuideTipViewCanvasGroup, 1, 0, true);
    }

    public void DesGuide()
    {
        // Destroys the whole guide object, masks and tips included.
        GameObject.Destroy(base.gameObject);
    }

    /// <summary>
    /// Each child name looked up here must exist in the prefab, or GetComponent is called on null
    /// and throws.
    /// </summary>
    private void InitComponent()
    {
        guideView = GetComponent<GuideView>();

        hollowOutMask = transform.Find("BoxGuide").GetComponent<HollowOutMask>();
        guidanceController = transform.Find("CircleGuide").GetComponent<CircleGuidanceController>();

        this.guideBtn = transform.Find("GuideBtn").GetComponent<RectTransform>();
        this.guideTipsRect = transform.Find("guideTips").GetComponent<RectTransform>();
        this.guideTips = transform.Find("guideTips").GetComponent<CanvasGroup>();
        this.guideTipsTween = guideTips.transform.Find("Tween").GetComponent<DOTweenAnimation>();

        // _target aliases guideBtn, so every later resize changes the button itself, and the mask
        // follows it.
        this._target = this.guideBtn;
        this.size = this._target.sizeDelta;

        // Both masks start inactive; only RefreshMask turns on the one matching guidMaskType.
        hollowOutMask.gameObject.SetActive(false);
        guidanceController.gameObject.SetActive(false);

        guideView.Init();
        HideGuideTips();
    }

    /// <summary>
    /// A width of 1 is the signal to restore the captured size. For example, (1, 50) restores size,
    /// while (200, 80) is applied as given. The mask is then refreshed.
    /// </summary>
    public void SetTarget(RectTransform target, Vector2 _size)
    {
        if (_size.x != 1)
        {
            this._target.sizeDelta = _size;
        }
        else
        {
            this._target.sizeDelta = this.size;
        }
        RefreshMask();
    }

    private void BoxGuide()
    {
        if (!hollowOutMask.gameObject.activeSelf)
        {
            hollowOutMask.gameObject.SetActive(true);
        }
    }

    private void CircleGuide()
    {
        if (!guidanceController.gameObject.activeSelf)
        {
            guidanceController.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Activates the selected mask only when it is inactive and then retargets it. A guidMaskType
    /// other than Circle or Box leaves both masks untouched.
    /// </summary>
    private void RefreshMask()
    {
        switch (guidMaskType)
        {
            case GuidMaskType.Circle:
                CircleGuide();
                guidanceController.SetTarget(_target);
                break;
            case GuidMaskType.Box:
                BoxGuide();
                hollowOutMask.SetTarget(_target);
                break;
        }
    }

    public void SetGuideBtnPos(RectTransform rect)
    {
        // Both overloads put the button and tips at the same canvas point with z 0. This one takes
        // its size from the rect's own sizeDelta.
        Vector2 canvasPos = CameraUtils.WorldToCanvasPos(UIManager.Inst.Canvas, rect.position);

        Vector3 targetPos = new UnityEngine.Vector3(canvasPos.x, canvasPos.y, 0);
        this.guideBtn.anchoredPosition = targetPos;
        this.guideTipsRect.anchoredPosition = targetPos;
        SetTarget(null, rect.sizeDelta);
    }
    public void SetGuideBtnPos(Vector3 worldPos , Vector2 sizeDelta)
    {
        Vector2 canvasPos = CameraUtils.WorldToCanvasPos(UIManager.Inst.Canvas, worldPos);

        Vector3 targetPos = new UnityEngine.Vector3(canvasPos.x, canvasPos.y, 0);
        this.guideBtn.anchoredPosition = targetPos;
        this.guideTipsRect.anchoredPosition = targetPos;
        SetTarget(null, sizeDelta);
    }

    public void HideGuideTips()
    {
        CanvasGroupUtil.DoFade(this.guideTips, 0, 0, true);
        this.guideTipsTween.DOPause();
    }

    /// <summary>
    /// The circle mask stays active with only its image alpha set to 0, while the box mask is
    /// deactivated as in HideMask.
    /// </summary>
    public void HideGuideInAlpha()
    {
        switch (guidMaskType)
        {
            case GuidMaskType.Circle:
                this.guidanceController._image.DOFade(0, 0);
                break;
            case GuidMaskType.Box:
                hollowOutMask.gameObject.SetActive(false);
                break;
        }
    }

    public void HideGuideInObj()
    {
        HideMask();
    }

    private void HideMask()
    {
        switch (guidMaskType)
        {
            case GuidMaskType.Circle:
                guidanceController.gameObject.SetActive(false);
                break;
            case GuidMaskType.Box:
                hollowOutMask.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// The early return makes repeat calls do nothing. The flag is set before the saves so that the
    /// stored data records completion.
    /// </summary>
    public  void GuideOver(bool isDes)
    {
        if (Fram.Global.Inst.userData.cUserData.gMainTaskProgress == 1)
        {
            return;
        }
        Fram.Global.Inst.userData.cUserData.gMainTaskProgress = 1;

        DataSaveUtil.SetLoginTime();
        DataSaveUtil.SaveLocalGameData();
        DataSaveUtil.SaveGameData();
        LoadMgr.Inst.NewStart();
        GameController.Inst.GuideOver();
        gameView.notic.gameObject.SetActive(true);
    }

    /// <summary>
    /// Resumes the tips tween that HideGuideTips paused.
    /// </summary>
    public void ShowGuideTips()
    {
        CanvasGroupUtil.DoFade(this.guideTips, 1, 0, false);
        this.guideTipsTween.DOPlay();
    }
}

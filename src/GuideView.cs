/*
 * Drives the tutorial step by step. Init builds the GuideCenter, registers each tip text read from
 * the GuideMsg resource and subscribes the listeners, so it must run before index is set. Setting
 * index sends the step's tip text, which the listener writes into the tip label. A click on
 * GuideBtn while the current mask is shown hides it and runs GuideFun: when the step succeeds the
 * index moves on, the tip box refreshes, and reaching COUNT ends the guide.
 */
using UnityEngine;
using UnityEngine.UI;
using ZALTANO;
using ZALTANO.Message;

/// <summary>
/// 新手引导的步骤，index是当前的GuideID；点引导按钮（盖在目标按钮上）执行当前步骤
/// </summary>
public class GuideView : MonoSingleton<GuideView>
{
    public GuideCenter guideCenter;

    private int _index;

    /// <summary>
    /// 设置步骤时换成这一步的提示文字
    /// </summary>
    public int index
    {
        get { return _index; }
        set
        {
            _index = value;
            // Sent on every set, even when the value does not change.
            MessageManager.Inst.DispatchMsg(EventMsgID.EVENT_GUIDE_FRESHTIPMSG, new object[] { guideCenter.GetTipMsg(value) });
        }
    }

    private Text tipText;

    public void Init()
    {
        guideCenter = new GuideCenter(this);
        //提示文字
        string str = FileUtils.LoadTextFileByResourses("Data/GuideMsg").LoadEncryptionData(EncryptionType.AES, NormalSingleton<Fram.Global>.Inst.LoadEncryptionData, null);
        GuideMsgList list = str.JsonToDataClass_Newtonsoft<GuideMsgList>();
        foreach (GuideMsg msg in list.msgs)
        {
            guideCenter.AddGuideMsg(msg.msgTipID, msg.tipDescription);
        }
        tipText = transform.Find("guideTips/Text").GetComponent<Text>();
        MessageManager.Inst.AddListener(EventMsgID.EVENT_GUIDE_FRESHTIPMSG, obj => tipText.text = obj[0].ToString());
        //显示提示框
        MessageManager.Inst.AddListener(EventMsgID.EVENT_GUIDE_FRESHTIPTEXT, obj => GuideController.Inst.ShowGuideTips());
        transform.Find("GuideBtn").GetComponent<Button>().ButtonAction(ClickGuideBtn);
    }

    /// <summary>
    /// 引导按钮：遮罩指到目标后才能点，点了先收起遮罩，步骤里再指向下一个目标
    /// </summary>
    void ClickGuideBtn()
    {
        GuideController guide = GuideController.Inst;
        // The circle mask's object for Circle, the hollow rectangle's for any other type.
        GameObject mask = guide.guidMaskType == GuidMaskType.Circle ? guide.guidanceController.gameObject : guide.hollowOutMask.gameObject;
        // activeSelf reads only the mask's own flag, not its parents'.
        if (!mask.activeSelf)
        {
            return;
        }
        guide.HideGuideInObj();
        GuideFun();
    }

    /// <summary>
    /// 执行当前步骤，成功后进入下一步；最后一步结束引导
    /// </summary>
    public void GuideFun()
    {
        // A failed step leaves index as it is, so the next click retries the same step.
        if (!guideCenter.DisGuide((GuideID)index, guideCenter.GetTipMsg(index)))
        {
            return;
        }
        // Goes through the setter, so the next step's tip text is sent before the refresh.
        index++;
        MessageManager.Inst.DispatchMsg(EventMsgID.EVENT_GUIDE_FRESHTIPTEXT, new object[] { index });
        if (index == (int)GuideID.COUNT)
        {
            GuideController.Inst.GuideOver(true);
        }
    }
}

/// <summary>
/// 矩形镂空遮罩，只露出目标区域
/// </summary>
public class HollowOutMask : MaskableGraphic
{
    public RectTransform target { get; private set; }

    public void SetTarget(RectTransform target)
    {
        this.target = target;
    }
}

/// <summary>
/// 圆形引导遮罩，圈住目标
/// </summary>
public class CircleGuidanceController : MonoBehaviour
{
    public Image _image;

    public RectTransform target { get; private set; }

    public void SetTarget(RectTransform target)
    {
        this.target = target;
    }
}

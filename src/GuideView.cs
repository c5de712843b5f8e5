using UnityEngine;
using UnityEngine.UI;
using ZALTANO;
using ZALTANO.Message;

/// <summary>
/// 新手引导的步骤，index是当前的GuideID
/// </summary>
public class GuideView : MonoSingleton<GuideView>
{
    public GuideCenter guideCenter;

    private int _index;

    public int index
    {
        get { return _index; }
        set { _index = value; }
    }

    private Text tipText;

    public void Init()
    {
        guideCenter = new GuideCenter(this);
        tipText = transform.Find("guideTips/Text").GetComponent<Text>();
        MessageManager.Inst.AddListener(EventMsgID.EVENT_GUIDE_FRESHTIPMSG, obj => tipText.text = obj[0].ToString());
    }

    /// <summary>
    /// 执行当前步骤
    /// </summary>
    public void GuideFun()
    {
        guideCenter.DisGuide((GuideID)index, guideCenter.GetTipMsg(index));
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

/*
 * Scrolls a broadcast text leftward across its parent and wraps it back to the right edge.
 * RegisterBroadcast measures the parent and text widths and moves the pivot to the left middle.
 * FixedUpdate then shifts the text by Speed on each physics step. It resets the text once it has
 * passed the end point.
 */
using DG.Tweening;
using ZALTANO.JsonUtil;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
//广播消息的显示

public class MoveNoticeText : MonoBehaviour
{
    [SerializeField]
    private Text NoticeText;
    public float _MoveEndPoint;
    public Vector2 _MoveStartPoint;
    public float _ParentWidth;
    public float _SelfWidth;
    public Vector3 Speed = new Vector3(2, 0, 0);
    private RectTransform rectTransform;
    public List<string> moveEndCallBack;
    /// <summary>
    /// 接收到广播时，更新数据
    /// </summary>
    /// <param name="text"></param>
    public void RegisterBroadcast(string text)
    {
        NoticeText.text = text;
        rectTransform = NoticeText.GetComponent<RectTransform>();
        _ParentWidth = NoticeText.transform.parent.GetComponent<RectTransform>().rect.width;//获取父控件的宽度
        Debug.Log(rectTransform+"    "+ _ParentWidth);
        _SelfWidth = NoticeText.preferredWidth;//获取当前文本的宽度

        NoticeText.transform.GetComponent<RectTransform>().pivot = new Vector2(0, 0.5f);//将节点锚点坐标x设置为0
        // With a left pivot, the text is fully off the left side at x = -parentWidth/2 -
        // textWidth. For example, a parent of 800 and a text of 300 give -700.
        _MoveEndPoint = -_ParentWidth / 2 - _SelfWidth; //最后的位置
        _MoveStartPoint = new Vector2(_ParentWidth / 2, 0);//初始的位置
    }
    private void FixedUpdate()
    {
        if (_MoveStartPoint != null)
        {
            if (NoticeText.gameObject && NoticeText.gameObject.activeInHierarchy)
            {
                NoticeText.transform.localPosition -= Speed;
                _MoveStartPoint.y = 0;
                if (NoticeText.transform.localPosition.x <= _MoveEndPoint && rectTransform != null)
                {
                    rectTransform.anchoredPosition = _MoveStartPoint;
                }
            }
        }
        

    }

}

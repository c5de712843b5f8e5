/*
 * Wraps one UI node's RectTransform; each component property looks its component up on first read
 * and keeps it, while Get and Add go to the node every time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UiUtil.Get返回的节点，组件第一次用到时获取
/// </summary>
public class UiUtilData
{
    private RectTransform rectTrans;
    private Button btn;
    private Text text;
    private Image img;
    private RawImage rawImg;
    private Slider slider;
    private InputField iField;

    public UiUtilData(RectTransform rect)
    {
        rectTrans = rect;
    }

    public RectTransform RectTrans { get { return rectTrans; } }
    public GameObject Go { get { return rectTrans.gameObject; } }
    /// <summary>
    /// A null lookup is not kept, so a component added later is found on the next read.
    /// </summary>
    public Button Btn { get { return btn ?? (btn = Get<Button>()); } }
    public Text Text { get { return text ?? (text = Get<Text>()); } }
    public Image Img { get { return img ?? (img = Get<Image>()); } }
    public RawImage RawImg { get { return rawImg ?? (rawImg = Get<RawImage>()); } }
    public Slider Slider { get { return slider ?? (slider = Get<Slider>()); } }
    public InputField IField { get { return iField ?? (iField = Get<InputField>()); } }

    public T Get<T>()
    {
        return rectTrans.GetComponent<T>();
    }

    public T Add<T>() where T : Component
    {
        return rectTrans.gameObject.AddComponent<T>();
    }

    public void SetText(object value)
    {
        // value must not be null, and the node needs a Text.
        Text.text = value.ToString();
    }

    public void AddButtonClick(Action action)
    {
        // The action is wrapped, so RemoveListener with it cannot take it off; unlike ButtonAction
        // there is no click sound or throttle.
        Btn.onClick.AddListener(() => action());
    }
}

/*
 * Drives the WebViewBehavior on the same object to show one fixed page inside screen margins.
 * Start fetches the component, scales the inspector margins by the screen aspect ratio, loads the
 * URL and applies the margins. The Show methods then make the view visible, some first passing a
 * label plus navigator.userAgent to the page's Unity.call, and scroll the page. Start must run
 * before any other method, since it assigns the component.
 */
using UnityEngine;

[RequireComponent(typeof(WebViewBehavior))]
public class UserInfoWebView : MonoBehaviour
{
    private float ratio;
    WebViewBehavior webViewBehavior;

    [Header("距离屏幕上边缘距离")]
    [SerializeField] float top = 400;
    [Header("距离屏幕下边缘距离")]
    [SerializeField] float bottom = 400;
    [Header("距离屏幕左边缘距离")]
    [SerializeField] float left = 100;
    [Header("距离屏幕右边缘距离")]
    [SerializeField] float right = 100;

    private static string url = "https://privacy.example/privacyPolicy";
    public void Start()
    {
        ratio = (float)Screen.width/(float)Screen.height;
        webViewBehavior = GetComponent<WebViewBehavior>();

        // On a 1080x1920 screen the ratio is 0.5625, so the default top margin of 400 becomes 225
        // before truncation to int.
        top *= ratio;
        bottom *= ratio;
        left *= ratio;
        right *= ratio;

        webViewBehavior.LoadURL(url);
        webViewBehavior.SetMargins((int)left, (int)top, (int)right, (int)bottom);
    }
    
    public void Show()
    {
        webViewBehavior.SetVisibility(true);
        ToTOP();
    }
    
    public void ShowPrivacy()
    {
        webViewBehavior.EvaluateJS("Unity.call('隐私政策=' + navigator.userAgent)");
        webViewBehavior.SetVisibility(true);
        ToTOP();
    }

    public void ShowAgreement()
    {
        webViewBehavior.EvaluateJS("Unity.call('用户协议=' + navigator.userAgent)");
        webViewBehavior.SetVisibility(true);
        ToTOP();
    }
    
    public void ShowYHXY()
    {
        webViewBehavior.SetVisibility(true);
        ToYHXY();
    }
    
    public void Close()
    {
        webViewBehavior.SetVisibility(false);
    }
    
    
    void ToTOP()
    {
            webViewBehavior.EvaluateJS(
                "window.scrollTo(0, 0)");
    }

    void  ToYHXY()
    {
        webViewBehavior.EvaluateJS(
            "document.getElementsByTagName('section')[1].scrollIntoView()");

    }
}

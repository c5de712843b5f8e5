/*
 * Drives a load-more indicator through its states. LoadNone and Loaded hide the object, and
 * LoadWaitRelease shows the arrow with the release prompt. LoadWait shows the waiting icon with
 * the loading text, and LoadFail shows only the fail text. The normal and fail texts never show
 * together, since each setter hides the other.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateIconItem : MonoBehaviour
{
    [SerializeField] GameObject mRoot;
    [SerializeField] Text mText;
    [SerializeField] Text mFailTex;
    [SerializeField] GameObject mArrow;
    [SerializeField] GameObject mWaitingIcon;

    /// <summary>
    /// Returns this component's own GameObject, which every state method shows or hides.
    /// </summary>
    public GameObject GetRoot()
    {
        return this.gameObject;
    }

    public GameObject GetArrow()
    {
        return mArrow;
    }

    public GameObject GetWaitingIcon()
    {
        return mWaitingIcon;
    }

    public void SetUpdateTipMsg(string msg)
    {
        mFailTex.gameObject.SetActive(false);
        mText.gameObject.SetActive(true);
        mText.text = msg;
    }

    public void SetFailTipMsg(string msg)
    {
        mText.gameObject.SetActive(false);
        mFailTex.gameObject.SetActive(true);
        mFailTex.text = msg;
    }

    public void LoadNone()
    {
        GetRoot().SetActive(false);
    }

    public void LoadWaitRelease()
    {
        GetRoot().SetActive(true);
        SetUpdateTipMsg("Release to Load More");
        GetArrow().SetActive(true);
        GetWaitingIcon().SetActive(false);
    }

    public void LoadWait()
    {
        GetRoot().SetActive(true);
        GetArrow().SetActive(false);
        GetWaitingIcon().SetActive(true);
        SetUpdateTipMsg("加载中 ...");
    }


    public void Loaded()
    {
        GetRoot().SetActive(false);
    }

    public void LoadFail()
    {
        GetRoot().SetActive(true);
        GetArrow().SetActive(false);
        GetWaitingIcon().SetActive(false);
        SetFailTipMsg("加载失败 ...");
    }
}

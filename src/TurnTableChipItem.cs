/*
 * Shows one chip image. Init caches the Image and its update and sp child images. LoadImg shows
 * the update indicator and asks ChipItemDataMgr for the sprite, using the url in
 * GameManager.chipDicDatas. SetImage applies the sprite scaled to a fixed width and swaps the
 * indicator for sp. Init must run before LoadImg.
 */
using UnityEngine;
using UnityEngine.UI;
using ZALTANO;
public class TurnTableChipItem : MonoBehaviour
{
    private Image image;
    private Image spImg;
    private Image updateImg;
    public bool InitImg { get; private set; }

    internal void Init()
    {
        image = GetComponent<Image>();
        updateImg = transform.Find("update").GetComponent<Image>();
        spImg = transform.Find("sp").GetComponent<Image>();
    }

    internal void LoadImg(int index,float chip_constWigth,int id)
    {
        // The sprite is cleared first so the previous chip is not shown while the new one loads.
        image.sprite = null;
        spImg.gameObject.SetActive(false);
        updateImg.gameObject.SetActive(true);
        string imgAddress = MonoSingletonAutoAdd<GameManager>.Inst.chipDicDatas[index]["url"];
        ChipItemDataMgr.Inst.GetChipSprite(id,(Sprite sp) =>
        {
            SetImage(sp, chip_constWigth);
        }, imgAddress,image);
    }

    void SetImage(Sprite sp,float chip_constWigth) 
    {
        image.sprite = sp;
        image.SetNativeSize();
        RectTransform rect = image.GetComponent<RectTransform>();
        Vector2 size = Vector2.one;
        size.x = chip_constWigth;
        // Keeps the native aspect ratio: a 200x100 native sprite with width 50 gives scale 0.25
        // and a 50x25 size.
        float scale = chip_constWigth / rect.sizeDelta.x;
        size.y = rect.sizeDelta.y * scale;
        rect.sizeDelta = size;
        updateImg.gameObject.SetActive(false);
        spImg.gameObject.SetActive(true);
        InitImg = true;
    }
}

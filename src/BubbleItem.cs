/*
 * Creat shows a bubble sprite named after its BubbleType member, grows it to full scale in 0.3 s,
 * floats it up 2 units over 3 s, destroys it at the end, and plays the bubble sound.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// 大胃王吐出的泡泡，飘起后消失
/// </summary>
public class BubbleItem : MonoBehaviour
{
    public BubbleType bubbleType { get; private set; }

    public void Creat(BubbleType type)
    {
        bubbleType = type;
        GetComponent<SpriteRenderer>().sprite = LoadManager.Inst.Load<SpriteAtlas>("Sprite/Sprites").GetSprite(type.ToString());
        transform.DOScale(Vector3.one, 0.3f);
        transform.DOMove(transform.position + Vector3.up * 2, 3f).OnComplete(() => Destroy(gameObject));
        MonoSingletonAutoAdd<AudioManager>.Inst.PlayOnce(GameAudio.DWWBubble.ToString());
    }
}

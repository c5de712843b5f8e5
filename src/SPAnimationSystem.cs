/*
 * Spine implementation of the animation system. InitAnimator reads positional arguments: a parent
 * Transform, the child object's name, a sorting layer name, a sorting order int and a
 * SkeletonDataAsset. It finds the child's renderer and SkeletonAnimation, enables them and puts a
 * SortingGroup on the parent. Play loops the named animation on track 0 and re-enables the
 * skeleton. Stop sets an empty animation and disables the renderer and the component, so Play is
 * needed to show the skeleton again.
 */
using System.Threading.Tasks;
using ZALTANO;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Rendering;

public class SPAnimationSystem : AnimationSystemBase
{

    private SkeletonAnimation skeletonAnimation;
    private SortingGroup sortingGroup;
    private MeshRenderer meshRenderer;
    public override void InitAnimator(params object[] animatorOBJ)
    {
        try
        {
            Transform Parent = animatorOBJ[0] as Transform;
            if (Parent != null)
            {
                Transform spObj = Parent.Find(animatorOBJ[1].ToString());
                meshRenderer = spObj.GetComponent<MeshRenderer>();
                skeletonAnimation = spObj.GetComponent<SkeletonAnimation>();
                EnableAni(true);
                // The asset is assigned only when the skeleton has no state yet, so reused objects
                // keep their setup.
                if (skeletonAnimation.AnimationState == null && animatorOBJ.Length > 4 && animatorOBJ[4] != null)
                {
                    InitSpineComponent(Parent, animatorOBJ);
                }
                skeletonAnimation.gameObject.SetActiveOptimize(true);

                // The catch below turns only ArgumentException into a general Exception, so this
                // exception passes through unchanged.
                if (skeletonAnimation.AnimationState == null)
                {
                    throw new System.NullReferenceException("Spine 动画没有设置默认动画，在 Inspector 面板 SkeletonAnimation 进行设置 Animation Name");
                }

                if (animatorOBJ.Length > 2)
                {
                    // Added or reused on the parent, so the group sorts the whole animation
                    // object.
                    sortingGroup = Parent.gameObject.AddOrGet<SortingGroup>();
                    if (animatorOBJ[2] != null)
                    {
                        sortingGroup.sortingLayerName = animatorOBJ[2].ToString();
                    }
                    if (animatorOBJ.Length > 3 && animatorOBJ[3] != null)
                    {
                        // The cast needs a boxed int; any other type throws.
                        sortingGroup.sortingOrder = (int)animatorOBJ[3];
                    }
                }
                skeletonAnimation.gameObject.SetLayer(m_SortingLayerName);
                Debug.Log($"InitAnimator Init Success **** {skeletonAnimation.gameObject.layer}");
            }
            else
            {
                Debug.LogError("InitAnimator Parent is Null");
            }
        }
        catch (System.ArgumentException)
        {
            throw new System.Exception("SPAnimationSystem InitAnimator Fail !!!!!");
        }
    }

    private void EnableAni(bool ison)
    {
        meshRenderer.enabled = ison;
        skeletonAnimation.enabled = ison;
    }

    private void InitSpineComponent(Transform obj, object[] animatorOBJ)
    {
        skeletonAnimation.skeletonDataAsset = (SkeletonDataAsset)animatorOBJ[4];
        skeletonAnimation.Initialize(false);
    }

    public override void Play(string thisAniName, string lastAniName = null, bool closeSwitch = true)
    {
        base.Play(thisAniName, lastAniName, closeSwitch);

        if (skeletonAnimation != null)
        {
            // Shows the skeleton again after a Stop.
            EnableAni(true);
            skeletonAnimation?.AnimationState.SetAnimation(0, thisAniName, true);
        }
    }

    public async override Task PlayAsync(string thisAniName, string lastAniName = null, bool closeSwitch = true)
    {
        await base.PlayAsync(thisAniName, lastAniName, closeSwitch);

        if (skeletonAnimation != null)
        {
            // Play runs after the base wait, and with closeSwitch true it clears the switch flag
            // again.
            Play(thisAniName, lastAniName, closeSwitch);
        }
    }
    public override void SetDefaultAnimationLayer(string sortingLayerName = null, int sortingLayer = 0)
    {
        // Null gives "Game" and 0 gives order 3, so order 0 cannot be set; for example, (null, 45)
        // sets "Game" and 45.
        sortingLayerName = sortingLayerName ?? m_SortingLayerName;
        sortingLayer = (sortingLayer == 0) ? m_SortingLayer : sortingLayer;

        if (sortingGroup != null)
        {
            sortingGroup.sortingLayerName = sortingLayerName;
            sortingGroup.sortingOrder = sortingLayer;
        }
        // The object layer is set even when there is no sorting group.
        skeletonAnimation.gameObject.SetLayer(sortingLayerName);
    }

    public override void Stop()
    {
        // Mixes track 0 to empty over 999 seconds, then disables the renderer and the component.
        skeletonAnimation.AnimationState.SetEmptyAnimation(0, 999f);
        EnableAni(false);
    }
}

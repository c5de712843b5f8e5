// Stand-in for the Spine runtime (Spine, Spine.Unity): a skeleton gets its AnimationState once it has skeleton data
// and is initialised; the state remembers the animation set on each track. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        public string Animation { get; internal set; }
        public bool Loop { get; internal set; }
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        /// <summary>
        /// Any name is accepted and stored; real Spine throws ArgumentException for a name missing
        /// from the skeleton data.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) =>
            tracks[trackIndex] = new TrackEntry { Animation = animationName, Loop = loop };

        /// <summary>
        /// mixDuration is ignored; real Spine mixes out over it.
        /// </summary>
        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration) =>
            tracks[trackIndex] = new TrackEntry { Animation = null };

        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out var t) ? t : null;
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject { }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public bool valid { get; protected set; }

        public virtual void Initialize(bool overwrite)
        {
            valid = skeletonDataAsset != null;
        }

        void Awake() => Initialize(false);
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public string AnimationName;
        public bool loop;
        public float timeScale = 1;
        public AnimationState AnimationState { get; private set; }

        public override void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            base.Initialize(overwrite);
            AnimationState = valid ? new AnimationState() : null;
        }
    }
}

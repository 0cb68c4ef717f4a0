// Stand-in for the Spine runtime and Spine-Unity members this project calls, written for this
// project. Spine itself is not rebuilt: there is no art, so an animation only records its name,
// and a clip that does not loop completes once, on the next frame that time runs.
using UnityEngine;

namespace Spine
{
    public class Event
    {
    }

    public class Skeleton
    {
        public float R { get; set; } = 1;
        public float G { get; set; } = 1;
        public float B { get; set; } = 1;
        public float A { get; set; } = 1;
    }

    public class TrackEntry
    {
        public string animationName { get; internal set; }
        public bool loop { get; internal set; }
        public event AnimationState.TrackEntryDelegate Complete;

        internal void complete()
        {
            if (Complete != null) Complete(this);
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        internal TrackEntry current;
        internal int setFrame;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            current = new TrackEntry { animationName = animationName, loop = loop };
            setFrame = PlayerLoop.frameCount;
            return current;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        private readonly Skeleton skeleton = new Skeleton();

        public Skeleton Skeleton { get { return skeleton; } }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public AnimationState state = new AnimationState();
        public float timeScale = 1;

        private void Update()
        {
            TrackEntry entry = state.current;
            if (entry == null || entry.loop || state.setFrame >= PlayerLoop.frameCount || Time.deltaTime <= 0 || timeScale <= 0) return;
            state.current = null;
            entry.complete();
        }
    }
}

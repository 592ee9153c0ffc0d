// Stand-in for Spine's Unity components (namespace Spine.Unity): SkeletonAnimation, SkeletonGraphic and
// SkeletonDataAsset. Their tracks advance each frame on the engine's clock.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonDataAsset : Object { }

    public class SkeletonAnimation : MonoBehaviour
    {
        AnimationState animationState;
        Skeleton skel;

        public SkeletonDataAsset skeletonDataAsset { get; set; }
        public float timeScale { get; set; } = 1f;
        public AnimationState state => animationState ?? (animationState = new AnimationState());
        public Skeleton skeleton => skel ?? (skel = new Skeleton());
        public string AnimationName => state.GetCurrent(0)?.Animation.Name;

        // As in Spine, initializing over a skeleton starts a new state (earlier handlers are dropped).
        public void Initialize(bool overwrite)
        {
            // skeletonDataAsset is never read here, while Spine's Initialize builds the skeleton
            // and its state from that asset.
            if (!overwrite && animationState != null) return;
            animationState = new AnimationState();
            skel = new Skeleton();
        }

        void Update() => animationState?.Update(Time.deltaTime * timeScale);

        internal override void OnCloned() { animationState = null; skel = null; }
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        AnimationState animationState;

        public SkeletonDataAsset skeletonDataAsset { get; set; }
        public string startingAnimation { get; set; }
        public bool startingLoop { get; set; }
        public AnimationState AnimationState => animationState ?? (animationState = new AnimationState());

        public void Initialize(bool overwrite)
        {
            if (!overwrite && animationState != null) return;
            animationState = new AnimationState();
            if (!string.IsNullOrEmpty(startingAnimation)) animationState.SetAnimation(0, startingAnimation, startingLoop);
        }

        void Awake() => Initialize(false);
        void Update() => animationState?.Update(Time.deltaTime);

        internal override void OnCloned() => animationState = null;
    }
}

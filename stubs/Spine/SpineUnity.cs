// Stand-in for the Spine runtime's Unity components (namespace Spine.Unity): SkeletonAnimation,
// SkeletonAnimator, SkeletonGraphic and the [SpineAnimation] attribute. They keep what is set;
// a copy made by Instantiate starts with a fresh skeleton and animation state.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimation : Attribute { }

    public class SkeletonRenderer : MonoBehaviour
    {
        [NonSerialized] Skeleton skel;
        public Skeleton skeleton => skel ?? (skel = new Skeleton());
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        [NonSerialized] AnimationState animState;
        public AnimationState state => animState ?? (animState = new AnimationState());
        public float timeScale = 1;
    }

    public class SkeletonAnimator : SkeletonRenderer { }

    public class SkeletonGraphic : MaskableGraphic
    {
        [NonSerialized] AnimationState animState;
        public AnimationState AnimationState => animState ?? (animState = new AnimationState());

        // Advances the animation by deltaTime: nothing is drawn here, so there is nothing to do.
        public void Update(float deltaTime) { }
    }
}

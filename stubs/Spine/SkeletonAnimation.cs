// Stand-in for spine-unity (plain, for running the game without Unity): SkeletonAnimation, a component that holds its skeleton's AnimationState.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public Spine.AnimationState state = new Spine.AnimationState();

        public Spine.AnimationState AnimationState => state;

        /// <summary>The animation on track 0; setting it loops that animation there.</summary>
        public string AnimationName
        {
            get => state.GetCurrent(0)?.ToString();
            set => state.SetAnimation(0, value, true);
        }
    }
}

// Stand-in for spine-unity's SkeletonAnimation and SpineEvent attribute: a behaviour that owns a skeleton and its animation state.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public Skeleton skeleton = new Skeleton();
        public Spine.AnimationState state = new Spine.AnimationState();

        public Spine.AnimationState AnimationState
        {
            get { return state; }
        }

        void Update()
        {
            if (enabled)
            {
                state.Update(Time.deltaTime);
            }
        }
    }

    // Marks a string field as naming a Spine event (an editor hint only).
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineEventAttribute : Attribute
    {
    }
}

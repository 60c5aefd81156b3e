/*
 * Caches the Spine SkeletonAnimation on this object with its AnimationState and Skeleton in Awake,
 * so subclasses can use them from their own Start on. Start raises the MeshRenderer sorting order
 * to 1. Event, Complete and PlayAnimation are empty virtual hooks for subclasses to override.
 */
using Spine.Unity;
using Spine;
using UnityEngine;

public class AnimationController : MonoBehaviour
{
    [HideInInspector] public SkeletonAnimation skeletonAnimation;
    public Spine.AnimationState spineAnimationState;
    public Skeleton skeleton;

    [SpineAnimation]public string run= "run";
    [SpineAnimation]public string jump= "jump";
    [SpineAnimation]public string doublejump= "doublejump";

    protected void Awake()
    {
        Debug.Log("bo");
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        spineAnimationState = skeletonAnimation.state;
        skeleton = skeletonAnimation.skeleton;
    }

    void Start () {
        gameObject.GetComponent<MeshRenderer>().sortingOrder = 1;
    }

    public virtual void Event(TrackEntry track, Spine.Event e)
    {
        
    }

    public virtual void Complete(TrackEntry track)
    {
        
    }

    public virtual void PlayAnimation(ANIMATION ani)
    {
        
    }
}

/*
 * Hero animation controller that adds nothing to the AnimationController it inherits.
 */
using UnityEngine;

public class HeroAnimation : AnimationController
{
}

/*
 * Loops a Spine character forever: ten seconds of slowed attack, then a ten-second walk to x -7.5,
 * then a walk to x -18 that restarts the cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;

public class Miner : MonoBehaviour
{
    public SkeletonAnimation anim;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(ActionMiner());
    }


    IEnumerator ActionMiner()
    {
        anim.skeleton.FlipX = false;
        anim.state.SetAnimation(0, "attack", true);
        anim.timeScale = 0.75f;
        yield return new WaitForSeconds(10);
        anim.timeScale = 1f;
        anim.skeleton.FlipX = true;
        anim.state.SetAnimation(0, "walk2", true);
        // Duration is fixed at ten seconds, so walking speed depends on the distance from the
        // start position.
        transform.DOMoveX(-7.5f, 10).OnComplete(() =>
        {
            ComeBack();
        });
    }

    private void ComeBack()
    {
        anim.skeleton.FlipX = false;
        anim.state.SetAnimation(0, "walk", true);
        transform.DOMoveX(-18f, 10).OnComplete(() =>
        {
            StartCoroutine(ActionMiner());
        });
    }
}

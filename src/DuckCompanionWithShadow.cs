/*
 * A duck variant with a second animation manager on the ShadowAnimations child. Every animation
 * request is played on both managers, so the shadow mirrors the duck.
 */
using UnityEngine;

public class DuckCompanionWithShadow : DuckCompanion
{

    private AnimationManager2D shadowAnimationManager;

    public override void Awake()
    {
        shadowAnimationManager = transform.Find("ShadowAnimations").GetComponent<AnimationManager2D>();
        base.Awake();
    }

    public override void PlayAnimationByName(string animationName)
    {
        animationManager.PlayAnimationByName(animationName, false, false);
        shadowAnimationManager.PlayAnimationByName(animationName, false, false);
    }

}

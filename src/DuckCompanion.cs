/*
 * Holds the duck's sounds, animation player and action manager, looked up by child path and by
 * component in Awake. Actions call it to play animations and to quack. Its wrapper methods pass
 * state changes straight on to DuckActionManager using the non-forced switch, so the manager's
 * interruption and priority rules still apply.
 */
using UnityEngine;

public class DuckCompanion : MonoBehaviour
{

    public enum QuackType
    {
        ONCE,
        TWICE,
        LONG
    }

    protected AnimationManager2D animationManager;
    private SoundObject quackSound;
    private SoundObject longQuackSound;
    private DuckActionManager duckActionManager;

    public virtual void Awake()
    {
        // Both sound objects must sit under the child paths Sounds/QuackSound and
        // Sounds/LongQuackSound.
        quackSound = transform.Find("Sounds/QuackSound").GetComponent<SoundObject>();
        longQuackSound = transform.Find("Sounds/LongQuackSound").GetComponent<SoundObject>();
        duckActionManager = GetComponent<DuckActionManager>();
        animationManager = GetComponentInChildren<AnimationManager2D>();
    }

    public virtual void PlayAnimationByName(string animationName)
    {
        // Looked up again when missing, so a call arriving before Awake still finds the child
        // animation manager.
        if (!animationManager)
        {
            animationManager = GetComponentInChildren<AnimationManager2D>();
        }
        animationManager.PlayAnimationByName(animationName, false, false);
    }

    public void DoQuack(DuckCompanion.QuackType quackType)
    {
        switch (quackType)
        {
            case QuackType.ONCE:
                Quack();
                break;
            case QuackType.TWICE:
                Quack();
                // TWICE plays one quack now and a second 0.3 seconds later; Invoke calls Quack by
                // name.
                Invoke("Quack", 0.3f);
                break;
            case QuackType.LONG:
                LongQuack();
                break;
        }
    }

    private void Quack()
    {
        quackSound.Play(true);
    }

    private void LongQuack()
    {
        longQuackSound.Play(true);
    }
    #region Wrappers
    public void SwitchDuckAction(DuckActionType newDuckActionType)
    {
        duckActionManager.SwitchState(newDuckActionType);
    }

    public void SwitchDuckActionAndSetFlyTarget(DuckActionType newDuckActionType, GameObject newTarget)
    {
        duckActionManager.SwitchStateAndSetFlyTarget(newDuckActionType, newTarget);
    }
    #endregion
}

/*
 * A CardContainer that requires a MotionController and hands each motion target straight to it;
 * Awake only defers to the base.
 */
using UnityEngine;

[RequireComponent(typeof(MotionController))]
public class CarouselContainer : CardContainer
{
    // properties
    CarouselLayout CarouselLayout { get { return Layout as CarouselLayout; } }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void SetMotionTarget(MotionTarget a_target, MotionController a_motionController)
    {
        a_motionController.SetTarget(a_target);
    }
}

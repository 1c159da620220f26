/*
 * Declares an empty abstract tween component base deriving from ABSAnimationComponent.
 */
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class DOTweenAnimation_base    : ABSAnimationComponent
    {
    }
}

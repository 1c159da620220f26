/*
 * Declares enums for animation: the tween direction, the kind of property animated, absolute or
 * relative moves, and when autoplay starts.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

namespace DRABELIA
{
    [DoNotObfuscateUGUI]
    public enum AnimationOrTweenDirection
    {
        /// <summary>
        /// Reverse and Forward are -1 and 1, opposite in sign, with Toggle as 0 between them.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    public enum UEAnimationType
    {
        None,
        LocalMove,
        LocalRotate,
        Scale,
        Color,
        Fade,
        Text,
        TextNum,
        ShakePosition,
        ShakeRotation,
        ShakeScale,
        Slider

    }

    public enum MoveType
    {
        MoveTo,
        MoveBy
    }

    public enum AutoPlayTimingType
    {
        None,
        Awake,
        OnEnable,
        Start,
    }
}

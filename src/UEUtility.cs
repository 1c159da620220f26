/*
 * Provides a bounds-checked swap of two list items, and DOTween extensions that tween a
 * RectTransform's anchored position along one axis only.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Linq;
using DG.Tweening;
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

namespace DRABELIA
{
    public static class UEUtility
    {
        /// <summary>
        /// change the position between two elements in list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="index1">element index</param>
        /// <param name="index2">element index</param>
        public static void SwapListItem<T>(List<T> list, int index1, int index2)
        {
            // Negative or equal indices do nothing, and out-of-range ones are rejected next, so a
            // bad index never throws here.
            if (index1 < 0 || index2 < 0 || index1 == index2)
            {
                return;
            }
            if (index1 >= list.Count || index2 >= list.Count)
            {
                return;
            }

            var tmp = list[index1];
            list[index1] = list[index2];
            list[index2] = tmp;
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            // The end vector's y is 0, but AxisConstraint.X makes DOTween animate only x, so the
            // current y is kept; SetTarget lets the tween be found or killed through the
            // RectTransform.
            TweenerCore<Vector2, Vector2, VectorOptions> t = DOTween.To(() => target.anchoredPosition, x => target.anchoredPosition = x, new Vector2(endValue, 0), duration);
            t.SetOptions(AxisConstraint.X, snapping).SetTarget(target);
            return t;
        }
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            // Mirror of DOAnchorPosX: only y is animated and x keeps its current value.
            TweenerCore<Vector2, Vector2, VectorOptions> t = DOTween.To(() => target.anchoredPosition, x => target.anchoredPosition = x, new Vector2(0, endValue), duration);
            t.SetOptions(AxisConstraint.Y, snapping).SetTarget(target);
            return t;
        }


    }
}

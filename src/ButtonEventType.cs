/*
 * Defines ButtonEventType, naming the click, press, pointer and drag events a button control can
 * react to; ClickAction is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using UnityEngine.EventSystems;

namespace DRABELIA
{
    public enum ButtonEventType
    {
        ClickAction = 0,
        LongPressAction,
        PointerDownAction,
        PointerUpAction,
        BeginDragAction,
        DragAction,
        EndDragAction,
    }
}

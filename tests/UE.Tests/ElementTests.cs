/*
 * Exercises the element components' action helpers by firing pointer events straight at a
 * GameObject with ExecuteEvents and recording what each registered callback does. Each test begins
 * with Host.Reset, so the engine state, the sound hook and objects from earlier cases don't carry
 * over. The cases cover click, pointer and drag actions, long presses timed with Host.Run, the
 * shared grey material from UECacheTool, per-element canvas sorting, the error raised when no
 * sound hook is set, and the standalone pointer and drag handler components.
 */
using System;
using System.Collections.Generic;
using DRABELIA;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace UE.Tests
{
    public class ElementTests
    {
        /// <summary>
        /// Builds a fresh PointerEventData tied to the current EventSystem and runs the handler on
        /// the component's own GameObject, with no raycast, so only handlers on that exact object
        /// receive the event.
        /// </summary>
        static void Send<T>(Component c, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler =>
            ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), function);

        /// <summary>
        /// The test adds plain twice and drag twice, yet the expected log holds one entry for each,
        /// so registering the same delegate again must not make it run twice.
        /// </summary>
        [Fact]
        public void ElementRunsClickPointerAndDragActionsOnceEachAndStopsWhenRemoved()
        {
            Host.Reset();
            var system = Host.Add<EventSystem>("events");
            var element = Host.Add<UEEmpty>("element");
            var log = new List<string>();
            UnityAction plain = () => log.Add("click");
            UnityAction<GameObject> withObject = go => log.Add("object " + (go ? go.name : "none"));
            UnityAction down = () => log.Add("down"), up = () => log.Add("up"), drag = () => log.Add("drag");
            UnityAction<BaseEventData> begin = d => log.Add("begin"), end = d => log.Add("end");
            element.AddClickAction(plain);
            element.AddClickAction(plain);
            // The GameObject-taking click action receives the clicked object and logs "object
            // element"; in the expected log it runs before the plain click, even though it was
            // added last.
            element.AddClickAction(withObject);
            element.AddPointerDownAction(down);
            element.AddPointerUpAction(up);
            element.AddBeginDragAction(begin);
            element.AddDragAction(drag);
            element.AddDragAction(drag);
            element.AddEndDragAction(end);
            // This second end-drag listener is an anonymous lambda that is never removed, so after
            // the removals below it must be the only callback left.
            element.AddEndDragAction(d => log.Add("end2"));
            system.SetSelectedGameObject(system.gameObject);

            Send(element, ExecuteEvents.pointerDownHandler);
            Send(element, ExecuteEvents.beginDragHandler);
            Send(element, ExecuteEvents.dragHandler);
            Send(element, ExecuteEvents.endDragHandler);
            Send(element, ExecuteEvents.pointerUpHandler);
            Host.Click(element);
            Assert.Equal(new[] { "down", "begin", "drag", "end", "end2", "up", "object element", "click" }, log);
            // Both end-drag callbacks must share a single EndDrag entry in the EventTrigger, not
            // one entry per listener.
            Assert.Single(element.GetComponent<EventTrigger>().triggers, t => t.eventID == EventTriggerType.EndDrag);

            // Every named delegate is removed here, so the pointer down, drag, end drag and click
            // sent below may log only "end2".
            log.Clear();
            element.RemoveClickAction(plain);
            element.RemoveClickAction(withObject);
            element.RemovePointerDownAction(down);
            element.RemovePointerUpAction(up);
            element.RemoveBeginDragAction(begin);
            element.RemoveDragAction(drag);
            element.RemoveEndDragAction(end);
            Send(element, ExecuteEvents.pointerDownHandler);
            Send(element, ExecuteEvents.dragHandler);
            Send(element, ExecuteEvents.endDragHandler);
            Host.Click(element);
            Assert.Equal(new[] { "end2" }, log);
        }

        /// <summary>
        /// Runs once with a single-shot long press and once with a repeating one, both added with
        /// 0.25 as the press parameter.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void LongPressRunsOnceOrRepeatsUntilReleaseAndSwallowsTheClick(bool once)
        {
            Host.Reset();
            var element = Host.Add<UEEmpty>("element");
            int presses = 0, clicks = 0;
            element.AddLongPressAction(() => presses++, 0.25f, once);
            element.AddClickAction(() => clicks++);

            Send(element, ExecuteEvents.pointerDownHandler);
            // Host.Run advances in 0.02 second ticks, so after 0.9 seconds of holding, nothing has
            // fired yet.
            Host.Run(0.9f);
            Assert.Equal(0, presses);
            // At 1.5 seconds of holding in total, the single-shot variant has fired once and the
            // repeating variant twice.
            Host.Run(0.6f);
            Assert.Equal(once ? 1 : 2, presses);
            // Releasing stops the repeats: a further second of ticks leaves the count unchanged in
            // both variants.
            Send(element, ExecuteEvents.pointerUpHandler);
            Host.Run(1f);
            Assert.Equal(once ? 1 : 2, presses);
            // The click that follows a long press is swallowed; the next click reaches the click
            // action normally.
            Host.Click(element);
            Assert.Equal(0, clicks);
            Host.Click(element);
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void GreyImageTakesTheSharedGreyMaterialAndChildrenGreyByParent()
        {
            Host.Reset();
            var parent = Host.Add<UEImage>("parent");
            var own = new Material(Shader.Find("UI/Own"));
            parent.image.material = own;
            var child = Host.Add<UERawImage>("child", parent.transform);
            var grey = UECacheTool.Instance().getGreyMaterial();

            // Without the second argument, only the parent's own image changes: it takes the
            // shared grey material using the Custom/UIGray shader, the child stays ungreyed, and
            // SetGray(false) brings back the parent's earlier material.
            parent.SetGray(true);
            Assert.Same(grey, parent.image.material);
            Assert.Equal("Custom/UIGray", grey.shader.name);
            Assert.False(child.isGray);
            parent.SetGray(false);
            Assert.Same(own, parent.image.material);

            // With the second argument true, grey spreads to children: the child reports being
            // grey by its parent and uses the same shared material, and clearing the parent clears
            // the child as well.
            parent.SetGray(true, true);
            Assert.True(child.isGray && child.BGreyByParent());
            Assert.Same(grey, child.rawImage.material);
            parent.SetGray(false, true);
            Assert.False(child.isGray);
            Assert.NotSame(grey, child.rawImage.material);

            // The child is greyed by its parent and then set grey directly; after the parent
            // clears and the child is set back to false, the child must no longer hold the grey
            // material.
            parent.SetGray(true, true);
            child.isGray = true;
            parent.SetGray(false, true);
            child.isGray = false;
            Assert.NotSame(grey, child.rawImage.material);
        }

        [Fact]
        public void OrderAdjustGivesTheElementItsOwnCanvasAboveItsParent()
        {
            Host.Reset();
            var canvas = Host.Add<Canvas>("canvas");
            // The parent canvas sorts at 4 and orderAdjust is 3, so after one tick the element
            // must carry its own overriding Canvas at 4 + 3 = 7.
            canvas.sortingOrder = 4;
            var element = Host.Add<UEEmpty>("element", canvas.transform);
            element.orderAdjust = 3;
            EngineLoop.Tick(0.02f);
            var own = element.GetComponent<Canvas>();
            Assert.True(own.overrideSorting);
            Assert.Equal(7, own.sortingOrder);
        }

        [Fact]
        public void SoundKeyWithoutAHookLogsAnError()
        {
            Host.Reset();
            // With the hook cleared, clicking an image that has a soundKey must write a log line
            // naming UEDelegate.OnPlayUISound; one tick runs before the click.
            UEDelegate.OnPlayUISound = null;
            var image = Host.Add<UEImage>("image");
            image.soundKey = "tap";
            EngineLoop.Tick(0.02f);
            Assert.Contains("UEDelegate.OnPlayUISound", Host.Log(() => Host.Click(image)));
        }

        [Fact]
        public void PointerAndDragHandlersRaiseTheirEvents()
        {
            Host.Reset();
            var pointer = Host.Add<UEPointerHandler>("pointer");
            var drag = pointer.gameObject.AddComponent<UEDragHandler>();
            var log = new List<string>();
            pointer.downEvent.AddListener(() => log.Add("down"));
            pointer.upEvent.AddListener(() => log.Add("up"));
            drag.beginDragEvent.AddListener(() => log.Add("begin"));
            drag.dragEvent.AddListener(() => log.Add("drag"));
            drag.endDragEvent.AddListener(() => log.Add("end"));
            // These handler components raise their UnityEvents in the order the events arrive,
            // with no EventTrigger set up here.
            Send(pointer, ExecuteEvents.pointerDownHandler);
            Send(pointer, ExecuteEvents.beginDragHandler);
            Send(pointer, ExecuteEvents.dragHandler);
            Send(pointer, ExecuteEvents.endDragHandler);
            Send(pointer, ExecuteEvents.pointerUpHandler);
            Assert.Equal(new[] { "down", "begin", "drag", "end", "up" }, log);
        }
    }
}

/*
 * Drives CustomInputModule with simulated pointer positions through EngineLoop instead of sending
 * events directly, so GraphicRaycaster hits decide which object each press reaches. Scene builds
 * the event system and canvas, and Graphic places Image-backed objects at x offsets along one row.
 * Drag presses, moves through a midpoint and releases over four ticks. The cases check what a drag
 * moves or triggers, how UEPassEvent hands pointer events to objects beneath it, and how UEScale
 * shrinks a pressed button while padding its hit area.
 */
using System.Collections.Generic;
using DRABELIA;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace UE.Tests
{
    public class InputTests
    {
        /// <summary>
        /// Resets the engine, puts the custom input module beside the EventSystem and returns the
        /// canvas transform that every graphic is parented to.
        /// </summary>
        static Transform Scene()
        {
            Host.Reset();
            var events = Host.Add<EventSystem>("EventSystem");
            events.gameObject.AddComponent<CustomInputModule>();
            return Host.Add<GraphicRaycaster>("Canvas").transform;
        }

        /// <summary>
        /// Every object gets an Image so raycasts can hit it; when T is Image, the existing
        /// component is returned rather than a second one being added.
        /// </summary>
        static T Graphic<T>(string name, Transform parent, float x) where T : Component
        {
            var image = Host.Add<Image>(name, parent);
            ((RectTransform)image.transform).anchoredPosition = new Vector2(x, 0);
            return image.gameObject.GetComponent<T>() ?? image.gameObject.AddComponent<T>();
        }

        /// <summary>
        /// The pointer is pressed at from, held at the midpoint, held at to and released there, one
        /// tick each; when from equals to, this is a plain press and release in place.
        /// </summary>
        static void Drag(Vector2 from, Vector2 to)
        {
            EngineLoop.SetPointer(from, true);
            EngineLoop.Tick(0.02f);
            EngineLoop.SetPointer((from + to) / 2, true);
            EngineLoop.Tick(0.02f);
            EngineLoop.SetPointer(to, true);
            EngineLoop.Tick(0.02f);
            EngineLoop.SetPointer(to, false);
            EngineLoop.Tick(0.02f);
        }

        [Fact]
        public void ModuleDragsScrollViewsAndDragHandlersButNotPlainObjects()
        {
            var canvas = Scene();
            var scroll = Graphic<ScrollRect>("scroll", canvas, -200);
            // The scroll view can move only vertically, so a drag of (20, 30) moves its content by
            // (0, 30), and onValueChanged fires twice, once for each tick that moves the pointer.
            scroll.horizontal = false;
            scroll.content = Host.Node("content", scroll.transform).GetComponent<RectTransform>();
            int scrolled = 0;
            scroll.onValueChanged.AddListener(v => scrolled++);
            var handler = Graphic<UEDragHandler>("handler", canvas, 0);
            var log = new List<string>();
            handler.beginDragEvent.AddListener(() => log.Add("begin"));
            handler.dragEvent.AddListener(() => log.Add("drag"));
            handler.endDragEvent.AddListener(() => log.Add("end"));
            // Although plain has a drag action, a small drag over it must produce only its click,
            // and it becomes the selected object.
            var plain = Graphic<UEEmpty>("plain", canvas, 200);
            plain.AddDragAction(() => log.Add("plain drag"));
            plain.AddClickAction(() => log.Add("plain click"));
            var sorted = Graphic<UEEmpty>("sorted", canvas, 400);
            // orderAdjust 2 gives sorted its own sorting, yet a press and release in place still
            // reaches its click action.
            sorted.orderAdjust = 2;
            sorted.AddClickAction(() => log.Add("sorted click"));

            Drag(new Vector2(-200, 0), new Vector2(-180, 30));
            Assert.Equal(new Vector2(0, 30), scroll.content.anchoredPosition);
            Assert.Equal(2, scrolled);
            Drag(new Vector2(0, 0), new Vector2(10, 10));
            Assert.Equal(new[] { "begin", "drag", "drag", "end" }, log);
            log.Clear();
            Drag(new Vector2(200, 0), new Vector2(210, 10));
            Assert.Equal(new[] { "plain click" }, log);
            Assert.Same(plain.gameObject, EventSystem.current.currentSelectedGameObject);
            Drag(new Vector2(400, 0), new Vector2(400, 0));
            Assert.Equal(new[] { "plain click", "sorted click" }, log);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void PassEventHandsPointerEventsToWhatLiesBelow(bool passAll)
        {
            var canvas = Scene();
            var log = new List<string>();
            int pressed = 0;
            // The button, bottom and middle all sit at x 0, and top, added last, lies above them,
            // so raycasts hit top first.
            Graphic<Button>("button", canvas, 0).onClick.AddListener(() => pressed++);
            foreach (var name in new[] { "bottom", "middle" })
            {
                var below = Graphic<UEEmpty>(name, canvas, 0);
                below.AddPointerDownAction(() => log.Add(name + " down"));
                below.AddPointerUpAction(() => log.Add(name + " up"));
                below.AddClickAction(() => log.Add(name + " click"));
                below.AddTriggerListener(EventTriggerType.Submit, d => log.Add(name + " submit"));
            }
            Graphic<UEPassEvent>("top", canvas, 0).passAll = passAll;

            EngineLoop.SetPointer(Vector2.zero, true);
            EngineLoop.Tick(0.02f);
            EngineLoop.SetPointer(Vector2.zero, false);
            EngineLoop.Tick(0.02f);
            // Without passAll, only middle, the next object below top, gets the events; with it,
            // bottom follows middle in each phase, and submit arrives before click.
            var expected = new List<string> { "middle down" };
            if (passAll) expected.Add("bottom down");
            expected.Add("middle up");
            if (passAll) expected.Add("bottom up");
            expected.Add("middle submit");
            if (passAll) expected.Add("bottom submit");
            expected.Add("middle click");
            if (passAll) expected.Add("bottom click");
            Assert.Equal(expected, log);
            // The button lies below everything else and is pressed only when passAll forwards
            // events that far.
            Assert.Equal(passAll ? 1 : 0, pressed);
        }

        [Fact]
        public void ScaleShrinksOnPressWidensTheButtonsHitAreaAndRestoresOnRelease()
        {
            var canvas = Scene();
            var button = Graphic<Button>("button", canvas, 0);
            button.targetGraphic = button.GetComponent<Image>();
            button.gameObject.AddComponent<UEEmpty>();
            var scale = button.gameObject.AddComponent<UEScale>();
            scale.hover = new Vector3(1.1f, 1.1f, 1f);
            EngineLoop.Tick(0.02f);

            EngineLoop.SetPointer(Vector2.zero, true);
            Host.Run(0.1f);
            // After 0.1 seconds of pressing, the scale has reached 0.9.
            Host.Near(new Vector3(0.9f, 0.9f, 0.9f), button.transform.localScale);
            // Negative raycast padding widens the hit area to make up for the shrink: on a 50 unit
            // half-width, -50 * (0.1 / 0.9) is about -5.556 on each side, checked to three
            // decimals.
            float pad = -50f * (0.1f / 0.9f);
            var padding = button.targetGraphic.raycastPadding;
            foreach (var side in new[] { padding.x, padding.y, padding.z, padding.w }) Assert.Equal(pad, side, 3);
            var hits = new List<RaycastResult>();
            // At 0.9 scale the visible half-width is 45, so x 48 hits the button only because of
            // the padding.
            EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current) { position = new Vector2(48, 0) }, hits);
            Assert.Same(button.gameObject, hits[0].gameObject);

            // Releasing restores scale 1 and zero padding.
            EngineLoop.SetPointer(Vector2.zero, false);
            Host.Run(0.1f);
            Host.Near(Vector3.one, button.transform.localScale);
            Assert.Equal(0f, button.targetGraphic.raycastPadding.x);

            EngineLoop.SetPointer(Vector2.zero, true);
            Host.Run(0.1f);
            // Disabling the component mid-press must restore scale and padding at once, with no
            // tick in between.
            scale.enabled = false;
            Host.Near(Vector3.one, button.transform.localScale);
            Assert.Equal(0f, button.targetGraphic.raycastPadding.w);
        }
    }
}

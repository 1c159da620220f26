/*
 * Drives the UETween* components through the engine loop and checks their values halfway and past
 * the end. The tests cover alpha, position, rotation, scale, slider and layout-padding tweeners
 * that start from each target's current value. They also cover a zero duration that jumps to the
 * end, settings copied from a template when the follower wakes, a start delay, and the Loop and
 * PingPong styles. Last, UETweenGroup must call back once after its tweeners and the tweeners they
 * chain into have all ended. Counter gives onFinished an EventDelegate target whose calls can be
 * counted.
 */
using System.Collections.Generic;
using DRABELIA;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace UE.Tests
{
    public class TweenerTests
    {
        [Fact]
        public void EachTweenerMovesItsValueFromTheCurrentOneAndFinishes()
        {
            Host.Reset();
            var panel = Host.Add<CanvasRenderer>("panel");
            // Starting red lets the test confirm that fading alpha leaves the green channel at 0.
            panel.SetColor(new Color(1, 0, 0, 1));
            // The child has no colour set and is still expected to reach alpha 0.5, so the fade
            // applies to renderers under the panel.
            var child = Host.Add<CanvasRenderer>("child", panel.transform);
            var slider = Host.Add<Slider>("slider");
            var layout = Host.Add<VerticalLayoutGroup>("layout");
            layout.padding = new RectOffset(0, 10, 20, 0);
            var mover = Host.Node("mover");
            ((RectTransform)mover.transform).anchoredPosition = new Vector2(10, 0);

            var alpha = UETweenAlpha.Begin(panel.gameObject, 1f, 0f);
            var position = UETweenPosition.Begin(mover, 1f, new Vector3(30, 40, 0));
            // Rotating to 80 degrees about z is expected to read 40 at 0.5 s.
            var rotation = UETweenRotation.Begin(mover, 1f, Quaternion.Euler(0, 0, 80));
            // Scale runs from the default (1, 1, 1) to (3, 3, 1), which is (2, 2, 1) halfway. The
            // slider runs from 0 to 0.6, which is 0.3 halfway.
            var scale = UETweenScale.Begin(mover, 1f, new Vector3(3, 3, 1));
            var value = UETweenSlider.Begin(slider.gameObject, 1f, 0.6f);
            // Padding left goes 0 to 10 and top goes 20 to 0, so halfway is 5 and 10. The ranges 4
            // to 5 and 9 to 10 allow for integer rounding.
            UETweenLayoutGroup.Begin(layout.gameObject, 1f, new RectOffset(10, 10, 0, 0));
            Counter.count = 0;
            // Counter.count is static, so it is zeroed before "Count" is hooked onto onFinished.
            // The final check demands exactly one call.
            position.onFinished.Add(new EventDelegate(Host.Add<Counter>("counter"), "Count"));

            Host.Run(0.5f);
            Assert.Equal(0.5f, panel.GetColor().a, 2);
            Assert.Equal(new Color(1, 1, 1, 0.5f).a, child.GetColor().a, 2);
            Assert.Equal(0f, panel.GetColor().g);
            Host.Near(new Vector3(20, 20, 0), ((RectTransform)mover.transform).anchoredPosition3D);
            Host.Near(new Vector3(0, 0, 40), mover.transform.localRotation.eulerAngles);
            Host.Near(new Vector3(2, 2, 1), mover.transform.localScale);
            Assert.Equal(0.3f, slider.value, 2);
            Assert.InRange(layout.padding.left, 4, 5);
            Assert.InRange(layout.padding.top, 9, 10);
            // 0.5 + 0.6 = 1.1 s is past the 1 s duration, so every tweener must sit on its target
            // and have disabled itself.
            Host.Run(0.6f);
            Assert.Equal(0f, child.GetColor().a);
            Host.Near(new Vector3(30, 40, 0), ((RectTransform)mover.transform).anchoredPosition3D);
            Host.Near(new Vector3(3, 3, 1), mover.transform.localScale);
            Assert.Equal(0.6f, slider.value, 3);
            Assert.Equal(0, layout.padding.top);
            Assert.True(position.mEnded && !position.enabled && !alpha.enabled && !value.enabled && !scale.enabled && !rotation.enabled);
            Assert.Equal(1, Counter.count);
        }

        [Fact]
        public void ZeroDurationJumpsToTheEndAndTemplateSettingsAreCopiedAtAwake()
        {
            Host.Reset();
            var node = Host.Node("node");
            // A zero duration must apply the target with no tick at all and leave the component
            // disabled.
            var jumped = UETweenScale.Begin(node, 0f, new Vector3(2, 2, 2));
            Host.Near(new Vector3(2, 2, 2), node.transform.localScale);
            Assert.False(jumped.enabled);

            // Both nodes start inactive, so templateNode is set before the follower wakes.
            // Activating the follower is what copies to, duration and style.
            var template = Host.Node("template", null, false).AddComponent<UETweenPosition>();
            template.to = new Vector3(9, 0, 0);
            template.duration = 2f;
            template.style = UETweener.Style.Loop;
            var follower = Host.Node("follower", null, false).AddComponent<UETweenPosition>();
            follower.templateNode = template;
            follower.gameObject.SetActive(true);
            Assert.Equal(template.to, follower.to);
            Assert.Equal(2f, follower.duration);
            Assert.Equal(UETweener.Style.Loop, follower.style);
        }

        [Fact]
        public void DelayedTweenerCountsOnlyTheTimePastItsDelay_LoopRestarts_PingPongComesBack()
        {
            Host.Reset();
            var delayedSlider = Host.Add<Slider>("delayed");
            delayedSlider.value = 0.9f;
            // The value goes 0.9 to 0.1 over 0.5 s after a 0.25 s delay. With 0.125 s ticks, the
            // frames at 0.125 and 0.25 stay at 0.9. Each later tick covers a quarter of the tween,
            // 0.8 / 4 = 0.2 per step.
            UETweenSlider.Begin(delayedSlider.gameObject, 0.5f, 0.1f, 0.25f);
            var frames = new List<double>();
            for (int i = 0; i < 6; i++)
            {
                EngineLoop.Tick(0.125f);
                frames.Add(System.Math.Round(delayedSlider.value, 3));
            }
            Assert.Equal(new[] { 0.9, 0.9, 0.7, 0.5, 0.3, 0.1 }, frames);

            var looped = UETweenSlider.Begin(Host.Add<Slider>("loop").gameObject, 1f, 1f);
            // from is set after Begin, so both run 0 to 1 over 1 s. At 1.5 s Loop has restarted
            // and reads 0.5, while PingPong is halfway back at 0.5. After another 0.3 s they read
            // 0.8 and 0.2.
            looped.from = 0f;
            looped.style = UETweener.Style.Loop;
            var bounced = UETweenSlider.Begin(Host.Add<Slider>("pingpong").gameObject, 1f, 1f);
            bounced.from = 0f;
            bounced.style = UETweener.Style.PingPong;
            Host.Run(1.5f);
            Assert.Equal(0.5f, looped.value, 2);
            Assert.Equal(0.5f, bounced.value, 2);
            Host.Run(0.3f);
            Assert.Equal(0.8f, looped.value, 2);
            Assert.Equal(0.2f, bounced.value, 2);
            Assert.False(looped.mEnded || bounced.mEnded);
        }

        [Fact]
        public void GroupCallsBackOnceAfterItsTweenersAndTheirChainEnd()
        {
            Host.Reset();
            var first = Host.Add<Slider>("first").gameObject.AddComponent<UETweenSlider>();
            var chained = Host.Add<Slider>("chained").gameObject.AddComponent<UETweenSlider>();
            chained.enabled = false;
            first.onFinished.Add(new EventDelegate(chained, "PlayForward"));
            var group = Host.Add<UETweenGroup>("group");
            // The list holds one tweener and a null, yet two are expected to be tracked. That
            // matches first plus chained, reached through first's onFinished.
            group.tweeners = new UETweener[] { first, null };
            int calls = 0;

            group.PlayAll(() => calls++);
            Assert.Equal(2, group.lstCheckTweeners.Count);
            // The timings treat the default duration as 1 s, so 1.1 s ends first and starts
            // chained. The callback must wait for chained to end at 2.2 s.
            Host.Run(1.1f);
            Assert.True(first.mEnded);
            Assert.Equal(0, calls);
            Host.Run(1.1f);
            Assert.True(chained.mEnded);
            Assert.Equal(1, calls);
            // Running on must not repeat the callback.
            Host.Run(0.5f);
            Assert.Equal(1, calls);

            group.PlayAll(() => calls++);
            Host.Run(1.1f);
            Assert.Equal(1, calls);
            Host.Run(1.1f);
            Assert.Equal(2, calls);

            // chained now restarts first, forming a cycle. Collection must still stop at two
            // entries, and the callback must still fire once, after both stages at 2.2 s.
            chained.onFinished.Add(new EventDelegate(first, "PlayForward"));
            group.PlayAll(() => calls++);
            Assert.Equal(2, group.lstCheckTweeners.Count);
            Host.Run(2.2f);
            Assert.Equal(3, calls);
        }
    }

    /// <summary>
    /// EventDelegate calls Count by name on this component, and the static count lets the test read
    /// the result without holding the instance.
    /// </summary>
    public class Counter : MonoBehaviour
    {
        public static int count;
        void Count() => count++;
    }
}

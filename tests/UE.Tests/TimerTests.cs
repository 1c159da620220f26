/*
 * Checks the delayed callbacks of the shared UETimerManager.Instance by advancing the engine loop
 * and recording which actions ran. Keyed delays are expected to fire once, at the first frame past
 * their delay. A second registration under a pending key is expected to be dropped, and a throwing
 * action must not stop the others. A key is expected to be free again once its task has run or
 * been cancelled. Keyless waits are cancelled through the value WaitForInvoke returns.
 */
using System;
using System.Collections.Generic;
using DRABELIA;
using UnityEngine;
using Xunit;

namespace UE.Tests
{
    public class TimerTests
    {
        [Fact]
        public void DelayInvokeRunsAtTheFirstFramePastItsDelayCountedFromTheCall()
        {
            Host.Reset();
            // The 0.1 s run before the call puts the expected fire time at 0.1 + 0.5 = 0.6, so a
            // delay counted from time zero would fail.
            Host.Run(0.1f);
            var ran = new List<float>();
            UETimerManager.Instance.DelayInvoke("a", 0.5f, () => ran.Add(Time.time));
            Host.Run(0.48f);
            Assert.Empty(ran);
            // The total is now 0.1 + 0.48 + 0.04 = 0.62, so the action's Time.time must fall
            // between 0.6 and 0.62.
            Host.Run(0.04f);
            Assert.Single(ran);
            Assert.InRange(ran[0], 0.6f - 1e-4f, 0.62f);
            Host.Run(1f);
            Assert.Single(ran);
        }

        [Fact]
        public void DuplicateKeyIsDropped_CancelStopsATask_AThrowingActionSparesTheOthers_AKeyThatRanOrWasCancelledIsReused()
        {
            Host.Reset();
            var log = new List<string>();
            var timer = UETimerManager.Instance;
            timer.DelayInvoke("same", 0.1f, () => log.Add("first"));
            // Both use the key "same" and only "first" is expected, so a pending key ignores the
            // later registration.
            timer.DelayInvoke("same", 0.1f, () => log.Add("second"));
            timer.DelayInvoke("cancelled", 0.1f, () => log.Add("cancelled"));
            // The exception text must reach the captured log while "after", registered later,
            // still runs.
            timer.DelayInvoke("throws", 0.1f, () => throw new InvalidOperationException("boom"));
            timer.DelayInvoke(0.1f, () => log.Add("after"));
            EngineLoop.Tick(0.02f);
            timer.CancelDelayInvoke("cancelled");
            Assert.Contains("boom", Host.Log(() => Host.Run(0.2f)));
            Assert.Equal(new[] { "first", "after" }, log);

            int beats = 0;
            Action beat = null;
            // The action re-registers under its own key while running, so the key must already be
            // free by then. Over 0.5 s at a 0.1 s period, the range 3 to 5 allows for frame-step
            // rounding.
            beat = () => { beats++; timer.DelayInvoke("beat", 0.1f, beat); };
            timer.DelayInvoke("beat", 0.1f, beat);
            timer.DelayInvoke("later", 1f, () => log.Add("old"));
            EngineLoop.Tick(0.02f);
            // Cancelling after a tick and then reusing "later" with a shorter delay must yield
            // only "new".
            timer.CancelDelayInvoke("later");
            timer.DelayInvoke("later", 0.1f, () => log.Add("new"));
            Host.Run(0.5f);
            Assert.InRange(beats, 3, 5);
            Assert.Equal(new[] { "first", "after", "new" }, log);
        }

        [Fact]
        public void WaitForInvokeRunsAfterItsTimeUnlessCancelled()
        {
            Host.Reset();
            var log = new List<string>();
            UETimerManager.Instance.WaitForInvoke(0.3f, () => log.Add("kept"));
            // Only this handle is kept, so CancelWaitForInvoke can remove one of two identical
            // waits. At 0.2 s neither has run, and by 0.4 s only "kept" has.
            var dropped = UETimerManager.Instance.WaitForInvoke(0.3f, () => log.Add("dropped"));
            Host.Run(0.1f);
            UETimerManager.Instance.CancelWaitForInvoke(dropped);
            Host.Run(0.1f);
            Assert.Empty(log);
            Host.Run(0.2f);
            Assert.Equal(new[] { "kept" }, log);
        }
    }
}

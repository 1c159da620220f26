using System.Collections.Generic;
using DG.Tweening;
using DRABELIA;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace UE.Tests
{
    public class ControllerTests
    {
        /// <summary>
        /// Only gameObjectPath is filled here, for the controller to resolve against its root. The
        /// factory-only tests set go directly instead.
        /// </summary>
        static UIActionData Act(UIActionType type, string path = null) => new UIActionData { actionType = type, gameObjectPath = path };

        static UIActionData Show(string path, bool show)
        {
            var action = Act(UIActionType.Display, path);
            action.isShow = show;
            return action;
        }

        /// <summary>
        /// AddControllerTabData with an empty name appends an auto-named tab, so the new tab is
        /// always the last one. Its actions and delay are then overwritten.
        /// </summary>
        static ControllerTabData Tab(UIControllerData ctrl, float delay, params UIActionData[] actions)
        {
            ctrl.AddControllerTabData("");
            var tab = ctrl.controllerTabData[ctrl.TabCount - 1];
            tab.uiActionData = new List<UIActionData>(actions);
            tab.delayTime = delay;
            return tab;
        }

        /// <summary>
        /// A new controller arrives with a tab0 of its own, which is cleared so that Tab's tabs
        /// start at index 0. The asset already holds c0, so the first controller added here sits at
        /// index 1; that is why tests call Play(1) and GetController(1).
        /// </summary>
        static UIControllerData NewController(UEControllerData data, string name, AutoPlayTimingType timing = AutoPlayTimingType.None)
        {
            data.AddControllerData(name);
            var ctrl = data.GetControllerData(name);
            ctrl.controllerTabData.Clear();
            ctrl.autoPlayType = timing;
            return ctrl;
        }

        /// <summary>
        /// The caller creates the root inactive, so the component's Awake and OnEnable only run at
        /// SetActive(true), after the data is assigned. AutoPlayRunsAtItsTiming relies on this: it
        /// sees the Awake and OnEnable sounds right after Build.
        /// </summary>
        static UEController Build(UEControllerData data, GameObject root)
        {
            var controller = root.AddComponent<UEController>();
            controller.ueControllerData = data;
            root.SetActive(true);
            return controller;
        }

        [Fact]
        public void ControllerPlaysItsTabsInOrderToCompletionThenReverts()
        {
            Host.Reset();
            var root = Host.Node("root", null, false);
            var shown = Host.Node("shown", root.transform, false);
            var gray = Host.Add<UEImage>("gray", root.transform);
            var moved = Host.Node("moved", root.transform);
            var fx = Host.Node("fx", root.transform, false);
            var particle = fx.AddComponent<ParticleSystem>();
            var touch = Host.Add<UEEmpty>("touch", root.transform);

            var data = ScriptableObject.CreateInstance<UEControllerData>();
            var ctrl = NewController(data, "main");
            var setGray = Act(UIActionType.SetGray, "gray");
            setGray.isGray = true;
            var audio = Act(UIActionType.PlayAudio);
            audio.audioId = "ding";
            // Tab 0 has no delay and no animated action, so it finishes inside Play. Tab 1's
            // half-second move is what keeps the run going.
            Tab(ctrl, 0, Show("shown", true), setGray, audio);
            var move = Act(UIActionType.Position, "moved");
            move.posValue = new Vector3(30, 40, 0);
            move.byAnim = true;
            move.animTime = 0.5f;
            var noTouch = Act(UIActionType.Touch, "touch");
            noTouch.isTouch = false;
            // Set to true first, so that the check after Revert shows the touch action restoring
            // the value it found.
            touch.isTouch = true;
            Tab(ctrl, 0, move, Act(UIActionType.PlayEffect, "fx"), noTouch, Act(UIActionType.Event));

            var controller = Build(data, root);
            // Resolving paths at Build leaves the objects it finds out of the shared asset's
            // action data.
            Assert.Null(data.GetControllerData("main").controllerTabData[0].uiActionData[0].go);
            var main = controller.GetController("main");
            int completed = 0;
            main.AddComplete(() => completed++);

            controller.Play("main");
            Assert.True(shown.activeSelf);
            Assert.True(gray.isGray);
            Assert.Equal(new[] { "ding" }, Host.Sounds);
            // selectedIndex points at the tab still running: here tab 1, with its move tween.
            Assert.Equal(1, main.selectedIndex);
            Assert.True(fx.activeSelf && particle.isPlaying);
            Assert.False(touch.isTouch);
            Assert.True(controller.isPlaying());

            // 0.3 s is short of the 0.5 s move, so there is no completion yet. The next 0.3 s
            // passes the move's end, the run completes once and selectedIndex resets to -1.
            Host.Run(0.3f);
            Assert.Equal(0, completed);
            Host.Run(0.3f);
            Assert.Equal(new Vector3(30, 40, 0), moved.transform.localPosition);
            Assert.Equal(1, completed);
            Assert.Equal(-1, main.selectedIndex);

            // Each action restores what it saw before it ran: shown hidden, gray off, the original
            // position, the effect inactive and touch back on.
            controller.Revert();
            Assert.False(shown.activeSelf);
            Assert.False(gray.isGray);
            Assert.Equal(Vector3.zero, moved.transform.localPosition);
            Assert.False(fx.activeSelf);
            Assert.True(touch.isTouch);
        }

        [Fact]
        public void PlayAnimationTweensMoveByOffsetsAndRevertRestoresThePosition()
        {
            Host.Reset();
            var node = Host.Node("node");
            node.transform.localPosition = new Vector3(5, 5, 0);
            // MoveBy adds the offsets to the start (5, 5). Linear over 1 s, halfway gives (10, 3)
            // and the end gives (15, 1). The callback fires once the 1.1 s of running passes that
            // end.
            var data = new UIActionData
            {
                actionType = UIActionType.PlayAnimation, go = node, animationType = UEAnimationType.LocalMove,
                moveType = MoveType.MoveBy, xFloat = 10, yFloat = -4, duration = 1, easeType = Ease.Linear,
            };
            var action = UIActionFactory.CreateUIAction(data);
            bool done = false;
            action.DoAction(() => done = true);

            Host.Run(0.5f);
            Host.Near(new Vector3(10, 3, 0), node.transform.localPosition);
            Host.Run(0.6f);
            Host.Near(new Vector3(15, 1, 0), node.transform.localPosition);
            Assert.True(done);

            // Revert returns the node to (5, 5), the position it held before DoAction.
            action.Revert();
            Host.Near(new Vector3(5, 5, 0), node.transform.localPosition);
        }

        [Fact]
        public void DelayedTabWaits_IgnoredTabIsPassedOver_RevertUndoesLastFirst_RePlayCancelsTheDelay()
        {
            Host.Reset();
            var root = Host.Node("root", null, false);
            var panel = Host.Node("panel", root.transform, false);
            var badge = Host.Node("badge", root.transform);
            var data = ScriptableObject.CreateInstance<UEControllerData>();
            var ctrl = NewController(data, "main");
            Tab(ctrl, 0, Show("panel", true));
            // ignore makes the run pass over this tab, so it never hides badge.
            Tab(ctrl, 0, Show("badge", false)).ignore = true;
            // Actions in a tab run in order, so badge ends shown. The 0.5 s delay keeps the run
            // playing past the first 0.4 s.
            Tab(ctrl, 0.5f, Show("panel", false), Show("badge", false), Show("badge", true));
            var controller = Build(data, root);
            int completed = 0;
            controller.GetController(1).AddComplete(() => completed++);

            // Index 1 is main, since the asset's own c0 sits at 0.
            controller.Play(1);
            Host.Run(0.4f);
            Assert.True(panel.activeSelf);
            Assert.True(controller.isPlaying());
            Host.Run(0.2f);
            Assert.False(panel.activeSelf);
            Assert.True(badge.activeSelf);
            Assert.False(controller.isPlaying());

            // Revert works backwards. Badge's show is undone to hidden first, then its hide is
            // undone to shown, then panel's hide and show are undone. That leaves panel hidden and
            // badge shown; undoing in forward order would have ended with badge hidden.
            controller.Revert();
            Assert.False(panel.activeSelf);
            Assert.True(badge.activeSelf);

            // The first run's delay would end 0.3 s into the next 0.4 s. Panel still being shown
            // after that proves RePlay cancelled the delay and restarted the run.
            controller.Play(1);
            Host.Run(0.2f);
            controller.RePlay(1);
            Host.Run(0.4f);
            Assert.True(panel.activeSelf);
            Host.Run(0.6f);
            // Two completions: the first run and the RePlay run. The cancelled run never
            // completes.
            Assert.Equal(2, completed);
            Assert.False(panel.activeSelf);
        }

        [Fact]
        public void DisplayAndEffectRevertToTheirOwnActiveFlagUnderAnInactiveParent()
        {
            Host.Reset();
            var parent = Host.Node("parent", null, false);
            var shown = Host.Node("shown", parent.transform);
            var fx = Host.Node("fx", parent.transform);
            // Display's isShow is left false, so shown gets hidden. Both objects sit under an
            // inactive parent: inactive in the hierarchy, yet active by their own flag. Revert
            // restores that own flag (true), not the hierarchy state.
            var actions = new[] { UIActionFactory.CreateUIAction(new UIActionData { actionType = UIActionType.Display, go = shown }), UIActionFactory.CreateUIAction(new UIActionData { actionType = UIActionType.PlayEffect, go = fx }) };
            foreach (var action in actions) action.DoAction(null);
            Assert.False(shown.activeSelf);
            foreach (var action in actions) action.Revert();
            Assert.True(shown.activeSelf && fx.activeSelf);
        }

        [Fact]
        public void EndImmediatelyClosesThePlayingTabOnceAndIsHarmlessBeforePlay()
        {
            Host.Reset();
            var root = Host.Node("root", null, false);
            var moved = Host.Node("moved", root.transform);
            var badge = Host.Node("badge", root.transform, false);
            var data = ScriptableObject.CreateInstance<UEControllerData>();
            var ctrl = NewController(data, "main");
            var move = Act(UIActionType.Position, "moved");
            move.posValue = new Vector3(30, 0, 0);
            move.byAnim = true;
            move.animTime = 1f;
            Tab(ctrl, 0, move);
            Tab(ctrl, 0, Show("badge", true));
            var main = Build(data, root).GetController("main");
            int completed = 0;
            main.AddComplete(() => completed++);

            // Called before Play it does nothing, which is why completed ends at 1 and not 2.
            main.EndImmediately();
            main.Play();
            Host.Run(0.2f);
            // At 0.2 s, mid-tween, this finishes the run: tab 1 shows badge and the completion
            // fires once.
            main.EndImmediately();
            Assert.True(badge.activeSelf);
            Assert.Equal(1, completed);
            // By the end the move has reached (30, 0, 0), and its end adds no second completion.
            Host.Run(1.2f);
            Assert.Equal(new Vector3(30, 0, 0), moved.transform.localPosition);
            Assert.Equal(1, completed);
            Assert.Equal(-1, main.selectedIndex);
        }

        [Fact]
        public void ACompletionSubscriberThatPlaysAgainStartsAWholeNewRun()
        {
            Host.Reset();
            var root = Host.Node("root", null, false);
            var badge = Host.Node("badge", root.transform, false);
            var data = ScriptableObject.CreateInstance<UEControllerData>();
            var ctrl = NewController(data, "main");
            Tab(ctrl, 0, Act(UIActionType.Event));
            Tab(ctrl, 0.5f, Show("badge", true));
            var main = Build(data, root).GetController("main");
            int completed = 0;
            // Plays again from inside the completion callback, on the first call only.
            main.AddComplete(() => { if (++completed == 1) main.Play(); });

            main.Play();
            Host.Run(0.6f);
            Assert.Equal(1, completed);
            // The second run waits in tab 1's 0.5 s delay. selectedIndex 1 shows that the
            // finishing first run did not reset the index after its callback started the new run.
            Assert.Equal(1, main.selectedIndex);
            Host.Run(0.6f);
            // The second run's delay ends at 1.0 s, inside the next 0.6 s, so it completes and the
            // index resets.
            Assert.Equal(2, completed);
            Assert.Equal(-1, main.selectedIndex);
        }

        [Fact]
        public void RevertIsRefusedWhileAControllerPlays()
        {
            Host.Reset();
            var root = Host.Node("root", null, false);
            var shown = Host.Node("shown", root.transform, false);
            var data = ScriptableObject.CreateInstance<UEControllerData>();
            var ctrl = NewController(data, "main");
            Tab(ctrl, 0, Show("shown", true));
            Tab(ctrl, 1f, Act(UIActionType.Event));
            var controller = Build(data, root);

            controller.Play("main");
            // Tab 1 is still in its 1 s delay, so Revert is ignored and shown stays on. After 1.1
            // s the run is over and Revert takes effect.
            controller.Revert();
            Assert.True(shown.activeSelf);
            Host.Run(1.1f);
            controller.Revert();
            Assert.False(shown.activeSelf);
        }

        [Theory]
        [InlineData(AutoPlayTimingType.Awake)]
        [InlineData(AutoPlayTimingType.OnEnable)]
        [InlineData(AutoPlayTimingType.Start)]
        public void AutoPlayRunsAtItsTiming(AutoPlayTimingType timing)
        {
            Host.Reset();
            var root = Host.Node("root", null, false);
            var data = ScriptableObject.CreateInstance<UEControllerData>();
            var audio = Act(UIActionType.PlayAudio);
            audio.audioId = "auto";
            Tab(NewController(data, "main", timing), 0, audio);
            var controller = Build(data, root);
            // Awake and OnEnable run during Build's SetActive(true), so their sound has already
            // played. Start waits for the first tick.
            Assert.Equal(timing == AutoPlayTimingType.Start ? 0 : 1, Host.Sounds.Count);
            EngineLoop.Tick(0.02f);
            Assert.Equal(new[] { "auto" }, Host.Sounds);
            root.SetActive(false);
            root.SetActive(true);
            // Toggling the root repeats only OnEnable; Awake and Start stay at one play each.
            Assert.Equal(timing == AutoPlayTimingType.OnEnable ? 2 : 1, Host.Sounds.Count);
        }

        [Fact]
        public void SetPlayAudioFancPlaysThroughTheHandedFunction()
        {
            Host.Reset();
            var root = Host.Node("root", null, false);
            var data = ScriptableObject.CreateInstance<UEControllerData>();
            var audio = Act(UIActionType.PlayAudio);
            audio.audioId = "bell";
            Tab(NewController(data, "main"), 0, audio);
            var controller = Build(data, root);
            var heard = new List<string>();
            // The function handed in replaces the default route into Host.Sounds.
            controller.SetPlayAudioFanc(heard.Add);

            // PlayAll plays every controller, including main's audio action.
            controller.PlayAll();
            Assert.Equal(new[] { "bell" }, heard);
            Assert.Empty(Host.Sounds);
        }

        [Fact]
        public void SetCtrlActionParamChangesTheActionAndBadLookupsGiveNull()
        {
            Host.Reset();
            var root = Host.Node("root", null, false);
            var moved = Host.Node("moved", root.transform);
            var data = ScriptableObject.CreateInstance<UEControllerData>();
            // A controller with an empty name is not built, so Controllers holds only main.
            data.controllerData[0].ctrlName = "";
            Tab(NewController(data, "main"), 0, Act(UIActionType.Position, "moved"));
            var controller = Build(data, root);
            Assert.Single(controller.Controllers);

            // Sets the value of the one Position action. Without byAnim the position applies at
            // once on RePlay, with no time run.
            controller.SetCtrlActionParam("main", 0, 0, new Vector3(7, 8, 0));
            controller.RePlay("main");
            Host.Near(new Vector3(7, 8, 0), moved.transform.localPosition);
            // Indices past the one tab and its one action, and a controller name that does not
            // exist, all give null.
            Assert.Null(controller.GetUIAction("main", 0, 1));
            Assert.Null(controller.GetUIAction("main", 2, 0));
            Assert.Null(controller.GetUIAction("other", 0, 0));
        }

        [Fact]
        public void UniformScaleFromItsBeginValueFollowsACustomEaseCurve()
        {
            Host.Reset();
            var node = Host.Node("node");
            var data = new UIActionData
            {
                actionType = UIActionType.PlayAnimation, go = node, animationType = UEAnimationType.Scale,
                optionalBool0 = true, customBeginValue = true, beginValudeFloat = 0.5f, endValueFloat = 3, duration = 1, easeType = Ease.INTERNAL_Custom,
            };
            // With a linear custom curve, the scale jumps at once to 0.5. At 0.5 s it reaches 0.5
            // + (3 - 0.5) × 0.5 = 1.75 on every axis.
            data.easeCurve.AnimCurve = AnimationCurve.Linear(0, 0, 1, 1);
            UIActionFactory.CreateUIAction(data).DoAction(null);
            Host.Near(Vector3.one * 0.5f, node.transform.localScale);

            Host.Run(0.5f);
            Host.Near(Vector3.one * 1.75f, node.transform.localScale);
        }

        [Fact]
        public void PlayAnimationTweensEachKindOfValueAndRevertsIt()
        {
            Host.Reset();
            var image = Host.Add<Image>("image");
            var text = Host.Add<Text>("text");
            text.text = "12";
            var group = Host.Add<CanvasGroup>("group");
            var slider = Host.Add<Slider>("slider");
            var words = Host.Add<Text>("words");
            words.text = "abcd";
            var turned = Host.Node("turned");
            var shaken = Host.Node("shaken");
            var moved = Host.Node("moved");
            var jolted = Host.Node("jolted");
            var shifted = Host.Node("shifted");
            shifted.transform.localPosition = new Vector3(1, 1, 0);
            var arrived = Host.Node("arrived");
            arrived.transform.localPosition = new Vector3(6, 0, 0);
            // Every case leaves duration unset; the halfway values at 0.5 s show that it runs one
            // second. shifted is relative: (1, 1) plus (4, 0) reaches (3, 1) halfway and (5, 1) at
            // the end. arrived uses isFrom, running from (2, 0, 0) to its own (6, 0, 0), so it is
            // at (4, 0, 0) halfway.
            var cases = new[]
            {
                new UIActionData { go = shifted, animationType = UEAnimationType.LocalMove, isRelative = true, endValueV3 = new Vector3(4, 0, 0) },
                new UIActionData { go = arrived, animationType = UEAnimationType.LocalMove, isFrom = true, endValueV3 = new Vector3(2, 0, 0) },
                new UIActionData { go = image.gameObject, animationType = UEAnimationType.Color, endValueColor = new Color(0, 0, 1, 1) },
                new UIActionData { go = group.gameObject, animationType = UEAnimationType.Fade, endValueFloat = 0.2f },
                new UIActionData { go = text.gameObject, animationType = UEAnimationType.TextNum, optionalInt0 = 52 },
                new UIActionData { go = slider.gameObject, animationType = UEAnimationType.Slider, endValueFloat = 0.8f },
                new UIActionData { go = words.gameObject, animationType = UEAnimationType.Text, endValueString = "wxyz" },
                new UIActionData { go = turned, animationType = UEAnimationType.LocalRotate, endValueV3 = new Vector3(0, 0, 90) },
                new UIActionData { go = shaken, animationType = UEAnimationType.ShakeScale, endValueV3 = Vector3.one, optionalInt0 = 10 },
                new UIActionData { go = moved, animationType = UEAnimationType.LocalMove, customBeginValue = true, beginValueV3 = new Vector3(2, 0, 0), endValueV3 = new Vector3(4, 8, 0) },
                new UIActionData { go = jolted, animationType = UEAnimationType.ShakePosition, endValueV3 = new Vector3(5, 5, 0), optionalInt0 = 10 },
                new UIActionData { go = jolted, animationType = UEAnimationType.ShakeRotation, endValueV3 = new Vector3(0, 0, 30), optionalInt0 = 10 },
            };
            var actions = new List<UIAction>();
            foreach (var data in cases)
            {
                data.actionType = UIActionType.PlayAnimation;
                data.easeType = Ease.Linear;
                var action = UIActionFactory.CreateUIAction(data);
                action.DoAction(null);
                actions.Add(action);
            }

            Host.Run(0.5f);
            Host.Near(new Vector3(3, 1, 0), shifted.transform.localPosition);
            Host.Near(new Vector3(4, 0, 0), arrived.transform.localPosition);
            // TextNum counts from 12 to 52, giving 32 halfway. Halfway through Text, the first
            // half of wxyz has replaced the start of abcd, giving wxcd.
            Assert.Equal("32", text.text);
            Assert.Equal("wxcd", words.text);
            // The shakes leave the start value mid-run and are back on it at the end.
            Assert.True(shaken.transform.localScale != Vector3.one);
            Host.Run(0.6f);
            Assert.Equal(new Color(0, 0, 1, 1), image.color);
            Assert.Equal(0.2f, group.alpha, 3);
            Assert.Equal("52", text.text);
            Assert.Equal(0.8f, slider.value, 3);
            Assert.Equal("wxyz", words.text);
            Host.Near(new Vector3(0, 0, 90), turned.transform.localRotation.eulerAngles);
            Host.Near(Vector3.one, shaken.transform.localScale);
            Host.Near(new Vector3(4, 8, 0), moved.transform.localPosition);
            Host.Near(new Vector3(5, 1, 0), shifted.transform.localPosition);
            Host.Near(new Vector3(6, 0, 0), arrived.transform.localPosition);
            // jolted carries two shakes, position and rotation, and both settle back.
            Host.Near(Vector3.zero, jolted.transform.localPosition);
            Assert.True(jolted.transform.localRotation == Quaternion.identity);

            // Each Revert restores the value from before DoAction: white, alpha 1, text 12, slider
            // 0 and abcd, with no rotation. moved returns to zero rather than to its custom begin
            // value (2, 0, 0).
            foreach (var action in actions) action.Revert();
            Assert.Equal(Color.white, image.color);
            Assert.Equal(1f, group.alpha);
            Assert.Equal("12", text.text);
            Assert.Equal(0f, slider.value);
            Assert.Equal("abcd", words.text);
            Assert.True(turned.transform.localRotation == Quaternion.identity);
            Host.Near(Vector3.zero, moved.transform.localPosition);
        }

        [Fact]
        public void AnimationWaitsItsDelayRunsYoyoLoopsAndIsKilledOnCompletion()
        {
            Host.Reset();
            var image = Host.Add<Image>("image");
            // A fade with a 0.5 s delay, a one-second tween and two yoyo loops: after the delay,
            // alpha goes from 1 to 0 and back to 1 over two seconds.
            var action = (UIActionPlayAnimation)UIActionFactory.CreateUIAction(new UIActionData
            {
                actionType = UIActionType.PlayAnimation, go = image.gameObject, animationType = UEAnimationType.Fade,
                endValueFloat = 0, duration = 1, delay = 0.5f, loops = 2, loopType = LoopType.Yoyo, easeType = Ease.Linear,
            });
            int done = 0;
            action.DoAction(() => done++);
            Host.Run(0.4f);
            // Calling again 0.4 s in restarts the delay. Had the first call kept running, 0.8 s
            // would be 0.3 s into the fade and alpha would read 0.7, not 1.
            action.DoAction(() => done++);
            Host.Run(0.4f);
            Assert.Equal(1f, image.color.a);
            // 1.0 s after the restart the fade is 0.5 s into the first loop, so alpha is 0.5. One
            // second later the yoyo loop is halfway back, so alpha is again 0.5.
            Host.Run(0.6f);
            Assert.Equal(0.5f, image.color.a, 2);
            Host.Run(1f);
            Assert.Equal(0.5f, image.color.a, 2);
            Assert.NotNull(action.tween);
            // At 2.6 s both loops, which end at 2.5 s, are done. Alpha is back to 1, there is one
            // completion in all, and the tween has been dropped.
            Host.Run(0.6f);
            Assert.Equal(1f, image.color.a, 3);
            Assert.Equal(1, done);
            Assert.Null(action.tween);
        }
    }
}

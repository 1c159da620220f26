/*
 * Checks the controller data model without running the engine. A new UEControllerData starts with
 * controller c0 holding tab0. An empty or null name is replaced by the lowest unused cN (tabN for
 * tabs), and a taken name is refused. Tabs swap with their neighbours but never move past either
 * end. SerializeAnimationCurve gives back the keys it was handed.
 */
using DRABELIA;
using UnityEngine;
using Xunit;

namespace UE.Tests
{
    public class ControllerDataTests
    {
        [Fact]
        public void NewAssetHoldsC0WithTab0_AutoNamesTakeLowestFreeNumber_DuplicatesAreRefused()
        {
            EngineLoop.Clear();
            var data = ScriptableObject.CreateInstance<UEControllerData>();
            Assert.Equal("c0", data.controllerData[0].ctrlName);
            Assert.Equal("tab0", data.controllerData[0].controllerTabData[0].tabName);

            // Traced: c0 and c2 exist, so the blank name gets c1. With c0 to c2 taken, null gets
            // c3. The repeated c2 is rejected, which leaves four controllers.
            Assert.True(data.AddControllerData("c2"));
            Assert.True(data.AddControllerData(""));
            Assert.Equal("c1", data.controllerData[2].ctrlName);
            Assert.True(data.AddControllerData(null));
            Assert.Equal("c3", data.controllerData[3].ctrlName);
            Assert.False(data.AddControllerData("c2"));
            Assert.Equal(4, data.controllerData.Count);

            var ctrl = data.controllerData[0];
            Assert.True(ctrl.AddControllerTabData("tab3"));
            Assert.True(ctrl.AddControllerTabData(string.Empty));
            Assert.Equal("tab1", ctrl.controllerTabData[2].tabName);
            Assert.False(ctrl.AddControllerTabData("tab0"));
        }

        [Fact]
        public void MoveTabUpAndDownSwapNeighboursAndStopAtTheEnds()
        {
            var ctrl = new UIControllerData();
            ctrl.AddControllerTabData("");
            ctrl.AddControllerTabData("");
            // Starts from [tab0, tab1, tab2]. Moving index 2 up gives [tab0, tab2, tab1] and
            // moving 0 down gives [tab2, tab0, tab1]. The last two calls hit the ends and change
            // nothing.
            ctrl.MoveTabUp(2);
            ctrl.MoveTabDown(0);
            ctrl.MoveTabUp(0);
            ctrl.MoveTabDown(2);
            Assert.Equal(new[] { "tab2", "tab0", "tab1" }, ctrl.controllerTabData.ConvertAll(t => t.tabName));
        }

        [Fact]
        public void SerializeAnimationCurveKeepsEachKeyItsTangentsAndWeights()
        {
            var curve = new AnimationCurve(new Keyframe(0, 1, 0, 2), new Keyframe(0.5f, 3, -1, 4, 0.2f, 0.7f) { weightedMode = WeightedMode.Both }, new Keyframe(2, 0));
            var stored = new SerializeAnimationCurve { AnimCurve = curve };
            var back = stored.AnimCurve.keys;
            Assert.Equal(3, back.Length);
            Assert.Equal(curve.keys[1].outTangent, back[1].outTangent);
            Assert.Equal(curve.keys[1].inWeight, back[1].inWeight);
            Assert.Equal(WeightedMode.Both, back[1].weightedMode);
            foreach (var t in new[] { 0.2f, 0.9f, 1.5f }) Assert.Equal(curve.Evaluate(t), stored.AnimCurve.Evaluate(t));
            // A fresh holder is not empty: it gives a two-key curve that evaluates to 0.5 at 0.5.
            var line = new SerializeAnimationCurve().AnimCurve;
            Assert.Equal(2, line.keys.Length);
            Assert.Equal(0.5f, line.Evaluate(0.5f), 3);
        }
    }
}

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
    }
}

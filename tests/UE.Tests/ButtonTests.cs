using System.Collections.Generic;
using DRABELIA;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace UE.Tests
{
    public class ButtonTests
    {
        [Fact]
        public void ButtonStartsOnTickAndPlaysItsSoundKeyWhenClicked()
        {
            EngineLoop.Clear();
            var played = new List<string>();
            UEDelegate.OnPlayUISound = key => { played.Add(key); return 0; };
            var button = new GameObject("btn").AddComponent<UEButton>();
            button.soundKey = "tap";

            ExecuteEvents.Execute(button.gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
            Assert.Empty(played);

            EngineLoop.Tick(0.02f);
            ExecuteEvents.Execute(button.gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
            Assert.Equal(new[] { "tap" }, played);
        }
    }
}

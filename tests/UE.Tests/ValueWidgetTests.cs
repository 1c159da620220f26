/*
 * Checks the widgets that wrap Unity UI and TextMeshPro value controls and image and page
 * components. Each value widget is expected to report a real change to its listeners once and to
 * add one sound key per change. The tests compare Host.Sounds as an ordered sequence, and every
 * test ticks once after setup before clicking or changing values.
 */
using System.Collections.Generic;
using DRABELIA;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace UE.Tests
{
    public class ValueWidgetTests
    {
        [Fact]
        public void ValueWidgetsReportChangesOnceAndPlayTheirOwnSoundElseSoundKey()
        {
            Host.Reset();
            var toggle = Host.Add<UEToggle>("toggle");
            var label = Host.Add<Text>("Label", toggle.transform);
            // Each widget sets a different sound field, and the expected sequence shows every
            // widget playing the key from its own field.
            toggle.selectedSound = "on";
            var slider = Host.Add<UESlider>("slider");
            slider.soundKey = "slide";
            var input = Host.Add<UEInputField>("input");
            input.inputSound = "type";
            var tmpInput = Host.Add<UETMPInputField>("tmpInput");
            tmpInput.soundKey = "tmpType";
            EngineLoop.Tick(0.02f);
            var changes = new List<object>();
            UnityEngine.Events.UnityAction<bool> onToggle = v => changes.Add(v);
            toggle.AddToggleAction(onToggle);
            // The same handler is added twice, but each toggle change must still add only one
            // entry.
            toggle.AddToggleAction(onToggle);
            slider.AddValueChangedAction(v => changes.Add(v));
            input.AddValueChangedAction(v => changes.Add(v));
            tmpInput.AddValueChangedAction(v => changes.Add(v));

            Assert.Same(label, toggle.label);
            // The click turns the toggle on, so setting isOn to true afterwards is no change and
            // adds neither a value nor a sound.
            Host.Click(toggle);
            toggle.isOn = true;
            slider.value = 0.5f;
            // The repeated 0.5 is no change, and 7 is clamped to the maximum of 1. That gives the
            // values 0.5 and 1 and two "slide" sounds.
            slider.value = 0.5f;
            slider.value = 7f;
            input.text = "ab";
            tmpInput.text = "cd";
            // contentType must pass through to the wrapped InputField without adding a change or a
            // sound.
            input.contentType = InputField.ContentType.Password;
            Assert.Equal(new object[] { true, 0.5f, 1f, "ab", "cd" }, changes);
            Assert.Equal(new[] { "on", "slide", "slide", "type", "tmpType" }, Host.Sounds);
            Assert.Equal(InputField.ContentType.Password, input.inputField.contentType);

            // After removal, switching off adds nothing, so the count stays at 5.
            toggle.RemoveToggleAction(onToggle);
            toggle.isOn = false;
            Assert.Equal(5, changes.Count);
        }

        [Fact]
        public void DropdownsPlayDropItemAndScrollSounds()
        {
            Host.Reset();
            var dropdown = Host.Add<UEDropdown>("dropdown");
            var template = Host.Add<ScrollRect>("template", dropdown.transform);
            template.content = Host.Node("content", template.transform).GetComponent<RectTransform>();
            // The template stays inactive, and GetComponentInChildren skips inactive objects. The
            // ScrollRect it finds is therefore the list the click opened, whose drag must play
            // scrollviewMoveSound.
            template.gameObject.SetActive(false);
            dropdown.dropdown.template = template.GetComponent<RectTransform>();
            dropdown.dropSound = "drop";
            dropdown.itemSelectedSound = "pick";
            dropdown.scrollviewMoveSound = "scroll";
            var tmp = Host.Add<UETMPDropdown>("tmp");
            // The TMP dropdown only has soundKey, and it is expected for both opening and picking,
            // hence two "tmp" entries.
            tmp.soundKey = "tmp";
            EngineLoop.Tick(0.02f);
            int picked = -1;
            tmp.AddValueChangedAction(i => picked = i);

            Host.Click(dropdown);
            dropdown.value = 2;
            dropdown.GetComponentInChildren<ScrollRect>().OnDrag(new PointerEventData(null) { delta = new Vector2(0, 5) });
            Host.Click(tmp);
            tmp.value = 3;
            Assert.Equal(3, picked);
            Assert.Equal(new[] { "drop", "pick", "scroll", "tmp", "tmp" }, Host.Sounds);
        }

        [Fact]
        public void ImageRawImageAndPage()
        {
            Host.Reset();
            var image = Host.Add<UEImage>("image");
            var raw = Host.Add<UERawImage>("raw");
            var texture = new Texture2D(4, 2);
            raw.rawImage.texture = texture;
            var canvas = Host.Add<Canvas>("canvas");
            canvas.sortingOrder = 6;
            var page = Host.Add<UEPage>("page", canvas.transform);
            var lonely = Host.Add<UEPage>("lonely");
            EngineLoop.Tick(0.02f);
            // No sound is set on the image, so the click must add none.
            Host.Click(image);
            Assert.Empty(Host.Sounds);
            Assert.Same(texture, raw.texture);

            page.SetPageInfo(12);
            Assert.Equal(12, page.pageId);
            // The page takes the order 6 from the canvas above it. A page with no canvas above
            // reports 0, and SetCanvasOrder must be read back by GetCanvasOrder.
            Assert.Equal(6, page.GetCanvasOrder());
            Assert.Equal(0, lonely.GetCanvasOrder());
            page.SetCanvasOrder(20);
            Assert.Equal(20, page.GetCanvasOrder());
        }
    }
}

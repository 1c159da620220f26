/*
 * Checks the button, button group, tab view and text wrappers. The Button helper builds the child
 * layout the widgets are expected to find after a tick. The tests check how sounds follow grey
 * state, how select and normal nodes swap, and how groups and tab views keep a current index that
 * a check callback can veto. For text, they check greying to luminance, alpha carried into color
 * tags, and TMP font materials swapped for grey-shader copies.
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
    public class WidgetTests
    {
        /// <summary>
        /// Builds a UEButton with the parts the widgets look up by name: a background Image holding
        /// a txt_title Text, and an inactive select node assigned to selectNode.
        /// </summary>
        static UEButton Button(string name, Transform parent)
        {
            var button = Host.Add<UEButton>(name, parent);
            var background = Host.Add<Image>("background", button.transform);
            Host.Add<Text>("txt_title", background.transform);
            button.selectNode = Host.Node("select", button.transform, false).transform;
            return button;
        }

        [Fact]
        public void ButtonFindsItsPartsSelectsAndPlaysItsSoundByGreyState()
        {
            Host.Reset();
            var button = Button("btn", null);
            var image = button.gameObject.AddComponent<Image>();
            button.soundKey = "tap";
            // The list is chosen by grey state. The empty first entry falls back to soundKey,
            // giving "tap", and the grey entry gives "locked".
            button.soundStateList = new List<string> { "", "locked" };
            // Before the first tick a click is expected to play nothing.
            Host.Click(button);
            Assert.Empty(Host.Sounds);
            EngineLoop.Tick(0.02f);
            Assert.Same(button.transform.Find("background").GetComponent<Image>(), button.background);
            Assert.Equal("txt_title", button.title.name);
            Assert.Same(image, button.buttonImage);

            Host.Click(button);
            button.isGray = true;
            Host.Click(button);
            Assert.Equal(new[] { "tap", "locked" }, Host.Sounds);

            // Selecting with true as the second argument shows selectNode, hides normalNode and
            // disables the button's own Image. With false and a fully transparent image, the image
            // stays enabled and normalNode stays shown.
            button.SetSelect(true, true);
            Assert.True(button.selectNode.gameObject.activeSelf);
            Assert.False(button.normalNode.gameObject.activeSelf);
            Assert.False(image.enabled);
            button.SetSelect(false, true);
            image.color = new Color(1, 1, 1, 0);
            button.SetSelect(true, false);
            Assert.True(image.enabled && button.normalNode.gameObject.activeSelf);

            // Enabled false must turn off both the wrapper and its inner Button.
            button.Enabled = false;
            Assert.False(button.enabled || button.button.enabled);
        }

        [Fact]
        public void TmpButtonFindsItsTitleAndPlaysTheNotGreySound()
        {
            Host.Reset();
            var button = Host.Add<UETMPButton>("btn");
            var title = Host.Add<TextMeshProUGUI>("Text (TMP)", button.transform);
            button.soundKey = "tap";
            // With a one-entry list, the not-grey state plays "open". The grey state has no entry
            // and falls back to soundKey, giving "tap".
            button.soundStateList = new List<string> { "open" };
            EngineLoop.Tick(0.02f);
            Assert.Same(title, button.title);
            Host.Click(button);
            button.isGray = true;
            Host.Click(button);
            Assert.Equal(new[] { "open", "tap" }, Host.Sounds);
        }

        [Fact]
        public void ButtonGroupSelectsTheClickedButtonUnlessTheCheckRefuses()
        {
            Host.Reset();
            var group = Host.Add<UEButtonGroup>("group");
            var buttons = new[] { Button("a", group.transform), Button("b", group.transform), Button("c", group.transform) };
            EngineLoop.Tick(0.02f);
            // After the first tick the group is expected to select its first child.
            Assert.Equal(0, group.currentIndex);

            Host.Click(buttons[2]);
            Assert.Equal(2, group.currentIndex);
            Assert.True(buttons[2].selectNode.gameObject.activeSelf);
            Assert.False(buttons[0].selectNode.gameObject.activeSelf);

            int refused = -1;
            // The check refuses index 1, so clicking b keeps index 2 and hands 1 to the refusal
            // callback.
            group.SetCheckConditionAction(i => i != 1, i => refused = i);
            Host.Click(buttons[1]);
            Assert.Equal(2, group.currentIndex);
            Assert.Equal(1, refused);

            // An index past the three buttons is ignored.
            group.currentIndex = 9;
            Assert.Equal(2, group.currentIndex);
            // With allowSwitchOff set, Reset clears the index to -1 and hides every select node.
            group.allowSwitchOff = true;
            group.Reset();
            Assert.Equal(-1, group.currentIndex);
            Assert.DoesNotContain(buttons, b => b.selectNode.gameObject.activeSelf);
        }

        [Fact]
        public void TabViewShowsTheClickedTabsPanelAndFollowsItsCount()
        {
            Host.Reset();
            var view = Host.Add<UETabView>("tabs");
            // The view looks for children named "ButtonGroup" and "ContainerGroup", and tab i
            // pairs with panel i.
            var buttonGroup = Host.Add<UEContainer>("ButtonGroup", view.transform);
            var panelGroup = Host.Add<UEContainer>("ContainerGroup", view.transform);
            for (int i = 0; i < 2; i++)
            {
                Button("tab" + i, buttonGroup.transform);
                Host.Add<UEContainer>("panel" + i, panelGroup.transform);
            }
            EngineLoop.Tick(0.02f);
            Assert.Equal(0, view.currentIndex);
            Assert.True(view.panels[0].gameObject.activeSelf);

            int refused = -1;
            view.SetCheckConditionAction(i => true, i => refused = i);
            Host.Click(view.buttons[1]);
            Assert.Equal(1, view.currentIndex);
            Assert.False(view.panels[0].gameObject.activeSelf);
            Assert.True(view.panels[1].gameObject.activeSelf);
            Assert.True(view.buttons[1].selectNode.gameObject.activeSelf);
            // The selected tab's title is expected to be hidden.
            Assert.False(view.buttons[1].title.gameObject.activeSelf);
            view.SetCheckConditionAction(i => false, i => refused = i);
            Host.Click(view.buttons[0]);
            Assert.Equal(1, view.currentIndex);
            Assert.Equal(0, refused);

            // count grows both groups to 4 and later shrinks both to 1.
            view.count = 4;
            Assert.Equal(4, panelGroup.transform.childCount);
            Assert.Equal(4, view.buttons.Length);
            view.count = 1;
            Assert.Equal(1, buttonGroup.transform.childCount);
            Assert.Equal(1, panelGroup.transform.childCount);
            view.Reset();
            Assert.Equal(0, view.currentIndex);

            // A view without a ContainerGroup must still switch its buttons.
            var bare = Host.Add<UETabView>("bare");
            var bareButtons = Host.Add<UEContainer>("ButtonGroup", bare.transform);
            for (int i = 0; i < 2; i++) Button("tab" + i, bareButtons.transform);
            EngineLoop.Tick(0.02f);
            Host.Click(bare.buttons[1]);
            Assert.Equal(1, bare.currentIndex);
            Assert.True(bare.buttons[1].selectNode.gameObject.activeSelf);
        }

        [Fact]
        public void TextGreysToItsLuminanceAndBackThroughTextOrTmp()
        {
            Host.Reset();
            var text = Host.Add<UEText>("text");
            text.color = Color.black;
            text.isGray = true;
            text.isGray = false;
            Assert.Equal(Color.black, text.color);
            text.color = new Color(1, 0, 0, 1);
            text.text = "hi";
            // Red greys to its luminance 0.299 × 1 + 0.587 × 0 + 0.114 × 0 = 0.299 on each
            // channel, with alpha kept at 1.
            text.isGray = true;
            Assert.Equal(new Color(0.299f, 0.299f, 0.299f, 1), text.Text.color);
            text.isGray = false;
            Assert.Equal(new Color(1, 0, 0, 1), text.color);
            // A colour that already equals its grey value must come back unchanged.
            text.color = new Color(0.299f, 0.299f, 0.299f, 1);
            text.isGray = true;
            text.isGray = false;
            Assert.Equal(new Color(0.299f, 0.299f, 0.299f, 1), text.color);

            var go = new GameObject("tmp");
            // The GameObject stays inactive while Text is replaced by TextMeshProUGUI, so the
            // UEText wakes with only the TMP component and routes text and colour to it.
            go.SetActive(false);
            var tmpText = go.AddComponent<UEText>();
            Object.DestroyImmediate(go.GetComponent<Text>());
            var tmp = go.AddComponent<TextMeshProUGUI>();
            go.SetActive(true);
            tmpText.text = "via tmp";
            tmpText.color = Color.black;
            Assert.Equal("via tmp", tmp.text);
            Assert.Equal(Color.black, tmp.color);
        }

        [Fact]
        public void TextRewritesColorTagsToCarryItsAlpha()
        {
            Host.Reset();
            var text = Host.Add<UEText>("text");
            text.text = "<color=#FF0000>a</color><color=#00FF0080>b</color>";
            // Tags with six digits gain FF, and the 80 alpha is replaced by FF. After alpha 0.5
            // and a tick, both become 7F, since 0.5 × 255 = 127.5 truncates to 127. Alpha 0.25
            // gives 3F (63.75 truncates to 63) even on text set later.
            Assert.Equal("<color=#FF0000FF>a</color><color=#00FF00FF>b</color>", text.text);
            text.color = new Color(1, 1, 1, 0.5f);
            EngineLoop.Tick(0.02f);
            Assert.Equal("<color=#FF00007F>a</color><color=#00FF007F>b</color>", text.text);
            text.color = new Color(1, 1, 1, 0.25f);
            EngineLoop.Tick(0.02f);
            text.text = "<color=#0000FF>c</color>";
            Assert.Equal("<color=#0000FF3F>c</color>", text.text);
        }

        [Theory]
        [InlineData("TextMeshPro/Distance Field", "TextMeshPro/Distance Field Gray")]
        [InlineData("TextMeshPro/Mobile/Distance Field", "TextMeshPro/Mobile/Distance Field Gray")]
        public void TmpTextGreysWithAGreyCopyOfItsFontMaterial(string shader, string greyShader)
        {
            Host.Reset();
            var parent = Host.Add<UEEmpty>("parent");
            var text = Host.Add<UETMPText>("text", parent.transform);
            var source = new Material(Shader.Find(shader));
            // OUTLINE_ON lets the test check that the grey copy keeps the source's enabled
            // keywords.
            source.EnableKeyword("OUTLINE_ON");
            text.Text.fontMaterial = source;
            text.isGray = true;
            Assert.Equal(greyShader, text.Text.fontMaterial.shader.name);
            Assert.Equal("OUTLINE_ON", text.Text.fontMaterial.enabledKeywords[0].name);
            text.isGray = false;
            // Ungreying must restore the same source instance, not a copy.
            Assert.Same(source, text.Text.fontMaterial);

            // Greying through the parent's SetGray, with the text's own flag toggled in between,
            // must still end on the source material.
            parent.SetGray(true, true);
            text.isGray = true;
            parent.SetGray(false, true);
            text.isGray = false;
            Assert.Same(source, text.Text.fontMaterial);
        }
    }
}

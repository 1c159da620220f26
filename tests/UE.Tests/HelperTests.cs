/*
 * Checks the extension and utility helpers against RectTransform hierarchies built in code. The
 * helpers covered are path lookups, component checks, layer and child-count changes, sprite
 * creation, stretched UI sizes, EventTrigger listeners, list swaps, single-axis anchor tweens and
 * AutoNodePath's stored paths. Tests that build objects call Host.Reset first, so leftovers from
 * other tests are gone.
 */
using System.Collections.Generic;
using DG.Tweening;
using DRABELIA;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace UE.Tests
{
    public class HelperTests
    {
        [Fact]
        public void ExtensionsFindCheckAndChangeTheHierarchy()
        {
            Host.Reset();
            // Root holds panel, and panel holds an active Image named button plus an inactive
            // child named hidden that carries a Text.
            var root = Host.Node("root");
            var panel = Host.Add<UEPanel>("panel", root.transform);
            var button = Host.Add<Image>("button", panel.transform);
            Host.Node("hidden", panel.transform, false).AddComponent<Text>();

            // Paths are relative to the object searched from; FindUEComponent gives null when the
            // object at the path lacks the requested type, and an empty path gives null.
            Assert.Same(button, root.transform.FindComponent<Image>("panel/button"));
            Assert.Same(panel, root.FindUEComponent<UEPanel>("panel"));
            Assert.Null(root.transform.FindUEComponent<UEPanel>("panel/button"));
            Assert.Same(button.gameObject, root.FindGameObject("panel/button"));
            Assert.Null(root.transform.FindGameObject(""));
            // With the flag true, children are searched, but the Text on the inactive child is not
            // counted; without the flag, root, which has no Image of its own, gives false.
            Assert.True(root.HasComponent<Image>(true));
            Assert.False(root.HasComponent<Text>(true));
            Assert.False(root.HasComponent<Image>());
            Assert.True(root.HasComponent(out Image[] found, true) && found.Length == 1);
            // GetOrAddComponent returns the UEPanel already present rather than adding a second
            // one.
            Assert.Same(panel, panel.gameObject.GetOrAddComponent<UEPanel>());
            Assert.Same(button, panel.transform.GetChildComponent<Image>(0));
            // PathFromRoot joins the names from the topmost ancestor down to the object, separated
            // by slashes.
            Assert.Equal("root/panel/button", button.transform.PathFromRoot());

            // RecurSetLayer also reaches inactive descendants, which take Unity's built-in UI
            // layer 5; an unknown layer name leaves each object on layer -1.
            root.RecurSetLayer("UI");
            Assert.Equal(5, root.transform.Find("panel/hidden").gameObject.layer);
            root.RecurSetLayer("no such layer");
            Assert.Equal(-1, button.gameObject.layer);

            // Panel starts with two children, button and hidden; growing it to four adds copies of
            // the first child, named with an index suffix, so the fourth child is button_3 and
            // still has an Image.
            panel.transform.SetChildCount(4);
            Assert.Equal("button_3", panel.transform.GetChild(3).name);
            Assert.NotNull(panel.transform.GetChild(3).GetComponent<Image>());
            // Asking for zero children still leaves exactly one.
            panel.transform.SetChildCount(0);
            Assert.Equal(1, panel.transform.childCount);
            var empty = Host.Node("empty");
            // A node with no children to copy gets plain children named child_ plus their index.
            empty.transform.SetChildCount(2);
            Assert.Equal("child_1", empty.transform.GetChild(1).name);

            // CreateSprite covers the whole texture and puts the pivot at its centre in pixels:
            // 256 x 128 gives a pivot of 128, 64.
            var sprite = new Texture2D(256, 128).CreateSprite();
            Assert.Equal(new Vector2(256, 128), sprite.rect.size);
            Assert.Equal(new Vector2(128, 64), sprite.pivot);
        }

        [Fact]
        public void UISizeCountsTheStretchedAnchors()
        {
            Host.Reset();
            var parent = Host.Node("parent");
            ((RectTransform)parent.transform).sizeDelta = new Vector2(800, 600);
            var child = (RectTransform)Host.Node("child", parent.transform).transform;
            // The child stretches across the 800-wide parent with sizeDelta.x -20, so its width is
            // 800 - 20 = 780, while its unstretched height of 50 comes straight from sizeDelta.
            child.anchorMin = new Vector2(0, 0.5f);
            child.anchorMax = new Vector2(1, 0.5f);
            child.sizeDelta = new Vector2(-20, 50);
            Assert.Equal(new Vector2(780, 50), child.GetUISize());
            // SetUISize works the other way: a width of 700 gives 700 - 800 = -100 in sizeDelta.x.
            child.SetUISize(new Vector2(700, 60));
            Assert.Equal(new Vector2(-100, 60), child.sizeDelta);
            // The parent keeps its default unstretched anchors, so its UI size is just its
            // sizeDelta.
            Assert.Equal(new Vector2(800, 600), ((RectTransform)parent.transform).GetUISize());
        }

        [Fact]
        public void TriggerListenersShareOneEntryPerTypeAndCanBeRemoved()
        {
            Host.Reset();
            var node = Host.Add<Image>("node");
            int calls = 0;
            UnityEngine.Events.UnityAction<BaseEventData> a = d => calls++, b = d => calls += 10;
            // Both listeners must end up in a single PointerClick entry; after b is removed, a
            // click adds 1 rather than 1 + 10 = 11.
            node.AddTriggerListener(EventTriggerType.PointerClick, a);
            node.AddTriggerListener(EventTriggerType.PointerClick, b);
            Assert.Single(node.GetComponent<EventTrigger>().triggers);
            node.RemoveTriggerListener(EventTriggerType.PointerClick, b);
            ExecuteEvents.Execute(node.gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
            Assert.Equal(1, calls);
        }

        [Fact]
        public void SwapListItemSwapsOnlyValidIndices()
        {
            var list = new List<int> { 1, 2, 3 };
            // Only the first swap has both indices inside the three-item list; the swaps with -1
            // and 3 must leave the list alone, giving 3, 2, 1.
            UEUtility.SwapListItem(list, 0, 2);
            UEUtility.SwapListItem(list, -1, 1);
            UEUtility.SwapListItem(list, 1, 3);
            Assert.Equal(new[] { 3, 2, 1 }, list);
        }

        [Fact]
        public void AnchorTweensMoveOneAxisOnly()
        {
            Host.Reset();
            var node = (RectTransform)Host.Node("node").transform;
            node.anchoredPosition = new Vector2(3, 4);
            // x tweens linearly from 3 to 13 over one second; y is set to 7 halfway through and
            // must survive, so the tween may write only x.
            node.DOAnchorPosX(13, 1).SetEase(Ease.Linear);
            Host.Run(0.5f);
            node.anchoredPosition = new Vector2(node.anchoredPosition.x, 7);
            Host.Run(0.6f);
            Assert.Equal(new Vector2(13, 7), node.anchoredPosition);
            // The Y tween likewise leaves x at 13 while y reaches -5.
            node.DOAnchorPosY(-5, 0.5f);
            Host.Run(0.6f);
            Assert.Equal(new Vector2(13, -5), node.anchoredPosition);
        }

        [Fact]
        public void AutoNodePathWritesPathsUpToTheSafetyArea()
        {
            Host.Reset();
            var scene = Host.Node("scene");
            var safety = Host.Node("safetyarea", scene.transform);
            var panel = Host.Node("panel", safety.transform);
            var button = Host.Node("button", panel.transform);
            var paths = panel.AddComponent<AutoNodePath>();
            paths.m_nodeArray = new[]
            {
                new AutoNodePath.NodeInfo { m_Node = button },
                new AutoNodePath.NodeInfo { m_Path = "kept" },
                new AutoNodePath.NodeInfo { m_Node = scene },
            };
            // Paths are recorded starting at the safetyarea object, not the scene root; an entry
            // with no node keeps its stored path, and a node above the safety area, here scene
            // itself, gets just its own name.
            paths.DynamicUpdateNodePath();
            Assert.Equal("safetyarea/panel/button", paths.m_nodeArray[0].m_Path);
            Assert.Equal("kept", paths.m_nodeArray[1].m_Path);
            Assert.Equal("scene", paths.m_nodeArray[2].m_Path);

            // While EngineLoop reports play mode, a copy keeps the stale path; once play mode is
            // off, the copy rewrites it, including the (Clone) suffix on the copied root.
            paths.m_nodeArray[0].m_Path = "old";
            var playCopy = Object.Instantiate(panel, safety.transform);
            Assert.Equal("old", playCopy.GetComponent<AutoNodePath>().m_nodeArray[0].m_Path);
            EngineLoop.isPlaying = false;
            var editCopy = Object.Instantiate(panel, safety.transform);
            Assert.Equal("safetyarea/panel(Clone)/button", editCopy.GetComponent<AutoNodePath>().m_nodeArray[0].m_Path);
        }
    }
}

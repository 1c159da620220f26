// The host's part, as a scene and the engine would do it: build a small UI, run frames, and click
// a button through the input module so that its click plays a controller.
using System;
using System.Collections.Generic;
using DRABELIA;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds a canvas with an inactive panel that holds an inactive Tip and a Button, plus an
/// event-system object with CustomInputModule, and gives the panel a UEController whose asset
/// defines the controller open. The button's click action plays open, and the controller's
/// completion callback sets a local flag. The host then ticks frames, calling SetPointer with true
/// and then false between ticks, and prints the tip's state, the button's isGray and the flag three
/// times: before the click, after it, and after thirty more frames.
/// </summary>
static class Program
{
    /// <summary>
    /// SetParent with false keeps the new node's local values rather than its world position, and a
    /// null parent leaves the node at the root.
    /// </summary>
    static GameObject Node(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        go.AddComponent<RectTransform>();
        go.transform.SetParent(parent, false);
        return go;
    }

    static void Main()
    {
        UEDelegate.OnPlayUISound = key => { Console.WriteLine("sound played: " + key); return 0; };
        Node("EventSystem", null).AddComponent<EventSystem>().gameObject.AddComponent<CustomInputModule>();
        var canvas = Node("Canvas", null).AddComponent<Canvas>();
        canvas.gameObject.AddComponent<GraphicRaycaster>();

        var panel = Node("Panel", canvas.transform, false);
        var tip = Node("Tip", panel.transform, false);
        var buttonGo = Node("Button", panel.transform);
        buttonGo.AddComponent<Image>();
        var button = buttonGo.AddComponent<UEButton>();
        button.soundKey = "click";
        Node("txt_title", Node("background", buttonGo.transform).transform).AddComponent<Text>().text = "Open";

        // CreateInstance runs the asset's constructor, which already seeds controller c0 with tab
        // tab0. Here c0 is renamed open, and the empty-name add creates tab1, so the two tabs
        // indexed below exist.
        var data = ScriptableObject.CreateInstance<UEControllerData>();
        var open = data.controllerData[0];
        open.ctrlName = "open";
        open.AddControllerTabData("");
        open.controllerTabData[0].uiActionData = new List<UIActionData>
        {
            new UIActionData { actionType = UIActionType.Display, gameObjectPath = "Tip", isShow = true },
            new UIActionData { actionType = UIActionType.SetGray, gameObjectPath = "Button", isGray = true },
        };
        open.controllerTabData[1].delayTime = 0.5f;
        open.controllerTabData[1].uiActionData = new List<UIActionData>
        {
            new UIActionData { actionType = UIActionType.PlayAudio, audioId = "tip_shown" },
        };
        var controller = panel.AddComponent<UEController>();
        controller.ueControllerData = data;
        panel.SetActive(true);
        bool complete = false;
        controller.GetController("open").AddComplete(() => complete = true);
        button.AddClickAction(() => controller.Play("open"));

        EngineLoop.Tick(0.02f);
        Console.WriteLine($"before the click: tip shown {tip.activeSelf}, button grey {button.isGray}");
        EngineLoop.SetPointer(Vector2.zero, true);
        EngineLoop.Tick(0.02f);
        EngineLoop.SetPointer(Vector2.zero, false);
        EngineLoop.Tick(0.02f);
        Console.WriteLine($"after the click: tip shown {tip.activeSelf}, button grey {button.isGray}, controller complete {complete}");
        // Thirty ticks of 0.02 s make 0.6 s, longer than the second tab's 0.5 s delayTime.
        for (int i = 0; i < 30; i++) EngineLoop.Tick(0.02f);
        Console.WriteLine($"after 0.6 s: controller complete {complete}");
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The UI rules the game's panels rely on: when a control raises its event, and when a host click
/// gets through to a button or a pointer handler.
/// </summary>
public class UiTests : IDisposable
{
    public void Dispose()
    {
        Host.Reset();
    }

    static T Make<T>(string name, Transform parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        return go.AddComponent<T>();
    }

    [Fact]
    public void DropdownValueRaisesOnlyOnChangeAndClearOptionsIsSilent()
    {
        Dropdown dropdown = Make<Dropdown>("Servers");
        dropdown.AddOptions(new List<string> { "a", "b", "c" });
        var raised = new List<int>();
        dropdown.onValueChanged.AddListener(v => raised.Add(v));

        dropdown.value = 0;
        dropdown.value = 2;
        dropdown.value = 2;
        dropdown.value = 7;
        Assert.Equal(new[] { 2 }, raised);
        Assert.Equal("c", dropdown.options[dropdown.value].text);

        dropdown.ClearOptions();
        dropdown.value = 1;
        Assert.Equal(0, dropdown.value);
        Assert.Equal(new[] { 2 }, raised);
    }

    [Fact]
    public void ToggleAndInputFieldRaiseOnlyWhenTheValueChanges()
    {
        Toggle toggle = Make<Toggle>("Music");
        var toggled = new List<bool>();
        toggle.onValueChanged.AddListener(v => toggled.Add(v));
        toggle.isOn = false;
        toggle.isOn = true;
        toggle.isOn = true;
        Assert.Equal(new[] { true }, toggled);

        InputField input = Make<InputField>("Rate");
        var typed = new List<string>();
        input.onValueChanged.AddListener(v => typed.Add(v));
        input.text = "1.5";
        input.text = "1.5";
        Assert.Equal(new[] { "1.5" }, typed);
    }

    [Fact]
    public void ClickReachesAnInteractableButtonOrItsParentButton()
    {
        Button button = Make<Button>("BtnOk");
        Text label = Make<Text>("Label", button.transform);
        int clicks = 0;
        button.onClick.AddListener(() => clicks++);

        Assert.True(Host.Click(button.gameObject));
        Assert.True(Host.Click(label.gameObject));
        Assert.Equal(2, clicks);

        button.interactable = false;
        Assert.False(Host.Click(button.gameObject));
        Assert.Equal(2, clicks);
    }

    [Fact]
    public void ClickIsStoppedByAnInactiveParentAGroupOrADisabledRaycaster()
    {
        GraphicRaycaster raycaster = Make<GraphicRaycaster>("Canvas");
        CanvasGroup group = Make<CanvasGroup>("Panel", raycaster.transform);
        Button button = Make<Button>("Btn", group.transform);
        int clicks = 0;
        button.onClick.AddListener(() => clicks++);

        group.gameObject.SetActive(false);
        Host.Click(button.gameObject);
        group.gameObject.SetActive(true);

        group.blocksRaycasts = false;
        Host.Click(button.gameObject);
        group.blocksRaycasts = true;

        raycaster.enabled = false;
        Host.Click(button.gameObject);
        raycaster.enabled = true;
        Assert.Equal(0, clicks);

        Host.Click(button.gameObject);
        Assert.Equal(1, clicks);
    }

    [Fact]
    public void ClickFlipsAToggle()
    {
        Toggle toggle = Make<Toggle>("Shake");
        bool last = false;
        toggle.onValueChanged.AddListener(v => last = v);
        Host.Click(toggle.gameObject);
        Assert.True(toggle.isOn);
        Assert.True(last);
    }

    [Fact]
    public void PointerEventsReachTheGamesEventTriggerListener()
    {
        GameObject go = new GameObject("Item");
        EventTriggerListener listener = EventTriggerListener.Get(go);
        var seen = new List<string>();
        listener.onDown = (g, e) => seen.Add("down");
        listener.onUp = (g, e) => seen.Add("up");
        listener.onClick = g => seen.Add("click " + g.name);

        Host.PointerDown(go);
        Host.PointerUp(go);
        Host.Click(go);
        Assert.Equal(new[] { "down", "up", "click Item" }, seen);
    }

    [Fact]
    public void AnInstantiatedButtonStartsWithoutThePrefabsListeners()
    {
        Button prefab = Make<Button>("Btn");
        int prefabClicks = 0;
        prefab.onClick.AddListener(() => prefabClicks++);

        GameObject copy = UnityEngine.Object.Instantiate(prefab.gameObject);
        Host.Click(copy);
        Assert.Equal(0, prefabClicks);
        Host.Click(prefab.gameObject);
        Assert.Equal(1, prefabClicks);
    }

    [Fact]
    public void AnimationCurveFollowsItsKeysAndClampsOutsideThem()
    {
        // Linear keys (tangent = slope) give a straight line; beyond the keys the end values hold.
        var curve = new AnimationCurve(new Keyframe(0, 0, 2, 2), new Keyframe(1, 2, 2, 2));
        Assert.Equal(1f, curve.Evaluate(0.5f), 4);
        Assert.Equal(0f, curve.Evaluate(-1f));
        Assert.Equal(2f, curve.Evaluate(3f));
        // Flat tangents ease in and out: a quarter of the way gives 5/32 of the rise.
        var ease = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        Assert.Equal(0.15625f, ease.Evaluate(0.25f), 4);
    }

    [Fact]
    public void AnImguiClickMakesTheDemoScreensCallOnce()
    {
        var logged = new List<string>();
        Application.LogCallback callback = (text, stack, type) => logged.Add(text);
        Application.logMessageReceived += callback;
        try
        {
            new GameObject("Demo").AddComponent<DemoHandler>();
            Host.Frame(0.02f);
            Host.ClickGUI("SDK登录");
            Host.Frame(0.02f);
            Host.Frame(0.02f);
        }
        finally
        {
            Application.logMessageReceived -= callback;
        }
        Assert.Single(logged.FindAll(t => t.Contains("default ==> SdkLogin call.")));
    }
}

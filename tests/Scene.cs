/*
 * Builds the objects the tests set up by hand and offers the checks they share. Make is the base
 * every other builder calls, so each object is named, tagged and optionally parented the same way.
 * MainCamera wires a GameDialogs with inactive dialogs and an active HUD. The extension methods
 * read results back from that GameDialogs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The host's part of a test: a scene loaded as the engine loads it, and the objects that it holds.
static class Scene
{
    public static void Load(int index)
    {
        // Result dialogs leave timeScale at 0, so each load restores it to 1 before the next scene
        // runs.
        Time.timeScale = 1;
        Application.LoadLevel(index);
    }

    public static GameObject Make(string name, string tag = "Untagged", GameObject parent = null)
    {
        // The tag is set at creation; the tests find objects through tags such as rod, cars and
        // pause.
        var o = new GameObject(name) { tag = tag };
        if (parent != null) o.transform.parent = parent.transform;
        return o;
    }

    public static T Add<T>(string name, string tag = "Untagged", GameObject parent = null) where T : Component, new() =>
        Make(name, tag, parent).AddComponent<T>();

    public static GameObject Hidden(string name)
    {
        var o = Make(name);
        o.SetActive(false);
        return o;
    }

    public static GameObject Button(string name, bool shown = true)
    {
        var button = Make(name);
        // shown defaults to true for the dialog HUD; Walker passes false so that boarding can
        // enable the car controls.
        button.AddComponent<Image>().enabled = shown;
        return button;
    }

    public static GameObject[] Many(string name, int count, Func<int, GameObject> make = null)
    {
        var objects = new GameObject[count];
        // If make is null or returns null, an inactive object named name plus the index is used.
        // Many("Placed1-", 20) gives Placed1-0 to Placed1-19, all hidden.
        for (int i = 0; i < count; i++) objects[i] = make?.Invoke(i) ?? Hidden(name + i);
        return objects;
    }

    // The main camera with its dialogs hidden, its camera off and its HUD shown.
    public static GameDialogs MainCamera()
    {
        var camera = Make("Main Camera", "MainCamera");
        camera.AddComponent<Camera>().enabled = false;
        var dialogs = camera.AddComponent<GameDialogs>();
        dialogs.successDialog = Hidden("Success");
        dialogs.failedDialog = Hidden("Failed");
        dialogs.rank3 = Hidden("Rank3");
        dialogs.gas = Button("Gas");
        dialogs.brake = Button("Brake");
        dialogs.handbrake = Button("HandBrake");
        dialogs.left = Button("Left");
        dialogs.right = Button("Right");
        dialogs.btn_Paused = Make("Pause");
        dialogs.btnView = Make("View");
        dialogs.joyStick1 = Make("JoyStick1");
        dialogs.joyStick2 = Make("JoyStick2");
        return dialogs;
    }

    public static bool Succeeded(this GameDialogs dialogs) => dialogs.successDialog.activeSelf;
    public static bool Failed(this GameDialogs dialogs) => dialogs.failedDialog.activeSelf;

    /// <summary>
    /// Only the pause button, the first joystick and the gas and handbrake images are read; the
    /// other HUD parts are not checked.
    /// </summary>
    public static bool HudHidden(this GameDialogs dialogs) =>
        !dialogs.btn_Paused.activeSelf && !dialogs.joyStick1.activeSelf && !dialogs.gas.GetComponent<Image>().enabled && !dialogs.handbrake.GetComponent<Image>().enabled;

    public static void Near(Vector3 expected, Vector3 actual)
    {
        Vector3 d = expected - actual;
        // Compares by the sum of absolute component differences, so (1, 1, 1.0555) against (1, 1,
        // 1.055144) passes with 0.000356.
        Assert.True(Math.Abs(d.x) + Math.Abs(d.y) + Math.Abs(d.z) < 1e-3, $"expected {expected}, got {actual}");
    }
}

// The start: plays level 7 from level selection to the success dialog. It does the host's part and no
// more: the two scenes, built as the build's scene list would hold them, and the player's hands.
// All else is the game's own code running on the engine's stand-in.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Host for one run of level 7. It registers the two scenes, presses the level button and runs
/// frames through the load, then drives the paver until a dialog opens or 120 seconds pass,
/// printing what it sees.
/// </summary>
class Program
{
    /// <summary>
    /// Static so the scene-building lambdas, which run later inside Engine.Load, can hand their
    /// objects back to Main.
    /// </summary>
    static Image bar;
    static GameObject paver, success, failed;
    static Missions missions;

    /// <summary>
    /// Each new GameObject adds itself to the live object list, so it belongs to whichever scene is
    /// current and is destroyed by the next load.
    /// </summary>
    static GameObject Make(string name, string tag = "Untagged", GameObject parent = null)
    {
        var o = new GameObject(name) { tag = tag };
        if (parent != null) o.transform.parent = parent.transform;
        return o;
    }

    /// <summary>
    /// The two dialogs are made inactive so that activeSelf turning true marks the outcome the
    /// drive loop waits for.
    /// </summary>
    static GameObject Hud(string name, bool active = true)
    {
        var o = Make(name);
        o.AddComponent<Image>();
        o.SetActive(active);
        return o;
    }

    static void Main()
    {
        // This builder runs only when index 1 is loaded, and only then does bar get its value.
        Engine.Scene(1, "loading", () =>
        {
            var loading = Make("LoadingBar");
            loading.AddComponent<RectTransform>();
            bar = loading.AddComponent<Image>();
            loading.AddComponent<loadingbar>();
        });
        // Builds level 7's camera with its dialogs and HUD, the mission label, the paver and the
        // road patches.
        Engine.Scene(7, "level7", () =>
        {
            var camera = Make("Main Camera", "MainCamera");
            camera.AddComponent<Camera>();
            var dialogs = camera.AddComponent<GameDialogs>();
            dialogs.successDialog = success = Hud("SuccessDialog", false);
            dialogs.failedDialog = failed = Hud("FailedDialog", false);
            dialogs.rank3 = Hud("Rank3", false);
            dialogs.gas = Hud("Gas");
            dialogs.brake = Hud("Brake");
            dialogs.handbrake = Hud("HandBrake");
            dialogs.left = Hud("Left");
            dialogs.right = Hud("Right");
            dialogs.btn_Paused = Hud("Pause");
            dialogs.btnView = Hud("View");
            dialogs.joyStick1 = Hud("JoyStick1");
            dialogs.joyStick2 = Hud("JoyStick2");

            var label = Make("MissionText");
            missions = label.AddComponent<Missions>();
            missions.missionTextMesh = label.AddComponent<TextMesh>();
            missions.audioSource = label.AddComponent<AudioSource>();

            paver = Make("Paver", "Player");
            paver.AddComponent<Rigidbody>();
            paver.AddComponent<smoothConcrete>().newMaterial = new Material { name = "Asphalt" };
            // 49 patches of 2 each bring the progress to 98, one every 10 units of the road.
            for (int i = 0; i < 49; i++)
            {
                var patch = Make("Patch" + i, "rod");
                // Patch i sits at z = 10 + 10i, so the first is at 10 and the 49th at 490.
                patch.transform.localPosition = new Vector3(0, 0, 10 + 10 * i);
                patch.AddComponent<BoxCollider>();
                patch.AddComponent<MeshRenderer>();
                Make("Marker", parent: patch);
            }
        });

        Console.WriteLine("Level 7's button pressed");
        // selectLevel loads the loading scene at once, which destroys LevelMenu along with every
        // other object made so far.
        Make("LevelMenu").AddComponent<LevelSelection1>().selectLevel(7);
        // Engine.Run moves each pending asynchronous load on by 0.25 a frame and loads its scene
        // when it reaches 1, so this loop ends as soon as some load replaces scene 1.
        while (Application.loadedLevel == 1)
        {
            Engine.Run(0.02f);
            // Checked again after the frame because a load during that frame destroys the loading
            // scene, and bar with it.
            if (Application.loadedLevel == 1) Console.WriteLine($"Loading bar: {bar.fillAmount:P0}");
        }
        Console.WriteLine("Loaded " + Application.loadedLevelName);

        // briefed makes the briefing print only once. progress starts at -1 so that the first
        // value, even 0, is printed.
        bool briefed = false;
        int progress = -1;
        // The player drives the paver forward at 10 units a second.
        for (float time = 0; time < 120 && !success.activeSelf && !failed.activeSelf; time += 0.02f)
        {
            // 10 × 0.02 = 0.2 units a frame along the paver's own forward, which is +z while it is
            // unrotated, so it passes a new patch every 50 frames.
            paver.transform.localPosition += paver.transform.TransformDirection(Vector3.forward) * 10 * 0.02f;
            Engine.Run(0.02f);
            if (missions.isMissionTyping && !briefed)
            {
                briefed = true;
                Console.WriteLine("Briefing: " + missions.missionTextMesh.text.Replace("\n", ""));
            }
            // The assignment inside the interpolated string updates progress, so each change
            // prints once.
            if (TimeController.Percentage != progress) Console.WriteLine($"Progress: {progress = TimeController.Percentage}%");
        }
        // If 6000 frames pass with neither dialog open, the third message reports that.
        Console.WriteLine(success.activeSelf ? "Success dialog open" : failed.activeSelf ? "Failed dialog open" : "No dialog open");
    }
}

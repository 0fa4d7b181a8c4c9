using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

public class CraneTests
{
    /// <summary>
    /// A crane with the two sliders and the rope, hook and arm objects that the first test expects
    /// ropeAni and armAni to move.
    /// </summary>
    static craneAnimations Arms()
    {
        var crane = Make("Crane");
        crane.AddComponent<Rigidbody>();
        var animations = crane.AddComponent<craneAnimations>();
        animations.slider = Add<Slider>("Rope slider");
        animations.slider2 = Add<Slider>("Arm slider");
        animations.rope = Make("Rope");
        animations.huk = Make("Hook");
        animations.arm = Make("Arm");
        return animations;
    }

    // The crane with its TargetPod at child 12, the hook block that carries the pillars, and four
    // slots: a dummy pillar (with a marker child) under a hidden parent and a hidden final pillar each.
    static fixBlocks Hook(GameDialogs dialogs)
    {
        var crane = Make("Crane");
        crane.AddComponent<Rigidbody>();
        // Thirteen parts, so child index 12, counted in order of creation, exists for the
        // TargetPod.
        for (int i = 0; i < 13; i++) Make("Part" + i, parent: crane);
        crane.transform.GetChild(12).gameObject.AddComponent<TargetPod>();
        // The pod starts inactive; the placement test expects a pickup to switch it on.
        crane.transform.GetChild(12).gameObject.SetActive(false);
        var hook = Add<fixBlocks>("Hook block");
        hook.crain = crane;
        hook.mainCam = dialogs.gameObject;
        hook.emptyObj = Button("Empty");
        hook.craneWait = Make("Crane wait");
        hook.craneCam = Make("Crane camera");
        hook.arrow = Make("Arrow");
        hook.slider1 = Hidden("Slider1");
        hook.slider2 = Hidden("Slider2");
        hook.gas = dialogs.gas;
        hook.brake = dialogs.brake;
        hook.left = dialogs.left;
        hook.right = dialogs.right;
        hook.handBrake = dialogs.handbrake;
        hook.btnFix = Button("Fix button");
        // Two separate sprites, so Assert.Same can tell which one the fix button shows.
        hook.fixImage = new Sprite();
        hook.unFixImage = new Sprite();
        var dummies = Hidden("Dummies");
        hook.dummyPillars = Many("Dummy", 4, i =>
        {
            var dummy = Make("Dummy" + i, parent: dummies);
            Make("Marker", parent: dummy);
            return dummy;
        });
        hook.finalPillars = Many("Final", 4, i =>
        {
            var final = Hidden("Final" + i);
            final.transform.localPosition = new Vector3(i * 4, 2, 10);
            final.transform.localEulerAngles = new Vector3(0, 90, 0);
            final.transform.localScale = new Vector3(1, 3, 1);
            return final;
        });
        return hook;
    }

    [Fact]
    public void SlidersSetTheRopeTheHookAndTheArm()
    {
        Load(2);
        var crane = Arms();
        crane.slider.value = 3;
        crane.ropeAni();
        // A rope slider value of 3 is expected to give a rope scale of (1, 3, 1) and a hook height
        // of -1.
        Near(new Vector3(1, 3, 1), crane.rope.transform.localScale);
        Assert.Equal(-1, crane.huk.transform.localPosition.y);
        crane.slider2.value = 1;
        crane.armAni();
        Near(new Vector3(0, 1.888f, -6.75f), crane.arm.transform.localPosition);
    }

    [Fact]
    public void CraneInTheWaterStopsAndFails()
    {
        Load(2);
        var dialogs = MainCamera();
        var crane = Arms();
        crane.gameObject.SendMessage("OnTriggerEnter", Add<BoxCollider>("Lake", "water"));
        // The failure is expected between 0.2 and 0.4 s after the crane enters the water, together
        // with a kinematic body.
        Engine.Run(0.2f);
        Assert.False(dialogs.Failed());
        Engine.Run(0.2f);
        Assert.True(crane.GetComponent<Rigidbody>().isKinematic);
        Assert.True(dialogs.Failed());
    }

    [Fact]
    public void FixButtonLocksTheCraneAndGivesItBack()
    {
        Load(2);
        var dialogs = MainCamera();
        var hook = Hook(dialogs);
        // Captured before dropWait replaces the dialog's fields, so the originals can be compared
        // after the second call.
        var drive = new[] { hook.gas, hook.brake, hook.left, hook.right, hook.handBrake };

        hook.dropWait();
        Assert.Same(hook.unFixImage, hook.btnFix.GetComponent<Image>().sprite);
        Assert.All(drive, button => Assert.False(button.GetComponent<Image>().enabled));
        Assert.True(hook.slider1.activeSelf && hook.slider2.activeSelf);
        // While the crane is locked, every driving field of GameDialogs points at emptyObj.
        Assert.All(new[] { dialogs.gas, dialogs.brake, dialogs.handbrake, dialogs.left, dialogs.right }, field => Assert.Same(hook.emptyObj, field));

        hook.dropWait();
        Assert.Same(hook.fixImage, hook.btnFix.GetComponent<Image>().sprite);
        Assert.All(drive, button => Assert.True(button.GetComponent<Image>().enabled));
        Assert.False(hook.slider1.activeSelf);
        // The same five buttons return to the dialog, in its field order: gas, brake, left, right,
        // handbrake.
        Assert.Equal(drive, new[] { dialogs.gas, dialogs.brake, dialogs.left, dialogs.right, dialogs.handbrake });
    }

    [Fact]
    public void PillarsArePlacedOneByOneThenTheLevelSucceeds()
    {
        Load(2);
        TimeController.Percentage = 0;
        var dialogs = MainCamera();
        var hook = Hook(dialogs);
        var pod = hook.crain.transform.GetChild(12);
        // Only the first dummy is shown, so each later dummy appearing is the test's sign that the
        // next slot opened.
        for (int i = 1; i < 4; i++) hook.dummyPillars[i].SetActive(false);
        // One frame so that the scripts' Start runs before any message arrives.
        Engine.Run(0.02f);
        for (int i = 0; i < 4; i++)
        {
            var pillar = Add<BoxCollider>("Pillar" + i, "pillar");
            hook.gameObject.SendMessage("OnTriggerEnter", pillar);
            Assert.Same(hook.transform, pillar.transform.parent);
            Assert.False(pillar.enabled);
            Assert.True(pod.gameObject.activeSelf);
            // On pickup the pod aims at the dummy for slot i itself, while after a drop it aims at
            // the next dummy's marker child.
            Assert.Same(hook.dummyPillars[i], pod.GetComponent<TargetPod>().destination);

            var zone = Add<BoxCollider>("Zone" + i, "des2Cube");
            hook.gameObject.SendMessage("OnTriggerEnter", zone);
            // Two frames let the drop's delayed steps run. Each drop adds 25, so slots 0 to 3 give
            // 25, 50, 75 and 100.
            Engine.Run(0.04f);
            Assert.False(zone.gameObject.activeSelf);
            Assert.True(hook.finalPillars[i].activeSelf);
            Assert.Equal(25 * (i + 1), TimeController.Percentage);
            // The last slot has no next dummy to check.
            if (i == 3) break;
            Assert.True(hook.dummyPillars[i + 1].activeSelf);
            Assert.Same(hook.dummyPillars[i + 1].transform.GetChild(0).gameObject, pod.GetComponent<TargetPod>().destination);
        }
        Assert.False(pod.gameObject.activeSelf);
        Assert.False(dialogs.Succeeded());
        // Success is expected within 2 s of the last drop, not at once.
        Engine.Run(2);
        Assert.True(dialogs.Succeeded());
    }

    [Fact]
    public void PillarsArePlacedAllAtOnceThenTheLevelSucceeds()
    {
        Load(9);
        var dialogs = MainCamera();
        var hook = Hook(dialogs);
        Engine.Run(0.02f);
        hook.gameObject.SendMessage("OnTriggerEnter", Add<BoxCollider>("Pillar", "pillar"));
        hook.gameObject.SendMessage("OnTriggerEnter", Add<BoxCollider>("Zone", "des1Cube"));
        // In level 9, one des1Cube drop is expected to set the progress to 75 straight away, with
        // no reset beforehand.
        Assert.Equal(75, TimeController.Percentage);
        Assert.True(dialogs.HudHidden());
        Assert.True(dialogs.GetComponent<Camera>().enabled);
        Assert.False(hook.craneCam.activeSelf);
        Assert.True(hook.dummyPillars[0].transform.parent.gameObject.activeSelf);

        // Seven seconds let the remaining placement finish, ending at progress 100 and the success
        // dialog.
        Engine.Run(7);
        Assert.Equal(100, TimeController.Percentage);
        Assert.True(dialogs.Succeeded());
        for (int i = 0; i < 4; i++)
        {
            Near(hook.finalPillars[i].transform.localPosition, hook.dummyPillars[i].transform.localPosition);
            // The final pillars have no parent, so their eulerAngles equal their local angles of
            // (0, 90, 0).
            Near(hook.finalPillars[i].transform.eulerAngles, hook.dummyPillars[i].transform.localEulerAngles);
            Near(hook.finalPillars[i].transform.localScale, hook.dummyPillars[i].transform.localScale);
        }
    }

    [Fact]
    public void DropZonesNeedACarriedPillarAndAPickupOutsideScene2IsHalfway()
    {
        Load(8);
        TimeController.Percentage = 0;
        var hook = Hook(MainCamera());
        var zones = new[] { Add<BoxCollider>("Zone1", "des1Cube"), Add<BoxCollider>("Zone2", "des2Cube") };
        foreach (var zone in zones) hook.gameObject.SendMessage("OnTriggerEnter", zone);
        // Two seconds pass with no pillar carried, and neither the zones nor the progress change.
        Engine.Run(2);
        Assert.All(zones, zone => Assert.True(zone.gameObject.activeSelf));
        Assert.Equal(0, TimeController.Percentage);
        Assert.False(hook.finalPillars[0].activeSelf);

        hook.gameObject.SendMessage("OnTriggerEnter", Add<BoxCollider>("Pillar", "pillar"));
        // In level 8, one pickup alone is expected to give 50.
        Assert.Equal(50, TimeController.Percentage);
    }
}

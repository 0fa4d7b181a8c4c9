/*
 * Runs the construction vehicles of scenes 5, 6, 7, 8 and 13 and checks the progress in
 * TimeController.Percentage and the success dialog. Helpers give each vehicle a Rigidbody, which
 * the success path is expected to make kinematic. They also build the tagged patches or bundles
 * the vehicle acts on. Work is delivered by sending OnParticleCollision or placeSalps directly and
 * by advancing time with Engine.Run.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Scene;

public class VehicleTests
{
    // A slab bundle 4 units ahead of the forklift's ray: 20 slabs and the strap at child 20.
    static GameObject Bundle()
    {
        var bundle = Make("Bundle", "pizza3");
        // Placed 4 units along z; the test expects the forks to pick it up within the first 0.04
        // s.
        bundle.transform.localPosition = new Vector3(0, 0, 4);
        bundle.AddComponent<BoxCollider>();
        bundle.AddComponent<Rigidbody>();
        // Twenty-one children, indices 0 to 20, so GetChild(20) is the strap. The returned array
        // is not kept because the children stay reachable through the bundle.
        Many("Slab", 21, i => Make("Slab" + i, parent: bundle));
        return bundle;
    }

    static wetSand WaterTruck(GameDialogs dialogs)
    {
        var truck = Make("Water truck");
        truck.AddComponent<Rigidbody>();
        // The sprayer is a child of the truck, and the truck holds the Rigidbody.
        var wet = Add<wetSand>("Sprayer", parent: truck);
        wet.mainCam = dialogs.gameObject;
        wet.carCam = Make("Truck camera");
        wet.concrete = Make("Concrete");
        return wet;
    }

    // A sand patch that the particles wet: hidden until hit, with a dry-sand child shown.
    static GameObject RodPatch(int i)
    {
        var patch = Make("Patch" + i, "rod");
        patch.AddComponent<MeshCollider>();
        // The patch's own renderer starts off and its Dry sand child's renderer on; a hit is
        // expected to swap them and disable the collider.
        patch.AddComponent<MeshRenderer>().enabled = false;
        Add<MeshRenderer>("Dry sand", parent: patch);
        return patch;
    }

    static smoothConcrete Paver(int patches)
    {
        var paver = Make("Paver");
        paver.AddComponent<Rigidbody>();
        var concrete = paver.AddComponent<smoothConcrete>();
        concrete.newMaterial = new Material();
        Many("Patch", patches, i =>
        {
            var patch = Make("Patch" + i, "rod");
            // Patches line up along z from 3 in steps of 0.1, so Paver(49) spans z = 3.0 to 7.8.
            patch.transform.localPosition = new Vector3(0, 0, 3 + i * 0.1f);
            patch.AddComponent<BoxCollider>();
            patch.AddComponent<MeshRenderer>();
            Make("Marker", parent: patch);
            return patch;
        });
        return concrete;
    }

    [Fact]
    public void ForkliftPlacesTwoBundlesOfSlabs()
    {
        Load(13);
        var dialogs = MainCamera();
        var lift = Add<lifter>("Forklift");
        lift.obj = Make("Forks");
        lift.obj.transform.localPosition = new Vector3(0, 50, 0);
        lift.waitLifter = Make("Lifter");
        // The lifter starts kinematic; placing the first bundle is expected to release it.
        lift.waitLifter.AddComponent<Rigidbody>().isKinematic = true;
        lift.slapsBundle1 = Many("Placed1-", 20);
        lift.slapsBundle2 = Many("Placed2-", 20);
        var first = Bundle();
        // After 0.04 s the bundle hangs from the forks with its strap hidden, kinematic and
        // without gravity.
        Engine.Run(0.04f);
        Assert.Same(lift.obj.transform, first.transform.parent);
        Assert.False(first.transform.GetChild(20).gameObject.activeSelf);
        Assert.True(first.GetComponent<Rigidbody>().isKinematic);
        Assert.False(first.GetComponent<Rigidbody>().useGravity);

        lift.gameObject.SendMessage("placeSalps");
        Engine.Run(7.5f);
        // The first placed bundle brings progress to 50 and shows all twenty Placed1- slabs within
        // 7.5 s.
        Assert.Equal(50, TimeController.Percentage);
        Assert.All(lift.slapsBundle1, slab => Assert.True(slab.activeSelf));
        Assert.False(lift.waitLifter.GetComponent<Rigidbody>().isKinematic);

        // Bundle 2 waits for a new pickup.
        lift.gameObject.SendMessage("placeSalps");
        Engine.Run(1);
        Assert.Equal(50, TimeController.Percentage);

        Bundle();
        Engine.Run(0.04f);
        lift.gameObject.SendMessage("placeSalps");
        Engine.Run(7.5f);
        Assert.All(lift.slapsBundle2, slab => Assert.True(slab.activeSelf));
        Assert.Equal(100, TimeController.Percentage);
        Assert.False(dialogs.Succeeded());
        // Success opens within one second after the second bundle brings progress to 100.
        Engine.Run(1);
        Assert.True(dialogs.Succeeded());
    }

    [Fact]
    public void RollerFlattensTheSandPilesThenTheLevelSucceeds()
    {
        Load(5);
        var dialogs = MainCamera();
        var roller = Make("Roller");
        roller.AddComponent<Rigidbody>();
        var sand = Add<smoothSand>("Drum", parent: roller);
        sand.mainCam = dialogs.gameObject;
        sand.carCam = Make("Roller camera");
        var patch = Make("Patch", "t2");
        patch.AddComponent<MeshRenderer>().enabled = false;
        var low = Make("Low pile", "roadSand1", patch);
        low.transform.localScale = new Vector3(1, 0.55f, 1);
        var marker = Make("Marker", parent: patch);
        var mud = Make("Mud", "t3");
        var high = Make("High pile", "roadSand1");
        high.transform.localScale = new Vector3(1, 110, 1);
        Engine.Run(0.02f);

        // A low pile, 0.55 high, disappears in one hit along with the patch marker while the patch
        // mesh shows; it adds nothing to progress.
        sand.gameObject.SendMessage("OnParticleCollision", low);
        Assert.False(low.activeSelf);
        Assert.False(marker.activeSelf);
        Assert.True(patch.GetComponent<MeshRenderer>().enabled);
        Engine.Run(0.02f);
        Assert.Equal(0, TimeController.Percentage);

        // 1035 hits wear the high pile from 110 down to about 6.5, and that brings progress to 100
        // on the next frame.
        for (int i = 0; i < 1035; i++) sand.gameObject.SendMessage("OnParticleCollision", high);
        Assert.Equal(6.5f, high.transform.localScale.y, 1);
        Engine.Run(0.02f);
        Assert.Equal(100, TimeController.Percentage);
        Assert.True(dialogs.HudHidden());
        // Finishing hides the HUD and turns the main camera on; success shows about three seconds
        // later.
        Assert.True(dialogs.GetComponent<Camera>().enabled);
        Engine.Run(3.1f);
        Assert.True(dialogs.Succeeded());
        Assert.True(roller.GetComponent<Rigidbody>().isKinematic);
        Engine.Run(3);
        // Three more seconds set the mud to 0.33 high and the patch's z scale near 1.055144.
        Assert.Equal(0.33f, mud.transform.localScale.y, 3);
        Near(new Vector3(1, 1, 1.055144f), patch.transform.localScale);
    }

    [Fact]
    public void WaterTruckWetsEachPatchThenTheLevelSucceeds()
    {
        Load(6);
        var dialogs = MainCamera();
        var wet = WaterTruck(dialogs);
        var scaled = Make("Wet patch", "t2");
        // Fifty patches, each hit once, take progress straight to 100.
        var patches = Many("Patch", 50, RodPatch);
        Engine.Run(0.02f);

        foreach (var patch in patches) wet.gameObject.SendMessage("OnParticleCollision", patch);
        Assert.All(patches, patch =>
        {
            Assert.False(patch.GetComponent<MeshCollider>().enabled);
            Assert.False(patch.transform.GetChild(0).GetComponent<MeshRenderer>().enabled);
            Assert.True(patch.GetComponent<MeshRenderer>().enabled);
        });
        Assert.Equal(100, TimeController.Percentage);
        Engine.Run(0.02f);
        Assert.True(dialogs.HudHidden());
        Engine.Run(2.5f);
        Assert.True(dialogs.Succeeded());
        Engine.Run(3);
        // The t2 object is stretched after success, as in the roller test.
        Near(new Vector3(1, 1, 1.055144f), scaled.transform.localScale);
    }

    [Fact]
    public void OnlyScene8LowersTheConcrete()
    {
        foreach (int scene in new[] { 6, 8 })
        {
            Load(scene);
            var wet = WaterTruck(MainCamera());
            Engine.Run(0.02f);
            wet.gameObject.SendMessage("OnParticleCollision", RodPatch(0));
            // Scene 8 lowers the concrete's y scale to 0.9995 after one hit; scene 6 leaves it at
            // 1.
            Assert.Equal(scene == 8 ? 0.9995f : 1, wet.concrete.transform.localScale.y, 5);
        }
    }

    [Fact]
    public void PaverCoversThePatchesThenTheLevelSucceeds()
    {
        Load(7);
        var dialogs = MainCamera();
        var paver = Paver(49);
        Engine.Run(0.04f);
        var first = GameObject.FindGameObjectsWithTag("rod")[0];
        // With 49 patches, progress reads 4 after 0.04 s. The first patch has lost its collider
        // and marker, but its material is still unset.
        Assert.Equal(4, TimeController.Percentage);
        Assert.False(first.GetComponent<BoxCollider>().enabled);
        Assert.False(first.transform.GetChild(0).gameObject.activeSelf);
        Assert.Null(first.GetComponent<MeshRenderer>().material);

        Engine.Run(1);
        Assert.Equal(100, TimeController.Percentage);
        Engine.Run(1.1f);
        // The new material is on every rod patch by 2.14 s, when success has shown.
        Assert.All(GameObject.FindGameObjectsWithTag("rod"), patch => Assert.Same(paver.newMaterial, patch.GetComponent<MeshRenderer>().material));
        Assert.True(dialogs.Succeeded());
        Assert.True(paver.GetComponent<Rigidbody>().isKinematic);

        // The dialog opens once: closed, it stays closed.
        dialogs.successDialog.SetActive(false);
        Engine.Run(1.1f);
        Assert.False(dialogs.Succeeded());
    }

    [Fact]
    public void PaverCountsAPatchOnce()
    {
        Load(7);
        Paver(1);
        Engine.Run(1);
        // One patch over a full second of frames gives 2 and no more, so a patch already covered
        // is not counted again.
        Assert.Equal(2, TimeController.Percentage);
    }
}

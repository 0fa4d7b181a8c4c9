/*
 * Drives the game's walking, pizza and bus components through their Unity messages and checks what
 * they switch on and off. Walker and Bus wire every field the tests read, and Crash delivers each
 * collision as an enter followed by an exit. Each test loads scene 20, then steps time with
 * Engine.Run and asserts the state after each span. The asserts therefore depend on how long each
 * span lasts.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

public class DrivingTests
{
    static maincharacter Walker()
    {
        // Make gives an active object, Hidden an inactive one and Button one whose Image starts
        // disabled. WalkerBoardsTheCar later checks that boarding flips these starting states.
        var walker = Add<maincharacter>("Walker");
        walker.gameObject.AddComponent<Animation>();
        walker.arrowmen = Make("Arrow to the car");
        walker.pizzalady = Hidden("Pizza lady");
        walker.menupizaaheading = Make("Heading");
        walker.canvas = Hidden("Car canvas");
        walker.carcamera = Hidden("Car camera");
        walker.joystick = Make("Joystick");
        walker.arrowcar = Hidden("Arrow to the delivery");
        walker.character = Make("Character");
        walker.charactersit = Hidden("Seated character");
        walker.gas = Button("Gas", false);
        walker.brake = Button("Brake", false);
        walker.handbrake = Button("HandBrake", false);
        walker.right = Button("Right", false);
        walker.left = Button("Left", false);
        walker.kkmh = Hidden("Speed");
        walker.rpm = Hidden("Rpm");
        walker.carcontrol = Hidden("Car control");
        return walker;
    }

    // The bus, its crash point at child 10 straight to the right of the main camera, three lives and
    // two traffic cars with their places 1 and 2.
    static heicalcollision Bus(GameDialogs dialogs)
    {
        // Tagged pause so the lives test can find it with FindWithTag and check that its collider
        // is turned off once the last life is gone.
        Add<BoxCollider>("Pause", "pause");
        var bus = Make("Bus");
        bus.AddComponent<Rigidbody>();
        bus.AddComponent<RadarSystem>();
        // Eleven parts, indices 0 to 10, so GetChild(10) exists to be moved out as the crash
        // point.
        for (int i = 0; i < 11; i++) Make("Part" + i, parent: bus);
        bus.transform.GetChild(10).localPosition = new Vector3(10, 0, 0);
        var hits = bus.AddComponent<heicalcollision>();
        hits.carcontrol = Make("Bus control");
        hits.cartitlecontrolbutton = Make("Tilt button");
        hits.carcamera = Make("Bus camera");
        hits.levelFailText = Add<TextMesh>("Fail text");
        // Three life objects, all active, matching lifeCount; a wall hit is expected to hide the
        // highest remaining index first.
        hits.playerLife = Many("Life", 3, i => Make("Life" + i));
        hits.lifeCount = 3;
        hits.traficCars = Many("Car", 2, i =>
        {
            // Each car is tagged cars, and tag = i + 1 gives the two cars places 1 and 2.
            var car = Make("Car" + i, "cars");
            car.AddComponent<BoxCollider>();
            car.AddComponent<CharterScript>().tag = i + 1;
            return car;
        });
        // Advances the engine once, with every field already set, before any collision is sent.
        Engine.Run(0.02f);
        return hits;
    }

    static void Crash(heicalcollision bus, Collider other)
    {
        // Enter and exit are sent in that order and wrap the same collider, so each call makes one
        // complete contact.
        bus.gameObject.SendMessage("OnCollisionEnter", new Collision(other));
        bus.gameObject.SendMessage("OnCollisionExit", new Collision(other));
    }

    /// <summary>
    /// A traffic car counts as driving while its CharterScript is enabled; a hit is expected to
    /// disable it for about three seconds.
    /// </summary>
    static bool Driving(GameObject car) => car.GetComponent<CharterScript>().enabled;

    [Fact]
    public void ParkingCubeHoldsTheCarForThreeSeconds()
    {
        Load(20);
        var car = Add<stopCar>("Car");
        var body = car.gameObject.AddComponent<Rigidbody>();
        var cube = Add<BoxCollider>("parkingcube");
        car.gameObject.SendMessage("OnTriggerEnter", cube);
        Assert.False(cube.gameObject.activeSelf);
        Assert.True(body.isKinematic);
        // The car is still kinematic at 2.9 s and is released by 3.1 s, which pins the hold
        // between those two times.
        Engine.Run(2.9f);
        Assert.True(body.isKinematic);
        Engine.Run(0.2f);
        Assert.False(body.isKinematic);
    }

    [Fact]
    public void WalkerBoardsTheCar()
    {
        Load(20);
        var walker = Walker();
        Engine.Run(0.02f);
        var door = Add<BoxCollider>("Cubecollidecar");
        walker.gameObject.SendMessage("OnTriggerEnter", door);
        // The static count rises to 1 with the single boarding.
        Assert.Equal(1, maincharacter.count);
        Assert.False(door.enabled);
        // The canvas, camera, seated figure, delivery arrow, gauges and controls, all inactive in
        // Walker, must now be active. The walking joystick and character must be switched off.
        Assert.All(new[] { walker.canvas, walker.carcamera, walker.charactersit, walker.arrowcar, walker.kkmh, walker.rpm, walker.carcontrol }, o => Assert.True(o.activeSelf));
        Assert.All(new[] { walker.gas, walker.brake, walker.handbrake, walker.right, walker.left }, o => Assert.True(o.GetComponent<Image>().enabled));
        Assert.False(walker.joystick.activeSelf);
        Assert.False(walker.character.activeSelf);
    }

    [Fact]
    public void PizzaDeliveryEndsInSuccess()
    {
        Load(20);
        var dialogs = MainCamera();
        var walker = Walker();
        walker.gameObject.SendMessage("OnTriggerEnter", Add<BoxCollider>("Parkingpizadelivery2"));
        Assert.False(walker.joystick.activeSelf);
        Assert.False(walker.arrowmen.activeSelf);
        Assert.True(walker.GetComponent<Animation>().IsPlaying("idle"));
        Assert.True(dialogs.rank3.activeSelf);
        Assert.True(walker.pizzalady.activeSelf);
        // Success has not shown at 10.1 s and has shown by 10.3 s, so the dialog follows the
        // trigger by roughly ten seconds.
        Engine.Run(10.1f);
        Assert.False(dialogs.Succeeded());
        Engine.Run(0.2f);
        Assert.True(dialogs.Succeeded());
        // A shown result dialog also stops game time.
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void BusPausesATrafficCarAndFailsOnACivilian()
    {
        Load(20);
        var dialogs = MainCamera();
        var bus = Bus(dialogs);
        var car = bus.traficCars[1];
        // Hitting the car at place 2 pauses it; after 3.02 s it drives again.
        Crash(bus, car.GetComponent<BoxCollider>());
        Assert.False(Driving(car));
        Engine.Run(3.02f);
        Assert.True(Driving(car));

        var civilian = Add<BoxCollider>("Civilian", "civilian");
        civilian.gameObject.AddComponent<Animation>();
        civilian.gameObject.AddComponent<CharterScript>();
        Crash(bus, civilian);
        Assert.Equal("You have killed a Civilian", bus.levelFailText.text);
        Assert.True(civilian.GetComponent<Animation>().IsPlaying("death"));
        Assert.False(civilian.enabled);
        Assert.False(bus.GetComponent<RadarSystem>().enabled);
        // A civilian costs no life: the last life object stays active while the level fails
        // outright.
        Assert.True(bus.playerLife[2].activeSelf);
        Engine.Run(0.04f);
        Assert.True(dialogs.GetComponent<Camera>().enabled);
        // Yaw 90 turns the main camera, at the origin, to face +x, where child 10 sits at (10, 0,
        // 0).
        Assert.Equal(90, dialogs.transform.eulerAngles.y, 3);
        Assert.False(dialogs.Failed());
        Engine.Run(4);
        Assert.True(dialogs.Failed());
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void BusDrivesOnEachCarHitAndLosesItsLivesOneByOne()
    {
        Load(20);
        var dialogs = MainCamera();
        var bus = Bus(dialogs);
        // Car 1 is hit at 0 s and car 0 at 1 s. At 3.02 s car 1 drives while car 0 still waits,
        // and at 4.02 s car 0 drives too. So each pause is timed from that car's own hit.
        Crash(bus, bus.traficCars[1].GetComponent<BoxCollider>());
        Engine.Run(1);
        Crash(bus, bus.traficCars[0].GetComponent<BoxCollider>());
        Engine.Run(2.02f);
        Assert.True(Driving(bus.traficCars[1]));
        Assert.False(Driving(bus.traficCars[0]));
        Engine.Run(1);
        Assert.True(Driving(bus.traficCars[0]));

        var wall = Add<BoxCollider>("Wall", "wall");
        // Counts down from index 2. Each wall hit hides playerLife[life] while the one below stays
        // shown, then 4.1 s passes before the next hit; failure only shows after the third hit.
        for (int life = 2; life >= 0; life--)
        {
            Assert.False(dialogs.Failed());
            Crash(bus, wall);
            Assert.False(bus.playerLife[life].activeSelf);
            if (life > 0) Assert.True(bus.playerLife[life - 1].activeSelf);
            Engine.Run(4.1f);
        }
        // With no lives left, the pause object's collider is disabled and the failed dialog is
        // shown.
        Assert.False(GameObject.FindWithTag("pause").GetComponent<BoxCollider>().enabled);
        Assert.True(dialogs.Failed());
    }
}

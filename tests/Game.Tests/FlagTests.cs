using System.Linq;
using UnityEngine;
using Xunit;

public class FlagTests : SceneTest
{
    [Fact]
    public void D5_BodyHelpersStoreVelocitiesFreezeSetGravityAndUnfreezeOnHits()
    {
        Rigidbody paused = Body("Paused", new Vector3(0, 50, 0));
        RigidbodyPause pause = Add<RigidbodyPause>(paused.gameObject);
        GameObject rig = Make("Rig", new Vector3(0, 100, 0));
        Add<Rigidbody>(rig);
        Rigidbody child = Add<Rigidbody>(Make("Child", default, rig.transform));
        // freeze is set before the first frame, so the child's constraints and gravity are already
        // set by the time of the first check.
        RigidbodyFreezeControl freeze = Add<RigidbodyFreezeControl>(rig);
        freeze.freeze = true;
        RigidbodyGravityControl gravity = Add<RigidbodyGravityControl>(rig);
        Rigidbody box = Body("Box", new Vector3(20, 0, 0));
        Add<BoxCollisionFreeze>(box.gameObject);
        Rigidbody rip = Body("Panel", new Vector3(40, 0, 0));
        rip.constraints = RigidbodyConstraints.FreezeAll;
        Add<PanelRip>(rip.gameObject);
        Rigidbody stop = Body("Stopped", new Vector3(60, 0, 0));
        stop.constraints = RigidbodyConstraints.FreezeAll;
        Add<TEST_stop_freeze>(stop.gameObject);
        Frames(1);
        Assert.Equal(RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation, child.constraints);
        Assert.False(child.useGravity);
        // Turning gravity on reaches the child's body, while the rig's own Rigidbody is left
        // kinematic.
        gravity.SetRigidbodyGravity(true);
        Assert.True(child.useGravity && rig.GetComponent<Rigidbody>().isKinematic);
        freeze.SetRigidbodyConstraints(false);
        Assert.Equal(RigidbodyConstraints.None, child.constraints);

        // Pause(true) stores both velocities. Zeroing them and calling Pause(false) brings back
        // (1, 2, 3) and (0, 1, 0), showing the stored values were kept apart from the live ones.
        paused.velocity = new Vector3(1, 2, 3);
        paused.angularVelocity = new Vector3(0, 1, 0);
        pause.Pause(true);
        paused.velocity = paused.angularVelocity = Vector3.zero;
        pause.Pause(false);
        Near(new Vector3(1, 2, 3), paused.velocity);
        Near(new Vector3(0, 1, 0), paused.angularVelocity);

        // A Planet-tagged body touching the panel leaves it at FreezeAll. An untagged ground body
        // touching the box leaves the box's constraints at None.
        Body("Planet", new Vector3(40.9f, 0, 0)).tag = "Planet";
        Body("Ground", new Vector3(20.9f, 0, 0));
        Frames(1);
        Assert.Equal(RigidbodyConstraints.None, box.constraints);
        Assert.Equal(RigidbodyConstraints.FreezeAll, rip.constraints);
        // A Player touch freezes the box's position and rotation. An untagged rock frees the
        // panel, and a second rock frees the stopped body.
        Body("Player", new Vector3(19.1f, 0, 0)).tag = "Player";
        Body("Rock", new Vector3(39.1f, 0, 0));
        Body("Rock", new Vector3(60.9f, 0, 0));
        Frames(1);
        Assert.Equal(RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation, box.constraints);
        Assert.Equal(RigidbodyConstraints.None, rip.constraints);
        Assert.Equal(RigidbodyConstraints.None, stop.constraints);
    }

    [Fact]
    public void D6_TheFlagIsGrabbedCarriedDroppedAndRivetedAndRingsWhileAtHome()
    {
        GameObject home = Make("Flag Home");
        home.tag = "Flag";
        Add<BoxCollider>(home).isTrigger = true;
        FlagLocation location = Add<FlagLocation>(home);
        GameObject ring = Make("Ring");
        Add<MeshRenderer>(ring);
        Add<RingEffect>(ring);
        // The ring is registered with Engine.Prefab; the home spawns copies of it under itself
        // while the flag is there.
        location.ring = Engine.Prefab(ring);
        // The flag sits 0.2 inside the home's trigger on layer 12; riveting is checked to move it
        // to layer 0.
        GameObject flag = Make("Flag Cube", new Vector3(0, 0, 0.2f), home.transform);
        flag.layer = 12;
        Add<BoxCollider>(flag).size = new Vector3(0.2f, 0.2f, 0.2f);
        Add<Rigidbody>(flag).useGravity = false;
        FlagCube cube = Add<FlagCube>(flag);
        GameObject carrier = Make("Carrier", new Vector3(3, 0, 0));
        Add<Rigidbody>(carrier).useGravity = false;
        Add<BoxCollider>(carrier);
        FlagInteract interact = Add<FlagInteract>(carrier);
        interact.flagGrab = Make("Grab Prompt");
        interact.flagGrab.SetActive(false);

        // After 1.1 seconds two rings exist, each with its up axis along world +z.
        Seconds(1.1f);
        RingEffect[] rings = home.GetComponentsInChildren<RingEffect>();
        Assert.Equal(2, rings.Length);
        Near(new Vector3(0, 0, 1), rings[0].transform.up);
        // 0.4 seconds on, the first ring is at half alpha and scale 1. After another 1.1 seconds
        // it has destroyed itself, which the == null check detects.
        Seconds(0.4f);
        Near(0.5f, rings[0].GetComponent<MeshRenderer>().material.color.a, 0.05f);
        Near(1, rings[0].transform.localScale.x, 0.1f);
        Seconds(1.1f);
        Assert.True(rings[0] == null);

        // At z -0.9 the carrier is near enough for the grab prompt; E takes the flag.
        carrier.transform.position = new Vector3(0, 0, -0.9f);
        Frames(1);
        Assert.True(interact.flagGrab.activeSelf);
        Press(KeyCode.E);
        // The ring count is noted at pickup; once the flag leaves home, the count must not grow.
        int ringsLeft = home.GetComponentsInChildren<RingEffect>().Length;
        carrier.transform.position = new Vector3(5, 5, 5);
        Seconds(1);
        Assert.False(interact.flagGrab.activeSelf);
        // Carried, the flag keeps an offset of (0, -1, -1) from the carrier: (5, 5, 5) gives (5,
        // 4, 4).
        Near(new Vector3(5, 4, 4), flag.transform.position, 0.05f);
        Assert.True(home.GetComponentsInChildren<RingEffect>().Length <= ringsLeft);

        // A wall half a unit ahead of the flag; when the carrier moves on, the flag stays at (5,
        // 4, 4).
        Body("Wall", new Vector3(5, 4, 4.5f));
        Frames(1);
        carrier.transform.position = new Vector3(5, 5, 15);
        Seconds(1);
        Near(new Vector3(5, 4, 4), flag.transform.position, 0.05f);
        // Riveting moves the flag to layer 0 and makes its collider solid.
        cube.RivetFlag();
        Assert.Equal(0, flag.layer);
        Assert.False(flag.GetComponent<BoxCollider>().isTrigger);
    }

    [Fact]
    public void D7_IndicatorsFaceTheCameraOrTheirTargetAndScaleWithDistance()
    {
        // The camera sits at z -10, so the holder at z 10 is 20 away and the goal at z 30 is 40
        // away.
        Scenes.MainCamera(new Vector3(0, 0, -10));
        GameObject face = Make("Face");
        Add<CameraFace>(face);
        GameObject away = Make("Away");
        Add<TestFaceScript>(away);
        GameObject spot = Make("Spotlight");
        Add<SpotlightFace>(spot).target = Make("Stage", new Vector3(10, 0, 0));
        GameObject look = Make("Look");
        Add<ANIM_CamLook>(look).player = Make("Actor", new Vector3(0, 10, 0));
        GameObject holder = Make("Holder", new Vector3(0, 0, 10));
        Flag_Face_Indicator indicator = Add<Flag_Face_Indicator>(Make("Indicator", default, holder.transform));
        indicator.scalar = 10;
        ScoreDisplay display = Add<ScoreDisplay>(Make("Display", default, Make("Goal", new Vector3(0, 0, 30)).transform));
        display.numbers = Scenes.Sprites("0", "1", "2", "3", "4", "5", "6", "7", "8", "9");
        display.scalar = 20;
        Frames(1);

        // CameraFace turns toward the camera and TestFaceScript turns away. SpotlightFace aims at
        // its target at x 10, and ANIM_CamLook aims at the actor above it.
        Near(new Vector3(0, 0, -1), face.transform.forward);
        Near(new Vector3(0, 0, 1), away.transform.forward);
        Near(new Vector3(1, 0, 0), spot.transform.forward);
        Near(new Vector3(0, 1, 0), look.transform.forward);
        Near(new Vector3(0, 0, 1), indicator.transform.forward);
        // Scale is distance over scalar. The indicator gives 20 / 10 = 2 and the display 40 / 20 =
        // 2, both per axis.
        Near(new Vector3(2, 2, 2), indicator.transform.localScale);
        Near(new Vector3(0, 5.5f, 10), indicator.transform.position);
        Near(new Vector3(0, 0, 1), display.transform.forward);
        Near(new Vector3(2, 2, 2), display.transform.localScale);
    }
}

/*
 * Runs single scene scripts in an otherwise empty engine. Each test builds a few objects by hand,
 * runs a fixed number of frames and checks positions, rotations, colours, velocities, files
 * written, or printed lines. No match is built, so each script is checked apart from the game.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SmallBehaviourTests : SceneTest
{
    [Fact]
    public void X2_SpinsAndOrbitsTurnAtTheirRates()
    {
        GameObject sun = Make("Sun");
        GameObject planet = Make("Planet", new Vector3(10, 0, 0));
        PlanetRotation orbit = Add<PlanetRotation>(planet);
        orbit.sun = sun;
        // A period of 4 s means one second covers a quarter orbit: from (10, 0, 0) to (0, 0, -10),
        // with the planet's yaw at 90.
        orbit.period = 4;
        GameObject pot = Make("Pot");
        Add<ANIM_Rotate>(pot);
        GameObject arm = Make("Arm");
        // The arm starts at 20 degrees on z, past the 15 the assertion speaks of, so the titlecard
        // script should push it back.
        arm.transform.rotation = Quaternion.Euler(0, 0, 20);
        Rigidbody armBody = Add<Rigidbody>(arm);
        armBody.useGravity = false;
        Add<WobblingTitlecardRotation>(Make("Titlecard")).scrapperBit = arm;
        GameObject title = Make("Title");
        Add<Rigidbody>(title).useGravity = false;
        TitleWiggle wiggle = Add<TitleWiggle>(title);
        wiggle.targetPoint = new Vector3(0, 10, 0);
        wiggle.project = Make("Project", new Vector3(0, 0, 5));

        Seconds(1);

        Near(new Vector3(0, 0, -10), planet.transform.position);
        Near(90, planet.transform.eulerAngles.y);
        // The pot's yaw after one second shows a spin of 30 degrees per second.
        Near(30, pot.transform.eulerAngles.y, 0.1f);
        Assert.True(armBody.angularVelocity.z < 0, "the arm past 15 degrees is pushed back");
        Assert.True(title.transform.position.y > 1, "the title drifts toward its point");
    }

    [Fact]
    public void X3_FollowersTrackTheirTargets()
    {
        GameObject target = Make("Target", new Vector3(1, 2, 3));
        target.transform.rotation = Quaternion.Euler(0, 30, 0);
        GameObject follower = Make("Follower");
        Follow follow = Add<Follow>(follower);
        follow.target = target;
        follow.offset = new Vector3(0, 5, 0);
        GameObject copier = Make("Copier");
        Add<CopyRotation>(copier).target = target;
        GameObject child = Make("Child", default, target.transform);
        child.transform.localRotation = Quaternion.Euler(10, 0, 0);
        Add<ParentOffset>(child);

        Frames(2);

        // The follower sits at the target plus its offset: (1, 2, 3) + (0, 5, 0).
        Near(new Vector3(1, 7, 3), follower.transform.position);
        // The copier's yaw is the target's 30 plus 180.
        Near(210, copier.transform.eulerAngles.y);
        // The child's local yaw becomes 180, while its local tilt of 10 on x is kept.
        Near(180, child.transform.localEulerAngles.y);
        Near(10, child.transform.localEulerAngles.x);
    }

    [Fact]
    public void X1_RandomLooksPickFromTheirColoursAndPlaces()
    {
        var colours = new List<Color> { new Color(0, 1, 0), new Color(1, 1, 0), new Color(0, 1, 1), new Color(1, 0, 1) };
        GameObject panel = Make("Dance Panel");
        Material glow = Add<MeshRenderer>(panel).material;
        DanceFloorPanel dance = Add<DanceFloorPanel>(panel);
        // The panel gets only the first two colours, so the set of emission colours seen later
        // must equal exactly those two.
        dance.possibleColors = colours.Take(2).ToList();
        GameObject board = Make("Board");
        Add<MeshRenderer>(board);
        Add<RandomizeBoard>(board).possibleColors = colours;
        GameObject cube = Make("Cube");
        Add<RandomCube>(cube);
        Frames(1);
        Assert.Equal(Color.red, glow.color);
        Assert.Equal(Color.white, glow.GetColor("_EmissionColor"));
        Assert.Contains(board.GetComponent<MeshRenderer>().material.color, colours);
        Vector3 p = cube.transform.position;
        // The cube ends at least 17 from the origin on each axis. x may have either sign, while y
        // and z are positive.
        Assert.True(Mathf.Abs(p.x) >= 17 && p.y >= 17 && p.z >= 17);

        var seen = new HashSet<Color>();
        Seconds(0.5f);
        // Twelve samples 0.25 s apart, after a 0.5 s wait, catch the emission colour as it
        // changes.
        for (int i = 0; i < 12; i++)
        {
            Seconds(0.25f);
            seen.Add(glow.GetColor("_EmissionColor"));
        }
        Assert.Equal(dance.possibleColors.ToHashSet(), seen);
        Press(KeyCode.RightArrow);
        // Right arrow turns the panel off: black emission, a white base colour, and the script
        // disabled.
        Assert.Equal(Color.black, glow.GetColor("_EmissionColor"));
        Assert.Equal(Color.white, glow.color);
        Assert.False(dance.enabled);
    }

    [Fact]
    public void X4_PushesAndSpawnsLaunchDropSpawnDrawAndMove()
    {
        Rigidbody launched = Add<Rigidbody>(Make("Launched"));
        launched.useGravity = false;
        Add<CubeLaunch>(launched.gameObject).target = Make("Target", new Vector3(1, 0, 0));
        GameObject pot = Make("Pot", new Vector3(0, 0, 20));
        Rigidbody potBody = Add<Rigidbody>(pot);
        potBody.useGravity = false;
        potBody.constraints = RigidbodyConstraints.FreezeAll;
        Add<BoxCollider>(pot);
        ANIM_potLaunch potLaunch = Add<ANIM_potLaunch>(pot);
        potLaunch.floorPanel = Make("Floor Panel");
        GameObject catcher = Make("Catcher", new Vector3(0, 0, 22));
        Add<BoxCollider>(catcher).isTrigger = true;
        ButtonInteract button = Add<ButtonInteract>(Make("Button"));
        button.spawner = Make("Spawner", new Vector3(5, 5, 5));
        button.toy = Engine.Prefab(Make("Toy"));
        Rigidbody drawn = Add<Rigidbody>(Make("Drawn", new Vector3(-40, 0, 0)));
        drawn.useGravity = false;
        Add<BoxCollider>(drawn.gameObject);
        Add<TEST_DrawnToScrapper>(drawn.gameObject).scrapper = Make("Scrapper", new Vector3(-40, 0, 10));
        GameObject wall = Make("Wall", new Vector3(-40, 0, 3));
        Add<Wall>(wall);
        Rigidbody brick = Add<Rigidbody>(Make("Brick", default, wall.transform));
        brick.useGravity = false;
        brick.constraints = RigidbodyConstraints.FreezeAll;
        Add<BoxCollider>(brick.gameObject);
        GameObject mover = Make("Mover", new Vector3(0, 50, 0));
        Add<TEST_Cube_Move>(mover);
        Frames(1);
        // The launch toward a target 1 unit along x gives a velocity of (20, 0, 0).
        Near(new Vector3(20, 0, 0), launched.velocity);

        Press(KeyCode.RightArrow);
        Assert.False(potLaunch.floorPanel.activeSelf);
        // Right arrow hides the floor panel and sends the pot along z at 12. Within 0.1 s, near
        // the catcher at z = 22, the panel is shown again.
        Near(new Vector3(0, 0, 12), potBody.velocity);
        Seconds(0.1f);
        Assert.True(potLaunch.floorPanel.activeSelf);
        Press(KeyCode.Q);
        // Q spawns a copy of the toy prefab at the spawner's position.
        Near(new Vector3(5, 5, 5), GameObject.Find("Toy(Clone)").transform.position);
        Assert.True(drawn.velocity.z > 0);
        Seconds(0.2f);
        // The drawn body heads toward the scrapper at z = 10 and passes the wall at z = 3 within
        // 0.2 s, which unfreezes the brick parented to the wall.
        Assert.Equal(RigidbodyConstraints.None, brick.constraints);
        Input.SetAxis("Horizontal", 1);
        Seconds(1);
        // A horizontal axis of 1 held for one second moves the mover 1 unit along x.
        Near(new Vector3(1, 50, 0), mover.transform.position, 0.05f);
    }

    [Fact]
    public void X5_TheLaserStretchesARedCubeToWhatItsRayHits()
    {
        GameObject pointer = Make("Pointer");
        Add<TEST_SCRIPT_laser>(pointer);
        Add<BoxCollider>(Make("Target", new Vector3(0, 0, 10)));
        Frames(2);
        GameObject laser = GameObject.Find("Cube");
        Assert.Null(laser.GetComponent<BoxCollider>());
        Assert.Equal(Color.red, laser.GetComponent<MeshRenderer>().material.color);
        // The ray from the origin hits the near face of the unit box at z = 9.5. The laser cube is
        // centred halfway, at 4.75, and stretched to 9.5 long with a 0.1 cross-section.
        Near(new Vector3(0, 0, 4.75f), laser.transform.position);
        Near(new Vector3(0.1f, 0.1f, 9.5f), laser.transform.localScale);
    }

    [Fact]
    public void X6_ScreenshotScriptsWriteANumberedPngEachFrame()
    {
        // The temporary folder serves both as persistentDataPath and, for the frames, as the
        // working directory, so both scripts write their files under it.
        string folder = Directory.CreateTempSubdirectory().FullName, before = Directory.GetCurrentDirectory();
        Application.persistentDataPath = folder;
        Add<ScreenshotControls>(Make("Controls")).path = "shots";
        Add<CameraScreenCap>(Make("Camera"));
        try
        {
            Directory.SetCurrentDirectory(folder);
            Frames(3);
        }
        finally { Directory.SetCurrentDirectory(before); }
        foreach (string name in new[] { "shots/screenshot", "screenshots/screenshot" })
            Assert.All(Enumerable.Range(0, 3), i => Assert.Equal(0x89, File.ReadAllBytes(Path.Combine(folder, name + i + ".png"))[0]));
        Directory.Delete(folder, true);
    }

    [Fact]
    public void X7_DebugScriptsPrintCollisionsAndLayersAndSetTheSubjectsFlag()
    {
        var printed = new List<string>();
        // Printed lines are captured in a list so the test can check them.
        Engine.Log = printed.Add;
        GameObject speaker = Make("Speaker");
        Add<BoxCollider>(speaker);
        Add<Rigidbody>(speaker).useGravity = false;
        Add<TEST_Collision_Speaker>(speaker);
        Add<BoxCollider>(Make("Post", new Vector3(0.5f, 0, 0)));
        GameObject button = Make("Button");
        // The button's layer number is what is expected to be printed, as the string "5".
        button.layer = 5;
        Add<buttonTest>(button);
        TestSubjectTurnOff subject = Add<TestSubjectTurnOff>(Make("Subject"));
        Add<TestEnableTurnOff>(subject.gameObject);
        Frames(1);
        Assert.Contains("Speaker (UnityEngine.GameObject) collided with Post (UnityEngine.GameObject)", printed);
        Assert.Contains("5", printed);
        Assert.True(subject.thingy);
    }
}

/*
 * Tests for four cutscene scripts, each stepped forward by the right arrow key. A test builds the
 * objects a choreography points at and sets its target positions and rotations. It then runs one
 * frame so the choreography's start-up code sees them, and alternates steps with checks on what
 * each step changed: active poses, rivet joints, gravity flags, camera offsets, rotations and
 * parents. Objects the cutscene should reveal are made inactive, so a test can see the
 * choreography switch them on. Angles are read back as Euler values, so a yaw of -90 is checked as
 * 270.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CutsceneTests : SceneTest
{
    /// <summary>
    /// Builds a named object, adds each listed component type, then deactivates it, so a later
    /// activeSelf of true can only come from the choreography.
    /// </summary>
    static GameObject Off(string name, params System.Type[] components)
    {
        GameObject g = Make(name);
        foreach (System.Type c in components) g.AddComponent(c);
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Presses the right arrow and then lets the given time pass. The default of 1.1 seconds gives
    /// a step's movement time to arrive before the checks; tests pass 0 where the step should take
    /// effect with no wait.
    /// </summary>
    static void Next(float wait = 1.1f)
    {
        Press(KeyCode.RightArrow);
        Seconds(wait);
    }

    [Fact]
    public void U5_ChoreographyStepsThroughItsStagesToTheKnockdown()
    {
        var printed = new List<string>();
        // Every logged line is kept so the last check can pick out the numbered stage lines in the
        // order they were written.
        Engine.Log = printed.Add;
        Choreography show = Add<Choreography>(Make("Viewer"));
        show.startingPosition = new Vector3(0, 0, -20);
        show.targetPosition = new Vector3(0, 5, -10);
        show.targetRotation = new Vector3(20, 0, 0);
        show.targetRotation2 = new Vector3(0, 45, 0);
        show.targetPositions = new List<Vector3> { new Vector3(10, 0, 0), new Vector3(-10, 0, 0) };
        show.targetRotations = new List<Vector3> { new Vector3(0, 90, 0), new Vector3(0, -90, 0) };
        show.robotTargetRotations = new List<Vector3> { new Vector3(0, 30, 0) };
        show.arm = Make("Arm");
        show.head = Make("Head");
        show.animBody = Make("Body Pose");
        show.targetArmRotation = new Vector3(10, 0, 0);
        show.pose0 = Make("Pose 0");
        show.pose1 = Off("Pose 1");
        show.testSubject = Make("Subject");
        // The subject starts frozen, so the check after the third step that its arm's constraints
        // are None shows that step released it.
        Add<RigidbodyFreezeControl>(show.testSubject).freeze = true;
        // The arm is a child of the subject; its Rigidbody is the one whose constraints are
        // checked after the third step.
        Rigidbody subject = Add<Rigidbody>(Make("Subject Arm", default, show.testSubject.transform));
        show.cube = Make("Cube");
        show.rivet = Off("Rivet", typeof(Rigidbody), typeof(Gravity));
        show.targetRivet = Off("Target Rivet", typeof(Gravity));
        show.rivet2 = Off("Rivet 2", typeof(Rigidbody), typeof(Gravity));
        show.targetRivet2 = Off("Target Rivet 2");
        show.body = Make("Riveted Body");
        show.bodyParent = Make("Robot");
        Add<BoxCollider>(show.bodyParent);
        Add<RigidbodyFreezeControl>(show.bodyParent).freeze = true;
        Add<RigidbodyGravityControl>(show.bodyParent);
        Add<RagdollSwitch>(show.bodyParent);
        // Gravity is off on both bodies so that only the cutscene moves them during the waits.
        foreach (Rigidbody r in new[] { subject, Add<Rigidbody>(show.bodyParent) }) r.useGravity = false;
        // One frame runs start-up, which puts the viewer at startingPosition before any step.
        Frames(1);
        Near(show.startingPosition, show.transform.position);

        Next();
        // The first step moves the viewer to targetPosition; the 1.1 second wait lets it arrive
        // within 0.1.
        Near(show.targetPosition, show.transform.position, 0.1f);
        Next();
        // The second step swaps pose0 for pose1, shows the rivet and joins the cube to it with a
        // FixedJoint.
        Assert.True(!show.pose0.activeSelf && show.pose1.activeSelf && show.rivet.activeSelf);
        Assert.Same(show.rivet.GetComponent<Rigidbody>(), show.cube.GetComponent<FixedJoint>().connectedBody);
        Next();
        Assert.Equal(RigidbodyConstraints.None, subject.constraints);
        Next();
        // The fourth step sends the viewer to the first of targetPositions, (10, 0, 0).
        Near(show.targetPositions[0], show.transform.position, 0.1f);
        Next();
        Next();
        // Two steps later pose1 has turned to the yaw of the only robotTargetRotations entry, 30
        // degrees.
        Near(30, show.pose1.transform.eulerAngles.y, 0.5f);
        Next();
        Next();
        Next();
        // After three more steps the target rivet is shown, the rivet's Gravity is mobile and the
        // target rivet's Gravity is on.
        Assert.True(show.targetRivet.activeSelf && show.rivet.GetComponent<Gravity>().mobile && show.targetRivet.GetComponent<Gravity>().on);
        Next();
        // The viewer's yaw now matches targetRotation2.y, 45.
        Near(45, show.transform.eulerAngles.y, 0.5f);
        Next();
        Next();
        // Two steps on, the riveted body is joined to the second rivet and the arm has turned to
        // targetArmRotation.x, 10 degrees.
        Assert.Same(show.rivet2.GetComponent<Rigidbody>(), show.body.GetComponent<FixedJoint>().connectedBody);
        Near(10, show.arm.transform.localEulerAngles.x, 0.5f);
        Next();
        Assert.True(show.targetRivet2.activeSelf && show.rivet2.GetComponent<Gravity>().mobile);
        // The last step frees the second rivet, shows its target and leaves the robot's
        // BoxCollider disabled.
        Assert.False(show.bodyParent.GetComponent<BoxCollider>().enabled);
        // Only log lines that parse as integers are kept. The exact sequence, with 8 after 1 and
        // 12 logged twice, is what the stages write, so a skipped or reordered stage fails here.
        Assert.Equal(new[] { "1", "8", "2", "3", "4", "5", "6", "7", "12", "9", "10", "11", "12" }, printed.Where(p => int.TryParse(p, out _)));
    }

    [Fact]
    public void U6_TreasureTroveDemoShowsCubesSpinsRivetsAndSwapsPoses()
    {
        TreasureTroveChoreography show = Add<TreasureTroveChoreography>(Make("Demo"));
        GameObject spawner = Make("Spawner");
        // The three cubes are children of Spawner, so the local position checked after the Space
        // presses is relative to it.
        show.cubes = Enumerable.Range(0, 3).Select(i => { GameObject c = Off("Cube" + i); c.transform.SetParent(spawner.transform); return c; }).ToList();
        // Only the first starting cube has a Rigidbody; the rivet step later joins that body to
        // the rivet.
        show.startingCubes = new List<GameObject> { Off("Start Cube", typeof(Rigidbody)), Off("Start Cube 2") };
        show.rivet = Off("Rivet", typeof(Rigidbody), typeof(Gravity));
        show.targetRivet = Off("Target Rivet");
        show.pose0 = Make("Pose 0");
        show.pose0a = Make("Pose 0a");
        show.pose1 = Off("Pose 1");
        show.pose2 = Off("Pose 2");
        show.pose3 = Off("Pose 3");
        show.cylinders = new List<GameObject> { Off("Cylinder") };
        show.targetRotations = new List<Vector3> { new Vector3(0, 90, 0), new Vector3(0, 180, 0) };
        Frames(1);

        // This demo's steps need no wait: the first shows the cylinder and the second shows both
        // starting cubes.
        Next(0);
        Assert.True(show.cylinders[0].activeSelf);
        Next(0);
        Assert.True(show.startingCubes.All(c => c.activeSelf));
        // Two Space presses reveal the first two cubes and leave the third off. The second cube
        // sits at local z 1.5 with x within 0.1 of zero.
        Press(KeyCode.Space);
        Press(KeyCode.Space);
        Assert.Equal(new[] { true, true, false }, show.cubes.Select(c => c.activeSelf));
        Near(1.5f, show.cubes[1].transform.localPosition.z);
        Assert.InRange(show.cubes[1].transform.localPosition.x, -0.1f, 0.1f);
        // The next step hides every cube again.
        Next(0);
        Assert.True(show.cubes.All(c => !c.activeSelf));
        Next(0);
        Assert.True(!show.pose0.activeSelf && show.pose1.activeSelf);
        // This step starts turning pose1 through targetRotations: one second in, it faces the
        // first entry (yaw 90), and 1.1 seconds later the second (yaw 180).
        Next(0);
        Seconds(1);
        Near(90, show.pose1.transform.eulerAngles.y, 0.5f);
        Seconds(1.1f);
        Near(180, show.pose1.transform.eulerAngles.y, 0.5f);
        Next(0);
        // The rivet step joins the first starting cube to the rivet, shows the rivet and its
        // target, and makes the rivet's Gravity mobile.
        Assert.Same(show.rivet.GetComponent<Rigidbody>(), show.startingCubes[0].GetComponent<FixedJoint>().connectedBody);
        Assert.True(show.rivet.activeSelf && show.targetRivet.activeSelf && show.rivet.GetComponent<Gravity>().mobile);
        Next(0);
        // The last step swaps poses 0a and 1 for poses 2 and 3.
        Assert.True(!show.pose0a.activeSelf && !show.pose1.activeSelf && show.pose2.activeSelf && show.pose3.activeSelf);
    }

    [Fact]
    public void U7_JumpSceneStepsItsShotsToTheFinalPose()
    {
        // The robot stands at (10, 0, 30), and its camera is a disabled child one unit above it.
        GameObject robot = Make("Robot", new Vector3(10, 0, 30));
        Animator anim = Add<Animator>(robot);
        GameObject playerCamera = Make("Robot Camera", new Vector3(0, 1, 0), robot.transform);
        Add<Camera>(playerCamera).enabled = false;
        Add<TestAICameraSmooth>(playerCamera);
        GameObject viewer = Make("Viewer");
        // Follow keeps the viewer at the robot's position plus offset; the first step changes that
        // offset.
        Follow follow = Add<Follow>(viewer);
        follow.target = robot;
        follow.offset = new Vector3(0, 0, -10);
        JumpSceneChoreography show = Add<JumpSceneChoreography>(viewer);
        show.playerCamera = playerCamera;
        show.robot = robot;
        show.finalPose = Off("Final Pose");
        show.viewerCameraTargetOffset = new Vector3(10, 0, 0);
        show.viewerCameraTargetRotation = new Vector3(0, -90, 0);
        show.cameraTargetRotation = new Vector3(0, 180, 0);
        show.viewerCameraTargetPositionFinal = new Vector3(0, 50, 0);
        Frames(1);

        // The first step enables the robot camera and sets Follow's offset to
        // viewerCameraTargetOffset. The viewer then sits at (10, 0, 30) + (10, 0, 0) = (20, 0,
        // 30), with a yaw of -90 read back as 270.
        Next();
        Assert.True(playerCamera.GetComponent<Camera>().enabled);
        Near(new Vector3(10, 0, 0), follow.offset, 0.1f);
        Near(new Vector3(20, 0, 30), viewer.transform.position, 0.1f);
        Near(270, viewer.transform.eulerAngles.y, 0.5f);
        Next();
        // The second step turns the robot camera to cameraTargetRotation's yaw of 180, checked
        // within 1.5 degrees.
        Near(180, playerCamera.transform.eulerAngles.y, 1.5f);
        Next(0);
        // This step sets the Animator's jumping flag at once.
        Assert.True(anim.GetBool("jumping"));
        Next();
        // The next step walks the robot (MovementY 1) while it turns. After 1.1 seconds its yaw is
        // about 49.5, and by the following step it has stopped (MovementY 0) at 270.
        Assert.Equal(1, anim.GetFloat("MovementY"));
        Near(49.5f, robot.transform.eulerAngles.y, 1);
        Next();
        Assert.Equal(0, anim.GetFloat("MovementY"));
        Near(270, robot.transform.eulerAngles.y, 0.5f);
        // Two instant steps, then walking resumes.
        Next(0);
        Next(0);
        Assert.Equal(1, anim.GetFloat("MovementY"));
        Next();
        // The last step turns off both the robot camera and Follow, shows the final pose and
        // brings the viewer to viewerCameraTargetPositionFinal.
        Assert.False(playerCamera.GetComponent<Camera>().enabled || follow.enabled);
        Assert.True(show.finalPose.activeSelf);
        Near(show.viewerCameraTargetPositionFinal, viewer.transform.position, 0.5f);
    }

    [Fact]
    public void U8_SolarRevealAnimatesThenParentsToThePlanetAndTheSun()
    {
        TEST_solar_reveal_choreography show = Add<TEST_solar_reveal_choreography>(Make("Reveal Camera"));
        show.model = Make("Model");
        Animator anim = Add<Animator>(show.model);
        show.targetPlanet = Make("Planet", new Vector3(100, 0, 0));
        show.sun = Make("Sun", new Vector3(0, 0, 500));
        Add<Light>(show.sun);
        // There are five targets: position (i, i, i) and yaw 10 × i. The planet stage uses index
        // 3, so (3, 3, 3) and 30 degrees; the sun stage heads for index 4, (4, 4, 4).
        show.positionTargets = Enumerable.Range(0, 5).Select(i => new Vector3(i, i, i)).ToList();
        show.rotationTargets = Enumerable.Range(0, 5).Select(i => new Vector3(0, 10 * i, 0)).ToList();
        show.hinges = Enumerable.Range(0, 3).Select(i => Make("Hinge" + i)).ToList();
        show.hideObjects = new List<GameObject> { Make("Station") };
        Frames(1);
        Near(0, show.transform.eulerAngles.y);

        // The first press only sets the Animator's start flag.
        Press(KeyCode.RightArrow);
        Assert.True(anim.GetBool("start"));
        // The second press parents the camera to the planet and places it at positionTargets[3]
        // and rotationTargets[3] in the planet's local space.
        Press(KeyCode.RightArrow);
        Assert.Same(show.targetPlanet.transform, show.transform.parent);
        Near(new Vector3(3, 3, 3), show.transform.localPosition);
        Near(30, show.transform.localEulerAngles.y);
        // The third press reparents to the sun and hides each object in hideObjects.
        Press(KeyCode.RightArrow);
        Assert.Same(show.sun.transform, show.transform.parent);
        Assert.False(show.hideObjects[0].activeSelf);
        // The check only asks that the distance to (4, 4, 4) at least halve in 3 seconds, so it
        // holds for any easing that gets that far.
        Vector3 from = show.transform.localPosition;
        Seconds(3);
        Assert.True((show.transform.localPosition - new Vector3(4, 4, 4)).magnitude < (from - new Vector3(4, 4, 4)).magnitude * 0.5f);
    }
}

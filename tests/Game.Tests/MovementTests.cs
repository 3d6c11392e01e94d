/*
 * Tests for cube and planet gravity, player and bot movement, jump targeting, camera rotation, bot
 * pathing and the grav jump, run inside MatchTest. Some tests start a full match from Scenes and
 * let the countdown finish. Others assemble only the components they need and step frames or
 * seconds. They then compare positions, velocities, orientations and animator parameters within
 * tolerances. Wall and Place are shared helpers: Place repositions a player or bot and clears its
 * velocity between stages of a single test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MovementTests : MatchTest
{
    /// <summary>
    /// A box collider of the given size carrying the Wall component, which the jump targeting is
    /// expected to treat as a landing surface.
    /// </summary>
    static GameObject Wall(Vector3 at, Vector3 size)
    {
        GameObject wall = Make("Wall", at);
        Add<Wall>(wall);
        Add<BoxCollider>(wall).size = size;
        return wall;
    }

    /// <summary>Puts a player somewhere on the cube facing a way, as if it had walked there.</summary>
    static void Place(GameObject player, Vector3 at, Quaternion facing)
    {
        player.transform.position = at;
        player.transform.rotation = facing;
        // Clearing velocity keeps each stage independent of momentum left over from the previous
        // one. For the human player, the rotation target is set too, so its own turning starts
        // from the new facing.
        player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        if (player.GetComponent<playerMovementt>() is playerMovementt human) human.targetRotationX = facing;
    }

    [Fact]
    public void V1_CubeGravityPullsTowardTheGridOrAlongTheFarthestAxisAndPlanetsHoldWhatTheyTouch()
    {
        // Cube gravity is checked from several positions. (20, 0, 0) is pulled along −x; (20, 20,
        // 0) along the diagonal (−1, −1, 0); (100, 60, 0) only along x, the larger coordinate; and
        // (20, 0, 5) has its gravity switched off after the first frame.
        Rigidbody beside = Body("Beside", new Vector3(20, 0, 0)), corner = Body("Corner", new Vector3(20, 20, 0));
        Rigidbody far = Body("Far", new Vector3(100, 60, 0)), off = Body("Off", new Vector3(20, 0, 5));
        foreach (Rigidbody b in new[] { beside, corner, far, off }) Add<ArtificialGravity>(b.gameObject);
        GameObject planet = Make("Planet", new Vector3(0, -200, 0));
        Add<BoxCollider>(planet);
        Rigidbody lander = Body("Lander", new Vector3(0, -200, 0));
        ArtificialGravity planetGravity = Add<ArtificialGravity>(lander.gameObject);
        // In solar_system mode, a body touching its planet is expected to be parented to it.
        planetGravity.currentMap = playerMovementt.Map.solar_system;
        planetGravity.currentPlanet = planet;
        Frames(1);
        off.GetComponent<ArtificialGravity>().gravityOn = false;
        Frames(1);
        Vector3 held = off.velocity;
        Frames(1);

        // Each expected speed is 2 × 49 × Step in the direction of the pull. The body whose
        // gravity was turned off must keep the velocity it had one frame earlier.
        Near(new Vector3(-2 * 49 * Step, 0, 0), beside.velocity);
        Near(new Vector3(-1, -1, 0).normalized * 2 * 49 * Step, corner.velocity);
        Near(2 * 49 * Step, Mathf.Abs(far.velocity.x));
        Near(0, far.velocity.y);
        Near(held, off.velocity);
        Assert.Same(planet.transform, lander.transform.parent);
    }

    [Fact]
    public void V2_ThePlayerTurnsWalksRoundEdgesFallsJumpsAndLandsOnAWall()
    {
        Scenes.MatchScene m = Match(targetScore: 0);
        Wall(new Vector3(8, 17.5f, -4), new Vector3(4, 4, 0.2f));
        Countdown();
        Animator anim = m.human.GetComponent<Animator>();
        // A Mouse X of 22.5 for a single frame turns the player to a yaw of 45°, and holding
        // Vertical drives MovementY to 1.
        Input.SetAxis("Mouse X", 22.5f);
        Input.SetAxis("Vertical", 1);
        Frames(1);
        Input.SetAxis("Mouse X", 0);
        Seconds(1);
        Near(45, m.human.transform.eulerAngles.y, 0.1f);
        Assert.Equal(1, anim.GetFloat("MovementY"));
        Input.SetAxis("Vertical", 0);

        Place(m.human, new Vector3(8, 17, -8), Quaternion.identity);
        Frames(1);
        Press(KeyCode.Space);
        Assert.True(anim.GetBool("regularJump"));
        // Calling RegularJump directly gives an upward speed of about 9.8.
        m.human.SendMessage("RegularJump");
        Frames(1);
        Near(9.8f, m.human.GetComponent<Rigidbody>().velocity.y, 0.1f);
        Place(m.human, new Vector3(8, 17, -8), Quaternion.identity);
        // G switches to the grav jump. While it flies, the main camera's culling mask drops bits
        // 10 and 11 (3 << 10), and the player moves toward +z, where the wall stands.
        Press(KeyCode.G);
        Press(KeyCode.Space);
        Assert.True(anim.GetBool("jumping"));
        m.human.SendMessage("GravJump");
        Assert.Equal(~(3 << 10), Camera.main.cullingMask);
        Frames(1);
        Assert.True(m.human.GetComponent<Rigidbody>().velocity.z > 1);
        // Up to 180 frames are allowed for landing. After landing, velocity is zero and up points
        // at −z, the wall's normal toward the player.
        for (int i = 0; i < 180 && anim.GetBool("jumping"); i++) Frames(1);
        Assert.False(anim.GetBool("jumping"));
        Near(Vector3.zero, m.human.GetComponent<Rigidbody>().velocity);
        Near(new Vector3(0, 0, -1), m.human.transform.up);

        // Starting at x = 15.9 facing +x, a second of walking carries the player over the cube's
        // edge onto the +x face, where up becomes (1, 0, 0).
        Place(m.human, new Vector3(15.9f, 17, 0), Quaternion.Euler(0, 90, 0));
        Seconds(1);
        Near(new Vector3(1, 0, 0), m.human.transform.up, 0.05f);
        Assert.True(m.human.transform.position.x > 16);

        Place(m.human, new Vector3(0, 40, 0), Quaternion.identity);
        Seconds(0.5f);
        float falling = m.human.GetComponent<Rigidbody>().velocity.y;
        Seconds(1);
        // Over one second of free fall above the cube, the downward speed grows by about 9.8.
        Near(-9.8f, m.human.GetComponent<Rigidbody>().velocity.y - falling, 0.05f);
    }

    static playerMovementt PlanetWalker(GameObject planet, Vector3 at)
    {
        GameObject player = Make("Player", at);
        player.tag = "Player";
        Add<Rigidbody>(player);
        Add<BoxCollider>(player).size = new Vector3(1, 2, 1);
        Add<Animator>(player);
        playerMovementt move = Add<playerMovementt>(player);
        move.camGyro = Make("Camera Gyro", new Vector3(0, 0.5f, 0), player.transform);
        move.cam = Scenes.MainCamera(default, move.camGyro.transform).gameObject;
        Add<CameraRotation>(move.camGyro).cam = move.cam;
        // The same object serves as both head and head gyro.
        move.head = move.headGyro = Make("Head", new Vector3(0, 0.8f, 0), player.transform);
        GameObject marker = Make("Jump Target", default, player.transform);
        Add<MeshRenderer>(marker);
        Add<JumpTarget>(marker);
        move.currentMap = playerMovementt.Map.solar_system;
        move.currentPlanet = planet;
        return move;
    }

    static GameObject Planet(string name, Vector3 at, float size)
    {
        GameObject planet = Make(name, at);
        Add<BoxCollider>(Make("Surface", default, planet.transform)).size = new Vector3(size, size, size);
        return planet;
    }

    [Fact]
    public void V3_ThePlayerWalksRoundItsPlanetAndJumpsToTheNextOne()
    {
        GameObject home = Planet("Home", Vector3.zero, 8), next = Planet("Next", new Vector3(0, 5, 20), 4);
        playerMovementt walker = PlanetWalker(home, new Vector3(0, 5, 0));
        Rigidbody body = walker.GetComponent<Rigidbody>();
        Input.SetAxis("Vertical", 1);
        Seconds(1);
        Input.SetAxis("Vertical", 0);
        // Walking for one second carries the player about 1.2566 rad (72°) round a planet of
        // radius 5, from (0, 5, 0) toward +z.
        Near(new Vector3(0, 5 * Mathf.Abs((float)System.Math.Cos(1.2566)), 5 * (float)System.Math.Sin(1.2566)), walker.transform.position, 0.05f);
        walker.onPlanet = true;
        Frames(2);
        // While onPlanet is set, the velocity points at the planet's centre to within 1°.
        Assert.True(Vector3.Angle(body.velocity, home.transform.position - walker.transform.position) < 1);

        body.velocity = Vector3.zero;
        walker.transform.position = new Vector3(0, 5, 0);
        walker.transform.rotation = Quaternion.identity;
        Frames(1);
        // The grav jump clears onPlanet at once. Within two seconds the walker must be parented to
        // the next planet, have it as currentPlanet, and stand with up along the line from that
        // planet's centre.
        walker.gameObject.SendMessage("GravJump");
        Assert.False(walker.onPlanet);
        Seconds(2);
        Assert.Same(next.transform, walker.transform.parent);
        Assert.Same(next, walker.currentPlanet);
        Assert.True(walker.onPlanet);
        Assert.True(Vector3.Angle(walker.transform.up, walker.transform.position - next.transform.position) < 5);
    }

    [Fact]
    public void V4_TheBotWalksRoundEdgesFallsSwapsCollidersAndJumpsToAWall()
    {
        Scenes.MatchScene m = Match(targetScore: 0);
        Wall(new Vector3(-8, 17.5f, -4), new Vector3(4, 4, 0.2f));
        Countdown();
        m.bot.GetComponent<JumpFinding>().enabled = false;
        AIMovement bot = m.bot.GetComponent<AIMovement>();
        BoxCollider box = m.bot.GetComponent<BoxCollider>();
        CapsuleCollider limb = m.bot.GetComponentInChildren<CapsuleCollider>();
        // FlickerColliders(true) uses the limb capsules in place of the box, and switching to
        // controller mode swaps back.
        bot.FlickerColliders(true);
        Assert.True(limb.enabled && !box.enabled);
        bot.SwitchModes(AIMovement.CurrentMode.controller);
        Assert.True(!limb.enabled && box.enabled);

        // Jump finding is disabled, so the bot's own grav jump heads toward the wall placed at −z
        // and lands with zero velocity.
        m.bot.SendMessage("GravJump");
        Assert.True(bot.jumping);
        Frames(1);
        Assert.True(m.bot.GetComponent<Rigidbody>().velocity.z > 1);
        for (int i = 0; i < 180 && bot.jumping; i++) Frames(1);
        Assert.False(bot.jumping);
        Near(Vector3.zero, m.bot.GetComponent<Rigidbody>().velocity);

        Place(m.bot, new Vector3(15.9f, 17, 0), Quaternion.Euler(0, 90, 0));
        m.bot.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll; // the cube's support: no collision response here
        Seconds(1);
        Near(new Vector3(1, 0, 0), m.bot.transform.up, 0.05f);

        Place(m.bot, new Vector3(0, 40, 0), Quaternion.identity);
        m.bot.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        bot.gravity = Vector3.zero;
        Seconds(0.5f);
        float falling = m.bot.GetComponent<Rigidbody>().velocity.y;
        Seconds(0.5f);
        // With the bot's gravity vector zeroed, the downward speed grows by 49 × 0.5 = 24.5 over
        // half a second.
        Near(-49 * 0.5f, m.bot.GetComponent<Rigidbody>().velocity.y - falling, 0.1f);
    }

    [Fact]
    public void V5_TheJumpTargetMarksWallsWhiteAndAnythingElseRed()
    {
        Scenes.MatchScene m = Match(targetScore: 0);
        GameObject wall = Wall(new Vector3(8, 17.5f, -4), new Vector3(4, 4, 0.2f));
        Countdown();
        GameObject marker = m.human.GetComponentInChildren<JumpTarget>().gameObject;
        Material mat = marker.GetComponent<MeshRenderer>().material;
        // The wall is at z = −4 and is 0.2 thick, so its face toward the player is at z = −4.1.
        // The marker lies on that face, flattened to 0.01, with up along the face's normal.
        Near(new Vector3(8, 17, -4.1f), marker.transform.position);
        Near(new Vector3(3.9f / 5, 0.01f, 3.9f / 5), marker.transform.localScale);
        Near(new Vector3(0, 0, -1), marker.transform.up);
        Assert.Equal(Color.white, mat.color);

        // The marker turns red when the player faces away from the wall or the wall moves out of
        // reach, and white when it faces the wall again.
        Place(m.human, m.human.transform.position, Quaternion.Euler(0, 180, 0));
        Frames(1);
        Assert.Equal(Color.red, mat.color);
        Place(m.human, m.human.transform.position, Quaternion.identity);
        Frames(1);
        Assert.Equal(Color.white, mat.color);
        wall.transform.position = new Vector3(50, 50, 50);
        Frames(1);
        Assert.Equal(Color.red, mat.color);
    }

    [Fact]
    public void V6_CamerasTiltWithinTheirClampsNodLookAtTheListAndEase()
    {
        GameObject gyro = Make("Camera Gyro");
        CameraRotation rotation = Add<CameraRotation>(gyro);
        rotation.cam = Make("Camera", default, gyro.transform);
        GameObject neck = Make("Neck");
        HeadRotation nod = Add<HeadRotation>(neck);
        nod.head = Make("Head", default, neck.transform);
        GameObject ragdoll = Make("Ragdoll Gyro");
        RagdollCamera look = Add<RagdollCamera>(ragdoll);
        look.cam = Make("Ragdoll Camera", default, ragdoll.transform);
        look.LookAtList = Enumerable.Range(0, 6).Select(i => Make("Sight" + i, new Vector3(10 * (i + 1), 0, 10))).ToList();
        GameObject turned = Make("Bot");
        turned.transform.rotation = Quaternion.Euler(0, 90, 0);
        TestAICameraSmooth smooth = Add<TestAICameraSmooth>(Make("Bot Camera", default, turned.transform));
        smooth.targetRotation = Quaternion.Euler(0, 90, 0);

        // Holding Mouse Y at −10 pushes each camera to its clamp: the gyro camera stops at 70° and
        // the head at 280° (−80°). The bot camera shows its parent's 90° plus its own 90° target,
        // giving 180°.
        Input.SetAxis("Mouse Y", -10);
        Frames(4);
        Input.SetAxis("Mouse Y", 0);
        Seconds(1);
        Near(70, rotation.cam.transform.localEulerAngles.x, 0.1f);
        Near(280, nod.head.transform.localEulerAngles.x, 0.1f);
        Near(180, smooth.transform.eulerAngles.y, 0.1f);
        Input.SetAxis("Mouse Y", 10);
        Seconds(1);
        Near(280, rotation.cam.transform.localEulerAngles.x, 0.1f);
        // StartJumping freezes the tilt, so the camera stays at 280° against opposite input.
        rotation.StartJumping();
        Input.SetAxis("Mouse Y", -10);
        Seconds(0.5f);
        Near(280, rotation.cam.transform.localEulerAngles.x, 0.1f);
        Input.SetAxis("Mouse Y", 0);

        // Each N looks at the next entry of LookAtList. The first two sights sit at (10, 0, 10)
        // and (20, 0, 10), so the camera faces (1, 0, 1) and then (2, 0, 1).
        Press(KeyCode.N);
        Seconds(1);
        Near(new Vector3(1, 0, 1).normalized, look.cam.transform.forward, 0.02f);
        Press(KeyCode.N);
        Seconds(1);
        Near(new Vector3(2, 0, 1).normalized, look.cam.transform.forward, 0.02f);
        smooth.UpdateTargetRotation(Quaternion.Euler(0, 45, 0));
        Seconds(1);
        Near(45, smooth.transform.eulerAngles.y, 0.1f);
    }

    [Fact]
    public void V7_TheBotRivetsTheNearestBlockThenItsGoalThenWalksAndJumpsWhenOffTheCube()
    {
        GameObject near = Scenes.Block(new Vector3(-5, 16, -8));
        Scenes.MatchScene m = Match(targetScore: 0, minutes: 0);
        Countdown();
        // Up to ten seconds are allowed for the bot to rivet the nearby block. The rivet must
        // belong to the bot and be attracted to the rivet that holds the goal.
        Until(() => near.GetComponents<FixedJoint>().Any(j => j.connectedBody.GetComponent<Gravity>().attractedTo != null), 10);
        near.transform.position = new Vector3(8, 16, 0);
        GameObject rivet = near.GetComponent<FixedJoint>().connectedBody.gameObject;
        Assert.Same(m.bot, rivet.GetComponent<Projectile_AI>().player);
        GameObject goal = GameObject.Find("Goal(Clone)1");
        Assert.Same(goal, rivet.GetComponent<Gravity>().attractedTo.GetComponent<Projectile_AI>().rivetedObject);

        Animator anim = m.bot.GetComponent<Animator>();
        Vector3 facing = m.bot.transform.forward;
        // After 20 s the bot is still walking in its starting direction; by 23 s it has turned
        // 90°.
        Seconds(20);
        Assert.Equal(1, anim.GetFloat("MovementY"));
        Near(0, Vector3.Angle(facing, m.bot.transform.forward), 1);
        Seconds(3);
        Near(90, Vector3.Angle(facing, m.bot.transform.forward), 1);

        // Kinematic, so placing the bot off the cube with up along −x is not undone by physics.
        // The PointFind probe must then sit on the outward side along up.
        m.bot.GetComponent<Rigidbody>().isKinematic = true;
        m.bot.transform.position = new Vector3(-22, 8, 0);
        m.bot.transform.up = new Vector3(-1, 0, 0);
        Frames(1);
        Vector3 probe = GameObject.Find("PointFind").transform.position;
        Assert.True(Vector3.Dot(probe - m.bot.transform.position, m.bot.transform.up) > 0, "the probe moves out along the bot's up");
        Seconds(10.5f);
        // After 10.5 s off the cube, the bot stops walking and starts a jump.
        Assert.Equal(0, anim.GetFloat("MovementY"));
        Assert.True(anim.GetBool("jumping"));
    }

    [Fact]
    public void V8_GravJumpFliesToTheIconAndAWalkerTurnsAroundObstaclesAndStopsNearItsTarget()
    {
        Rigidbody flyer = Body("Flyer", new Vector3(-20, 0, 0));
        GravJump jump = Add<GravJump>(flyer.gameObject);
        // The jump icon is 10 units ahead in +z, with a wall just beyond it at z = 10.5.
        jump.jumpIcon = Make("Jump Icon", new Vector3(-20, 0, 10));
        Wall(new Vector3(-20, 0, 10.5f), Vector3.one);
        GameObject walker = Make("Walker");
        Add<Animator>(walker);
        Add<BoxCollider>(walker);
        Pathfinding path = Add<Pathfinding>(walker);
        path.targetPoint = new Vector3(0, 0, 20);
        Add<BoxCollider>(Make("Obstacle", new Vector3(0, 2, 1.5f))).size = new Vector3(3, 6, 1);
        GameObject arrived = Make("Arrived", new Vector3(50, 0, 0));
        Add<Animator>(arrived);
        Add<Pathfinding>(arrived).targetPoint = new Vector3(52, 0, 0);
        Frames(1);
        Assert.Equal(1, walker.GetComponent<Animator>().GetFloat("MovementY"));
        Assert.Equal(0, arrived.GetComponent<Animator>().GetFloat("MovementY"));
        float turned = walker.transform.eulerAngles.y;
        // A walker facing an obstacle turns to a non-zero yaw that is a multiple of 10°. Its
        // position from the origin then lies along its new facing. A walker within 2 units of its
        // target stays still.
        Assert.True(turned > 0 && turned % 10 < 0.01f || turned % 10 > 9.99f);
        Near(walker.transform.forward, walker.transform.position.normalized);

        Press(KeyCode.Space);
        Seconds(1);
        // The flight closes on the icon exponentially, so after one second z is about 10 × (1 −
        // e⁻¹) ≈ 6.32.
        Near(10 * (1 - (float)System.Math.Exp(-1)), flyer.transform.position.z, 0.2f);
        Seconds(3);
        flyer.velocity = new Vector3(0, 5, 0);
        Frames(1);
        // After the flight has settled, a velocity set from outside must survive the next frame.
        Near(5, flyer.velocity.y);

        GameObject boxedIn = Make("Boxed In", new Vector3(0, 0, -40));
        Add<Animator>(boxedIn);
        Add<BoxCollider>(boxedIn);
        Add<Pathfinding>(boxedIn).targetPoint = new Vector3(0, 0, -20);
        foreach (float side in new[] { -1.5f, 1.5f })
        {
            Wall(new Vector3(side, 2, -40), new Vector3(1, 6, 4));
            Wall(new Vector3(0, 2, -40 + side), new Vector3(4, 6, 1));
        }
        // Walls close the boxed-in walker in on all four sides. The frame runs on a background
        // thread, so a search that never ends fails the assertion after five seconds instead of
        // stalling the test run.
        var frame = new System.Threading.Thread(() => Frames(1)) { IsBackground = true };
        frame.Start();
        Assert.True(frame.Join(5000), "a walker boxed in on every side hangs the frame");
    }
}

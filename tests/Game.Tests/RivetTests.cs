/*
 * Checks rivet shooting in a built match. A click fires a rivet at whatever is 3 units ahead of
 * the human's camera. The first rivet of a pair stays mobile and the second joins it. Paired
 * rivets pull toward each other, turn off the riveted body's artificial gravity, unfreeze panels
 * and knock players into ragdoll. Other tests cover timed removal of rivets on another shooter's
 * object, camera modes, the bot's own rivets, the blue colour fade, and a wrecking ball breaking
 * rivets. Targets are placed at fixed offsets from the two camera positions, and aiming sets a
 * rotation and then waits a second for the turn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RivetTests : MatchTest
{
    // In the match the human's camera is at (8, 17.5, -8) and the bot's at (-8, 17.5, -8); targets stand 3 away from them.
    static readonly Vector3 North = new Vector3(0, 0.5f, 3), East = new Vector3(3, 0.5f, 0), South = new Vector3(0, 0.5f, -3),
        West = new Vector3(-3, 0.5f, 0), NorthEast = new Vector3(2, 0.5f, 2), SouthEast = new Vector3(2, 0.5f, -2);

    /// <summary>
    /// These points sit 0.5 below the cameras. Adding an offset whose y is 0.5 therefore puts a
    /// target level with the camera: Human + North is (8, 17.5, -5), 3 units ahead of (8, 17.5,
    /// -8).
    /// </summary>
    static readonly Vector3 Human = new Vector3(8, 17, -8), Bot = new Vector3(-8, 17, -8);

    /// <summary>Turns the human toward the point, as the mouse would.</summary>
    static void Aim(Scenes.MatchScene m, Vector3 point)
    {
        Vector3 d = point - m.human.transform.position;
        // The y component is dropped, so only the horizontal turn toward the point is set. The
        // second of frames lets the player finish turning before the next shot.
        m.human.GetComponent<playerMovementt>().targetRotationX = Quaternion.LookRotation(new Vector3(d.x, 0, d.z));
        Seconds(1);
    }

    /// <summary>Turns the bot's camera toward the point, as its brain would.</summary>
    static void AimBot(Scenes.MatchScene m, Vector3 point)
    {
        GameObject cam = m.bot.GetComponentInChildren<Camera>().gameObject;
        // Hands the rotation to the bot camera's smoothing script, then waits a second for the
        // camera to reach it.
        cam.GetComponent<TestAICameraSmooth>().UpdateTargetRotation(Quaternion.LookRotation(point - cam.transform.position));
        Seconds(1);
    }

    /// <summary>
    /// With body set, the target gets a kinematic Rigidbody and ArtificialGravity, like a block.
    /// Without it, the target is bodiless geometry such as a wall or a panel.
    /// </summary>
    static GameObject Target(string name, Vector3 at, bool body, string tag = "Untagged")
    {
        GameObject target = Scenes.Make(name, at);
        target.tag = tag;
        target.AddComponent<BoxCollider>();
        target.AddComponent<MeshRenderer>();
        target.AddComponent<BlueFade>();
        target.AddComponent<RigidbodyPause>();
        if (body)
        {
            target.AddComponent<Rigidbody>().isKinematic = true;
            target.AddComponent<ArtificialGravity>();
        }
        return target;
    }

    /// <summary>
    /// Each rivet joins its target through a FixedJoint. Taking the last joint gives the newest
    /// rivet when a target holds several.
    /// </summary>
    static GameObject RivetOn(GameObject target) => target.GetComponents<FixedJoint>().Last().connectedBody.gameObject;

    [Fact]
    public void R1_AClickRivetsBodiesStaticGeometryAndPanelsButNotTheShooter()
    {
        Scenes.MatchScene m = Match(targetScore: 0);
        GameObject block = Target("Block", (Human + North), true);
        Target("Wall", (Human + East), false);
        GameObject panel = Target("Panel", (Human + South), false, "Paneling");
        Countdown();
        // The bot is parked 0.5 below camera height on the human's West side, where later shots
        // aim at it.
        m.bot.transform.position = (Human + West) - new Vector3(0, 0.5f, 0);
        Press(KeyCode.Mouse0);
        GameObject rivet = RivetOn(block);
        // The rivet sits on the face of the unit box nearest the shooter: the centre at z = -5
        // minus 0.5 gives z = -5.5. Its forward points back toward the shooter, (0, 0, -1).
        Near((Human + North) - new Vector3(0, 0, 0.5f), rivet.transform.position, 0.05f);
        Near(new Vector3(0, 0, -1), rivet.transform.forward);
        Assert.True(rivet.GetComponent<Gravity>().mobile && rivet.GetComponent<BoxCollider>().isTrigger);
        Assert.Same(block, rivet.GetComponent<Projectile>().rivetedObject);
        // A hit body turns blue, so its red channel drops close to zero.
        Assert.True(block.GetComponent<MeshRenderer>().material.color.r < 0.05f);

        Aim(m, (Human + East));
        Press(KeyCode.Mouse0);
        // The second shot pairs with the first. A rivet on bodiless geometry is kinematic and not
        // mobile.
        GameObject fixedRivet = rivet.GetComponent<Gravity>().attractedTo;
        Assert.True(fixedRivet.GetComponent<Rigidbody>().isKinematic);
        Assert.False(fixedRivet.GetComponent<Gravity>().mobile);

        Aim(m, (Human + South));
        Press(KeyCode.Mouse0);
        // A panel that is shot gets a Rigidbody frozen in place, plus its fade, slam and gravity
        // components.
        Assert.Equal(RigidbodyConstraints.FreezeAll, panel.GetComponent<Rigidbody>().constraints);
        Assert.NotNull(panel.GetComponent<PanelingBlueFade>());
        Assert.NotNull(panel.GetComponent<Slam>());
        Assert.NotNull(panel.GetComponent<ArtificialGravity>());
        Assert.Same(panel, RivetOn(panel).GetComponent<Projectile>().rivetedObject);

        // Nothing stands in this direction. The direct LaunchRivet call fires once more without a
        // click, and neither shot is asserted.
        Aim(m, (Human + new Vector3(-2, 0.5f, 2)));
        Press(KeyCode.Mouse0);
        m.human.GetComponent<PlayerScript>().LaunchRivet();
        Aim(m, (Human + West));
        // At 0.9 below camera height the shot at the bot changes nothing checked except that its
        // box collider stays on and no error is logged.
        m.bot.transform.position = (Human + West) - new Vector3(0, 0.9f, 0);
        Press(KeyCode.Mouse0);
        Assert.True(m.bot.GetComponent<BoxCollider>().enabled);
        Assert.Empty(Engine.Errors);
        m.bot.transform.position = (Human + West) - new Vector3(0, 0.5f, 0);
        Press(KeyCode.Mouse0);
        // At 0.5 below, the rivet lands on the first limb, and its Gravity is flagged as connected
        // to a player.
        GameObject hip = m.bot.GetComponent<RagdollSwitch_AI>().LimbList[0];
        Assert.True(RivetOn(hip).GetComponent<Gravity>().playerConnected);
        Assert.True(m.bot.GetComponent<BoxCollider>().enabled);

        GameObject own = Object.Instantiate(m.human.GetComponent<PlayerScript>().projectile);
        // A rivet that the human attaches to the human is destroyed within one frame.
        own.GetComponent<Projectile>().AttachRivet(m.human, (Human + North), -Vector3.forward, m.human);
        Frames(1);
        Assert.True(own == null);
    }

    [Fact]
    public void R2_RivetPairsAttractKnockDownPlayersAndUnfreezePanels()
    {
        Scenes.MatchScene m = Match(targetScore: 0);
        GameObject block = Target("Block", (Human + North), true);
        Target("Wall", (Human + East), false);
        GameObject panel = Target("Panel", (Human + South), false, "Paneling");
        Target("Wall", (Human + NorthEast), false);
        Target("Wall", (Human + SouthEast), false);
        Countdown();
        m.bot.transform.position = (Human + West) - new Vector3(0, 0.5f, 0);
        Press(KeyCode.Mouse0);
        GameObject onBlock = RivetOn(block);
        Aim(m, (Human + East));
        Press(KeyCode.Mouse0);
        GameObject onWall = onBlock.GetComponent<Gravity>().attractedTo;
        // The two rivets of a pair each point at the other.
        Assert.Same(onBlock, onWall.GetComponent<Gravity>().attractedTo);
        Assert.False(block.GetComponent<ArtificialGravity>().gravityOn);
        Vector3 pull = onWall.transform.position - onBlock.transform.position;
        Vector3 before = onBlock.GetComponent<Rigidbody>().velocity;
        Frames(1);
        // Over one frame the pull adds 30 times the separation per second. With Step at 1/60, that
        // is half the separation vector in velocity.
        Near(30 * pull * Step, onBlock.GetComponent<Rigidbody>().velocity - before, 0.05f);

        Aim(m, (Human + South));
        Press(KeyCode.Mouse0);
        Aim(m, (Human + NorthEast));
        Press(KeyCode.Mouse0);
        // Pairing a panel rivet with a wall rivet removes the panel's FreezeAll.
        Assert.Equal(RigidbodyConstraints.None, panel.GetComponent<Rigidbody>().constraints);

        Aim(m, (Human + West));
        Press(KeyCode.Mouse0);
        Aim(m, (Human + SouthEast));
        Press(KeyCode.Mouse0);
        // A pair joining the bot to a wall knocks the bot into ragdoll.
        Assert.Equal(RagdollSwitch_AI.CurrentMode.ragdoll, m.bot.GetComponent<RagdollSwitch_AI>().mode);
        string botName = m.bot.GetComponent<PlayerInfo>().name;
        EventArrange alert = m.human.GetComponentInChildren<EventArrange>();
        // The alert on the human's screen holds one glyph per character of "RIVETED" followed by
        // the bot's name.
        Assert.Equal(("RIVETED" + botName).Length, alert.GetComponentsInChildren<GlyphInfo>().Length);
    }

    [Fact]
    public void R2_ARivetOnAnotherShootersObjectRemovesAllItsRivetsAfterThreeSeconds()
    {
        Scenes.MatchScene m = Match(targetScore: 0);
        GameObject block = Target("Block", (Bot + North), true);
        Target("Wall", (Bot + East), false);
        Target("Wall", (Human + East), false);
        Frames(1);
        PlayerScript_AI bot = m.bot.GetComponent<PlayerScript_AI>();
        // Before the countdown the bot rivets the block and then its own East wall. The block is
        // then moved in front of the human, who rivets it and a wall.
        bot.LaunchRivet();
        AimBot(m, (Bot + East));
        bot.LaunchRivet();
        block.transform.position = (Human + North);
        Countdown();
        Press(KeyCode.Mouse0);
        // The block's joints give the bot's rivet with its wall partner, and the human's rivet
        // with no partner yet, which is null.
        GameObject[] rivets = block.GetComponents<FixedJoint>().Select(j => j.connectedBody.gameObject)
            .SelectMany(r => new[] { r, r.GetComponent<Gravity>().attractedTo }).ToArray();
        Aim(m, (Human + East));
        Press(KeyCode.Mouse0);
        // The human's wall rivet is added to the list, so 4 of the 5 entries are live rivets.
        rivets = rivets.Append(rivets[2].GetComponent<Gravity>().attractedTo).ToArray();
        Assert.Equal(4, rivets.Count(r => r != null));
        Seconds(1.5f);
        // Halfway through the 3 s, both joints are still in place.
        Assert.Equal(2, block.GetComponents<FixedJoint>().Length);

        Seconds(1.5f);
        // After 3 s every rivet in the list is gone, from both shooters, and the block's gravity
        // is back on.
        Assert.Empty(block.GetComponents<FixedJoint>());
        Assert.All(rivets, r => Assert.True(r == null));
        Assert.True(block.GetComponent<ArtificialGravity>().gravityOn);
    }

    [Fact]
    public void R3_CameraModesSwitchByKeyAndByRightClickWhenGrounded()
    {
        Scenes.MatchScene m = Match(targetScore: 0);
        GameObject crosshairs = m.human.GetComponent<PlayerScript>().crosshairs = Make("Crosshairs");
        Countdown();
        Press(KeyCode.T);
        // T hides layers 10 and 11 from the main camera, and G hides only layer 11.
        Assert.Equal(~(3 << 10), Camera.main.cullingMask);
        Press(KeyCode.G);
        Assert.Equal(~(1 << 11), Camera.main.cullingMask);
        Press(KeyCode.Mouse1);
        Assert.Equal(~(3 << 10), Camera.main.cullingMask);
        // Right click switches to the mask that T sets and shows the crosshairs. A second right
        // click goes back and hides them.
        Assert.True(crosshairs.activeSelf);
        Press(KeyCode.Mouse1);
        Assert.Equal(~(1 << 11), Camera.main.cullingMask);
        Assert.False(crosshairs.activeSelf);
        m.human.transform.position += new Vector3(0, 5, 0);
        Frames(1);
        Press(KeyCode.Mouse1);
        // With the player lifted 5 units off the ground, right click leaves the mask unchanged.
        Assert.Equal(~(1 << 11), Camera.main.cullingMask);
    }

    [Fact]
    public void R4_TheBotRivetsFromItsOwnCameraAndPairsItsRivets()
    {
        Scenes.MatchScene m = Match(targetScore: 0);
        GameObject block = Target("Block", (Human + North), true);
        Target("Wall", (Human + East), false);
        Target("Wall", (Bot + East), false);
        Countdown();
        Press(KeyCode.Mouse0);
        Aim(m, (Human + East));
        Press(KeyCode.Mouse0);
        GameObject[] human = { RivetOn(block), RivetOn(block).GetComponent<Gravity>().attractedTo };
        // The block keeps the human's pair while being moved in front of the bot.
        block.transform.position = (Bot + North);
        PlayerScript_AI bot = m.bot.GetComponent<PlayerScript_AI>();
        AimBot(m, (Bot + North));
        bot.LaunchRivet();
        GameObject first = RivetOn(block);
        Assert.True(first.GetComponent<Gravity>().mobile);
        // The bot's rivet records the bot as its player.
        Assert.Same(m.bot, first.GetComponent<Projectile_AI>().player);
        AimBot(m, (Bot + East));
        bot.LaunchRivet();
        GameObject second = first.GetComponent<Gravity>().attractedTo;
        Assert.Same(first, second.GetComponent<Gravity>().attractedTo);
        Assert.True(second.GetComponent<Rigidbody>().isKinematic);
        Assert.False(block.GetComponent<ArtificialGravity>().gravityOn);
        AimBot(m, (Bot + North));
        bot.LaunchRivet();
        GameObject pending = RivetOn(block);
        Seconds(2.1f);
        // After 2.1 s every rivet on the block is gone, the human's pair as well as all three of
        // the bot's, and no error is logged.
        Assert.All(human.Concat(new[] { first, second, pending }), r => Assert.True(r == null));
        Assert.Empty(Engine.Errors);
        bot.LaunchRivet();
        // A new bot shot after that lands alone, with no partner.
        Assert.Null(RivetOn(block).GetComponent<Gravity>().attractedTo);
        AimBot(m, (Bot + new Vector3(-2, 0.5f, 2)));
        bot.LaunchRivet();
    }

    [Fact]
    public void R5_BlueShiftFadesBackOverFiveSeconds()
    {
        GameObject block = Make("Block");
        Add<MeshRenderer>(block);
        BlueFade fade = Add<BlueFade>(block);
        GameObject panel = Make("Panel");
        Add<MeshRenderer>(panel).material.color = Color.red;
        PanelingBlueFade panelFade = Add<PanelingBlueFade>(panel);
        Frames(1);
        // SetColor runs after the panel is red, so red is the colour the panel fade returns to.
        panelFade.SetColor();
        fade.BlueShift();
        panelFade.BlueShift();
        Assert.Equal(Color.blue, block.GetComponent<MeshRenderer>().material.color);
        Seconds(2.5f);
        // Halfway through the 5 s fade, each colour is halfway back. The block is halfway from
        // blue to white, (0.5, 0.5, 1), and the panel is halfway from blue to red, (0.5, 0, 0.5).
        Assert.Equal(new Color(0.5f, 0.5f, 1), block.GetComponent<MeshRenderer>().material.color);
        Assert.Equal(new Color(0.5f, 0, 0.5f), panel.GetComponent<MeshRenderer>().material.color);
        Seconds(3);
        Assert.Equal(Color.white, block.GetComponent<MeshRenderer>().material.color);
        Assert.Equal(Color.red, panel.GetComponent<MeshRenderer>().material.color);
    }

    [Fact]
    public void R6_AWreckingBallLaunchesABotBreaksRivetsAndRollsOn()
    {
        Scenes.MatchScene m = Match(targetScore: 0);
        GameObject ball = Target("Wrecking Ball", new Vector3(40, 100, 40), true);
        // The ball is placed far away with no kinematic flag and no engine gravity, so only the
        // test moves it.
        ball.GetComponent<Rigidbody>().isKinematic = ball.GetComponent<Rigidbody>().useGravity = false;
        WreckingBall wrecking = Add<WreckingBall>(ball);
        GameObject block = Target("Block", (Human + North), true);
        Countdown();
        m.bot.transform.position = (Human + West) - new Vector3(0, 0.5f, 0);
        Press(KeyCode.Mouse0);
        Aim(m, (Human + West));
        Press(KeyCode.Mouse0);
        GameObject hip = m.bot.GetComponent<RagdollSwitch_AI>().LimbList[0];
        GameObject onBlock = RivetOn(block), onHip = RivetOn(hip);
        Assert.False(block.GetComponent<ArtificialGravity>().gravityOn);
        // With its artificial gravity off, the ball travels only at the velocity set next.
        ball.GetComponent<ArtificialGravity>().gravityOn = false;

        ball.GetComponent<Rigidbody>().velocity = new Vector3(-5, 0, 0);
        wrecking.destroy = true;
        // Moving the ball onto the bot makes the hit happen within two frames.
        ball.transform.position = m.bot.transform.position;
        Frames(2);
        Assert.Equal(RagdollSwitch_AI.CurrentMode.ragdoll, m.bot.GetComponent<RagdollSwitch_AI>().mode);
        // The hit leaves the ragdoll's hip moving faster than 4 units/s along -x.
        Assert.True(hip.GetComponent<Rigidbody>().velocity.x < -4);
        Assert.Empty(block.GetComponents<FixedJoint>());
        Assert.True(onBlock == null && onHip == null);
        Assert.True(block.GetComponent<ArtificialGravity>().gravityOn, "no joint is left on the block");
        Assert.True(ball.GetComponent<ArtificialGravity>().gravityOn);
        // The ball rolls on at -20 along x, up from the -5 it was given.
        Near(-20, ball.GetComponent<Rigidbody>().velocity.x);
    }
}

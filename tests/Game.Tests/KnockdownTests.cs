/*
 * Tests for knocking players and the robot loose into ragdoll and getting them back up. Match
 * tests start a match with Match and run the countdown, then trigger a ragdoll by a direct call, a
 * fast panel or a sweeper. They check modes, physics flags, the camera and rivet clean-up, then
 * stop the hip and wait for the get-up animation. The human's hip and spine come from Ragdoll; the
 * bot's are used as the match builds them. D3 builds the robot by hand and hits it with a block.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class KnockdownTests : MatchTest
{
    /// <summary>The human with its ragdoll: a hip resting on the cube's top and a spine, as the player prefab holds them.</summary>
    static RagdollSwitchTest Ragdoll(Scenes.MatchScene m, out GameObject hip, out GameObject spine)
    {
        RagdollSwitchTest ragdoll = Add<RagdollSwitchTest>(m.human);
        hip = Make("Hip", new Vector3(0, -1, 0), m.human.transform);
        hip.tag = "Player";
        Add<Rigidbody>(hip);
        Add<CapsuleCollider>(hip);
        spine = Make("Spine", default, m.human.transform);
        // Only the hip is in LimbList, while both parts are in AllLimbList. The two rotation lists
        // pair with AllLimbList by index: a belly get-up sets the spine to 30 degrees about x, and
        // a back get-up sets the hip to 10 degrees about z.
        ragdoll.LimbList = new System.Collections.Generic.List<GameObject> { hip };
        ragdoll.AllLimbList = new System.Collections.Generic.List<GameObject> { hip, spine };
        ragdoll.RotationSet = new System.Collections.Generic.List<Quaternion> { Quaternion.identity, Quaternion.Euler(30, 0, 0) };
        ragdoll.GetUpBackRotationSet = new System.Collections.Generic.List<Quaternion> { Quaternion.Euler(0, 0, 10), Quaternion.Euler(-30, 0, 0) };
        return ragdoll;
    }

    /// <summary>
    /// Reads the name of the one clip on layer 0; Single throws if zero or several clips are
    /// playing.
    /// </summary>
    static string State(Animator anim) => anim.GetCurrentAnimatorClipInfo(0).Single().clip.name;

    [Fact]
    public void D1_APlayerGoesLooseLosesItsRivetsAndGetsUpOnItsBellyOrBack()
    {
        Scenes.MatchScene m = Match(targetScore: 0);
        RagdollSwitchTest ragdoll = Ragdoll(m, out GameObject hip, out GameObject spine);
        Countdown();
        Seconds(1.1f);
        // Two rivet pairs are made. The human's rivet is drawn to a partner riveted to the cube,
        // and the bot's rivet has its own partner. The hip is then jointed to both rivets.
        GameObject rivet = Object.Instantiate(m.human.GetComponent<PlayerScript>().projectile);
        GameObject partner = Object.Instantiate(rivet);
        rivet.GetComponent<Gravity>().attractedTo = partner;
        partner.GetComponent<Projectile>().rivetedObject = m.cube;
        GameObject botRivet = Object.Instantiate(m.bot.GetComponent<PlayerScript_AI>().projectile);
        GameObject botPartner = Object.Instantiate(botRivet);
        botRivet.GetComponent<Gravity>().attractedTo = botPartner;
        Add<FixedJoint>(hip).connectedBody = botRivet.GetComponent<Rigidbody>();
        Add<FixedJoint>(hip).connectedBody = rivet.GetComponent<Rigidbody>();
        Rigidbody hipBody = hip.GetComponent<Rigidbody>();
        Animator anim = m.human.GetComponent<Animator>();

        // Going loose shows every layer to the camera (mask -1), puts movement in ragdoll mode,
        // makes the hip dynamic with artificial gravity on, and stops the Animator.
        ragdoll.TurnOnRagdoll(true);
        // The hip is kept moving and is only stopped before the get-up wait below.
        hipBody.velocity = new Vector3(0, 0, 2);
        Assert.Equal(-1, Camera.main.cullingMask);
        Assert.Equal(playerMovementt.CurrentMode.ragdoll, m.human.GetComponent<playerMovementt>().mode);
        Assert.True(!hipBody.isKinematic && hip.GetComponent<ArtificialGravity>().gravityOn && !anim.enabled);
        Frames(1);
        // A frame later the main camera sits 4 above the hip and one unit behind the player's
        // forward.
        Near(hip.transform.position + new Vector3(0, 4, 0) - m.human.transform.forward, Camera.main.transform.position);
        Seconds(2);
        // Within 2 seconds all four rivets, including the partner riveted to the cube, are
        // destroyed and the hip's joints are gone.
        Assert.True(rivet == null && partner == null && botRivet == null && botPartner == null);
        Assert.Empty(hip.GetComponents<FixedJoint>());

        hipBody.velocity = Vector3.zero;
        Seconds(1.5f);
        // With the hip still for 1.5 seconds the player gets up on its belly. The spine takes
        // RotationSet's 30 degrees, and the culling mask drops layers 10 and 11 (3 << 10 = 3072).
        Assert.Equal("get_up_belly", State(anim));
        Assert.True(anim.enabled);
        Near(30, spine.transform.localEulerAngles.x);
        Assert.Equal(~(3 << 10), Camera.main.cullingMask);
        Assert.Equal(RagdollSwitchTest.CurrentMode.controller, ragdoll.mode);
        Assert.Equal(playerMovementt.CurrentMode.controller, m.human.GetComponent<playerMovementt>().mode);

        // Back at its spawn spot, the player goes loose again and the hip is rolled 90 degrees
        // about z, which gives the back get-up. The hip then takes GetUpBackRotationSet's 10
        // degrees about z.
        m.human.transform.position = new Vector3(8, 17, -8);
        m.human.GetComponent<Rigidbody>().velocity = Vector3.zero;
        ragdoll.TurnOnRagdoll(false);
        hip.transform.rotation = Quaternion.Euler(0, 0, 90);
        Seconds(1.5f);
        Assert.Equal("get_up_back", State(anim));
        Near(10, hip.transform.localEulerAngles.z);
    }

    [Fact]
    public void D2_ALaunchedBotPushesItsHipTurnsItsBrainOffAndGetsUp()
    {
        Scenes.MatchScene m = Match(targetScore: 0);
        Countdown();
        RagdollSwitch_AI ragdoll = m.bot.GetComponent<RagdollSwitch_AI>();
        // The bot's hip is the first limb its own ragdoll switch holds.
        GameObject hip = ragdoll.LimbList[0];
        GameObject unpaired = Object.Instantiate(m.human.GetComponent<PlayerScript>().projectile);
        // A single rivet with no partner is jointed to the hip; the get-up later destroys it.
        Add<FixedJoint>(hip).connectedBody = unpaired.GetComponent<Rigidbody>();
        // The launch sets the hip moving at (-3, 0, 0), puts the switch and AIMovement in ragdoll
        // mode and turns off JumpFinding.
        ragdoll.TurnOnRagdollLaunch(new Vector3(-3, 0, 0), m.bot.GetComponent<Rigidbody>(), true);
        Assert.Equal(RagdollSwitch_AI.CurrentMode.ragdoll, ragdoll.mode);
        Assert.Equal(AIMovement.CurrentMode.ragdoll, m.bot.GetComponent<AIMovement>().mode);
        Assert.False(m.bot.GetComponent<JumpFinding>().enabled);
        Vector3 from = hip.transform.position, botFrom = m.bot.transform.position;
        Frames(1);
        Near(-3, hip.GetComponent<Rigidbody>().velocity.x);
        Assert.True(m.bot.transform.position.x < botFrom.x, "the body it hangs under moves too");
        // After one frame the hip has moved by exactly velocity × Step, so it moves freely with
        // nothing holding it back.
        Near(from + hip.GetComponent<Rigidbody>().velocity * Step, hip.transform.position, 0.001f);
        ragdoll.ArtificialGravityMode(false);
        Assert.False(hip.GetComponent<ArtificialGravity>().gravityOn);

        hip.GetComponent<Rigidbody>().velocity = Vector3.zero;
        // Once the hip is still, the bot gets up on its belly, JumpFinding comes back on and the
        // hip turns kinematic. The getup flag is set, then cleared within a second.
        Seconds(1.5f);
        Assert.Equal("get_up_belly", State(m.bot.GetComponent<Animator>()));
        Assert.True(m.bot.GetComponent<JumpFinding>().enabled);
        Assert.Equal(RagdollSwitch_AI.CurrentMode.controller, ragdoll.mode);
        Assert.True(hip.GetComponent<Rigidbody>().isKinematic);
        Assert.True(unpaired == null);
        Assert.True(m.bot.GetComponent<Animator>().GetBool("getup"));
        Seconds(1);
        Assert.False(m.bot.GetComponent<Animator>().GetBool("getup"));
    }

    [Fact]
    public void D3_TheRobotStartsFrozenFallsToABlockAndFreezesOnOtherHits()
    {
        GameObject robot = Make("Robot");
        // The robot's freeze control keeps its default here, yet after a frame the arm is frozen
        // in place and rotation and its collider is off.
        Add<BoxCollider>(robot).size = new Vector3(1, 4, 1);
        Rigidbody body = Add<Rigidbody>(robot);
        body.useGravity = false;
        Add<RigidbodyFreezeControl>(robot);
        Add<RigidbodyGravityControl>(robot);
        Add<RagdollSwitch>(robot);
        GameObject arm = Make("Arm", new Vector3(0, 1, 0), robot.transform);
        Rigidbody armBody = Add<Rigidbody>(arm);
        armBody.useGravity = false;
        CapsuleCollider armCollider = Add<CapsuleCollider>(arm);
        Frames(1);
        Assert.False(armCollider.enabled);
        Assert.Equal(RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation, armBody.constraints);

        // Clearing the robot's constraints and touching it with an untagged ball freezes it again.
        body.constraints = RigidbodyConstraints.None;
        Add<BoxCollider>(Make("Ball", new Vector3(0.9f, 0, 0)));
        Frames(1);
        Assert.Equal(RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation, body.constraints);

        // A Block-tagged body hits at 60 units a second. Within two frames the robot goes loose:
        // the arm collider comes on, the box goes off and the arm drops its constraints and gains
        // gravity. The robot body turns kinematic, and the arm carries the hit with an x velocity
        // above 0.9.
        GameObject block = Make("Block", new Vector3(-0.9f, 1, 0));
        block.tag = "Block";
        Add<BoxCollider>(block);
        Rigidbody blockBody = Add<Rigidbody>(block);
        blockBody.useGravity = false;
        blockBody.velocity = new Vector3(60, 0, 0);
        Frames(2);
        Assert.True(armCollider.enabled && !robot.GetComponent<BoxCollider>().enabled);
        Assert.Equal(RigidbodyConstraints.None, armBody.constraints);
        Assert.True(armBody.useGravity && body.isKinematic);
        Assert.True(armBody.velocity.x > 0.9f);
    }

    [Fact]
    public void D4_TheSweeperAndFastPanelsKnockPlayersDown()
    {
        Scenes.MatchScene m = Match(targetScore: 0);
        RagdollSwitchTest human = Ragdoll(m, out _, out _);
        Countdown();
        RagdollSwitch_AI bot = m.bot.GetComponent<RagdollSwitch_AI>();
        // Sends a 0.5 unit Slam panel at the player from 2 units to its left, then waits 2 / speed
        // + 0.1 seconds, time for it to cover the gap. At speed 3 that is about 0.77 seconds.
        void Panel(GameObject player, float speed)
        {
            GameObject panel = Make("Panel", player.transform.position + new Vector3(-2, 0, 0));
            Add<BoxCollider>(panel).size = new Vector3(0.5f, 0.5f, 0.5f);
            Rigidbody r = Add<Rigidbody>(panel);
            r.useGravity = false;
            r.velocity = new Vector3(speed, 0, 0);
            Add<Slam>(panel);
            Seconds(2 / speed + 0.1f);
        }
        // The bot stays up at 1.5 but goes loose at 3. The human stays up at 40 and goes loose at
        // 60, so each threshold lies between those pairs.
        Panel(m.bot, 1.5f);
        Assert.Equal(RagdollSwitch_AI.CurrentMode.controller, bot.mode);
        Panel(m.bot, 3);
        Assert.Equal(RagdollSwitch_AI.CurrentMode.ragdoll, bot.mode);
        Panel(m.human, 40);
        Assert.Equal(RagdollSwitchTest.CurrentMode.controller, human.mode);
        Panel(m.human, 60);
        Assert.Equal(RagdollSwitchTest.CurrentMode.ragdoll, human.mode);

        // A new match gives a standing bot for the sweeper test.
        Engine.Reset();
        Engine.Log = null;
        m = Match(targetScore: 0);
        Countdown();
        // A DominoControl sweeper 0.9 to the bot's right knocks it loose in one frame.
        GameObject sweeper = Make("Sweeper", m.bot.transform.position + new Vector3(0.9f, 0, 0));
        Add<BoxCollider>(sweeper);
        Add<DominoControl>(sweeper);
        Frames(1);
        Assert.Equal(RagdollSwitch_AI.CurrentMode.ragdoll, m.bot.GetComponent<RagdollSwitch_AI>().mode);
    }
}

using System.Linq;
using UnityEngine;
using Xunit;

public class MovementTests : MatchTest
{
    static Rigidbody Body(string name, Vector3 at)
    {
        Rigidbody body = Add<Rigidbody>(Make(name, at));
        body.useGravity = false;
        return body;
    }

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
        player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        if (player.GetComponent<playerMovementt>() is playerMovementt human) human.targetRotationX = facing;
    }

    [Fact]
    public void V1_CubeGravityPullsTowardTheGridOrAlongTheFarthestAxisAndPlanetsHoldWhatTheyTouch()
    {
        Rigidbody beside = Body("Beside", new Vector3(20, 0, 0)), corner = Body("Corner", new Vector3(20, 20, 0));
        Rigidbody far = Body("Far", new Vector3(100, 60, 0)), off = Body("Off", new Vector3(20, 0, 5));
        foreach (Rigidbody b in new[] { beside, corner, far, off }) Add<ArtificialGravity>(b.gameObject);
        GameObject planet = Make("Planet", new Vector3(0, -200, 0));
        Add<BoxCollider>(planet);
        Rigidbody lander = Body("Lander", new Vector3(0, -200, 0));
        Add<BoxCollider>(lander.gameObject);
        ArtificialGravity planetGravity = Add<ArtificialGravity>(lander.gameObject);
        planetGravity.currentMap = playerMovementt.Map.solar_system;
        planetGravity.currentPlanet = planet;
        Frames(1);
        off.GetComponent<ArtificialGravity>().gravityOn = false;
        Frames(1);
        Vector3 held = off.velocity;
        Frames(1);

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
        m.human.SendMessage("RegularJump");
        Frames(1);
        Near(9.8f, m.human.GetComponent<Rigidbody>().velocity.y, 0.1f);
        Place(m.human, new Vector3(8, 17, -8), Quaternion.identity);
        Press(KeyCode.G);
        Press(KeyCode.Space);
        Assert.True(anim.GetBool("jumping"));
        m.human.SendMessage("GravJump");
        Assert.Equal(~(3 << 10), Camera.main.cullingMask);
        Frames(1);
        Assert.True(m.human.GetComponent<Rigidbody>().velocity.z > 1);
        for (int i = 0; i < 180 && anim.GetBool("jumping"); i++) Frames(1);
        Assert.False(anim.GetBool("jumping"));
        Near(Vector3.zero, m.human.GetComponent<Rigidbody>().velocity);
        Near(new Vector3(0, 0, -1), m.human.transform.up);

        Place(m.human, new Vector3(15.9f, 17, 0), Quaternion.Euler(0, 90, 0));
        Seconds(1);
        Near(new Vector3(1, 0, 0), m.human.transform.up, 0.05f);
        Assert.True(m.human.transform.position.x > 16);

        Place(m.human, new Vector3(0, 40, 0), Quaternion.identity);
        Seconds(0.5f);
        float falling = m.human.GetComponent<Rigidbody>().velocity.y;
        Seconds(1);
        Near(-9.8f, m.human.GetComponent<Rigidbody>().velocity.y - falling, 0.05f);
    }
}

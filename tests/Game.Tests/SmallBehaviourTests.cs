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
        orbit.period = 4;
        GameObject pot = Make("Pot");
        Add<ANIM_Rotate>(pot);
        GameObject arm = Make("Arm");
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

        Near(new Vector3(1, 7, 3), follower.transform.position);
        Near(210, copier.transform.eulerAngles.y);
        Near(180, child.transform.localEulerAngles.y);
        Near(10, child.transform.localEulerAngles.x);
    }
}

/*
 * Tests for a whole match built by Match: setup, countdown, clock, scoring, the end of play and
 * the victory sequence, plus standalone score and timer pieces. They read what a player would see,
 * such as sprite names on the clock and countdown, score texts and nametag glyphs, and advance
 * time with Frames, Seconds or Until. A test that needs a second match calls Engine.Reset and
 * clears Engine.Log before building it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests : MatchTest
{
    /// <summary>
    /// Digit images are ordered least significant first: 3 and 2 are minutes, 1 and 0 seconds.
    /// Twelve minutes reads 12:00.
    /// </summary>
    static string Clock(List<Image> digits) => $"{digits[3].sprite.name}{digits[2].sprite.name}:{digits[1].sprite.name}{digits[0].sprite.name}";

    /// <summary>
    /// Joins the nametag glyph object names with (Clone) removed, so a two-word name reads without
    /// its space, as BUGGYDARWIN.
    /// </summary>
    static string Letters(Component nametag) =>
        string.Concat(nametag.GetComponentsInChildren<GlyphInfo>().Select(g => g.name.Replace("(Clone)", "")));

    [Fact]
    public void G1_SetupPlacesGoalsAndPlayersNamesTheBotAndTakesTheKeptSettings()
    {
        Scenes.MatchScene m = Match(targetScore: 4, minutes: 12);
        Frames(1);

        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // Goals are found by name, the bot's with suffix 1 and the human's with 2. They sit at x
        // -8 and 8, and each player starts one unit above and 8 back from its goal.
        GameObject botGoal = GameObject.Find("Goal(Clone)1"), humanGoal = GameObject.Find("Goal(Clone)2");
        Near(new Vector3(-8, 16, 0), botGoal.transform.position);
        Near(new Vector3(8, 16, 0), humanGoal.transform.position);
        Near(new Vector3(-8, 17, -8), m.bot.transform.position);
        Near(new Vector3(8, 17, -8), m.human.transform.position);
        string botName = m.bot.GetComponent<PlayerInfo>().name;
        Assert.Contains(botName, m.playerControl.nameList);
        Assert.Equal(botName.ToUpper(), Letters(m.bot.GetComponentInChildren<IndicatorGlyphCreation>()));
        Assert.Equal(botName.ToUpper(), Letters(botGoal.GetComponentInChildren<IndicatorGlyphCreation>()));
        Assert.Equal(new[] { botName, "Buggy Darwin" }, m.names.Select(t => t.text));
        Assert.Equal("BUGGYDARWIN", Letters(humanGoal.GetComponentInChildren<IndicatorGlyphCreation>()));
        Assert.Same(botGoal, m.bot.GetComponent<JumpFinding>().goal);
        Assert.Equal(m.blocks, m.bot.GetComponent<JumpFinding>().targetObjects);
        Assert.Equal(4, m.playerControl.targetScore);
        Assert.Equal("12:00", Clock(m.clock));
        // The human's controls stay off until the countdown ends.
        Assert.False(m.human.GetComponent<PlayerScript>().enabled);

        Engine.Reset();
        Engine.Log = null;
        m = Match(targetScore: 0, minutes: 0);
        Frames(1);
        // A match with zero minutes hides every clock digit.
        Assert.True(m.clock.All(d => !d.gameObject.activeSelf));
    }

    [Fact]
    public void G2_CountdownThenTheClockRunsOutAndTheHigherScoreWinsOrTheFirstOnATie()
    {
        Scenes.MatchScene m = Match(targetScore: 0, minutes: 1);
        var shown = new List<string>();
        // Each new countdown sprite is recorded once while the stage is still Countdown.
        while (m.playerControl.GetCurrentStage() == "Countdown")
        {
            Frames(1);
            if (shown.LastOrDefault() != m.countdown.sprite.name) shown.Add(m.countdown.sprite.name);
        }
        Assert.Equal(new[] { "5", "4", "3", "2", "1", "GO", "blank" }, shown);
        Assert.True(m.human.GetComponent<PlayerScript>().enabled);
        Frames(2);
        Assert.Equal(1, m.bot.GetComponent<Animator>().GetFloat("MovementY"));
        Seconds(1.5f);
        Assert.Equal("00:59", Clock(m.clock));

        // When the minute runs out the clock shows 00:00, WINNER appears and the human's controls
        // go off.
        Until(() => m.playerControl.GetCurrentStage() == "Ending");
        Assert.Equal("00:00", Clock(m.clock));
        Assert.Equal("WINNER", m.countdown.sprite.name);
        Assert.False(m.human.GetComponent<PlayerScript>().enabled);
        Until(() => m.winnerText.text == "Buggy Darwin");

        Engine.Reset();
        Engine.Log = null;
        m = Match(targetScore: 0, minutes: 1);
        // The first block is moved to (8, 16, 10), and this time the bot is named winner.
        m.blocks[0].transform.position = new Vector3(8, 16, 10);
        Until(() => m.playerControl.GetCurrentStage() == "Ending");
        // Waits until the text is no longer a prefix of the typed lead-in message, so the winner's
        // name is what it holds.
        Until(() => m.winnerText.text != "" && !m.playerControl.winnerDisplayMessage.StartsWith(m.winnerText.text));
        Assert.Equal(m.bot.GetComponent<PlayerInfo>().name, m.winnerText.text);
    }

    [Fact]
    public void G3_ABlockInAGoalScoresEachSecondUntilTheTargetWins()
    {
        var printed = new List<string>();
        Scenes.MatchScene m = Match(targetScore: 12, minutes: 0);
        Engine.Log = printed.Add;
        Countdown();
        // The human's score text starts empty and shows 1 after the first second.
        Assert.Equal("", m.scores[1].text);
        ScoreDisplay display = GameObject.Find("Goal(Clone)2").GetComponentInChildren<ScoreDisplay>();
        SpriteRenderer[] Digits() => display.GetComponentsInChildren<SpriteRenderer>();
        Seconds(1);
        Assert.Equal("1", m.scores[1].text);
        Assert.Equal("1", Digits()[0].sprite.name);

        // Two seconds under Escape add no point; the second Escape resumes play.
        Press(KeyCode.Escape);
        Seconds(2);
        Press(KeyCode.Escape);
        Assert.Equal("1", m.scores[1].text);
        Until(() => m.scores[1].text == "10");
        // Digits run ones first, so 10 gives 0 then 1, placed at x +0.325 and -0.325.
        Assert.Equal(new[] { "0", "1" }, Digits().Select(d => d.sprite.name));
        Near(0.325f, Digits()[0].transform.localPosition.x);
        Near(-0.325f, Digits()[1].transform.localPosition.x);

        // At z 8 the block is out of the goal: no points, and the token reports inTrove false.
        m.blocks[0].transform.position = new Vector3(8, 16, 8);
        Seconds(2);
        Assert.Equal("10", m.scores[1].text);
        Assert.False(m.blocks[0].GetComponent<TreasureTroveToken>().inTrove);
        // Back in the goal, the block scores 10 → 12 to reach the target. The match then logs the
        // win and turns off the human's movement.
        m.blocks[0].transform.position = new Vector3(8, 16, 0);
        Until(() => m.playerControl.GetCurrentStage() == "Ending");
        Assert.Equal("12", m.scores[1].text);
        Assert.Contains("Buggy Darwin wins!", printed);
        Assert.Equal("WINNER", m.countdown.sprite.name);
        Assert.False(m.human.GetComponent<playerMovementt>().enabled);
    }

    [Fact]
    public void G4_TheVictorySequenceRunsFromTheFadeToTheThrownBall()
    {
        Scenes.MatchScene m = Match(targetScore: 1, minutes: 0);
        Until(() => m.playerControl.GetCurrentStage() == "Ending");
        Image blackout = m.blackout.GetComponent<Image>();
        Seconds(3);
        // Three seconds into the ending the blackout is half opaque.
        Near(0.5f, blackout.color.a, 0.05f);
        Until(() => m.victoryCamera.GetComponent<Camera>().depth == 1, 2.5f);
        // The victory camera takes over with both players at y 95, 3 units either side of x 0, and
        // the human faced to yaw 180.
        Near(new Vector3(-3, 95, 0), m.bot.transform.position);
        Near(new Vector3(3, 95, 0), m.human.transform.position);
        Near(180, m.human.transform.eulerAngles.y);
        Until(() => m.winnerText.text == "A");
        // Until gives the time it waited. The 19 letters after the first A of And the winner is...
        // take about 1.9 seconds, around 0.1 a letter.
        float typing = Until(() => m.winnerText.text == "And the winner is...");
        Near(1.9f, typing, 0.1f);
        Until(() => m.winnerText.text == "Buggy Darwin");
        // Within 10 seconds the wrecking barrier shows. By then the winner has stepped past z -13,
        // the loser's sprites have faded out and a wrecking ball exists.
        Until(() => m.playerControl.wreckingBarrier.activeSelf, 10);
        Assert.True(m.human.transform.position.z < -13, "the winner stepped forward");
        Assert.True(m.bot.GetComponentsInChildren<SpriteRenderer>().All(s => s.color.a <= 0));
        Assert.NotNull(GameObject.Find("WreckingBall(Clone)"));
    }

    [Fact]
    public void G5_TheCubeScoresEachFullSecondInTheGoalCylinder()
    {
        Scenes.MainCamera();
        GameObject cylinder = Make("Goal Cylinder", new Vector3(0, -90, 0));
        ScoreDisplay display = Add<ScoreDisplay>(Make("Display"));
        display.numbers = Scenes.Sprites("0", "1", "2", "3", "4", "5", "6", "7", "8", "9");
        display.scalar = 10;
        ScoreCounter counter = Add<ScoreCounter>(Make("Counter"));
        counter.scoreDisplayObject = display.gameObject;
        GameObject cube = Make("Cube", new Vector3(5, -90, 5));
        CubeGoalCheck check = Add<CubeGoalCheck>(cube);
        check.goalCylinder = cylinder;
        check.scoreCounter = counter.gameObject;

        // The cube sits inside the cylinder's area for 2.5 seconds and only whole seconds score,
        // giving 2.
        Seconds(2.5f);
        Assert.Equal("2", display.GetComponentInChildren<SpriteRenderer>().sprite.name);
        // Moving the cube 12 out sideways, then 10 above the cylinder, adds no points.
        cube.transform.position = new Vector3(12, -90, 0);
        Seconds(2);
        cube.transform.position = new Vector3(0, -80, 0);
        Seconds(2);
        Assert.Equal("2", display.GetComponentInChildren<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void G6_TheTestTimerCountsMinutesDownAsMinutesAndSeconds()
    {
        TestTimer timer = Add<TestTimer>(Make("Timer"));
        timer.numbers = Scenes.Sprites("0", "1", "2", "3", "4", "5", "6", "7", "8", "9");
        timer.timerDigits = Enumerable.Range(0, 4).Select(i => Scenes.Image("Digit" + i).gameObject).ToList();
        timer.timer = 11;
        Frames(1);
        // A timer of 11 minutes starts at 11:00 and reads 10:58 two seconds later.
        Assert.Equal("11:00", Clock(timer.timerDigits.Select(d => d.GetComponent<Image>()).ToList()));
        Seconds(2);
        Assert.Equal("10:58", Clock(timer.timerDigits.Select(d => d.GetComponent<Image>()).ToList()));
        // Setting the field to 0.5 mid-run runs the clock out within 3 seconds. It stops at 00:00
        // with no engine errors logged.
        timer.timer = 0.5f;
        Seconds(3);
        Assert.Equal("00:00", Clock(timer.timerDigits.Select(d => d.GetComponent<Image>()).ToList()));
        Assert.Empty(Engine.Errors);
    }
}

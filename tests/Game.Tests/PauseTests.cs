/*
 * Checks the pause menu inside a built match. The tests press Escape to pause and resume, then
 * check that players, the bot, blocks, panels and wrecking balls freeze and come back with their
 * own settings. They also check that the menu can be driven by held arrow keys, the pointer,
 * Return and Escape, and that key rebinding swaps bindings. Each test calls Match(), waits out
 * Countdown() and then drives input through Press, Seconds and Frames.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PauseTests : MatchTest
{
    /// <summary>
    /// The colour the assertions expect on the highlighted key-menu row and on its side panel:
    /// 50/255 grey at alpha 100/255. Unhighlighted rows are expected to be white.
    /// </summary>
    static readonly Color Grey = new Color(50f / 255f, 50f / 255f, 50f / 255f, 100f / 255f);

    [Fact]
    public void P1_EscapeFreezesPlayersBotsBlocksPanelsAndWreckingBallsAndRestoresThem()
    {
        Scenes.MatchScene m = Match();
        // The ball is an ordinary block whose only mark is the WreckingBall tag, so the freeze and
        // restore checks below rely on that tag alone.
        GameObject ball = Scenes.Block(new Vector3(0, 16, -12));
        ball.tag = "WreckingBall";
        // The panel is 2 units in front of the human's camera at (8, 17.5, -8), so the click after
        // the countdown lands on it. The test adds no Rigidbody itself and reads one only after
        // that click.
        GameObject panel = Make("Panel", new Vector3(8, 17.5f, -6));
        panel.tag = "Paneling";
        Add<BoxCollider>(panel).size = new Vector3(2, 2, 0.2f);
        Add<MeshRenderer>(panel);
        Add<BlueFade>(panel);
        Add<RigidbodyPause>(panel);
        Countdown();
        Press(KeyCode.Mouse0);
        Rigidbody panelBody = panel.GetComponent<Rigidbody>();
        Rigidbody block = m.blocks[1].GetComponent<Rigidbody>();
        // The block is set moving so the test can show that it moved before the pause, stood still
        // during it, and got the same velocity back afterwards.
        block.velocity = new Vector3(1, 0, 0);
        Vector3 before = m.blocks[1].transform.position;

        Press(KeyCode.Escape);
        Assert.True(m.control.pauseMenuCanvas.activeSelf && m.pauseMenus[0].activeSelf);
        Assert.False(m.human.GetComponent<PlayerScript>().enabled || m.human.GetComponent<playerMovementt>().enabled
            || m.human.GetComponent<Animator>().enabled || m.human.GetComponent<FlagInteract>().enabled
            || m.human.GetComponentInChildren<CameraRotation>().enabled);
        Assert.False(m.bot.GetComponent<JumpFinding>().enabled || m.bot.GetComponent<AIMovement>().enabled
            || m.bot.GetComponent<PlayerScript_AI>().enabled || m.bot.GetComponent<Animator>().enabled);
        Assert.Equal(RigidbodyConstraints.FreezeAll, m.human.GetComponent<Rigidbody>().constraints);
        Assert.Equal(RigidbodyConstraints.FreezeAll, block.constraints);
        Assert.Equal(RigidbodyConstraints.FreezeAll, panelBody.constraints);
        Assert.False(m.blocks[1].GetComponent<BlueFade>().enabled || m.blocks[1].GetComponent<ArtificialGravity>().enabled
            || panel.GetComponent<ArtificialGravity>().enabled || ball.GetComponent<ArtificialGravity>().enabled);
        Assert.True(m.blocks[1].GetComponent<TreasureTroveToken>().paused);
        Vector3 frozen = m.blocks[1].transform.position;
        // Press runs two frames, so a block moving at 1 unit/s along x has moved forward by the
        // time it freezes.
        Assert.True((frozen - before).x > 0);
        Seconds(1);
        // A full second of frames while paused leaves the position where it froze.
        Near(frozen, m.blocks[1].transform.position);

        Press(KeyCode.Escape);
        Assert.False(m.control.pauseMenuCanvas.activeSelf);
        // Resuming restores the block's velocity of (1, 0, 0). Each object also gets its own
        // constraints back: FreezeRotation for the block and None for the ball, not FreezeAll for
        // everything.
        Near(new Vector3(1, 0, 0), block.velocity);
        Assert.Equal(RigidbodyConstraints.FreezeRotation, block.constraints);
        Assert.Equal(RigidbodyConstraints.None, ball.GetComponent<Rigidbody>().constraints);
        Assert.True(m.human.GetComponent<PlayerScript>().enabled && m.bot.GetComponent<AIMovement>().enabled);
        Assert.Equal(AIMovement.CurrentMode.controller, m.bot.GetComponent<AIMovement>().mode);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void P2_PauseMenuMovesWithHeldKeysFollowsThePointerAndOpensItsMenus()
    {
        Scenes.MatchScene m = Match();
        Countdown();
        Press(KeyCode.Escape);
        // Holding the arrow down auto-repeats. After 0.3 s the arrow is on item 1, and by about
        // 0.55 s it has reached item 2.
        Input.SetKey(KeyCode.DownArrow, true);
        Seconds(0.3f);
        Assert.True(m.baseMenu[1].arrow.activeSelf);
        Seconds(0.25f);
        Input.SetKey(KeyCode.DownArrow, false);
        Frames(1);
        Assert.Equal(new[] { false, false, true }, m.baseMenu.Select(i => i.arrow.activeSelf));

        // A pointer entering item 0 moves the arrow there at once, overriding the keyboard
        // selection.
        m.baseMenu[0].OnPointerEnter(new UnityEngine.EventSystems.PointerEventData());
        Assert.Equal(new[] { true, false, false }, m.baseMenu.Select(i => i.arrow.activeSelf));
        // Return on item 0 swaps the base pause menu for the second menu, whose first row and side
        // start highlighted in Grey.
        Press(KeyCode.Return);
        Assert.False(m.pauseMenus[0].activeSelf);
        Assert.True(m.pauseMenus[1].activeSelf);
        Assert.Equal(Grey, m.keyMenu[0].GetComponent<Image>().color);
        Assert.Equal(Grey, m.keyMenu[0].side.GetComponent<Image>().color);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Escape);
        Press(KeyCode.Escape);
        Press(KeyCode.DownArrow);
        Assert.Equal(new[] { false, true, false }, m.baseMenu.Select(i => i.arrow.activeSelf));
        // ChangeMenu opens a menu by its name without the Return path. One DownArrow then moves
        // the highlight from row 0 to row 1.
        m.control.ChangeMenu("KeyConfigMenu");
        Press(KeyCode.DownArrow);
        Assert.Equal(new[] { Color.white, Grey }, m.keyMenu.Select(i => i.GetComponent<Image>().color));

        Press(KeyCode.Escape);
        Press(KeyCode.Escape);
        Press(KeyCode.UpArrow);
        Press(KeyCode.Return);
        // This Escape, Escape, UpArrow, Return sequence ends with the titlecard scene loaded.
        Assert.Equal("titlecard", Engine.LoadedScene);
    }

    [Fact]
    public void P3_RebindingAKeyTakesTheNextUnreservedKeyAndSwapsWithItsHolder()
    {
        Scenes.MatchScene m = Match();
        Countdown();
        // Reads the label shown beside row i, which displays the key bound to that row.
        Text Label(int i) => m.keyMenu[i].side.GetComponentInChildren<Text>();
        // Mouse0 gets a readable name, while a plain letter key reads as itself.
        Assert.Equal("Left Click", m.control.GetKeyString("Mouse0"));
        Assert.Equal("Q", m.control.keyToHumanDictionaryLookUp("Q"));

        Press(KeyCode.Escape);
        Press(KeyCode.Return);
        Assert.Equal("Space Bar", Label(0).text);
        Assert.Equal("E", Label(1).text);
        Press(KeyCode.DownArrow);
        Assert.Equal(Grey, m.keyMenu[1].GetComponent<Image>().color);
        Assert.Equal(Color.white, m.keyMenu[0].GetComponent<Image>().color);
        // Return on row 1 starts waiting for a key. The UpArrow pressed next is not taken as a
        // binding, and the bindings stay Space then E.
        Press(KeyCode.Return);
        Press(KeyCode.UpArrow);
        Assert.Equal(new[] { KeyCode.Space, KeyCode.E }, m.control.keyBindings);
        // Space already belongs to row 0, so binding it to row 1 hands row 0 the old key E. The
        // two entries swap and the labels follow.
        Press(KeyCode.Space);

        Assert.Equal(new[] { KeyCode.E, KeyCode.Space }, m.control.keyBindings);
        Assert.Equal("E", Label(0).text);
        Assert.Equal("Space Bar", Label(1).text);
    }
}

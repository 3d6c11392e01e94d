/*
 * Tests that drive the menu components through simulated key, axis and mouse input, one frame at a
 * time. Each test builds the GameObjects a menu needs by hand, or takes a whole menu scene from
 * Scenes. It then asserts on highlight colours, active flags, the scene recorded in
 * Engine.LoadedScene and Engine.QuitRequested. The helpers Key, Link, Panel and Lobby build a
 * two-player join lobby. In that lobby, each panel holds a small on-screen keyboard whose keys are
 * wired to their neighbours.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    /// <summary>
    /// The selected entry shows a black panel with white text, and unselected entries show the
    /// reverse, so each highlight check compares against these two opaque colours.
    /// </summary>
    static readonly Color Black = new Color(0, 0, 0, 1), White = new Color(1, 1, 1, 1);

    /// <summary>
    /// Builds count objects named name0 to name{count-1}, each carrying one new T component, in
    /// index order.
    /// </summary>
    static List<T> Items<T>(int count, string name) where T : Component =>
        Enumerable.Range(0, count).Select(i => Add<T>(Make(name + i))).ToList();

    [Fact]
    public void M1_TitleMenuMovesTheHighlightQuitsAndLoadsTheCubeLevel()
    {
        // With two main entries, index 0 starts selected, RightArrow moves to 1 (quit), and a
        // second RightArrow wraps back to 0, which opens level select on canvas 1.
        MenuController menu = Add<MenuController>(Make("Title Menu"));
        menu.canvasList = Enumerable.Range(0, 4).Select(i => Make("Canvas" + i)).ToList();
        menu.mainTextList = Items<Text>(2, "Label");
        menu.mainPanelList = Items<CanvasRenderer>(2, "Panel");
        menu.levelPanelList = Items<CanvasRenderer>(2, "Level");
        Frames(1);
        Assert.Equal(Black, menu.mainPanelList[0].GetColor());
        Assert.Equal(White, menu.mainTextList[0].color);

        Press(KeyCode.RightArrow);
        Assert.Equal(Black, menu.mainPanelList[1].GetColor());
        Assert.Equal(White, menu.mainPanelList[0].GetColor());
        Assert.Equal(Black, menu.mainTextList[0].color);
        Press(KeyCode.Return);
        Assert.True(Engine.QuitRequested);

        Press(KeyCode.RightArrow);
        Press(KeyCode.Return);
        Assert.False(menu.canvasList[0].activeSelf);
        Assert.True(menu.canvasList[1].activeSelf);
        // The level list also starts at 0; LeftArrow wraps 0 to 1 and back to 0, and Return on 0
        // shows canvas 2, whose Return loads "newcube".
        Assert.Equal(Black, menu.levelPanelList[0].GetColor());
        Press(KeyCode.LeftArrow);
        Assert.Equal(Black, menu.levelPanelList[1].GetColor());
        Press(KeyCode.LeftArrow);
        Press(KeyCode.Return);
        Assert.True(menu.canvasList[2].activeSelf);
        Press(KeyCode.Return);
        Assert.Equal("newcube", Engine.LoadedScene);
    }

    [Fact]
    public void M2_ListMenuShowsOneItemWrapsAndLoadsTheNextBuildIndex()
    {
        // Only the selected item is active. UpArrow wraps 0 to 2; two DownArrows then go 2 to 0 to
        // 1, and Return on item 1 loads build index 2.
        MenuSelect menu = Add<MenuSelect>(Make("List Menu"));
        menu.menuItems = Enumerable.Range(0, 3).Select(i => Make("Item" + i)).ToList();
        Frames(1);
        Assert.Equal(new[] { true, false, false }, menu.menuItems.Select(i => i.activeSelf));

        Press(KeyCode.UpArrow);
        Assert.Equal(new[] { false, false, true }, menu.menuItems.Select(i => i.activeSelf));
        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);
        Assert.Equal(new[] { false, true, false }, menu.menuItems.Select(i => i.activeSelf));
        Press(KeyCode.Return);
        Assert.Equal(2, Engine.LoadedScene);
    }

    [Fact]
    public void M3_EscapeReturnsToTheFirstScene()
    {
        Add<MenuReturn>(Make("Return"));
        Press(KeyCode.Escape);
        Assert.Equal(0, Engine.LoadedScene);
    }

    [Fact]
    public void M4_PauseOverlayShowsHidesMovesResumesQuitsAndLoadsTheMainMenu()
    {
        // Escape toggles the overlay. UpArrow wraps from 0 to 2, which quits, and DownArrow wraps
        // 2 back to 0, which resumes.
        Pausing pausing = Add<Pausing>(Make("Pausing"));
        pausing.pauseMenu = Make("Pause Menu");
        pausing.pausePanels = Items<CanvasRenderer>(3, "Panel");
        pausing.pauseTexts = Items<Text>(3, "Label");
        Press(KeyCode.Escape);
        Assert.True(pausing.pauseMenu.activeSelf);
        Assert.Equal(Black, pausing.pausePanels[0].GetColor());
        Assert.Equal(White, pausing.pauseTexts[0].color);
        Press(KeyCode.Escape);
        Assert.False(pausing.pauseMenu.activeSelf);

        Press(KeyCode.Escape);
        Press(KeyCode.UpArrow);
        Assert.Equal(Black, pausing.pausePanels[2].GetColor());
        Assert.Equal(White, pausing.pausePanels[0].GetColor());
        Press(KeyCode.Return);
        Assert.True(Engine.QuitRequested);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Assert.False(pausing.paused);
        Assert.False(pausing.pauseMenu.activeSelf);

        // Resuming left the selection at 0, so after reopening, one DownArrow reaches item 1,
        // which loads "mainmenu".
        Press(KeyCode.Escape);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Assert.Equal("mainmenu", Engine.LoadedScene);
    }

    [Fact]
    public void M5_MatchSettingsGoToTheKeptSceneSwitchAndAKeyFinishesTheLoad()
    {
        var glyphs = Scenes.Glyphs();
        Scenes.MainMenuScene menu = Scenes.MainMenu(Scenes.BotPrefab(glyphs));
        GameObject leftover = Make("Old Player");
        leftover.tag = "Player";
        Frames(1);
        // Loading the menu is expected to destroy any leftover object tagged Player, so the Unity
        // null check on leftover must pass while the scene switch exists.
        Assert.True(leftover == null && menu.sceneSwitch != null);

        // Score options depend on the mode dropdown: mode 0 offers 1 to 4, mode 1 offers point
        // targets ending in "No Limit".
        menu.menu.ChangeMenu();
        Assert.Equal(new[] { "1", "2", "3", "4" }, menu.score.options);
        menu.mode.value = 1;
        menu.menu.ChangeMenu();
        Assert.Equal(new[] { "200", "500", "1000", "2000", "No Limit" }, menu.score.options);
        // Index 4 is "No Limit", which becomes targetScore 0; bots index 1 keeps one bot, and time
        // index 3 becomes timeLimit 3.
        menu.score.value = 4;
        menu.bots.value = 1;
        menu.time.value = 3;
        menu.menu.BeginGame();
        // The indicators fade in: after three frames the first is only faintly visible, after 1.1
        // s the second is opaque, and no scene loads until a key is held.
        Frames(3);
        float shown = menu.indicators[0].color.a;
        Assert.InRange(shown, 0.001f, 0.1f);
        Seconds(1.1f);
        Assert.Equal(1, menu.indicators[1].color.a);
        Assert.Null(Engine.LoadedScene);

        Input.SetKey(KeyCode.Space, true);
        Frames(1);
        Assert.Equal("less-cube-filled-default", Engine.LoadedScene);
        // The menu object is gone after loading, but the scene switch survives into the match,
        // carrying the chosen settings and bots that target a Player-tagged point.
        Assert.True(menu.menu == null && menu.sceneSwitch != null);
        Assert.Equal(0, menu.sceneSwitch.targetScore);
        Assert.Equal(3, menu.sceneSwitch.timeLimit);
        Assert.Equal(1, menu.sceneSwitch.botList.Count(b => b != null));
        Assert.All(menu.sceneSwitch.botList, bot => Assert.Equal("Player", bot.GetComponentInChildren<JumpTarget>().point.tag));
        Assert.All(menu.sceneSwitch.botList, bot => Assert.True(bot.GetComponentInChildren<JumpTarget>().point != null));

        // The match reads the kept switch; the next visit to the menu drops it, and the next match reads the new one.
        Input.SetKey(KeyCode.Space, false);
        SceneSwitchControl used = menu.sceneSwitch;
        Scenes.MatchScene match = Scenes.Match(glyphs);
        Frames(1);
        // timeLimit 3 is read as minutes, so the match timer starts at 3 × 60 = 180 s.
        Near(180, match.playerControl.timer, 0.1f);
        SceneManager.LoadScene("mainmenu");
        Frames(1);
        menu = Scenes.MainMenu(Scenes.BotPrefab(glyphs));
        Frames(1);
        // Returning to the menu destroys the kept switch, leaving exactly one SceneInputContainer,
        // the new menu's own.
        Assert.True(used == null);
        Assert.Same(menu.sceneSwitch.gameObject, GameObject.FindGameObjectsWithTag("SceneInputContainer").Single());
        menu.time.value = 1;
        menu.menu.BeginGame();
        Input.SetKey(KeyCode.Space, true);
        Until(() => "less-cube-filled-default".Equals(Engine.LoadedScene));
        match = Scenes.Match(glyphs);
        Frames(1);
        // Time index 1 now gives a one-minute match, so the timer reads 60 s, which shows the new
        // switch was read and not the old one.
        Near(60, match.playerControl.timer, 0.1f);
    }

    static GameObject Key(string letter, Transform parent)
    {
        // Keys start inactive; a key becomes active only when it is the highlighted one.
        GameObject key = Make(letter, default, parent);
        Add<KeyboardKey>(key).letter = letter;
        key.SetActive(false);
        return key;
    }

    /// <summary>
    /// Wires both directions at once, so stepping right then left, or down then up, returns to the
    /// starting key.
    /// </summary>
    static void Link(GameObject from, GameObject right, GameObject down)
    {
        from.GetComponent<KeyboardKey>().right = right;
        right.GetComponent<KeyboardKey>().left = from;
        from.GetComponent<KeyboardKey>().down = down;
        down.GetComponent<KeyboardKey>().up = from;
    }

    /// <summary>A player panel with its join message and a name typer of keys Q W / A &lt;- (inactive until joined).</summary>
    static PlayerPanel Panel(string name, out NameTyper typer, out Text typed)
    {
        // The keys form a grid: Q's right is W and its down is A, while A's right is "<-" and its
        // down wraps back to Q. "B" has no neighbours and is reached only by typing.
        GameObject panel = Make(name);
        PlayerPanel player = Add<PlayerPanel>(panel);
        player.joinMessage = Make("Join Message", default, panel.transform);
        player.nameTyper = Make("Name Typer", default, panel.transform);
        typer = Add<NameTyper>(player.nameTyper);
        typed = Scenes.Text("Name", player.nameTyper.transform);
        typer.name = typed.gameObject;
        typer.keys = new[] { "Q", "W", "A", "<-", "B" }.Select(k => Key(k, player.nameTyper.transform)).ToList();
        Link(typer.keys[0], typer.keys[1], typer.keys[2]);
        Link(typer.keys[2], typer.keys[3], typer.keys[0]);
        player.nameTyper.SetActive(false);
        return player;
    }

    static Scenes.MainMenuScene Lobby(out PlayerPanel first, out PlayerPanel second, out NameTyper keyboard, out Text keyboardName,
        out NameTyper joystick, out Text joystickName)
    {
        // Return on the keyboard joins panel 1 and Start on joystick 1 joins panel 2. Each axis is
        // held for one frame and then cleared, so it counts as one press.
        Scenes.MainMenuScene menu = Scenes.MainMenu(Scenes.BotPrefab(Scenes.Glyphs()));
        first = Panel("Panel 1", out keyboard, out keyboardName);
        second = Panel("Panel 2", out joystick, out joystickName);
        menu.menu.playerPanels = new List<GameObject> { first.gameObject, second.gameObject };
        Frames(1);
        menu.menu.DisplaySetupPanel();
        Input.SetAxis("KeyboardReturn", 1);
        Frames(1);
        Input.SetAxis("KeyboardReturn", 0);
        Input.SetAxis("Joystick1Start", 1);
        Frames(1);
        Input.SetAxis("Joystick1Start", 0);
        return menu;
    }

    [Fact]
    public void M6_EachWaitingControllerJoinsTheNextFreePanel()
    {
        Scenes.MainMenuScene menu = Lobby(out PlayerPanel first, out PlayerPanel second, out _, out _, out NameTyper joystick, out _);

        // Once both controllers have joined, each panel swaps its join message for its name typer,
        // and the drag joint stays off.
        Assert.True(menu.menu.panel.activeSelf);
        Assert.False(menu.menu.GetComponent<ScrapperInteract>().altSpringJoint.activeSelf);
        Assert.False(first.joinMessage.activeSelf);
        Assert.True(first.nameTyper.activeSelf);
        Assert.False(second.joinMessage.activeSelf);
        Assert.True(second.nameTyper.activeSelf);
        Assert.True(joystick.keys[0].activeSelf);
        // A further Return with no free panel left must log no errors.
        Input.SetAxis("KeyboardReturn", 1);
        Frames(1);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void M7_KeyboardAndJoystickPlayersTypeTheirNames()
    {
        Lobby(out _, out _, out NameTyper keyboard, out Text keyboardName, out NameTyper joystick, out Text joystickName);

        // Typed letters are upper-cased and digits are ignored. The highlight jumps to the
        // matching key: "B" is index 4, and after Backspace empties the name it moves to "<-" at
        // index 3.
        Input.inputString = "b";
        Frames(1);
        Input.inputString = "1";
        Frames(1);
        Assert.Equal("B", keyboardName.text);
        Assert.Equal(new[] { false, false, false, false, true }, keyboard.keys.Select(k => k.activeSelf));
        Press(KeyCode.Backspace);
        Assert.Equal("", keyboardName.text);
        Assert.True(keyboard.keys[3].activeSelf);

        // A held stick steps once, then waits. At 0.1 s nothing has moved, and reversing the stick
        // steps back only once the repeat delay has passed.
        Input.SetAxis("Joystick1Horizontal", 1);
        Frames(1);
        Assert.True(joystick.keys[1].activeSelf && !joystick.keys[0].activeSelf);
        Seconds(0.1f);
        Assert.True(joystick.keys[1].activeSelf);
        Input.SetAxis("Joystick1Horizontal", -1);
        Seconds(0.1f);
        Assert.True(joystick.keys[0].activeSelf && !joystick.keys[1].activeSelf, "held, it steps again after 0.15 s");
        Stick("Joystick1Horizontal", 0);
        // From Q, down reaches A and the A button types it; right then reaches "<-", which
        // deletes, and deleting an empty name leaves it empty.
        Stick("Joystick1Vertical", -1);
        Stick("Joystick1A", 1);
        Assert.Equal("A", joystickName.text);
        Stick("Joystick1Horizontal", 1);
        Stick("Joystick1A", 1);
        Assert.Equal("", joystickName.text);
        Stick("Joystick1A", 1);
        Assert.Equal("", joystickName.text);
    }

    static void Stick(string axis, float value)
    {
        // Held for one frame and released for one frame, so every call counts as a separate press
        // and never as a held repeat.
        Input.SetAxis(axis, value);
        Frames(1);
        Input.SetAxis(axis, 0);
        Frames(1);
    }

    [Fact]
    public void M8_DraggingTheScrapperMovesTheAltSpringJointUntilRelease()
    {
        Scenes.MainCamera(new Vector3(0, 0, -10));
        GameObject scrapper = Make("Scrapper");
        Add<BoxCollider>(scrapper);
        Add<ScrapperGrav>(scrapper);
        // The drag plane sits on layer 9 at z = 5, behind the scrapper from the camera at z = −10,
        // so the pointer ray has a surface to hit.
        GameObject plane = Make("Drag Plane", new Vector3(0, 0, 5));
        plane.layer = 9;
        Add<BoxCollider>(plane).size = new Vector3(100, 100, 0.1f);
        ScrapperInteract drag = Add<ScrapperInteract>(Make("Menu"));
        drag.scrapper = scrapper;
        drag.springJoint = Make("Spring Joint", new Vector3(0, 3, 0));
        drag.altSpringJoint = Make("Alt Spring Joint");
        drag.altSpringJoint.SetActive(false);
        Input.mousePosition = new Vector3(960, 540, 0);
        Frames(1);

        // Pressing the mouse over the scrapper turns on the alternate joint at the hit point.
        // Moving the pointer right pulls it past the moved spring joint's x of 1.
        Input.SetKey(KeyCode.Mouse0, true);
        Frames(1);
        Assert.True(drag.altSpringJoint.activeSelf);
        Near(new Vector3(0, 0, 4.45f), drag.altSpringJoint.transform.position);
        Input.mousePosition = new Vector3(1200, 540, 0);
        drag.springJoint.transform.position = new Vector3(1, 3, 0);
        Frames(1);
        Assert.True(drag.altSpringJoint.transform.position.x > 1);
        // On release, the alternate joint switches off and the spring joint returns to (0, 3, 0),
        // even though it had been moved.
        Input.SetKey(KeyCode.Mouse0, false);
        Frames(1);
        Assert.False(drag.altSpringJoint.activeSelf);
        Near(new Vector3(0, 3, 0), drag.springJoint.transform.position);

        // With interaction turned off, a click over the scrapper no longer activates the alternate
        // joint.
        drag.TurnOffInteract();
        Input.mousePosition = new Vector3(960, 540, 0);
        Press(KeyCode.Mouse0);
        Assert.False(drag.altSpringJoint.activeSelf);
    }
}

/*
 * Builds the objects of the main menu and the match scene in code and plays one run from the menu
 * into a match. PlayFromMenu makes the glyph prefabs once and shares them between the bot prefab,
 * which the menu's SceneSwitchControl keeps, and the match scene. It then sets the menu's
 * dropdowns and calls Begin. It runs frames until the start indicators become visible and holds
 * Space until the engine reports a loaded scene. Finally it builds the match and steps frames,
 * printing each changed status line from Describe. Objects passed through Engine.Prefab stay out
 * of the scene and serve only as templates that scripts copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The scenes are not in this repository: these builders make the objects each scene would hold, with the
// scripts' public fields set as the scene sets them. Sprites and materials are blank placeholders.
public static class Scenes
{
    /// <summary>
    /// The 26 capitals key the nametag glyph table; UiGlyphs appends the lower-case copy, giving 52
    /// keys.
    /// </summary>
    public const string Letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

    /// <summary>
    /// Passing false to SetParent makes the position local to the parent. With a null parent the
    /// object is a root, and its local position is its world position.
    /// </summary>
    public static GameObject Make(string name, Vector3 position = default, Transform parent = null)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = position;
        return g;
    }

    /// <summary>
    /// The tag is what Unity's Camera.main looks up, so the camera built here is the one found as
    /// the main camera.
    /// </summary>
    public static Camera MainCamera(Vector3 position = default, Transform parent = null)
    {
        GameObject camera = Make("Main Camera", position, parent);
        camera.tag = "MainCamera";
        return camera.AddComponent<Camera>();
    }

    /// <summary>
    /// One blank sprite per name, in the given order. The names act only as labels, which Describe
    /// reads back to show which sprite a script picked.
    /// </summary>
    public static List<Sprite> Sprites(params string[] names) => names.Select(n => new Sprite(n)).ToList();

    /// <summary>
    /// Without a sprite name the Image keeps no sprite, and Describe's sprite?.name then prints
    /// nothing for it.
    /// </summary>
    public static Image Image(string name, Transform parent = null, string sprite = null)
    {
        Image image = Make(name, default, parent).AddComponent<Image>();
        if (sprite != null) image.sprite = new Sprite(sprite);
        return image;
    }

    public static Text Text(string name, Transform parent = null) => Make(name, default, parent).AddComponent<Text>();

    /// <summary>
    /// PlayFromMenu later reads this caption's text to report each option chosen. The caption
    /// therefore exists before the options are added.
    /// </summary>
    public static Dropdown Dropdown(string name, params string[] options)
    {
        Dropdown dropdown = Make(name).AddComponent<Dropdown>();
        dropdown.captionText = Text(name + " Label", dropdown.transform);
        dropdown.AddOptions(options.ToList());
        return dropdown;
    }

    /// <summary>Glyph prefabs for every letter: a GlyphInfo with a radius and a sprite.</summary>
    public static List<IndicatorGlyphCreation.DictionaryEntry> Glyphs()
    {
        // Each letter becomes its own prefab root with a sprite named after the letter and a glyph
        // radius of 20.
        return Letters.Select(c =>
        {
            GameObject glyph = Make(c.ToString());
            glyph.AddComponent<SpriteRenderer>().sprite = new Sprite(c.ToString());
            glyph.AddComponent<GlyphInfo>().radius = 20;
            return new IndicatorGlyphCreation.DictionaryEntry { key = c.ToString(), entry = Engine.Prefab(glyph) };
        }).ToList();
    }

    /// <summary>UI glyph prefabs (an Image with a GlyphInfo) for the event tags, upper and lower case.</summary>
    public static List<EventArrange.DictionaryEntry> UiGlyphs() =>
        (Letters + Letters.ToLower()).Select(c =>
        {
            // Made as a root object with no parent and given the letter as its sprite name.
            Image glyph = Image(c.ToString(), null, c.ToString());
            glyph.gameObject.AddComponent<GlyphInfo>().radius = 20;
            return new EventArrange.DictionaryEntry { key = c.ToString(), entry = Engine.Prefab(glyph.gameObject) };
        }).ToList();

    /// <summary>A player's UI: UIArrange with the event tag prefab it instantiates for alerts.</summary>
    public static UIArrange PlayerUI(Transform parent)
    {
        UIArrange ui = Make("Player UI", default, parent).AddComponent<UIArrange>();
        GameObject tag = Make("Event Tag");
        // The tag becomes a UI element before it is made a prefab. Clone checks whether the
        // source's transform is a RectTransform, so every copy of the tag gets one too.
        tag.AddComponent<RectTransform>();
        tag.AddComponent<EventArrange>().dictionary = UiGlyphs();
        ui.eventArrangeExemplar = Engine.Prefab(tag);
        return ui;
    }

    static IndicatorGlyphCreation Nametag(Transform parent, List<IndicatorGlyphCreation.DictionaryEntry> glyphs)
    {
        // The nametag sits 2 units above its parent's origin.
        IndicatorGlyphCreation tag = Make("Nametag", new Vector3(0, 2, 0), parent).AddComponent<IndicatorGlyphCreation>();
        tag.dictionary = glyphs;
        tag.defaultMat = new Material { name = "Default" };
        return tag;
    }

    /// <summary>
    /// T is the projectile script. PlayerScript takes Projectile rivets and PlayerScript_AI takes
    /// Projectile_AI rivets, each a 0.1-unit box with its own Gravity.
    /// </summary>
    public static GameObject Rivet<T>() where T : Component
    {
        GameObject rivet = Make("Rivet");
        rivet.AddComponent<Rigidbody>();
        rivet.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.1f);
        rivet.AddComponent<Gravity>();
        rivet.AddComponent<T>();
        return Engine.Prefab(rivet);
    }

    /// <summary>The bot prefab that the menu's SceneSwitchControl instantiates for each bot.</summary>
    public static GameObject BotPrefab(List<IndicatorGlyphCreation.DictionaryEntry> glyphs)
    {
        // The bot starts 200 units up. Its Player tag lets Match find clones of it later, while
        // the prefab itself stays out of lookups.
        GameObject bot = Make("Bot", new Vector3(0, 200, 0));
        bot.tag = "Player";
        bot.AddComponent<Rigidbody>();
        bot.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        bot.AddComponent<Animator>();
        AIMovement movement = bot.AddComponent<AIMovement>();
        PlayerScript_AI shooter = bot.AddComponent<PlayerScript_AI>();
        bot.AddComponent<JumpFinding>();
        RagdollSwitch_AI ragdoll = bot.AddComponent<RagdollSwitch_AI>();
        bot.AddComponent<PlayerInfo>();
        bot.AddComponent<FlagInteract>().flagGrab = Make("Grab Prompt", default, bot.transform);
        GameObject gyro = Make("Camera Gyro", new Vector3(0, 0.5f, 0), bot.transform);
        GameObject cam = Make("Bot Camera", default, gyro.transform);
        cam.AddComponent<Camera>();
        cam.AddComponent<TestAICameraSmooth>();
        GameObject head = Make("Head", new Vector3(0, 0.8f, 0), bot.transform);
        GameObject marker = Make("Jump Target", default, bot.transform);
        marker.AddComponent<MeshRenderer>();
        marker.AddComponent<JumpTarget>();
        Nametag(bot.transform, glyphs);
        Make("Indicator", default, bot.transform).AddComponent<Flag_Face_Indicator>().scalar = 10;
        GameObject hip = Make("Hip", default, bot.transform);
        // The hip is tagged Player as well, so a search by that tag returns hips too. Match
        // filters them out by asking for a PlayerScript_AI.
        hip.tag = "Player";
        hip.AddComponent<Rigidbody>();
        hip.AddComponent<CapsuleCollider>().height = 1.5f;
        // The ragdoll has a single limb, the hip, with one identity rotation in each rotation
        // list.
        ragdoll.LimbList = new List<GameObject> { hip };
        ragdoll.AllLimbList = new List<GameObject> { hip };
        ragdoll.RotationSet = new List<Quaternion> { Quaternion.identity };
        ragdoll.GetUpBackRotationSet = new List<Quaternion> { Quaternion.identity };
        movement.cam = cam;
        movement.head = head;
        movement.camGyro = gyro;
        movement.headGyro = head;
        // The chained assignment sets both grounded distances to 1.5.
        movement.groundedDistance = movement.rotationGroundedDistance = 1.5f;
        shooter.cam = cam;
        shooter.player = bot;
        shooter.projectile = Rivet<Projectile_AI>();
        // The ragdoll takes the Camera component, while movement and shooter take the camera's
        // GameObject.
        ragdoll.cam = cam.GetComponent<Camera>();
        return Engine.Prefab(bot);
    }

    public class MainMenuScene
    {
        public MainMenu menu;
        public Dropdown mode, bots, score, time;
        public SceneSwitchControl sceneSwitch;
        public List<Image> indicators;
    }

    /// <summary>
    /// The menu camera stands 10 units back on -z. Being a root object that is not kept, it goes
    /// away when the match scene loads.
    /// </summary>
    public static MainMenuScene MainMenu(GameObject botPrefab)
    {
        MainCamera(new Vector3(0, 0, -10));
        GameObject menuObject = Make("Menu");
        MainMenu menu = menuObject.AddComponent<MainMenu>();
        ScrapperInteract drag = menuObject.AddComponent<ScrapperInteract>();
        drag.scrapper = Make("Scrapper");
        drag.springJoint = Make("Spring Joint", new Vector3(0, 3, 0));
        drag.altSpringJoint = Make("Alt Spring Joint");
        // The alternate spring joint starts inactive, leaving the joint 3 units up as the active
        // one.
        drag.altSpringJoint.SetActive(false);
        MainMenuScene scene = new MainMenuScene
        {
            menu = menu,
            mode = Dropdown("Game Mode", "Treasure Trove", "High Score"),
            bots = Dropdown("Bots", "0", "1", "2", "3"),
            score = Dropdown("Target Score", "1", "2", "3", "4"),
            time = Dropdown("Time Limit", "None", "1 minute", "2 minutes", "3 minutes"),
            indicators = new List<Image> { Image("Press Start", null, "press a key"), Image("Start Arrow", null, "arrow") },
        };
        // The menu holds the dropdowns' GameObjects, not the Dropdown components.
        menu.gameModeDropdown = scene.mode.gameObject;
        menu.numBotsDropdown = scene.bots.gameObject;
        menu.targetScoreDropdown = scene.score.gameObject;
        menu.timeLimitDropdown = scene.time.gameObject;
        menu.panel = Make("Setup Panel");
        menu.panel.SetActive(false);
        menu.indicators = scene.indicators.Select(i => i.gameObject).ToList();
        // Both indicators start fully transparent. PlayFromMenu treats the first one's alpha
        // rising above 0 as the sign that loading has reached 90%.
        foreach (Image indicator in scene.indicators) indicator.color = new Color(1, 1, 1, 0);
        GameObject container = Make("Scene Switch");
        container.tag = "SceneInputContainer";
        scene.sceneSwitch = container.AddComponent<SceneSwitchControl>();
        scene.sceneSwitch.botExemplar = botPrefab;
        return scene;
    }

    public class MatchScene
    {
        public Control control;
        public PlayerControl playerControl;
        public GameObject human, bot, cube, victoryCamera, blackout;
        public List<GameObject> blocks;
        public Text winnerText;
        public List<Text> names, scores;
        public List<Image> clock;
        public Image countdown;
        public List<MenuHoverSelect> baseMenu, keyMenu;
        public List<GameObject> pauseMenus;
    }

    /// <summary>
    /// Each menu entry gets a hidden arrow child. With withSide, a separate "Key" sibling is made
    /// under the same parent, not under the entry, with its own MenuHoverSelect and a label Text.
    /// </summary>
    static MenuHoverSelect MenuItem(string name, Transform parent, bool withSide)
    {
        GameObject item = Make(name, default, parent);
        item.AddComponent<Image>();
        MenuHoverSelect select = item.AddComponent<MenuHoverSelect>();
        select.defaultColor = Color.white;
        select.arrow = Make(name + " Arrow", default, item.transform);
        select.arrow.SetActive(false);
        if (withSide)
        {
            select.side = Make(name + " Key", default, parent);
            select.side.AddComponent<Image>();
            select.side.AddComponent<MenuHoverSelect>().defaultColor = Color.white;
            Text(name + " Key Label", select.side.transform);
        }
        return select;
    }

    /// <summary>The match scene "less-cube-filled-default": the human player, the kept bots, blocks, the cube, the game controller.</summary>
    public static MatchScene Match(List<IndicatorGlyphCreation.DictionaryEntry> glyphs)
    {
        MatchScene scene = new MatchScene();
        // The human starts at (8, 17, -8), the second of the match's player start positions.
        GameObject human = scene.human = Make("Player", new Vector3(8, 17, -8));
        human.tag = "Player";
        human.AddComponent<Rigidbody>();
        human.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        human.AddComponent<Animator>();
        playerMovementt movement = human.AddComponent<playerMovementt>();
        PlayerScript shooter = human.AddComponent<PlayerScript>();
        human.AddComponent<FlagInteract>().flagGrab = Make("Grab Prompt", default, human.transform);
        human.AddComponent<PlayerInfo>().name = "Buggy Darwin";
        GameObject gyro = Make("Camera Gyro", new Vector3(0, 0.5f, 0), human.transform);
        // The human's camera is the tagged main camera here, one level under the gyro that
        // CameraRotation turns.
        GameObject cam = MainCamera(default, gyro.transform).gameObject;
        CameraRotation rotation = gyro.AddComponent<CameraRotation>();
        rotation.cam = cam;
        GameObject head = Make("Head", new Vector3(0, 0.8f, 0), human.transform);
        GameObject marker = Make("Jump Target", default, human.transform);
        marker.AddComponent<MeshRenderer>();
        // Only the human's jump target gets a separate point object; the bot's is left without
        // one.
        marker.AddComponent<JumpTarget>().point = Make("Jump Point");
        Nametag(human.transform, glyphs);
        PlayerUI(human.transform);
        movement.cam = cam;
        movement.head = head;
        movement.camGyro = gyro;
        movement.headGyro = head;
        movement.groundedDistance = movement.rotationGroundedDistance = 1.5f;
        movement.currentMap = playerMovementt.Map.cube;
        shooter.cam = cam;
        shooter.player = human;
        shooter.projectile = Rivet<Projectile>();


        scene.cube = Make("Cube");
        scene.cube.AddComponent<Wall>();
        // The cube is 32 units on a side and centered on the origin, so its top face is at y 16.
        // Blocks and goals at y 16 sit on that face, and players at y 17 start one unit above it.
        scene.cube.AddComponent<BoxCollider>().size = new Vector3(32, 32, 32);
        // Blocks are live scene objects, not prefabs, so they wake and update from the next frame.
        scene.blocks = new List<GameObject> { Block(new Vector3(8, 16, 0)), Block(new Vector3(-8, 16, 10)) };
        // The game controller starts after the players and blocks it pauses, and before the menus that read its key names.
        GameObject controller = Make("GameController");
        controller.tag = "GameController";
        Control control = scene.control = controller.AddComponent<Control>();
        PlayerControl match = scene.playerControl = controller.AddComponent<PlayerControl>();

        GameObject canvas = Make("Canvas");
        canvas.AddComponent<Canvas>();
        control.pauseMenuCanvas = Make("Pause Canvas", default, canvas.transform);
        GameObject baseMenu = Make("Pause Menu", default, control.pauseMenuCanvas.transform);
        GameObject keyMenu = Make("Key Menu", default, control.pauseMenuCanvas.transform);
        // The scene and the controller share one list object, so a change through either is seen
        // by both.
        scene.pauseMenus = control.pauseMenus = new List<GameObject> { baseMenu, keyMenu };
        scene.baseMenu = new[] { "Keys", "Resume", "Title" }.Select(n => MenuItem(n, baseMenu.transform, false)).ToList();
        // Only "Keys" is given a target menu; "Resume" and "Title" keep MenuHoverSelect's default.
        scene.baseMenu[0].targetMenuState = MenuHoverSelect.MenuState.KeyConfigMenu;
        scene.keyMenu = new[] { "Jump", "Grab" }.Select(n => MenuItem(n, keyMenu.transform, true)).ToList();
        // Jump is bound to Space and Grab to E.
        scene.keyMenu[0].keyBinding = KeyCode.Space;
        scene.keyMenu[1].keyBinding = KeyCode.E;
        control.baseMenuList = scene.baseMenu.Select(m => m.gameObject).ToList();
        control.keyConfigMenuList = scene.keyMenu.Select(m => m.gameObject).ToList();
        // Both lists have two entries, in the same order: "Space" then "Mouse0", and "Space Bar"
        // then "Left Click".
        control.keyStrings = new List<string> { "Space", "Mouse0" };
        control.humanStrings = new List<string> { "Space Bar", "Left Click" };
        control.reservedKeys = new List<KeyCode> { KeyCode.Escape, KeyCode.Return, KeyCode.UpArrow, KeyCode.DownArrow };
        // The pause canvas is built active so its children can be filled in, then switched off
        // before the first frame.
        control.pauseMenuCanvas.SetActive(false);
        scene.names = new[] { "Name 1", "Name 2" }.Select(n => Text(n, canvas.transform)).ToList();
        scene.scores = new[] { "Score 1", "Score 2" }.Select(n => Text(n, canvas.transform)).ToList();
        control.playerNames = scene.names.Select(t => t.gameObject).ToList();
        control.playerScores = scene.scores.Select(t => t.gameObject).ToList();

        match.sceneSwitch = true;
        // Three bot names are supplied even though the menu chose one bot.
        match.nameList = new List<string> { "Rusty", "Sprocket", "Gizmo" };
        // Goals sit at x -8 and x 8 on the cube's top face. The start positions are one unit
        // higher and 8 units toward -z.
        match.goalPositions = new List<Vector3> { new Vector3(-8, 16, 0), new Vector3(8, 16, 0) };
        match.goalRotations = new List<Vector3> { Vector3.zero, Vector3.zero };
        match.playerStartPositions = new List<Vector3> { new Vector3(-8, 17, -8), new Vector3(8, 17, -8) };
        match.playerStartRotations = new List<Vector3> { Vector3.zero, Vector3.zero };
        // "GO" is at index 0, followed by "1" through "5". In numbers, the sprite at index i is
        // named for digit i, so numbers[7] is "7".
        match.countdownSprites = Sprites("GO", "1", "2", "3", "4", "5");
        match.numbers = Sprites("0", "1", "2", "3", "4", "5", "6", "7", "8", "9");
        match.winnerSprite = new Sprite("WINNER");
        scene.countdown = Image("Countdown", canvas.transform, "blank");
        match.countdownDisplay = scene.countdown.gameObject;
        // The index runs from the smallest place up, and Describe prints indices 3, 2, then 1, 0.
        // Sprites named "0", "1", "3", "0" at indices 3 down to 0 print as "01:30".
        scene.clock = new[] { "Seconds", "Tens of Seconds", "Minutes", "Tens of Minutes" }.Select(n => Image(n, canvas.transform)).ToList();
        match.timerDigits = scene.clock.Select(i => i.gameObject).ToList();
        scene.blackout = match.blackoutPanel = Image("Blackout", canvas.transform).gameObject;
        // The blackout starts at alpha 0. Describe reports "faded to black" once the alpha reaches
        // 1.
        match.blackoutPanel.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        match.winnerDisplayPanel = Image("Winner Panel", canvas.transform).gameObject;
        scene.winnerText = Text("Winner Text", canvas.transform);
        match.winnerDisplayText = scene.winnerText.gameObject;
        match.winnerDisplayMessage = "And the winner is...";
        // The victory camera, its target and the placement point all sit near y 100, far above the
        // cube.
        scene.victoryCamera = match.victoryScreenCamera = Make("Victory Camera", new Vector3(0, 100, 40));
        match.victoryScreenCamera.AddComponent<Camera>();
        match.targetPosition = new Vector3(0, 100, 20);
        match.victoryScreenPlacementPoint = new Vector3(-6, 95, 0);
        match.wreckingBarrier = Make("Wrecking Barrier");
        // The ball is a prefab. Clone appends "(Clone)", so its copy is named
        // "WreckingBall(Clone)", the name PlayFromMenu waits for.
        GameObject ball = Make("WreckingBall");
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<BoxCollider>().size = new Vector3(4, 4, 4);
        ball.AddComponent<ArtificialGravity>();
        ball.AddComponent<WreckingBall>();
        ball.AddComponent<MeshRenderer>();
        ball.AddComponent<BlueFade>();
        ball.AddComponent<RigidbodyPause>();
        match.wreckingBallExemplar = Engine.Prefab(ball);

        GameObject goal = Make("Goal");
        // The goal's box is a trigger, so overlaps with it raise trigger messages rather than
        // collisions. The next line fetches the same collider to set its size.
        goal.AddComponent<BoxCollider>().isTrigger = true;
        goal.GetComponent<BoxCollider>().size = new Vector3(4, 4, 4);
        goal.AddComponent<GoalCylinderScript>();
        Nametag(goal.transform, glyphs);
        // The score display floats 4 units above the goal and holds the same numbers list object
        // as the match.
        ScoreDisplay display = Make("Score Display", new Vector3(0, 4, 0), goal.transform).AddComponent<ScoreDisplay>();
        display.numbers = match.numbers;
        display.scalar = 10;
        match.goalExemplar = Engine.Prefab(goal);

        // This is null if no scene object carries a PlayerScript_AI at this point. The hips, also
        // tagged Player, fail the filter.
        scene.bot = GameObject.FindGameObjectsWithTag("Player").FirstOrDefault(p => p.GetComponent<PlayerScript_AI>() != null);
        return scene;
    }

    public static GameObject Block(Vector3 position)
    {
        GameObject block = Make("Block", position);
        block.tag = "Block";
        // Built-in gravity is off; each block carries ArtificialGravity instead.
        block.AddComponent<Rigidbody>().useGravity = false;
        block.AddComponent<BoxCollider>();
        block.AddComponent<MeshRenderer>();
        block.AddComponent<BlueFade>();
        block.AddComponent<ArtificialGravity>();
        block.AddComponent<RigidbodyPause>();
        block.AddComponent<TreasureTroveToken>();
        return block;
    }

    /// <summary>The start: the main menu's Begin with one bot, target score 3 and a one-minute limit, a key press
    /// once the load is ready, then the match scene, played until the wrecking ball is thrown.</summary>
    public static MatchScene PlayFromMenu(Action<string> say)
    {
        // These glyphs are built once and passed to both the bot prefab and the match scene.
        List<IndicatorGlyphCreation.DictionaryEntry> glyphs = Glyphs();
        MainMenuScene menu = MainMenu(BotPrefab(glyphs));
        // One frame runs first so the menu's scripts wake and start before any field is changed.
        Engine.Frame(1f / 60);
        // The choices are index 0 "Treasure Trove", bots index 1 "1", score index 2 "3" and time
        // index 1 "1 minute". ChangeMenu runs after the mode is set and before the other three.
        menu.mode.value = 0;
        menu.menu.ChangeMenu();
        menu.bots.value = 1;
        menu.score.value = 2;
        menu.time.value = 1;
        say($"Main menu: {menu.mode.captionText.text}, {menu.bots.captionText.text} bot, target score {menu.score.captionText.text}, time limit {menu.time.captionText.text}: Begin");
        menu.menu.BeginGame();
        while (menu.indicators[0].color.a == 0) Engine.Frame(1f / 60);
        say("Loaded to 90%: the start indicators fade in; a key is pressed");
        // Space stays held over every frame until the engine reports a loaded scene, then it is
        // released.
        Input.SetKey(KeyCode.Space, true);
        while (Engine.LoadedScene == null) Engine.Frame(1f / 60);
        Input.SetKey(KeyCode.Space, false);
        say($"Scene \"{Engine.LoadedScene}\" loaded");

        MatchScene match = Match(glyphs);
        string shown = "";
        // The cap of 60 * 60 = 3600 frames is one minute at 60 frames a second. The loop ends
        // sooner once the wrecking ball's clone exists.
        for (int frame = 0; frame < 60 * 60 && GameObject.Find("WreckingBall(Clone)") == null; frame++)
        {
            Engine.Frame(1f / 60);
            string now = Describe(match);
            // Only a status line that differs from the last one printed is said.
            if (now != shown) say(now);
            shown = now;
        }
        GameObject thrown = GameObject.Find("WreckingBall(Clone)");
        // One more frame runs before the ball's position and velocity are read.
        Engine.Frame(1f / 60);
        say($"The barrier rises; the wrecking ball is thrown from {thrown.transform.position} at {thrown.GetComponent<Rigidbody>().velocity}");
        return match;
    }

    static string Describe(MatchScene m)
    {
        // The clock shows "--:--" while the seconds digit object is inactive.
        string clock = m.clock[0].gameObject.activeSelf
            ? $"{m.clock[3].sprite?.name}{m.clock[2].sprite?.name}:{m.clock[1].sprite?.name}{m.clock[0].sprite?.name}" : "--:--";
        string scores = string.Join(", ", m.names.Select((t, i) => $"{t.text} {m.scores[i].text}"));
        string stage = m.playerControl.GetCurrentStage();
        if (stage != "Ending") return $"{stage} | countdown {m.countdown.sprite?.name} | clock {clock} | {scores}";
        // The tests run in order, so a fully black overlay outranks everything else. After that
        // come a victory camera depth below 1, then an empty winner text, then a transparent one.
        // Only the remaining case quotes the text.
        string victory = m.blackout.GetComponent<Image>().color.a >= 1 ? "faded to black"
            : m.victoryCamera.GetComponent<Camera>().depth < 1 ? "winner paused"
            : m.winnerText.text == "" ? "players lined up at the victory point, fading in and panning"
            : m.winnerText.color.a == 0 ? "message faded"
            : $"\"{m.winnerText.text}\"";
        return $"{stage} | {m.countdown.sprite?.name} | {scores} | {victory}";
    }
}

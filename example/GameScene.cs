// The host's part, as Unity would do it: the scene (objects and the fields it sets, in code), frames,
// and taps and swipes from typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using PathCreation;
using PathCreation.Examples;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds every object of the scene in code and then drives it: Run turns each command into UI
/// calls, mouse states and engine frames, and Screen reads back what the UI then shows. Path and
/// Placer are kept on the instance because the path command rebuilds them after Build has returned.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Seconds each engine frame advances; wait divides by it, so wait 1 runs 50 frames.
    /// </summary>
    public const float FrameTime = 0.02f;
    public PathCreator Path;
    public PathPlacer Placer;

    /// <summary>
    /// The position is written after SetParent, so it is a world position; when none is given it
    /// takes the parent's, then the origin. SetActive comes before Add attaches its component, so a
    /// component on an object built inactive gets no Awake or Start until something activates it,
    /// as with the rollers.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, Vector3? position = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.position = position ?? parent?.position ?? Vector3.zero;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, Vector3? position = null, bool active = true) where T : Component =>
        Obj(name, parent, position, active).AddComponent<T>();

    /// <summary>
    /// centerY lifts the collider: a 2-high box with centerY 1 spans y 0 to 2 above the object's
    /// position, as for runners and pickups.
    /// </summary>
    static BoxCollider Box(GameObject go, Vector3 size, bool trigger, float centerY = 0)
    {
        var box = go.AddComponent<BoxCollider>();
        (box.size, box.isTrigger, box.center) = (size, trigger, new Vector3(0, centerY, 0));
        return box;
    }

    // Unity's serializer sets private [SerializeField] fields too.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);

    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    /// <summary>
    /// Reads the numbers as x, z pairs at y 0: 20, -60, 30, -50, 40, -60 gives three waypoints, and
    /// an odd last number is dropped by the integer division. Each waypoint is a new root object
    /// that stays in the scene.
    /// </summary>
    static List<Transform> Points(IEnumerable<float> xz)
    {
        var coordinates = xz.ToArray();
        return Enumerable.Range(0, coordinates.Length / 2).Select(i => Obj("Waypoint", null, V(coordinates[2 * i], 0, coordinates[2 * i + 1])).transform).ToList();
    }

    /// <summary>
    /// A hidden panel is both inactive and at alpha 0; Shows counts a panel as shown only when
    /// neither holds.
    /// </summary>
    static CanvasGroup Panel(string name, Transform parent, bool shown)
    {
        var panel = Add<CanvasGroup>(name, parent, null, shown);
        panel.alpha = shown ? 1 : 0;
        return panel;
    }

    public static GameScene Build()
    {
        var scene = new GameScene();
        var camera = Add<Camera>("Main Camera");
        camera.tag = "MainCamera";
        var follow = camera.gameObject.AddComponent<CompleteCameraController>();
        follow.enabled = false;

        var core = Add<Core>("Core");
        core.Controller = core.gameObject.AddComponent<InputController>();
        // Built inactive, so the six runners placed under Males and Females below are inactive in
        // the hierarchy and run no Update while they sit in Core's prefab lists.
        core.PartPlayerInGame = Obj("PlayersInGame", null, null, false).transform;
        core.ParentMale = Obj("Males", core.PartPlayerInGame, null, false).transform;
        core.ParentFemale = Obj("Females", core.PartPlayerInGame, null, false).transform;
        foreach (var name in new[] { "Adam", "Bruno", "Carl" }) core.PlayerMalePrefabs.Add(Runner(name, core.ParentMale));
        foreach (var name in new[] { "Eva", "Fiona", "Greta" }) core.PlayerFemalePrefabs.Add(Runner(name, core.ParentFemale));

        var ui = Add<UIManager>("Canvas");
        Transform canvas = ui.transform;
        ui.SelectGenderPanel = Panel("GenderPanel", canvas, true);
        ui.MainMenuPanel = Panel("MainMenu", canvas, false);
        ui.RacePanel = Panel("RacePanel", canvas, false);
        ui.GameWinPanel = Panel("WinPanel", canvas, false);
        ui.GameOverPanel = Panel("GameOverPanel", canvas, false);
        ui.GameEndPanel = Panel("GameEndPanel", canvas, false);
        ui.InputName = Add<InputField>("NameField", ui.MainMenuPanel.transform);
        ui.TapToRaceButton = Obj("TapToRace", canvas, null, false);
        ui.ChangeNameAndCharacter = Obj("NameAndCharacter", canvas, null, false);
        ui.LogoGame = Obj("LogoGame", canvas);
        ui.StageLabel = Add<Text>("StageLabel", canvas);
        ui.TimerGameStart = Add<Text>("Countdown", ui.RacePanel.transform, null, false);
        ui.CounterHearth = Add<Text>("HeartCounter", ui.RacePanel.transform);
        ui.BarHearthWays = Add<Image>("HeartBar", ui.RacePanel.transform);
        ui.LevelGameEnd = Add<Text>("WinLabel", ui.GameWinPanel.transform);
        ui.LevelGameOver = Add<Text>("GameOverLabel", ui.GameOverPanel.transform);
        ui.ProgressLevelController = Add<ProgressLevelController>("LevelProgress", ui.MainMenuPanel.transform);
        for (int i = 0; i < 2; i++) ui.ProgressLevelController.ListImagesLevelProgress.Add(Add<Image>("Progress" + i, ui.ProgressLevelController.transform));
        ui.Camera = camera;
        ui.CompleteCameraController = follow;

        var levels = Add<LevelManager>("LevelManager");
        // Level k sits at x = 200 * k, so Level0 is at 0 and Level1 at 200, keeping one level's
        // lanes and triggers far from the other's.
        for (int k = 0; k < 2; k++) levels.ListLevels.Add(BuildLevel(k, levels.transform));

        // The walking prototype, the draggable crate and the paths, away from the track.
        var part = Add<LevelPart>("LastPart", null, V(-100, 0, 0));
        part.camFinish = Obj("CamFinish", part.transform, V(-100, 3, 30)).transform;
        part.princessAnimator = Add<Animator>("Princess", part.transform, V(-100, 0, 32));
        var game = Add<GameController>("GameController");
        Set(game, "_levelPart", part);
        Set(game, "_rangeBetweenSwitch", 5f);
        var walker = Add<GoForward>("Walker", null, V(-100, 0, 0));
        Set(walker, "_speed", 5f);
        Box(walker.gameObject, Vector3.one, false);
        Box(Obj("CoolDown", null, V(-100, 0, 20)), V(4, 4, 1), true).tag = "CoolDown";
        Box(Add<DragObject>("Crate", null, V(-8, 3, 10)).gameObject, Vector3.one, false);

        scene.Path = Add<PathCreator>("Path");
        scene.Path.bezierPath = new BezierPath(Points(new float[] { 20, -60, 30, -50, 40, -60 }), false, PathSpace.xyz);
        Add<PathFollower>("Follower").pathCreator = scene.Path;
        scene.Placer = Add<PathPlacer>("Placer");
        scene.Placer.pathCreator = scene.Path;
        scene.Placer.prefab = Obj("Marker", null, V(0, -20, 0));
        scene.Placer.holder = Obj("Markers");
        scene.Placer.TriggerUpdate();
        Add<GeneratePathExample>("Generator").waypoints = Points(new float[] { -20, -60, -30, -50, -40, -60 }).ToArray();

        // One frame so Start methods and first updates have run before Program prints the first
        // Screen.
        Frames(1);
        return scene;
    }

    static GameObject Runner(string name, Transform parent)
    {
        var go = Obj(name, parent);
        go.tag = "Player";
        go.transform.localEulerAngles = V(0, 180, 0);
        Box(go, V(1, 2, 1), false, 1);
        var runner = go.AddComponent<RunnersController>();
        // No NavMeshAgent is added here; the one read back next can only come with AgentLinkMover,
        // so these two lines keep their order.
        go.AddComponent<AgentLinkMover>();
        runner.Agent = go.GetComponent<NavMeshAgent>();
        runner.Agent.speed = 8;
        runner.SwipeMove = go.AddComponent<SwipeMove>();
        // InputController forwards a swipe only to an enabled SwipeMove, so runners start ignoring
        // swipes.
        runner.SwipeMove.enabled = false;
        runner.Animator = go.AddComponent<Animator>();
        runner.NameLabel = Add<Text>("NameLabel", go.transform);
        Add<MeshRenderer>("Body", go.transform).material = new Material { name = name + "Skin" };
        return go;
    }

    /// <summary>
    /// Spawn points at z 0, the first target at z 40 past a gap and the pickups, rollers from z 48 to
    /// the drop at z 80, the finish at z 120 before the tower and the last target at z 130.
    /// </summary>
    static Level BuildLevel(int k, Transform parent)
    {
        float x = 200 * k;
        var level = Add<Level>("Level" + k, parent, V(x, 0, 0));
        Transform t = level.transform;
        // Three spawn points at x - 4, x and x + 4 on z 0.
        for (int i = 0; i < 3; i++) level.ListPlayerSpawnPoints.Add(Obj("Spawn" + i, t, V(x + 4 * i - 4, 0, 0)).transform);
        level.LevelTargets = Add<LevelTargets>("Targets", t);
        foreach (float z in new[] { 40f, 130f }) level.LevelTargets.ListLevelTargets.Add(Obj("Target", t, V(x, 0, z)).transform);

        // Pickups lie on the straight line from the first spawn point to the first target: along
        // 0.1 in level 0 gives (-3.6, 0, 4), so hearts land at z 4, 8 and 12, then balloon, rock,
        // crystal and candy at z 16, 18, 20 and 22, all before the gap.
        Vector3 lane = level.ListPlayerSpawnPoints[0].position, first = level.LevelTargets.ListLevelTargets[0].position;
        PickUp Pick(string name, float along)
        {
            var pickUp = Add<PickUp>(name, t, Vector3.Lerp(lane, first, along));
            Box(pickUp.gameObject, Vector3.one, true, 1);
            return pickUp;
        }

        level.HeartController = Add<HeartController>("HeartController", t);
        for (int i = 1; i <= 3; i++)
        {
            level.HearthList.Add(Pick("Heart", 0.1f * i));
            // ^1 is the heart just added; both lists hold the same three hearts, and PickUp counts
            // a touch only for objects in HearthList.
            level.HeartController.ListHearth.Add(level.HearthList[^1].gameObject);
        }

        level.BaloonsList.Add(Pick("Balloon", 0.4f));
        level.RocksList.Add(Pick("Rock", 0.45f));
        level.CristalsList.Add(Pick("Crystal", 0.5f));
        level.CandysList.Add(Pick("Candy", 0.55f));
        level.PivotCameraLevel = Obj("CameraPivot", t, V(x, 5, -10)).transform;
        level.SpawnPointPlayer = Obj("PreviewSpot", t, V(x - 30, 0, 0)).transform;
        level.ArrowsChangePlayer = Obj("Arrows", t, null, false);
        // Left is created first, so it is child 0 of Arrows, which the left command relies on.
        foreach (var side in new[] { ButtonArrowHandler.ButtonState.Left, ButtonArrowHandler.ButtonState.Right })
        {
            var arrow = Add<ButtonArrowHandler>("Arrow" + side, level.ArrowsChangePlayer.transform, V(x - 30 + (int)side * 4 - 2, 1, 0));
            arrow.CurButton = side;
            Box(arrow.gameObject, Vector3.one, false);
        }

        level.Logo = Obj("Logo", t);
        // The link spans z 25 to 29; RunnersController does no target check while its agent is on
        // such a link.
        var gap = Add<OffMeshLink>("Gap", t);
        gap.startTransform = Obj("GapStart", t, V(x, 0, 25)).transform;
        gap.endTransform = Obj("GapEnd", t, V(x, 0, 29)).transform;

        // Each rider takes the next roller and none comes back: enough for ten races.
        var rollers = Enumerable.Range(0, 30).Select(_ => Roller(t, x)).ToList();
        // Rollers wait inactive at z 48 between the on trigger at z 45 and the off trigger at z
        // 80; both triggers share the one list, and the three drop points lie beyond the off
        // trigger.
        var on = Add<TriggerRollerActive>("RollerOn", t, V(x, 0, 45));
        Box(on.gameObject, V(20, 4, 2), true);
        on.Rollers = rollers;
        var off = Add<TriggerRollerDeactive>("RollerOff", t, V(x, 0, 80));
        Box(off.gameObject, V(20, 4, 2), true);
        off.ListRollers = rollers;
        foreach (float z in new[] { 84f, 90f, 96f }) off.SpawnPointPlayer.Add(Obj("Drop", t, V(x, 0, z)).transform);

        var tower = Obj("Tower", t, V(x, 0, 125));
        var couple = tower.AddComponent<FinishKissTower>();
        couple.Male = Add<Animator>("Groom", tower.transform, V(x - 1, 10, 125)).transform;
        couple.Female = Add<Animator>("Bride", tower.transform, V(x + 1, 10, 125)).transform;
        tower.AddComponent<KissTrigger>();
        level.FinishTrigger = Add<FinishTrigger>("Finish", t, V(x, 0, 120));
        Box(level.FinishTrigger.gameObject, V(20, 4, 1), true);
        level.FinishTrigger.Animator = tower.AddComponent<Animator>();
        level.FinishTrigger.Pivot = Obj("Pivot", tower.transform, V(x, 0, 120)).transform;
        // The clip sits on the tower beside FinishKissTower and KissTrigger, so its SendMessage of
        // StartKiss reaches every component there; it reads the animator given to FinishTrigger
        // and moves the same Pivot from (x, 0, 120) at the finish to (x, 10, 124) beside the
        // couple at y 10.
        var clip = tower.AddComponent<FlyToTowerClip>();
        (clip.Animator, clip.Pivot, clip.From, clip.To) = (level.FinishTrigger.Animator, level.FinishTrigger.Pivot, V(x, 0, 120), V(x, 10, 124));
        return level;
    }

    static RollerController Roller(Transform parent, float x)
    {
        // Built inactive, so each roller's scripts wait for activation; the Cart inside is tagged
        // Player and has the runner's box.
        var roller = Add<RollerController>("Roller", parent, V(x, 0, 48), false);
        roller.Anim = roller.gameObject.AddComponent<Animator>();
        roller.Roller = Obj("Cart", roller.transform);
        roller.Roller.tag = "Player";
        Box(roller.Roller, V(1, 2, 1), false, 1);
        roller.MeshPlayer = Add<MeshRenderer>("MaleRider", roller.Roller.transform, null, false);
        roller.MeshPlayerFemale = Add<MeshRenderer>("FemaleRider", roller.Roller.transform, null, false);
        // CameraSpot is a child of the Cart, 6 units behind and 4 above the roller's start, so it
        // travels with the cart.
        roller.TrCamera = Obj("CameraSpot", roller.Roller.transform, V(x, 4, 42)).transform;
        roller.gameObject.AddComponent<RollerMoveClip>().Roller = roller;
        return roller;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame(FrameTime);
    }

    /// <summary>
    /// Inactive objects are searched too; ordering by !activeInHierarchy puts active matches first,
    /// so among the many objects named Roller an active one wins if any. Gives null when no name
    /// matches.
    /// </summary>
    public static GameObject Find(string name) =>
        Object.FindObjectsOfType<GameObject>(true).Where(g => g.name == name).OrderBy(g => !g.activeInHierarchy).FirstOrDefault();

    /// <summary>Runs one typed command and returns what the screen then shows.</summary>
    public string Run(string line)
    {
        // Empty entries are dropped, so extra spaces don't shift arguments; a blank line gives no
        // first word and falls to the help text.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Invariant culture, so 0.5 parses the same on every locale; a bad number or a missing
        // argument throws and is caught below.
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        var ui = UIManager.Instance;
        try
        {
            switch (w.FirstOrDefault())
            {
                case "male": ui.OnClickMale(); break;
                case "female": ui.OnClickFemale(); break;
                case "left":
                case "right":
                    LevelManager.Instance.CurLevel.ArrowsChangePlayer.transform.GetChild(w[0] == "left" ? 0 : 1).gameObject.SendMessage("OnMouseDown");
                    break;
                case "name": ui.InputName.text = string.Join(" ", w.Skip(1)); break;
                case "select": ui.OnClickSelect(); break;
                case "race": ui.TapToRace(); break;
                case "continue": ui.OnClickContinue(); break;
                case "restart": ui.Restart(); break;
                case "swipe": Swipe(F(1)); break;
                // Seconds become whole frames: wait 1.5 runs 75, and a wait under half a frame,
                // such as 0.005, runs none.
                case "wait": Frames((int)MathF.Round(F(1) / FrameTime)); break;
                case "drag": Drag(Find(w[1]), F(2), F(3)); break;
                case "path":
                    // The editor's part: new waypoints, then the placer's update, as for a tool with autoUpdate.
                    Path.bezierPath = new BezierPath(Points(w.Skip(1).Select(s => float.Parse(s, CultureInfo.InvariantCulture))), false, PathSpace.xyz);
                    // Each path command makes new Waypoint objects and a new vertex path; the
                    // placer is then updated from it.
                    Placer.TriggerUpdate();
                    break;
                case "show":
                    var go = Find(w[1]);
                    return go ? $"{go.name} at {go.transform.position}, {(go.activeInHierarchy ? "active" : "inactive")}" : "no " + w[1];
                default:
                    return "commands: male, female, left, right, name TEXT, select, race, continue, restart, swipe PIXELS, wait SECONDS, drag NAME X Y, path X Z X Z..., show NAME, quit";
            }
        }
        catch (Exception e)
        {
            // As Unity does for a button's handler: the error is logged and the game goes on.
            Debug.LogException(e);
        }

        // Reached after a caught error too, so a failing command still prints the screen.
        return Screen();
    }

    /// <summary>
    /// Five held frames at the centre plus 0, a quarter, a half, three quarters and all of pixels:
    /// for swipe 100, InputController reads 0 on the press, then 25 four times, 100 in all; the
    /// release frame moves the mouse once more, but with the button up no delta is read.
    /// </summary>
    static void Swipe(float pixels)
    {
        var p = V(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0);
        for (int i = 0; i <= 4; i++)
        {
            Input.SetMouse(p, true);
            Frames(1);
            p.x += pixels / 4;
        }

        Input.SetMouse(p, false);
        Frames(1);
    }

    /// <summary>
    /// Starts from the object's screen point through Camera.main, which the MainCamera tag makes
    /// the built camera; OnMouseDown and OnMouseDrag are sent by hand, one drag per frame over four
    /// quarter steps. An unknown name gives null from Find, and go.transform then throws inside
    /// Run's catch.
    /// </summary>
    static void Drag(GameObject go, float x, float y)
    {
        Vector3 from = Camera.main.WorldToScreenPoint(go.transform.position), to = V(x, y, 0);
        from.z = 0;
        Input.SetMouse(from, true);
        go.SendMessage("OnMouseDown");
        for (int i = 1; i <= 4; i++)
        {
            Frames(1);
            Input.SetMouse(Vector3.Lerp(from, to, i / 4f), true);
            go.SendMessage("OnMouseDrag");
        }

        Input.SetMouse(to, false);
        Frames(1);
    }

    /// <summary>
    /// A part without a CanvasGroup, such as the TapToRace object, counts as shown whenever it is
    /// active.
    /// </summary>
    static bool Shows(Component part) =>
        part.gameObject.activeInHierarchy && (part.GetComponent<CanvasGroup>()?.alpha ?? 1) > 0;

    public string Screen()
    {
        var ui = UIManager.Instance;
        var core = Core.Instance;
        var parts = new (string, Component)[]
        {
            ("gender", ui.SelectGenderPanel), ("menu", ui.MainMenuPanel), ("name and character", ui.ChangeNameAndCharacter.transform),
            ("tap to race", ui.TapToRaceButton.transform), ("race", ui.RacePanel), ("win", ui.GameWinPanel),
            ("game over", ui.GameOverPanel), ("game end", ui.GameEndPanel)
        };
        // activeSelf, not activeInHierarchy: the countdown text is reported while its own object
        // is on even if RacePanel is hidden.
        string countdown = ui.TimerGameStart.gameObject.activeSelf ? ui.TimerGameStart.text : "-";
        // "-" when Core holds no PlayerGame.
        string player = core.PlayerGame ? $"{core.PlayerGame.NameLabel.text} at {core.PlayerGame.transform.position}" : "-";
        return $"mode {core.IsGameMode} | shows: {string.Join(", ", parts.Where(p => Shows(p.Item2)).Select(p => p.Item1))} | {ui.StageLabel.text} | countdown {countdown}"
               + $" | hearts {ui.CounterHearth.text}, bar {ui.BarHearthWays.fillAmount:0.00} | win label '{ui.LevelGameEnd.text}' | player {player}";
    }
}

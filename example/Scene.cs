/*
 * Builds the main scene's object tree for Engine.Load. Build first makes the inactive Prefabs
 * root, then the camera, the effects, the rod, the map manager, the level list and the edit
 * control, and it ends with BuildCustomScreens. Templates for maps, effects, list buttons and
 * doors are parented under Prefabs, so that root must exist before any of them, and Host.Find
 * skips everything below it. A few helpers make the map parts: Part adds MapComponent and a
 * renderer, Rivet, Hazard and Door add a tap target through Handle, and RodBody shapes both the
 * player's rod and AI rods. Components are linked by assigning their public fields directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The main scene, built as the engine would load it: each object that the scripts find by tag or reach
// through a public field, set as an inspector would. Prefab templates sit under the inactive Prefabs
// object. Sprites, clips and effects are blank placeholders.
public static class Scene
{
    /// <summary>
    /// Host.IsTemplate checks each object's ancestors against this object to keep templates out of
    /// Find.
    /// </summary>
    public static GameObject Prefabs;
    static Effects fx;

    /// <summary>
    /// The parent is set before localPosition, so x, y and z are relative to the parent. For
    /// example, an end made with x 0.75 under a rod body sits 0.75 along the body's local x.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        if (tag != null) go.tag = tag;
        return go;
    }

    static Text Label(string name, string text = "", Transform parent = null, string tag = null)
    {
        Text t = Make(name, parent, tag: tag).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static ChangeText Changing(string name, string tag = null, Transform parent = null)
    {
        // ChangeText looks up the Text on its own object, so the label is made first and
        // ChangeText is added beside it.
        return Label(name, "", parent, tag).gameObject.AddComponent<ChangeText>();
    }

    static EMOpenCloseMotion Panel(string name, Transform parent = null, bool open = false, string tag = null)
    {
        // isOpen is set explicitly; Host.Show treats everything under a closed panel as hidden.
        EMOpenCloseMotion p = Make(name, parent, tag: tag).AddComponent<EMOpenCloseMotion>();
        p.isOpen = open;
        return p;
    }

    static T Collider<T>(GameObject go, bool trigger) where T : Collider2D, new()
    {
        T c = go.AddComponent<T>();
        c.isTrigger = trigger;
        return c;
    }

    static GameObject Effect(string name, bool particles, float life = 0.5f)
    {
        // Effect templates live under the inactive Prefabs. A positive life adds DestroyTimed with
        // that LifeTime, and life 0 adds none.
        GameObject go = Make(name, Prefabs.transform);
        if (life > 0) go.AddComponent<DestroyTimed>().LifeTime = life;
        if (particles) go.AddComponent<ParticleSystem>();
        return go;
    }

    public static void Build()
    {
        // This must come first, because every template helper parents to Prefabs.transform.
        // Deactivating it leaves all its descendants inactive in the hierarchy.
        Prefabs = Make("Prefabs");
        Prefabs.SetActive(false);

        // The MainCamera tag lets Camera.main, which Host.OnScreen uses, find this camera. At z
        // -10 it sits in front of the z 0 plane where the parts lie.
        GameObject cam = Make("Main Camera", null, 0, 0, -10, "MainCamera");
        Camera camera = cam.AddComponent<Camera>();
        // orthographicSize is half the view height in world units, so an orthographic view here
        // spans y -4 to 4 around the camera.
        camera.orthographicSize = 4;
        CameraShake shake = cam.AddComponent<CameraShake>();
        shake.ShakeMag = 0.5f;
        shake.shakeAmount = 0.2f;
        EditorGrid grid = cam.AddComponent<EditorGrid>();
        // The grid gets the camera now, and it gets the editor near the end of Build, once
        // MapEditor exists.
        grid.mc = camera;

        // Runs after Prefabs exists, because each effect template is parented under it.
        BuildEffects();
        Make("Colliders", tag: "Colliders").AddComponent<RayColliders>();
        // Built before the manager and the custom screens, since both take this rod.
        PivotRod rod = BuildRod();

        GameObject manager = Make("MapManager", tag: "MapManager");
        MapManager mgr = manager.AddComponent<MapManager>();
        mgr.AllMaps = Levels();
        mgr.LevelNumber = Changing("LevelNumber");
        mgr.Title = Changing("Title");
        // Of the three manager labels, only the tip carries a tag, TipText.
        mgr.Tip = Changing("Tip", "TipText");
        mgr.RodScr = rod;
        mgr.EditButton = Panel("CustomButton");
        manager.AddComponent<GameAnalytics>();
        manager.AddComponent<SocialShare>();
        manager.AddComponent<Achievements>();

        GameObject sound = Make("Sound");
        SoundButton sb = sound.AddComponent<SoundButton>();
        sb.img = sound.AddComponent<Image>();
        sb.On = new Sprite("SoundOn");
        sb.Off = new Sprite("SoundOff");
        sb.img.sprite = sb.On;

        // A single template button under Prefabs. MapPanel gets it as MapButton, together with
        // spacings of 60 in x and in y.
        GameObject levelButton = Make("LevelButton", Prefabs.transform);
        levelButton.AddComponent<Button>();
        LevelButton lb = levelButton.AddComponent<LevelButton>();
        lb.txt = Label("Text", "", levelButton.transform);
        lb.UnlColor = new ColorBlock { normalColor = new Color(0.4f, 0.9f, 0.5f) };
        MapPanel levels = Make("LevelPanel").AddComponent<MapPanel>();
        levels.mscr = mgr;
        levels.MapButton = levelButton;
        levels.XDist = 60;
        levels.YDist = 60;

        GameObject edit = Make("EditControl", tag: "EditControl");
        MapEditor editor = edit.AddComponent<MapEditor>();
        TapFunctions tap = edit.AddComponent<TapFunctions>();
        tap.editor = editor;
        tap.ParticleTap = Effect("ParticleTap", true);
        grid.medit = editor;
        // Last, because the custom screens need the editor, the camera and the rod made above.
        BuildCustomScreens(editor, camera, rod);
    }

    // The custom maps screen: the lists, the editor and its panels, playing, publishing and rating maps.
    static void BuildCustomScreens(MapEditor editor, Camera camera, PivotRod rod)
    {
        // Both map lists hang under this panel and share one button template, one MapList holder
        // and one title label.
        EMOpenCloseMotion selection = Panel("SelectionPanel", tag: "SelectionPanel");
        Text listTitle = Label("ListTitle", "", selection.transform);
        GameObject mapButton = MapButtonPrefab();
        GameObject list = Make("MapList", selection.transform);
        MyMaps mine = Make("MyMaps", selection.transform).AddComponent<MyMaps>();
        mine.ButtonPrefab = mapButton;
        mine.ButtonHolder = list;
        mine.title = listTitle;
        GlobalMapList community = Make("Community", selection.transform).AddComponent<GlobalMapList>();
        community.ButtonPrefab = mapButton;
        community.ButtonHolder = list;
        community.title = listTitle;
        // The error and loading panels sit under the selection panel, so Host.Show also hides them
        // while it is closed.
        community.ErrorPanel = Panel("ErrorPanel", selection.transform);
        community.LoadingPanel = Panel("LoadingPanel", selection.transform);
        MapSearch search = Make("Search", selection.transform).AddComponent<MapSearch>();
        search.Mscr = mine;
        search.Gscr = community;
        search.ifield = Make("SearchField", selection.transform).AddComponent<InputField>();

        // Two door templates: type 0 (standing) first and type 1 (lying) second, so each index
        // equals its type. The same array goes to DEditor.DoorTypes and CustomManager.Doors.
        GameObject[] doors = { Door(Prefabs.transform, 0, 0, 0), Door(Prefabs.transform, 0, 0, 1) };
        editor.EditPanel = Panel("EditPanel");
        // The editor's sub-panels are parented to EditPanel, so Host.Show hides them all while
        // EditPanel is closed.
        Transform screen = editor.EditPanel.transform;
        editor.WarnPanel = Panel("WarnPanel", screen);
        editor.SurePanel = Panel("SurePanel", screen);
        editor.EditorMapPrefab = EditorMap();
        editor.Rod = rod;
        editor.Top = Panel("Top", screen);
        editor.Bot = Panel("Bot", screen);
        editor.BotPlay = Panel("BotPlay", screen);
        editor.SelectPanel = selection;
        editor.PEditor = Panel("PointEditor", screen);
        PointEditor points = editor.PEditor.gameObject.AddComponent<PointEditor>();
        points.FullSprite = new Sprite("Full");
        points.SUSprite = new Sprite("SingleUse");
        // Three images in the fixed order Free, Forward, Backward, each a child of the point
        // editor panel.
        points.Buttons = new[] { "Free", "Forward", "Backward" }.Select(n => Make(n, editor.PEditor.transform).AddComponent<Image>()).ToArray();
        editor.KEditor = Panel("HazardEditor", screen);
        editor.KEditor.gameObject.AddComponent<KillEditor>();
        editor.DoorEditor = Panel("DoorEditor", screen);
        editor.DoorEditor.gameObject.AddComponent<DEditor>().DoorTypes = doors;
        // MapList and MyScr both point at the same MyMaps list.
        editor.MapList = mine;
        editor.MyScr = mine;
        editor.GlScr = community;
        // Placed at y -20, well outside the y -4 to 4 span of the camera set up above, the same
        // height as the rod.
        editor.SelectParticle = Make("SelectParticle", null, 0, -20).transform;
        // MapEncoder goes on the editor's own EditControl object, and its title field sits in the
        // Top panel.
        MapEncoder encoder = editor.gameObject.AddComponent<MapEncoder>();
        encoder.MainCam = camera;
        encoder.Title = Make("TitleField", editor.Top.transform).AddComponent<InputField>();
        SaveMapButton save = Make("Save", editor.Top.transform).AddComponent<SaveMapButton>();
        save.MEditor = editor;
        save.MEncoder = encoder;
        save.OverWritePanel = Panel("OverwritePanel", screen);
        save.SavedPanel = Panel("SavedPanel", screen);
        Make("EditorBackground").AddComponent<EditorBackground>();

        // MyPanel is an EMOpenCloseMotion added straight onto CustomPlay rather than made through
        // Panel, so its isOpen isn't set here; the win panels are its children.
        GameObject play = Make("CustomPlay", tag: "CustomPlay");
        CustomManager custom = play.AddComponent<CustomManager>();
        MapObject customMap = Map("CustomMap");
        customMap.isCustom = true;
        custom.CustomPrefab = customMap.gameObject;
        custom.SelectionPanel = selection;
        custom.MyPanel = play.AddComponent<EMOpenCloseMotion>();
        custom.WinPanel = Panel("WinPanel", play.transform);
        custom.ComWin = Panel("ComWin", play.transform);
        Transform p = Prefabs.transform;
        PivotPoint goal = Rivet("Goal", p, 0, 0, "EndPoint");
        goal.IsGoal = true;
        // Seven templates, all at (0, 0) under Prefabs, in this order: round hazard, rivet, start,
        // single-use, lock, goal and box hazard. CustomManager receives them in that order.
        custom.MapComponents = new[] { Hazard("RoundHazard", p, 0, 0, 0.3f).gameObject, Rivet("Rivet", p, 0, 0).gameObject,
            Rivet("Start", p, 0, 0, "StartPoint").gameObject, SingleUse(p, 0, 0).gameObject, Lock(p, 0, 0).gameObject,
            goal.gameObject, Hazard("BoxHazard", p, 0, 0, 1.5f, 0.3f).gameObject };
        custom.Doors = doors;
        custom.MapTitle = Changing("MapTitle", parent: play.transform);
        custom.Cam = camera;

        Rating rating = custom.ComWin.gameObject.AddComponent<Rating>();
        rating.FullStar = new Sprite("FullStar");
        rating.EmptyStar = new Sprite("EmptyStar");
        // Star1 to Star5 are made in order, and all of them start on EmptyStar.
        rating.StarIcons = Enumerable.Range(1, 5).Select(i => Make("Star" + i, custom.ComWin.transform).AddComponent<Image>()).ToArray();
        foreach (Image star in rating.StarIcons) star.sprite = rating.EmptyStar;
        rating.manager = custom;
        rating.glist = community;

        // The remove warning is tagged RemovePanel and acts on the MyMaps list.
        Panel("RemovePanel", selection.transform, tag: "RemovePanel").gameObject.AddComponent<RemoveMapWarning>().Maps = mine;

        ServerConnection server = Make("Server").AddComponent<ServerConnection>();
        // The upload status panels all sit under CustomPlay.
        server.UploadingPanel = Panel("Uploading", play.transform);
        server.SuccessPanel = Panel("Published", play.transform);
        server.DuplicatePanel = Panel("Duplicate", play.transform);
        server.FailedUpload = Panel("UploadFailed", play.transform);
        // The publish button lives on the win panel. Its Click passes CustomManager.GetMapString
        // to ServerConnection.TryUpload.
        PublishMapButton publish = Make("Publish", custom.WinPanel.transform).AddComponent<PublishMapButton>();
        publish.Manager = custom;
        publish.Server = server;
    }

    // A button of the map lists: its title, when it came, its star fill and its remove button.
    static GameObject MapButtonPrefab()
    {
        // Built once under Prefabs and shared by both map lists. RateValueSprite is a child of
        // RatingSprite, not of the button.
        GameObject go = Make("MapButton", Prefabs.transform);
        go.AddComponent<Button>();
        MapButton mb = go.AddComponent<MapButton>();
        mb.Title = Label("MapName", "", go.transform);
        mb.TimeDisplay = Label("TimeDisplay", "", go.transform);
        mb.RatingSprite = Make("RatingSprite", go.transform);
        mb.RatingSprite.AddComponent<Image>().sprite = new Sprite("Stars");
        mb.RateValueSprite = Make("RateValueSprite", mb.RatingSprite.transform).AddComponent<Image>();
        mb.RateValueSprite.sprite = new Sprite("StarsFilled");
        mb.TimeSprite = Make("TimeSprite", go.transform);
        mb.TimeSprite.AddComponent<Image>().sprite = new Sprite("Clock");
        mb.RemoveButton = Make("RemoveButton", go.transform);
        mb.RemoveButton.AddComponent<RemoveMap>();
        return go;
    }

    // The map that New starts from: a start, a goal and one part of each kind to arrange.
    static GameObject EditorMap()
    {
        // Parts lie on a 1.5 grid: start (-3, 0), rivet (-1.5, 0), single-use (0, 0), lock (1.5,
        // 0) and goal (3, 0). Both hazards are at y 1.5, and a standing door is at (0, -1.5).
        MapObject m = Map("EditorMap");
        m.isCustom = true;
        m.isEditor = true;
        Ends(m, -3, 0, 3, 0);
        Rivet("Rivet", m.transform, -1.5f, 0);
        SingleUse(m.transform, 0, 0);
        Lock(m.transform, 1.5f, 0);
        Hazard("RoundHazard", m.transform, -1.5f, 1.5f, 0.3f);
        Hazard("BoxHazard", m.transform, 1.5f, 1.5f, 1.5f, 0.3f);
        Door(m.transform, 0, -1.5f, 0);
        return m.gameObject;
    }

    static void BuildEffects()
    {
        // Tagged effects. Every Color set below differs from the others, so Host.ColourName, which
        // returns the first field equal to a colour, names each of them unambiguously.
        fx = Make("Effects", tag: "effects").AddComponent<Effects>();
        fx.PivotTapEffect = Effect("PivotTapEffect", true);
        fx.KillEffect = Effect("KillEffect", true);
        fx.pkillEffect = Effect("PartialKillEffect", true);
        fx.cpKillEffect = Effect("CornerKillEffect", true);
        // Life 0 gives the goal effect no DestroyTimed.
        fx.GoalEffect = Effect("GoalEffect", true, 0);
        fx.BounceEffect = Effect("BounceEffect", true);
        fx.PivotGoal = new Color(1f, 0.8f, 0.2f);
        fx.PivotSelected1 = new Color(0.2f, 0.8f, 0.3f);
        fx.PivotSelected2 = new Color(0.9f, 0.4f, 0.2f);
        fx.PivotUnselected = new Color(0.8f, 0.8f, 0.8f);
        fx.PivotUsed = new Color(0.6f, 0.6f, 0.6f);
        fx.KillColor = new Color(0.9f, 0.1f, 0.1f);
        fx.LockedBlue = new Color(0.2f, 0.4f, 1f);
        fx.LockedGreen = new Color(0.2f, 0.9f, 0.6f);
        fx.BounceColor = new Color(0.6f, 0.3f, 0.9f);
        fx.LockUnused = new Color(0.5f, 0.5f, 0.55f);
        fx.LockUsed = new Color(1f, 1f, 0.4f);
        fx.DoorColor = new Color(0.5f, 0.35f, 0.2f);
        fx.LightRed = new Color(1f, 0.5f, 0.5f);
        fx.LightWhite = new Color(1f, 1f, 0.95f);
        fx.LockSpin1 = 30;
        fx.LockSpin2 = 240;
        fx.BounceAudio = new AudioClip("Bounce");
        fx.MoveAudio = new AudioClip("Move");
        fx.ResetAudio = new AudioClip("Reset");
        fx.WinAudio = new AudioClip("Win");
        fx.LockPointAudio = new AudioClip("LockPoint");
        fx.UnlockAudio = new AudioClip("Unlock");
        fx.TapAudio = new AudioClip("Tap");
        fx.ShrinkAudio = new AudioClip("Shrink");
        fx.SUSprite = new Sprite("SingleUse");
        fx.RegSprite = new Sprite("Regular");
    }

    // A pivot holding a rod body 0.75 off, which holds the far end: a rod whose free end reaches 1.5.
    static GameObject RodBody(string pivot, string name, string end, Transform parent, float x, float y, string tag, bool trigger)
    {
        // Only a pivot named H2 gets the H2 tag, so the player's rod pivot is tagged and an AI
        // rod's AIPivot isn't.
        GameObject h2 = Make(pivot, parent, x, y, 0, pivot == "H2" ? "H2" : null);
        // The body sits 0.75 to the left of the pivot, in the pivot's local space.
        GameObject body = Make(name, h2.transform, -0.75f, 0, 0, tag);
        body.AddComponent<SpriteRenderer>();
        // The body collider is 1.75 by 0.125: a trigger for the player's rod and solid for AI
        // rods.
        Collider<BoxCollider2D>(body, trigger).size = new Vector2(1.75f, 0.125f);
        // Kinematic, so physics forces don't move the body; it moves only when its transform is
        // set.
        body.AddComponent<Rigidbody2D>().isKinematic = true;
        // The end is made as the body's first child, and BuildRod and AIRod both fetch it with
        // GetChild(0).
        Make(end, body.transform, 0.75f);
        return body;
    }

    // H2 holds the rod, which holds H1 and its collider Col.
    static PivotRod BuildRod()
    {
        // Starts at (0, -20), away from the visible span.
        GameObject body = RodBody("H2", "Rod", "H1", null, 0, -20, "Rod", true);
        PivotRod rod = body.AddComponent<PivotRod>();
        rod.H2 = body.transform.parent.gameObject;
        // GetChild(0) returns the end RodBody made, because Col is added only afterwards. Giving
        // the body another child before this line would change what H1 gets.
        rod.H1 = body.transform.GetChild(0).gameObject;
        rod.H2.AddComponent<RodEnd>();
        rod.H1.AddComponent<RodEnd>();
        GameObject col = Make("Col", body.transform);
        // Col is a non-trigger box of the same 1.75 by 0.125 size as the body's.
        Collider<BoxCollider2D>(col, false).size = new Vector2(1.75f, 0.125f);
        // A separate object tagged RodPhysics, with its renderer disabled and a kinematic body,
        // also placed at y -20.
        GameObject physics = Make("PhysicsRod", null, 0, -20, 0, "RodPhysics");
        physics.AddComponent<SpriteRenderer>().enabled = false;
        physics.AddComponent<Rigidbody2D>().isKinematic = true;
        // The rod starts with H2 as its pivot and a RotateSpeed of 180.
        rod.CurrentPivot = rod.H2.transform;
        rod.RotateSpeed = 180;
        rod.PhysicsRod = physics;
        rod.Col = col;
        return rod;
    }

    // --- the parts of a map ---

    static GameObject Part(string name, Transform map, float x, float y, string tag = null)
    {
        GameObject go = Make(name, map, x, y, 0, tag);
        // Every part gets MapComponent and a SpriteRenderer, and Host.Show prints the renderer's
        // colour for each child of a map.
        go.AddComponent<MapComponent>();
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    // The tap and drag target in front of a part.
    static GameObject Handle(GameObject part, float radius)
    {
        // At local z -1, nearer the camera at z -10 than the part itself. ComponentEditor gets the
        // part as Parent and a Fraction of 4.
        GameObject b = Make("Button", part.transform, 0, 0, -1);
        Collider<CircleCollider2D>(b, true).radius = radius;
        ComponentEditor drag = b.AddComponent<ComponentEditor>();
        drag.Parent = part;
        drag.Fraction = 4;
        return b;
    }

    static PivotPoint Rivet(string name, Transform map, float x, float y, string tag = null)
    {
        GameObject go = Part(name, map, x, y, tag);
        PivotPoint p = go.AddComponent<PivotPoint>();
        // The rivet's own trigger has radius 0.25, half of its handle's 0.5.
        Collider<CircleCollider2D>(go, true).radius = 0.25f;
        Handle(go, 0.5f);
        return p;
    }

    static PivotPoint Fixed(Transform map, float x, float y, int direction)
    {
        PivotPoint p = Rivet("Fixed", map, x, y);
        p.isFixed = true;
        // Level 2 passes 1 and -1 as directions.
        p.LockedDirection = direction;
        return p;
    }

    static PivotPoint Lock(Transform map, float x, float y)
    {
        PivotPoint p = Rivet("Lock", map, x, y);
        p.Lock = true;
        // The RingRotate child sits beside the rivet's Button handle.
        Make("RingRotate", p.transform).AddComponent<RingRotate>();
        return p;
    }

    static PivotPoint SingleUse(Transform map, float x, float y)
    {
        PivotPoint p = Rivet("SingleUse", map, x, y);
        p.SingleUse = true;
        return p;
    }

    static KillObject Hazard(string name, Transform map, float x, float y, float w, float h = 0, float angle = 0)
    {
        // h 0 selects a round hazard: a circle of radius w tagged editorkill. Otherwise it is a w
        // by h box with no tag, so RoundHazard at 0.3 is a circle of radius 0.3 and BoxHazard at
        // 1.5, 0.3 is a box.
        GameObject go = Part(name, map, x, y, h == 0 ? "editorkill" : null);
        go.transform.localEulerAngles = new Vector3(0, 0, angle);
        if (h == 0)
            Collider<CircleCollider2D>(go, true).radius = w;
        else
            Collider<BoxCollider2D>(go, true).size = new Vector2(w, h);
        // Hazard handles have radius 0.4, smaller than a rivet's 0.5, and they also carry
        // PivotButton.
        Handle(go, 0.4f).AddComponent<PivotButton>();
        return go.AddComponent<KillObject>();
    }

    static void Bouncer(Transform map, float x, float y)
    {
        // Unlike rivets, hazards and doors, bouncers get no Handle.
        GameObject go = Part("Bouncer", map, x, y);
        Collider<CircleCollider2D>(go, true).radius = 0.25f;
        go.AddComponent<BounceObject>();
    }

    // A door of parts that bounce the rod until every lock is used; type 0 stands, type 1 lies.
    static GameObject Door(Transform map, float x, float y, int type)
    {
        GameObject go = Make("Door", map, x, y, 0, "Door");
        go.AddComponent<Door>();
        // The root holds Door and MapComponent but no renderer; the Part child holds the renderer,
        // the collider and the bouncing.
        go.AddComponent<MapComponent>();
        GameObject part = Make("Part", go.transform);
        part.AddComponent<SpriteRenderer>();
        // Type 0 gives an upright 0.25 by 1.5 box, and any other type gives a 1.5 by 0.25 box
        // lying flat.
        Collider<BoxCollider2D>(part, true).size = type == 0 ? new Vector2(0.25f, 1.5f) : new Vector2(1.5f, 0.25f);
        part.AddComponent<BounceObject>().isDoor = true;
        Handle(go, 0.3f).AddComponent<PivotButton>();
        return go;
    }

    // An AI rod pivoting at (x, y), swinging between its own rivets.
    static void AIRod(Transform map, float x, float y, int index, params float[] rivets)
    {
        // The pivot gets no H2 tag here, and the body collider is solid rather than a trigger.
        GameObject body = RodBody("AIPivot", "AIRod", "AIEnd", map, x, y, "AIRod", false);
        AIRod ai = body.AddComponent<AIRod>();
        ai.H2 = body.transform.parent.gameObject;
        ai.H1 = body.transform.GetChild(0).gameObject;
        ai.CurrentPivot = ai.H2.transform;
        // Turns at 120, against the player's 180, and AIIndex ties it to the rivets made below.
        ai.RotateSpeed = 120;
        ai.AIIndex = index;
        // The rivets array is read as x, y pairs, so it needs an even length. Level 3 passes (-3,
        // 2.5) and (-1.5, 2.5), which makes two AIRivets with index 1.
        for (int i = 0; i < rivets.Length; i += 2)
            Rivet("AIRivet", map, rivets[i], rivets[i + 1]).AIIndex = index;
    }

    static MapObject Map(string name, string tip = "", int deathsForTip = 0, float timeForTip = 0)
    {
        // Each map template sits under Prefabs with the Map tag that Host.Show looks for. MapName
        // copies the name, and MapSize is 4 for every map.
        GameObject go = Make(name, Prefabs.transform, tag: "Map");
        MapObject m = go.AddComponent<MapObject>();
        m.MapName = name;
        m.MapSize = 4;
        m.Tip = tip;
        m.DeathsForTip = deathsForTip;
        m.TimeForTip = timeForTip;
        return m;
    }

    static void Ends(MapObject m, float sx, float sy, float gx, float gy)
    {
        // Only the start is stored on the map, as StartPoint; the goal is just tagged EndPoint and
        // flagged IsGoal.
        m.StartPoint = Rivet("Start", m.transform, sx, sy, "StartPoint").gameObject;
        Rivet("Goal", m.transform, gx, gy, "EndPoint").IsGoal = true;
    }

    // The built-in levels. The rod turns anticlockwise from its start, its free end first pointing left.
    static GameObject[] Levels()
    {
        // Level 1 gets its tip with DeathsForTip 2 and TimeForTip 20, while the other levels pass
        // no tip.
        MapObject one = Map("Level 1", "Tap a rivet to select it: the rod swings on from there.", 2, 20);
        Ends(one, -1.5f, 0, 1.5f, 0);
        Rivet("Rivet", one.transform, 0, 0);
        Bouncer(one.transform, -1.5f, 1.5f);

        MapObject two = Map("Level 2");
        Ends(two, -3, 0, 1.5f, -1.5f);
        SingleUse(two.transform, -1.5f, 0);
        // Two fixed rivets with opposite LockedDirection values, 1 and -1.
        Fixed(two.transform, 0, 0, 1);
        Fixed(two.transform, 0, -1.5f, -1);
        Hazard("RoundHazard", two.transform, -3, 1.5f, 0.3f);
        // In reach of a rod sent back at the single-use rivet (tapped twice).
        Hazard("BoxHazard", two.transform, -0.75f, 1.5f, 1.5f, 0.3f);

        MapObject three = Map("Level 3");
        Ends(three, -3, 0, 1.5f, 0);
        Lock(three.transform, -1.5f, 0);
        Lock(three.transform, 0, 0);
        Door(three.transform, 0.75f, -1, 0);
        // A 0.75 by 0.3 box flagged isPartial.
        Hazard("PartialHazard", three.transform, -1.5f, 1.5f, 0.75f, 0.3f).isPartial = true;
        // In reach of a rod sent back at the second lock.
        KillObject corner = Hazard("CornerHazard", three.transform, 0, 1.5f, 0.3f, 0.3f, 90);
        // The corner piece is a 0.3 square turned 90 degrees and flagged both isPartial and
        // CornerPart.
        corner.isPartial = true;
        corner.CornerPart = true;
        // The AI rod's pivot is at (-3, 2.5), the same spot as its first rivet, and its second
        // rivet is at (-1.5, 2.5).
        AIRod(three.transform, -3, 2.5f, 1, -3, 2.5f, -1.5f, 2.5f);
        // In the AI rod's sweep, out of the rod's reach.
        Bouncer(three.transform, 0, 2.5f);

        // The end screen, MapManager's last entry: a start rivet, and the goal that MapObject needs out of the rod's reach.
        MapObject end = Map("End");
        Ends(end, 0, 0, 3, 0);

        // The array order is the level order MapManager receives, with End last.
        return new[] { one.gameObject, two.gameObject, three.gameObject, end.gameObject };
    }
}

/*
 * Checks the map editor through Host scripts of presses, taps, drags and waits: creating a new
 * map, editing its parts with the point, hazard and door editors, dragging with snapping, trying
 * the map in play, leaving, saving to PlayerPrefs and playing saved maps back. Screens are
 * compared through their part lines, sorted so that the order in which parts are listed does not
 * matter. The new map holds the same eight parts each time, and the taps and drags aim at their
 * positions: the start at (-3, 0), a rivet at (-1.5, 0), points at (0, 0) and (1.5, 0), a hazard
 * at (1.5, 1.5) and the door at (0, -1.5). Stored maps are set up through the seed action given to
 * Play.Start.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorTests
{
    static readonly string[] CustomMaps = { "press MapManager ClearMap", "press SelectionPanel Open", "wait 1.5" };
    /// <summary>
    /// Switches to edit mode and creates a map, then closes the selection panel and opens the
    /// editing panels; New.Skip(2) leaves out the first two steps to open the panels without making
    /// a map.
    /// </summary>
    static readonly string[] New = { "press EditControl ToggleMode", "press EditControl CreateNewMapButton", "press SelectionPanel Close",
        "press EditPanel Open", "press Top Open", "press Bot Open", "wait 0.1" };

    // The editor with a new map, as the New button opens it.
    static Host Editor(Action seed = null)
    {
        Host host = Play.Start(seed);
        host.Run(CustomMaps);
        host.Run(New);
        return host;
    }

    /// <summary>
    /// Sorted, so two screens with the same parts compare equal whatever order they list them in.
    /// </summary>
    static string[] Parts(string screen) { return screen.Split('\n').Where(l => l.StartsWith("part ")).OrderBy(l => l).ToArray(); }

    [Fact]
    public void NewOpensTheEditorDrawsTheGridAndWarnsBeforeReplacingTheMap()
    {
        // Cleared first because the field is static and an earlier test may have set it; it must
        // stay null until the editor opens.
        EditorGrid.lineMaterial = null;
        Host host = Play.Start();
        host.Run(CustomMaps);
        Assert.Null(EditorGrid.lineMaterial);
        string screen = host.Run(New.Append("show").ToArray());
        Assert.Contains("map EditorMap", screen);
        // A new map has eight parts, the same eight that the save test finds in the stored string.
        Assert.Equal(8, Parts(screen).Length);
        Assert.Contains("panel EditPanel open", screen);
        Assert.NotNull(EditorGrid.lineMaterial);
        Assert.Contains("panel WarnPanel open", host.Run("press EditControl CreateNewMapButton", "show"));
        // Replacing the map must leave exactly one object tagged Map, not the old one beside the
        // new.
        host.Run("press EditControl DestroyMap", "press EditControl CreateNewMap", "press WarnPanel Close", "wait 0.1");
        Assert.Single(GameObject.FindGameObjectsWithTag("Map"));
    }

    [Fact]
    public void TappingAPartOpensItsEditorAndEmptySpaceOrTheBackgroundClosesIt()
    {
        Host host = Editor();
        Assert.Contains("panel PointEditor open", host.Run("tap -1.5 0", "show"));
        Assert.Contains("panel HazardEditor open", host.Run("tap 1.5 1.5", "show"));
        Assert.Contains("panel DoorEditor open", host.Run("tap 0 -1.5", "show"));
        // An empty spot closes the open door editor, and tapping the start at (-3, 0) opens no
        // editor.
        Assert.DoesNotContain("Editor open", host.Run("tap 3 3", "show"));
        Assert.DoesNotContain("Editor open", host.Run("tap -3 0", "show"));
        // The background closes an editor that a tap opened.
        Assert.DoesNotContain("Editor open", host.Run("tap -1.5 0", "press EditorBackground Click", "show"));
    }

    [Fact]
    public void DraggingAPartSnapsItToQuarterUnitsInsideTheGrid()
    {
        Host host = Editor();
        // Positions snap to the nearest quarter: -2.13 / 0.25 = -8.52 rounds to -9, giving -2.25,
        // and 0.9 / 0.25 = 3.6 rounds to 4, giving 1.
        Assert.Contains("part Rivet (-2.25, 1) ", host.Run("drag -1.5 0 -2.13 0.9", "show"));
        // A target past the grid, (-6, 3.5), is held to (-4.5, 1.5).
        Assert.Contains("part Rivet (-4.5, 1.5) ", host.Run("drag -2.25 1 -6 3.5", "show"));
    }

    [Fact]
    public void TheRivetEditorSetsTheDirectionAndRemovesALockWithItsDoor()
    {
        Host host = Editor();
        // Direction 1 shows LockedBlue, -1 LockedGreen, and 0 returns to PivotUnselected.
        Assert.Contains("part Rivet (-1.5, 0) LockedBlue", host.Run("tap -1.5 0", "press PointEditor ChangeDir 1", "show"));
        Assert.Contains("part Rivet (-1.5, 0) LockedGreen", host.Run("press PointEditor ChangeDir -1", "show"));
        Assert.Contains("part Rivet (-1.5, 0) PivotUnselected", host.Run("press PointEditor ChangeDir 0", "show"));
        // Removing the point at (1.5, 0) also takes the lock and the door, and closes the editor.
        string removed = host.Run("tap 1.5 0", "press PointEditor Remove", "wait 1.1", "show");
        Assert.DoesNotContain("part Lock", removed);
        Assert.DoesNotContain("part Door", removed);
        Assert.DoesNotContain("panel PointEditor open", removed);
    }

    [Fact]
    public void TheHazardEditorTurnsAndRemovesAndTheDoorEditorSwapsTheType()
    {
        Host host = Editor();
        // One Rotate turns the box hazard to 90 degrees.
        Assert.Contains("part BoxHazard (1.5, 1.5) KillColor angle 90", host.Run("tap 1.5 1.5", "press HazardEditor Rotate", "show"));
        Assert.DoesNotContain("part BoxHazard", host.Run("press HazardEditor Remove", "wait 1.1", "show"));
        // Type 1 leaves a single door in place, and its collider measures 1.5 by 0.25.
        Assert.Single(Parts(host.Run("tap 0 -1.5", "press DoorEditor ChangeType 1", "wait 1.1", "show")), l => l.StartsWith("part Door (0, -1.5)"));
        Assert.Equal(new Vector2(1.5f, 0.25f), Play.Find<Door>().GetComponentInChildren<BoxCollider2D>().size);
        // A new map's door stands, so the same type lays it down too; Play closes the door editor.
        host.Run("press EditControl CreateNewMapButton", "press EditControl DestroyMap", "press EditControl CreateNewMap", "press WarnPanel Close", "wait 0.5");
        host.Run("tap 0 -1.5", "press DoorEditor ChangeType 1", "wait 1.1");
        Assert.Equal(new Vector2(1.5f, 0.25f), Play.Find<Door>().GetComponentInChildren<BoxCollider2D>().size);
        Assert.DoesNotContain("panel DoorEditor open", host.Run("press EditControl PlayMap", "show"));
    }

    [Fact]
    public void PlayTriesTheMapAndTheGoalGoesBackToEditing()
    {
        Host host = Editor();
        // The point at (1.5, 0) is removed and the goal is dragged from (3, 0) onto that spot,
        // then the map is played and two points are tapped.
        host.Run("tap 1.5 0", "press PointEditor Remove", "wait 1.1", "drag 3 0 1.5 0", "press EditControl PlayMap", "wait 0.2", "tap -1.5 0", "tap 0 0");
        Assert.False(Play.Find<MapEditor>().isEditing);
        // While playing, the rod first pivots on the start at (-3, 0).
        Assert.Contains("rod pivot (-3, 0)", host.Run("wait 1", "show"));
        // Until returns the output up to the moment editing resumes; reaching the goal ends the
        // try, and the rod then rests on the goal at (1.5, 0).
        string back = host.Until(() => Play.Find<MapEditor>().isEditing, 8) + host.Run("show");
        Assert.Contains("panel Top open", back);
        // Back in editing, the top panel is open again and the play panel is closed.
        Assert.DoesNotContain("panel BotPlay open", back);
        Assert.Contains("rod pivot (1.5, 0)", back);
    }

    [Fact]
    public void BackAsksFirstWhenThereIsAMap()
    {
        Host host = Editor();
        // With a map loaded, trying to leave asks first through SurePanel.
        Assert.Contains("panel SurePanel open", host.Run("press EditControl TryClear", "show"));
        string left = host.Run("press EditControl LeaveEditing", "press SurePanel Close", "show");
        Assert.Contains("panel SelectionPanel open", left);
        Assert.DoesNotContain("map EditorMap", left);
        Assert.False(Play.Find<MapEditor>().isEditing);
        // Reopens the editor panels without creating a map, so the next back press goes straight
        // to the selection panel.
        host.Run(New.Skip(2).ToArray());
        Assert.Contains("panel SelectionPanel open", host.Run("press EditControl ToggleMode", "press EditControl TryClear", "show"));
    }

    [Fact]
    public void SaveKeepsTheMapAndTheSameNameAsksToOverwrite()
    {
        Host host = Editor();
        // The quotes keep both words as one title, which is stored as My Map without them.
        string saved = host.Run("type TitleField \"My Map\"", "press Save Click", "show");
        Assert.Contains("Achievement unlocked: Save1", saved);
        Assert.Contains("Analytics EVENT: Custom Map / Saved Custom Map /  / 1", saved);
        Assert.Contains("panel SavedPanel open", saved);
        Assert.Equal(1, PlayerPrefs.GetInt("NumSaved"));
        // The stored string holds the title, then 4, then the new map's eight parts in a fixed
        // order.
        Assert.Equal("My Map!4!2:0:-3,0;5:0:3,0;1:0:-1.5,0;3:0:0,0;4:0:1.5,0;0:0:-1.5,1.5;6:0:1.5,1.5;7:0:0,-1.5;", PlayerPrefsX.GetStringArray("MyMaps").Single());
        // Saving again under the same name asks before overwriting, and neither the count nor the
        // stored map changes until Overwrite is pressed.
        Assert.Contains("panel OverwritePanel open", host.Run("press SavedPanel Close", "drag -1.5 0 -1.5 1", "press Save Click", "show"));
        Assert.Equal(1, PlayerPrefs.GetInt("NumSaved"));
        Assert.Contains("1:0:-1.5,0;", PlayerPrefsX.GetStringArray("MyMaps").Single());
        host.Run("press Save Overwrite");
        // Overwrite replaces the stored map in place, now with the rivet dragged to (-1.5, 1).
        Assert.Contains("1:0:-1.5,1;", PlayerPrefsX.GetStringArray("MyMaps").Single());
    }

    [Fact]
    public void SaveWithNoMapDoesNothing()
    {
        Host host = Play.Start();
        // With no map, Save gives no output and writes no MyMaps key.
        Assert.Equal("", host.Run(CustomMaps.Append("press Save Click").ToArray()));
        Assert.False(PlayerPrefs.HasKey("MyMaps"));
    }

    [Fact]
    public void MyMapsListsSearchesAndRemovesAMapByItsExactName()
    {
        string[] maps = { "Alpha!4!2:0:-3,0;5:0:3,0;", "beta!4!2:0:-3,0;5:0:3,0;", "Alphabet!4!2:0:-3,0;5:0:3,0;" };
        Host host = Play.Start(() => PlayerPrefsX.SetStringArray("MyMaps", maps));
        Func<string, string[]> names = s => s.Split('\n').Where(l => l.StartsWith("text MapName: ")).Select(l => l.Substring(14)).ToArray();
        Assert.Equal(new[] { "Alpha", "beta", "Alphabet" }, names(host.Run(CustomMaps.Append("show").ToArray())));
        // Search ignores case: ALP finds Alpha and Alphabet but not beta.
        Assert.Equal(new[] { "Alpha", "Alphabet" }, names(host.Run("type SearchField ALP", "press Search Search", "show")));
        // An empty search shows every map again.
        Assert.Equal(3, names(host.Run("type SearchField", "press Search Search", "show")).Length);
        Assert.Contains("panel RemovePanel open", host.Run("press Alpha/RemoveButton Click", "show"));
        // Only the map named exactly Alpha goes; Alphabet, which starts with the same letters,
        // stays, and the rest keep their stored order.
        Assert.Equal(new[] { "beta", "Alphabet" }, names(host.Run("press RemovePanel Remove", "press RemovePanel Close", "show")));
        Assert.Equal(new[] { maps[1], maps[2] }, PlayerPrefsX.GetStringArray("MyMaps"));
    }

    [Fact]
    public void PlayingASavedMapBuildsItAndWinningOpensTheWinPanel()
    {
        // The 5 after the name becomes the camera's orthographic size, 6:90 becomes a box hazard
        // turned 90 degrees, and 7:1 a door with a 1.5 by 0.25 collider.
        string trip = "Trip!5!2:0:-1.5,1.5;1:1:0,1.5;1:-1:1.5,1.5;5:0:3,1.5;0:0:3.5,3.5;6:90:-0.5,3.5;7:1:4.5,-0.5;";
        Host host = Play.Start(() => PlayerPrefsX.SetStringArray("MyMaps", new[] { trip }));
        string playing = host.Run(CustomMaps.Concat(new[] { "press Trip Click", "wait 0.5", "show" }).ToArray());
        Assert.Contains("Analytics screen: Play Self User Map", playing);
        Assert.Contains("text MapTitle: Trip", playing);
        Assert.Equal(5, Camera.main.orthographicSize);
        // The lines are sorted by their text, not listed in map order.
        Assert.Equal(new[] { "part BoxHazard (-0.5, 3.5) KillColor angle 90", "part Door (4.5, -0.5)", "part Goal (3, 1.5) PivotGoal",
            "part Rivet (0, 1.5) LockedBlue", "part Rivet (1.5, 1.5) LockedGreen", "part RoundHazard (3.5, 3.5) KillColor", "part Start (-1.5, 1.5) PivotUnselected" }, Parts(playing));
        Assert.Equal(new Vector2(1.5f, 0.25f), Play.Find<Door>().GetComponentInChildren<BoxCollider2D>().size);
        string won = host.Until(() => Play.Find<CustomManager>().WinPanel.isOpen, 8);
        // A win with no deaths sends a LevelChanged event.
        Assert.Contains("Analytics EVENT: LevelChanged / Level: Custom (Self) / 0 Deaths / 0", won);
        Assert.Contains("rod pivot (3, 1.5) direction -1 speed 180\n", host.Run("wait 0.5", "show"));
        // After the win the rod keeps turning on the goal, and no second LevelChanged comes over
        // the next five seconds.
        Assert.DoesNotContain("LevelChanged", host.Run("wait 5"));
        // Leaving and closing the win panel returns to the selection panel, with the map and its
        // title gone.
        string exit = host.Run("press CustomPlay ExitMap", "press WinPanel Close", "wait 0.1", "show");
        Assert.Contains("panel SelectionPanel open", exit);
        Assert.DoesNotContain("map CustomMap", exit);
        Assert.DoesNotContain("text MapTitle", exit);
    }

    [Fact]
    public void AMapStringWrittenByTheEditorReadsBackAsTheSameMap()
    {
        // On a device whose locale writes a decimal comma.
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        // Both writing and reading the map run under this culture, so the round trip checks that
        // positions survive a decimal comma.
        CultureInfo.CurrentCulture = comma;
        Host host = Editor();
        // The edits change the title, two rivet directions, the hazard's angle and the door type
        // before saving.
        string edited = host.Run("type TitleField Round", "tap -1.5 0", "press PointEditor ChangeDir -1", "tap 0 0", "press PointEditor ChangeDir 1",
            "tap 1.5 1.5", "press HazardEditor Rotate", "press HazardEditor Rotate",
            "tap 0 -1.5", "press DoorEditor ChangeType 1", "wait 1.1", "press Save Click", "show");
        host.Run("press EditControl LeaveEditing", "press Round Click", "wait 0.5");
        // Loading the saved map by its name must give the same sorted part lines that the editor
        // showed.
        Assert.Equal(Parts(edited), Parts(host.Run("show")));
        Assert.Equal(new Vector2(1.5f, 0.25f), Play.Find<Door>().GetComponentInChildren<BoxCollider2D>().size);
        // Puts the culture back for later tests on this thread.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }
}

/*
 * End-to-end tests that play the game through a Host, as a player would. Each test feeds text
 * commands (tap, wait, press, show) through the Play helpers and asserts on three things: the
 * printed dump, the saved PlayerPrefs, and live scene objects. LevelTests covers play inside a
 * level: rivets, winning, deaths, hazards, locks and the AI rod. NavigationTests covers moving
 * between levels, the level panel, persistence, fast mode, tips and achievement thresholds. Every
 * test begins from fresh saved data through Play.Start or Play.OnLevel, and the tests run one at a
 * time because they share a single scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    [Fact]
    public void TheGameOpensOnLevelOne()
    {
        Host host = Play.Start();
        // Startup messages are printed while the Host is being constructed, so they are checked in
        // Play.Opening rather than in the output of Run.
        Assert.Contains("Game services: connected", Play.Opening);
        Assert.Contains("Analytics screen: OpenGame", Play.Opening);
        string screen = host.Run("show");
        Assert.Contains("text LevelNumber: - 1 -", screen);
        // Only a word character after the label is required, so the test does not pin the title
        // text.
        Assert.Matches("text Title: \\w", screen);
        Assert.Contains("rod pivot (-1.5, 0)", screen);
    }

    [Fact]
    public void TappingCyclesARivetAndReachingTheGoalOpensTheNextLevel()
    {
        Host host = Play.Start();
        // Each tap on the same rivet advances its state: PivotSelected1, then PivotSelected2, then
        // back to PivotUnselected.
        Assert.Contains("part Rivet (0, 0) PivotSelected1", host.Run("tap 0 0", "show"));
        Assert.Contains("part Rivet (0, 0) PivotSelected2", host.Run("tap 0 0", "show"));
        Assert.Contains("part Rivet (0, 0) PivotUnselected", host.Run("tap 0 0", "show"));
        // A fourth tap on the rivet, followed by four seconds of frames, brings the rod to the
        // goal.
        string won = host.Run("tap 0 0", "wait 4", "show");
        Assert.Contains("Analytics EVENT: LevelChanged / Level: 1 / 0 Deaths / 0", won);
        Assert.Contains("text LevelNumber: - 2 -", won);
        // Winning level 1 saves UnlLvl1 as 1, and because no death happened on the way, the
        // no-death streak is 1.
        Assert.Equal(1, PlayerPrefs.GetInt("UnlLvl1"));
        Assert.Equal(1, Play.Find<MapManager>().ConsecNoDeath);
    }

    [Fact]
    public void FixedRivetsTakeTheRodInTheirDirectionAndASingleUseRivetShrinksAway()
    {
        // OnLevel(2) unlocks level 1, jumps to map index 1 and waits 1.25 s, so the rod is just
        // starting to turn.
        Host host = Play.OnLevel(2);
        string won = host.Run("tap -1.5 0", "wait 3.5", "show");
        Assert.Contains("part SingleUse (-1.5, 0) PivotUnselected gone", won);
        Assert.Contains("Analytics EVENT: LevelChanged / Level: 2 / 0 Deaths / 0", won);
        // After the win, the rod has taken the fixed rivet's direction, -1, on the pivot at (1.5,
        // -1.5).
        Assert.Contains("rod pivot (1.5, -1.5) direction -1", won);
        // Another 1.5 s, five in all, is enough for level 3 to load with its rod at (-3, 0)
        // turning in direction 1.
        string three = host.Run("wait 1.5", "show");
        Assert.Contains("map Level 3", three);
        Assert.Contains("rod pivot (-3, 0) direction 1 ", three);
    }

    [Fact]
    public void AHazardKillsTheRodWhichComesBackAtTheStart()
    {
        // Seeding 49 saved deaths means this one death brings the count to 50, the Die50 tier.
        Host host = Play.OnLevel(2, () => PlayerPrefs.SetInt("NumDeaths", 49));
        string died = host.Until(() => Play.RodHidden);
        Assert.True(Play.RodHidden);
        Assert.Equal(50, PlayerPrefs.GetInt("NumDeaths"));
        Assert.Contains("Achievement unlocked: Die50", died);
        Assert.Contains(Engine.Objects, o => o.name == "KillEffect(Clone)");
        // After the death, the main camera is no longer at its rest position of (0, 0, -10).
        Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.position);
        Assert.Contains("Die50", host.Run("press MapManager ShowGCUI"));
        // The trailing newline makes the line end after the speed, so the rod has respawned
        // without the hidden flag.
        Assert.Contains("rod pivot (-3, 0) direction 1 speed 180\n", host.Run("wait 1.35", "show"));
    }

    [Fact]
    public void ADeathBringsBackASingleUseRivet()
    {
        Host host = Play.OnLevel(2);
        host.Run("tap -1.5 0");
        // The test polls the dump for up to the default 6 s, until the single-use rivet is marked
        // gone.
        host.Until(() => host.Run("show").Contains("part SingleUse (-1.5, 0) PivotUnselected gone"));
        // ResetMap brings the rivet back, and the newline right after PivotUnselected rules out a
        // trailing gone.
        Assert.Contains("part SingleUse (-1.5, 0) PivotUnselected\n", host.Run("press MapManager ResetMap", "show"));
    }

    [Fact]
    public void ABouncerReversesTheRod()
    {
        Host host = Play.Start();
        // If level 1 is left untouched, the rod reaches a bouncer, and the test waits for its
        // direction to flip to -1.
        string bounced = host.Until(() => Play.Find<PivotRod>().Direction == -1);
        Assert.Equal(-1, Play.Find<PivotRod>().Direction);
        Assert.Contains("rod pivot (-1.5, 0) direction -1", host.Run("show"));
        Assert.Contains(Engine.Objects, o => o.name == "BounceEffect(Clone)");
    }

    [Fact]
    public void LocksOpenTheDoorAndADeathClosesIt()
    {
        Host host = Play.OnLevel(3);
        host.Run("tap -1.5 0", "tap 0 0");
        // The test waits until the rod has moved onto the lock at x = -1.5 before sampling the
        // ring angles.
        host.Until(() => Play.Find<PivotRod>().CurrentPivot.position.x == -1.5f);
        RingRotate[] rings = UnityEngine.Object.FindObjectsOfType<RingRotate>();
        float[] before = rings.Select(r => r.transform.localEulerAngles.z).ToArray();
        string one = host.Run("wait 0.25", "show");
        // Adding 360 and taking the result mod 360 handles wraparound; for example, 350 before and
        // 50 after gives (50 - 350 + 360) % 360 = 60.
        float[] turned = rings.Select((r, i) => (r.transform.localEulerAngles.z - before[i] + 360) % 360).ToArray();
        // Rounding to one decimal absorbs float noise; in 0.25 s the rings, in FindObjectsOfType
        // order, turned 60 and 7.5 degrees.
        Assert.Equal(new[] { 60f, 7.5f }, turned.Select(a => (float)System.Math.Round(a, 1)));
        Assert.Contains("part Lock (-1.5, 0) LockUsed", one);
        Assert.Contains("part Door (0.75, -1)\n", one);
        host.Until(() => Play.Find<PivotRod>().CurrentPivot.position.x == 0);
        Assert.Contains("part Door (0.75, -1) gone", host.Run("show"));
        string reset = host.Run("press MapManager ResetMap", "show");
        Assert.Contains("part Door (0.75, -1)\n", reset);
        Assert.Contains("part Lock (0, 0) LockUnused", reset);
    }

    [Fact]
    public void AnAIRodSwingsBetweenItsRivetsAndKillsTheRod()
    {
        Host host = Play.OnLevel(3);
        AIRod ai = Play.Find<AIRod>();
        var pivots = new System.Collections.Generic.HashSet<string>();
        // Each frame, the test records the AI rod's pivot position with its direction, stopping
        // when the player rod hides or after 15 s.
        host.Until(() => { pivots.Add(ai.CurrentPivot.position + " " + ai.Direction); return Play.RodHidden; }, 15);
        Assert.True(Play.RodHidden);
        // The saved death count is still 0 after this kill.
        Assert.Equal(0, PlayerPrefs.GetInt("NumDeaths"));
        Assert.Contains("(-3, 2.5, 0) -1", pivots);
        Assert.Contains("(-1.5, 2.5, 0) 1", pivots);
        // The bouncer turns it back about the same pivot.
        Assert.Contains("(-1.5, 2.5, 0) -1", pivots);
    }
}

public class NavigationTests
{
    // The level label after the commands.
    static string Label(Host host, params string[] lines)
    {
        // Appending show makes the dump print, and First picks the level label; it throws if no
        // such line is printed.
        return host.Run(lines.Append("show").ToArray()).Split('\n').First(l => l.StartsWith("text LevelNumber"));
    }

    [Fact]
    public void NextAndPreviousStopAtTheEndsAndAtALockedLevel()
    {
        Host host = Play.Start();
        // PrevMap on level 1 stays put, and NextMap stays while level 2 is locked; after the win
        // in the next steps, both directions work.
        Assert.Equal("text LevelNumber: - 1 -", Label(host, "press MapManager PrevMap", "wait 1.5"));
        Assert.Equal("text LevelNumber: - 1 -", Label(host, "press MapManager NextMap false", "wait 1.5"));
        host.Run("tap 0 0", "wait 4");
        Assert.Equal("text LevelNumber: - 2 -", Label(host, "press MapManager NextMap false", "wait 1.5"));
        Assert.Equal("text LevelNumber: - 1 -", Label(host, "press MapManager PrevMap", "wait 1.5"));
        Assert.Equal("text LevelNumber: - 2 -", Label(host, "press MapManager NextMap false", "wait 1.5"));
    }

    [Fact]
    public void HoldingNextOrPreviousRepeatsUntilReleased()
    {
        Host host = Play.Start(() => { PlayerPrefs.SetInt("UnlLvl1", 1); PlayerPrefs.SetInt("UnlLvl2", 1); });
        // From level 1, holding Next for 0.9 s steps two levels to zero-based index 2, the last
        // level. Holding Prev for 0.6 s later steps back one level.
        host.Run("press MapManager HoldNext", "wait 0.9", "press MapManager UnHold", "wait 2");
        Assert.Equal(2, Play.Find<MapManager>().index);
        string last = host.Run("show");
        Assert.Contains("map Level 3", last);
        Assert.Contains("text LevelNumber: - 3 -", last);
        host.Run("press MapManager HoldPrev", "wait 0.6", "press MapManager UnHold", "wait 2");
        Assert.Equal(1, Play.Find<MapManager>().index);
    }

    [Fact]
    public void WinningTheLastLevelOpensTheEndScreenWhereNextStays()
    {
        Host host = Play.OnLevel(3);
        Assert.DoesNotContain("Great Job", host.Run("show"));
        string end = host.Run("tap -1.5 0", "tap 0 0", "wait 5", "show");
        Assert.Contains("Analytics EVENT: LevelChanged / Level: 3 / 0 Deaths / 0", end);
        Assert.Contains("map End", end);
        Assert.Contains("text Title: Great Job!  Make sure to check out the Community Levels!", end);
        // On the end screen, ResetMap leaves the rod hidden at (0, 0).
        Assert.Contains("rod pivot (0, 0) direction 1 speed 180 hidden\n", host.Run("press MapManager ResetMap", "show"));
        Assert.Equal("text LevelNumber: - end -", Label(host, "press MapManager NextMap false", "wait 1.5"));
    }

    [Fact]
    public void TheLevelPanelShowsTheUnlockedLevelsAndOpensOne()
    {
        Host host = Play.Start(() => PlayerPrefs.SetInt("UnlLvl1", 1));
        // The panel is activated and refreshed; unlocked levels 1 and 2 get coloured buttons,
        // while level 3 has no button and shows only its number.
        string panel = host.Run("press LevelPanel SetActive true", "press LevelPanel Refresh", "wait 0.1", "show");
        Assert.Contains("button 1: RGBA(0.4, 0.9, 0.5, 1)", panel);
        Assert.Contains("button 2: RGBA(0.4, 0.9, 0.5, 1)", panel);
        Assert.DoesNotContain("button 3:", panel);
        Assert.Contains("text Text: 3", panel);
        // Pressing button 2 closes the MapPanel and loads level 2.
        host.Run("press 2 ChangeLevel", "wait 1.5");
        Assert.False(GameObject.FindObjectOfType<MapPanel>());
        Assert.Equal("text LevelNumber: - 2 -", Label(host));
    }

    [Fact]
    public void ProgressAndSoundSurviveARestart()
    {
        Host host = Play.Start();
        // The test wins level 1 and turns the sound off, which sets the listener volume to 0.
        Assert.Contains("image Sound: SoundOff", host.Run("tap 0 0", "wait 4", "press Sound ToggleSound", "show"));
        Assert.Equal(0f, AudioListener.volume);
        host.Quit();
        // Restart, unlike Start, keeps the saved file, so the new Host reads back the unlocked
        // level and the sound setting.
        host = Play.Restart();
        Assert.Contains("image Sound: SoundOff", host.Run("show"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("text LevelNumber: - 2 -", Label(host, "press MapManager NextMap false", "wait 1.5"));
        Assert.Contains("image Sound: SoundOn", host.Run("press Sound ToggleSound", "show"));
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void FastModeDoublesTheSpinAndBack()
    {
        Host host = Play.Start();
        // Fast mode doubles the spin speed from 180 to 360, and a second toggle restores it.
        Assert.Contains("speed 360", host.Run("press Rod ToggleFastMode", "show"));
        Assert.Contains("speed 180", host.Run("press Rod ToggleFastMode", "show"));
    }

    [Fact]
    public void ResetCountsAsADeathAndTheTipShowsOnceAtItsDeathCountOrTime()
    {
        Host host = Play.Start();
        // A reset is followed by a tap and half a second, after which the rod is hidden.
        host.Run("press MapManager ResetMap", "tap 0 0", "wait 0.5");
        Assert.True(Play.RodHidden);
        // One more second brings the rod back at the start, with no tip shown yet.
        string back = host.Run("wait 1", "show");
        Assert.DoesNotContain("text Tip:", back);
        Assert.Contains("rod pivot (-1.5, 0) direction 1 speed 180\n", back);
        // The second reset reaches the tip's death count, so the tip text appears.
        Assert.Contains("text Tip: Tap a rivet to select it", host.Run("press MapManager ResetMap", "wait 0.5", "show"));
        // Clearing the tip lets the next check show that it is not shown again, even after 20 s.
        GameObject.FindGameObjectWithTag("TipText").GetComponent<Text>().text = "";
        Assert.DoesNotContain("text Tip:", host.Run("press MapManager ResetMap", "wait 20", "show"));
        // On a fresh start with no deaths, the tip appears between 18 and 20 s.
        host = Play.Start();
        Assert.DoesNotContain("text Tip:", host.Run("wait 18", "show"));
        Assert.Contains("text Tip: Tap a rivet to select it", host.Run("wait 2", "show"));
    }

    [Fact]
    public void AchievementsShareAndRate()
    {
        Host host = Play.Start();
        // Substring(12) strips the 12-character prefix "text Title: ", and Single requires exactly
        // one title line.
        string title = host.Run("show").Split('\n').Single(l => l.StartsWith("text Title: ")).Substring(12);
        Assert.Contains("Share on Twitter: Check out " + title + "!", host.Run("press MapManager ShareTwitter"));
        Assert.Contains("Share on Facebook: Check out " + title + "!", host.Run("press MapManager ShareFacebook"));
        Assert.Contains("Rate dialog: Like " + title + "? Please rate to support future updates!", host.Run("press MapManager RateStore"));
        Assert.StartsWith("Achievements:", host.Run("press MapManager ShowGCUI"));
    }

    [Fact]
    public void AchievementTiersAddUp()
    {
        // Level 5 earns no tier, while level 22 earns BeatTut and BeatMid but not BeatAll.
        Assert.DoesNotContain("BeatTut", Play.Capture(() => Achievements.TryUnlockLevel(5)));
        string mid = Play.Capture(() => Achievements.TryUnlockLevel(22));
        Assert.Contains("BeatTut", mid);
        Assert.Contains("BeatMid", mid);
        Assert.DoesNotContain("BeatAll", mid);
        // A streak of 4 prints nothing, while a streak of 42 unlocks six NoDeath tiers.
        Assert.Equal("", Play.Capture(() => Achievements.TryUnlockNoDeath(4)));
        string streak = Play.Capture(() => Achievements.TryUnlockNoDeath(42));
        Assert.Equal(6, streak.Split('\n').Count(l => l.Contains("NoDeath")));
        // 600 deaths reach Die500 but not Die1000, a count of 0 saved maps still earns Save1, and
        // 9 ratings earn Rate1 but not Rate10.
        string deaths = Play.Capture(() => Achievements.TryUnlockDeaths(600));
        Assert.Contains("Die500", deaths);
        Assert.DoesNotContain("Die1000", deaths);
        Assert.Contains("Save1", Play.Capture(() => Achievements.TryUnlockSaveMap(0)));
        string rated = Play.Capture(() => Achievements.TryUnlockRateCustom(9));
        Assert.Contains("Rate1", rated);
        Assert.DoesNotContain("Rate10", rated);
    }
}

/*
 * Drives the game's community map flow through Host scripts while a map server runs in the same
 * process: publishing a won map, browsing, sorting and searching the list, rating a map and
 * reading the list's JSON. The game's requests reach the server by way of the default proxy. The
 * tests seed and read the server with a second client that bypasses that proxy. Pointing the proxy
 * at a dead address makes the game's requests fail, so a test can check the error path and then
 * the success path. Saved state is read back through PlayerPrefs and PlayerPrefsX.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

// Each test starts the map server stand-in in this process on a loopback port, and points the proxy
// setting at it, as a run does with http_proxy.
public class CommunityTests : IDisposable
{
    /// <summary>
    /// A map string: a name and a number split by !, then parts written type:value:x,y and each
    /// closed by ;.
    /// </summary>
    const string Trip = "Trip!5!2:0:-3,0;1:1:-1.5,0;1:-1:0,0;5:0:1.5,0;";
    readonly WebApplication server;
    /// <summary>
    /// Bypasses the proxy set in the constructor, so the tests' own seeding and reading go straight
    /// to the server and keep working while the proxy points at nothing.
    /// </summary>
    readonly HttpClient direct = new HttpClient(new HttpClientHandler { UseProxy = false });
    readonly string address;

    public CommunityTests()
    {
        // Port 0 lets the system pick a free port; the bound address is read back from Urls once
        // the server has started.
        server = MapServer.Create(0);
        server.StartAsync().Wait();
        address = server.Urls.First();
        // The game's HttpClient requests pick up this default proxy, so its calls land on this
        // server.
        HttpClient.DefaultProxy = new WebProxy(address);
    }

    public void Dispose()
    {
        server.StopAsync().Wait();
        direct.Dispose();
    }

    // A map already on the server, with its tally of ratings, one star count after another.
    void Publish(int id, string map, params int[] stars)
    {
        direct.PostAsync(address + "/submit/map/" + id + "/", new FormUrlEncodedContent(new Dictionary<string, string> { ["mapData"] = map })).Result.EnsureSuccessStatusCode();
        // One rating is posted per star value, so Publish(3, map, 5, 5, 2) leaves two 5-star votes
        // and one 2-star vote.
        foreach (int s in stars) direct.PostAsync(address + "/submit/rating/" + id + "/" + s + "/", null).Result.EnsureSuccessStatusCode();
        // The pause gives the next map published a later submission time, which the sort-by-time
        // check orders on.
        System.Threading.Thread.Sleep(5);
    }

    string ServerList() { return direct.GetStringAsync(address + "/retr/maps").Result; }

    /// <summary>
    /// The steps that open the community list from a fresh start; the last wait gives the list
    /// request time to answer.
    /// </summary>
    static readonly string[] Community = { "press MapManager ClearMap", "press SelectionPanel Open", "wait 1.5",
        "press MyMaps ClearList", "press Search GList", "press Community Refresh", "wait 0.1" };

    static string[] Lines(string screen, string start) { return screen.Split('\n').Where(l => l.StartsWith(start)).ToArray(); }

    /// <summary>
    /// Nothing answers here, so requests through the proxy fail and the game takes its error paths.
    /// </summary>
    static void PointProxyAtNothing() { HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9"); }

    [Fact]
    public void PublishingSendsTheWonMapOnceAndAFailedUploadCanBeSentAgain()
    {
        Host host = Play.Start(() => PlayerPrefsX.SetStringArray("MyMaps", new[] { Trip }));
        host.Run("press MapManager ClearMap", "press SelectionPanel Open", "wait 1.5", "press Trip Click");
        host.Until(() => Play.Find<CustomManager>().WinPanel.isOpen, 8);
        PointProxyAtNothing();
        // The achievement is granted before the upload, so it shows even though the upload fails,
        // while Uploaded stays empty and the map can be sent again.
        string failed = host.Run("press Publish Click", "show");
        Assert.Contains("Achievement unlocked: PublishMap", failed);
        Assert.Contains("panel UploadFailed open", failed);
        Assert.Empty(PlayerPrefsX.GetStringArray("Uploaded"));
        HttpClient.DefaultProxy = new WebProxy(address);
        string sent = host.Run("press UploadFailed Close", "press Publish Click", "wait 0.1", "show");
        Assert.Contains("Analytics EVENT: Custom Map / Uploaded Custom Map /  / 1", sent);
        Assert.Contains("panel Published open", sent);
        // The server numbers this first map 2.
        Assert.Contains("\"mapId\":2,\"mapData\":\"" + Trip + "\"", ServerList());
        Assert.Equal(new[] { Trip }, PlayerPrefsX.GetStringArray("Uploaded"));
        // A third press after the map was sent is refused as a duplicate and uploads nothing, so
        // no map 3 appears.
        Assert.Contains("panel Duplicate open", host.Run("press Publish Click", "show"));
        Assert.DoesNotContain("\"mapId\":3", ServerList());
    }

    [Fact]
    public void BrowsingListsTheMapsBestRatedFirstSortsByTimeAndSearches()
    {
        Publish(2, "Easy!4!2:0:-3,0;5:0:3,0;", 2);
        Publish(3, "Hard!4!2:0:-3,0;5:0:3,0;", 5, 5, 2);
        Publish(4, "Fresh!4!2:0:-3,0;5:0:3,0;");
        Host host = Play.Start();
        string list = host.Run(Community.Append("show").ToArray());
        Assert.Equal(new[] { "text ListTitle: Community Maps", "text MapName: Hard", "text MapName: Easy", "text MapName: Fresh" }, Lines(list, "text ").Where(l => !l.StartsWith("text TimeDisplay")));
        // Fill is the average stars over 5, best rated first: Hard (5 + 5 + 2) / 3 = 4 gives 0.8,
        // Easy 2 gives 0.4, Fresh with no votes 0.
        Assert.Equal(new[] { "image RateValueSprite: StarsFilled fill 0.8", "image RateValueSprite: StarsFilled fill 0.4", "image RateValueSprite: StarsFilled fill 0" }, Lines(list, "image RateValueSprite"));
        // The maps were just published, so each age is a single-digit number of seconds.
        Assert.All(Lines(list, "text TimeDisplay"), l => Assert.Matches("^text TimeDisplay: Submitted [0-9] seconds ago.$", l));
        Assert.DoesNotContain("panel LoadingPanel open", list);
        // Sorting by time puts the newest first, the reverse of publish order.
        Assert.Equal(new[] { "text MapName: Fresh", "text MapName: Hard", "text MapName: Easy" }, Lines(host.Run("press Community SortTime", "show"), "text MapName"));
        // The search ignores case: hA finds Hard, and neither Easy nor Fresh contains ha.
        Assert.Equal(new[] { "text MapName: Hard" }, Lines(host.Run("type SearchField hA", "press Search Search", "show"), "text MapName"));
        PointProxyAtNothing();
        // A failed refresh opens the error panel and leaves the list empty rather than showing the
        // old entries.
        string error = host.Run("press Community Refresh", "wait 0.1", "show");
        Assert.Contains("panel ErrorPanel open", error);
        Assert.Empty(Lines(error, "text MapName"));
    }

    [Fact]
    public void RatingAWonCommunityMapUploadsTheFirstRatingOnly()
    {
        Publish(2, Trip, 5);
        Host host = Play.Start();
        Assert.Contains("Analytics screen: Play Community Map", host.Run(Community.Concat(new[] { "press Trip Click" }).ToArray()));
        host.Until(() => Play.Find<CustomManager>().ComWin.isOpen, 8);
        MapButton button = UnityEngine.Object.FindObjectsOfType<MapButton>().Single();
        // TempRate fills stars up to the chosen value only: star 4 full, star 5 empty.
        Assert.Contains("image Star4: FullStar", host.Run("press ComWin TempRate 4", "show"));
        Assert.Contains("image Star5: EmptyStar", host.Run("show"));
        string rated = host.Run("wait 5", "press ComWin SendRating", "wait 0.1");
        Assert.Contains("Analytics EVENT: Community Map / Rated Community Map /  / 4", rated);
        Assert.Contains("Achievement unlocked: Rate1", rated);
        // The server tally now holds the earlier 5-star vote and this 4-star one.
        Assert.Contains("\"rating4Star\":1,\"rating5Star\":1", ServerList());
        Assert.Equal(new[] { 2 }, PlayerPrefsX.GetIntArray("RatedMaps"));
        // Fill is (5 + 4) / 2 = 4.5 stars out of 5, so 0.9.
        Assert.Equal(0.9f, button.RateValueSprite.fillAmount, 3);
        // Sending again for a map already rated gives no output at all.
        Assert.Equal("", host.Run("wait 1", "press ComWin SendRating"));
        string again = host.Run("press ComWin TempRate 1", "press ComWin SendRating", "wait 1");
        Assert.DoesNotContain("Rated Community Map", again);
        Assert.Contains("\"rating1Star\":0", ServerList());
        // The new rating counts on the button though it is not sent: (5 + 4 + 1) / 3 / 5 = 10/15,
        // while the server's 1-star tally stays 0.
        Assert.Equal(10f / 15f, button.RateValueSprite.fillAmount, 3);
    }

    [Fact]
    public void TheListStopsAtAnEntryWithoutAnIdAndAMissingTallyCountsAsNone()
    {
        Host host = Play.Start();
        host.Run(Community);
        // The entry without mapId ends the list, so map C after it is never shown, even though it
        // has an id.
        Play.Find<GlobalMapList>().PopList("[{\"mapId\":2,\"mapData\":\"A!4!\",\"rating5Star\":1,\"rating1Star\":2},"
            + "{\"mapData\":\"B!4!\"},{\"mapId\":4,\"mapData\":\"C!4!\"}]");
        Assert.Equal(new[] { "text MapName: A" }, Lines(host.Run("show"), "text MapName"));
        // Missing tallies count as zero: A has one 5-star and two 1-star votes, so (5 + 1 + 1) / 3
        // = 7/3 stars, then divided by 5.
        Assert.Equal(7f / 3f / 5f, UnityEngine.Object.FindObjectOfType<MapButton>().RateValueSprite.fillAmount, 3);
        Play.Find<GlobalMapList>().PopList("[]");
        // An empty array clears the list.
        Assert.Empty(Lines(host.Run("wait 0.1", "show"), "text MapName"));
    }

    [Fact]
    public void TheTimeTextUsesTheLargestUnit()
    {
        Host host = Play.Start();
        host.Run(Community);
        long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        // The last age is 2 days 5 hours, which shows as 2 days: only the largest unit is kept.
        long[] ago = { 30 * 1000L, 5 * 60 * 1000L, 3 * 3600 * 1000L, (2 * 24 + 5) * 3600 * 1000L };
        Play.Find<GlobalMapList>().PopList("[" + string.Join(",", ago.Select((a, i) => "{\"mapId\":" + (i + 2) + ",\"mapData\":\"M!4!\",\"time\":" + (now - a) + "}")) + "]");
        Assert.Equal(new[] { "Submitted 30 seconds ago.", "Submitted 5 minutes ago.", "Submitted 3 hours ago.", "Submitted 2 days ago." },
            Lines(host.Run("show"), "text TimeDisplay: ").Select(l => l.Substring(18)));
    }
}

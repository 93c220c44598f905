// Stand-in for the game's community map server, not the real one: it keeps the maps in memory and answers
// what the scripts ask. Bound to 127.0.0.1 on the port given on its command line; the game reaches it
// through the http_proxy setting, whatever host name the scripts use.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class MapServer
{
    class StoredMap
    {
        public int Id;
        public string Data;
        public long Time;
        public int[] Stars = new int[5];
    }

    public static WebApplication Create(int port)
    {
        WebApplicationBuilder builder = WebApplication.CreateBuilder();
        builder.WebHost.UseUrls("http://127.0.0.1:" + port);
        builder.Logging.ClearProviders();
        WebApplication app = builder.Build();
        SortedDictionary<int, StoredMap> maps = new SortedDictionary<int, StoredMap>();

        // Each map with when it came (Unix milliseconds) and its tally for each number of stars.
        app.MapGet("/retr/maps", () =>
        {
            lock (maps)
                return Results.Json(maps.Values.Select(m => new Dictionary<string, object>
                {
                    ["mapId"] = m.Id, ["mapData"] = m.Data, ["time"] = m.Time,
                    ["rating1Star"] = m.Stars[0], ["rating2Star"] = m.Stars[1], ["rating3Star"] = m.Stars[2],
                    ["rating4Star"] = m.Stars[3], ["rating5Star"] = m.Stars[4],
                }).ToList());
        });

        app.MapPost("/submit/map/{n:int}/", async (int n, HttpRequest request) =>
        {
            IFormCollection form = await request.ReadFormAsync();
            lock (maps)
                maps[n] = new StoredMap { Id = n, Data = form["mapData"], Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
            return Results.Ok();
        });

        app.MapPost("/submit/rating/{id:int}/{stars:int}/", (int id, int stars) =>
        {
            lock (maps)
            {
                if (!maps.TryGetValue(id, out StoredMap m)) return Results.NotFound();
                if (stars < 1 || stars > 5) return Results.BadRequest();
                m.Stars[stars - 1]++;
            }
            return Results.Ok();
        });
        return app;
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
        WebApplication app = Create(port);
        app.Start();
        Console.WriteLine("Map server listening on http://127.0.0.1:" + port);
        app.WaitForShutdown();
    }
}

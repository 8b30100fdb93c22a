// Stand-in for the BrasaTo FLCS cloud service: the mobile API's five calls, its accounts, venues and
// controls read from flcs-data.json and kept in memory. The offered version can be set at its start
// (--OfferedVersion 1.0.0.13); a login issues a token that the other calls but verinfo require.
using System.Collections.Concurrent;
using System.Text.Json.Nodes;

public static class FlcsCloud
{
    public static void Main(string[] args) => Build(args).Run();

    public static WebApplication Build(string[] args)
    {
        WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
        WebApplication app = builder.Build();
        JsonNode data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "flcs-data.json")));
        int[] version = (builder.Configuration["OfferedVersion"] ?? (string)data["OfferedVersion"]).Split('.').Select(int.Parse).ToArray();
        ConcurrentDictionary<string, JsonNode> sessions = new();

        JsonNode Account(HttpRequest request) =>
            sessions.GetValueOrDefault(request.Headers.Authorization.ToString().Replace("Bearer ", ""));
        JsonNode Venue(JsonNode account, int venueId) =>
            account["Venues"].AsArray().FirstOrDefault(venue => (int)venue["VenueId"] == venueId);

        app.MapGet("/api/mobile/flcs/verinfo", () => new JsonObject
        {
            ["AvailVersionMajorL"] = version[0],
            ["AvailVersionMajorR"] = version[1],
            ["AvailVersionMinorL"] = version[2],
            ["AvailVersionMinorR"] = version[3]
        });

        app.MapPost("/api/mobile/flcs/login", (LoginRequest login) =>
        {
            JsonNode account = data["Accounts"].AsArray()
                .FirstOrDefault(a => (string)a["Username"] == login.Username && (string)a["Password"] == login.Password);
            if (account == null)
            {
                return Results.Unauthorized();
            }
            string token = Guid.NewGuid().ToString("N");
            sessions[token] = account;
            return Results.Ok(new JsonObject { ["Token"] = token });
        });

        app.MapGet("/api/mobile/flcs/venues", (HttpRequest request) =>
        {
            if (Account(request) is not JsonNode account)
            {
                return Results.Unauthorized();
            }
            JsonArray venues = [];
            foreach (JsonNode venue in account["Venues"].AsArray())
            {
                JsonObject listed = venue.DeepClone().AsObject();
                listed.Remove("Controls");
                venues.Add(listed);
            }
            return Results.Ok(new JsonObject { ["Venues"] = venues });
        });

        app.MapGet("/api/mobile/flcs/venues/{venueId:int}/controls", (HttpRequest request, int venueId) =>
        {
            if (Account(request) is not JsonNode account)
            {
                return Results.Unauthorized();
            }
            lock (data)
            {
                return Venue(account, venueId) is JsonNode venue ? Results.Ok(venue["Controls"].DeepClone()) : Results.NotFound();
            }
        });

        app.MapPost("/api/mobile/flcs/venues/{venueId:int}/preset", (HttpRequest request, int venueId, PresetRequest change) =>
        {
            if (Account(request) is not JsonNode account)
            {
                return Results.Unauthorized();
            }
            lock (data)
            {
                if (Venue(account, venueId) is not JsonNode venue)
                {
                    return Results.NotFound();
                }
                JsonNode section = venue["Controls"]["ControlGroups"].AsArray()
                    .SelectMany(group => group["ControlSections"].AsArray())
                    .FirstOrDefault(section => (int)section["SectionId"] == change.SectionId);
                if (section == null || !section["Presets"].AsArray().Any(preset => (int)preset["PresetId"] == change.PresetId))
                {
                    return Results.BadRequest();
                }
                section["SelectedPresetId"] = change.PresetId;
                return Results.Ok(venue["Controls"].DeepClone());
            }
        });

        return app;
    }

    public record LoginRequest(string Username, string Password);

    public record PresetRequest(int SectionId, int PresetId);
}

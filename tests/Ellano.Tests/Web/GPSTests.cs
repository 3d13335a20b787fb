/*
 * Drives the GPS routes with an admin client and checks each result by reading the JSON back. One
 * test saves locations out of order and reads them back sorted by user and time range. Another has
 * an empty save refused. A third starts a trip, adds track points, ends it and reads its route,
 * and a fourth saves settings twice before reading them. The Get helper matches property names
 * ignoring case, so "status", "Latitude" and "tripId" are all found whatever casing the serializer
 * used.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;
using static Ellano.Tests.Web.ProgramFixture;

namespace Ellano.Tests.Web
{
    /// <summary>
    /// GPSController (apis/v4/GPS/*) through GPSLocationManager.
    /// </summary>
    [Collection("Program")]
    public class GPSTests
    {
        private readonly ProgramFixture _program;

        public GPSTests(ProgramFixture program) => _program = program;

        /// <summary>
        /// First throws when no property matches, so a missing field fails the test at this point.
        /// </summary>
        private static JsonElement Get(JsonElement e, string name) =>
            e.EnumerateObject().First(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase)).Value;

        [Fact]
        public async Task ThreeSavedLocationsComeBackInTimeOrder()
        {
            var client = await _program.LoginAsAdminAsync();
            // A random id from 900000 to 999999 scopes the later read to this test's locations,
            // since that read filters by user.
            var userId = 900000 + Random.Shared.Next(100000);
            // The window runs from 08:00 on 1 Jan 2030 to 08:00 the next day, so the tracking
            // times 08:10, 08:20 and 08:30 all fall inside it.
            var from = new DateTime(2030, 1, 1, 8, 0, 0, DateTimeKind.Utc);
            // Saved in the order 08:30, 08:10, 08:20; TrackingTime is yyyyMMddHHmmss text. The
            // read must therefore sort by time rather than return insertion order.
            var saved = await Json(await client.PostAsJsonAsync("apis/v4/GPS/saveuserlocations", new
            {
                UserId = userId,
                Locations = new[]
                {
                    new { Latitude = 12.2, Longitude = 77.2, TrackingTime = "20300101083000" },
                    new { Latitude = 12.0, Longitude = 77.0, TrackingTime = "20300101081000" },
                    new { Latitude = 12.1, Longitude = 77.1, TrackingTime = "20300101082000" },
                }
            }));
            Assert.Equal(0, Get(saved, "status").GetInt32());

            // Both bounds go into path segments as yyyy-MM-ddTHH:mm:ss, here 2030-01-01T08:00:00
            // and 2030-01-02T08:00:00.
            var read = await Json(await client.GetAsync($"apis/v4/GPS/getlocationsbyuser/userid/{userId}/fromdate/{from:yyyy-MM-ddTHH:mm:ss}/todate/{from.AddDays(1):yyyy-MM-ddTHH:mm:ss}"));
            // The result is JSON text inside the JSON answer, so it is parsed a second time.
            var list = JsonDocument.Parse(Get(read, "result").GetString()).RootElement;
            // Latitudes follow the times: 12.0 at 08:10, 12.1 at 08:20 and 12.2 at 08:30.
            Assert.Equal(new[] { 12.0, 12.1, 12.2 }, list.EnumerateArray().Select(x => Get(x, "Latitude").GetDouble()));
            Assert.Equal(3, Get(read, "totalRecords").GetInt32());
        }

        [Fact]
        public async Task ARequestWithNoLocationsIsRefused()
        {
            var client = await _program.LoginAsAdminAsync();
            // An empty location array is expected to come back as status 2 with its message,
            // rather than as a success.
            var saved = await Json(await client.PostAsJsonAsync("apis/v4/GPS/saveuserlocations", new { UserId = 1, Locations = new object[0] }));

            Assert.Equal(2, Get(saved, "status").GetInt32());
            Assert.Equal("No locations to save", Get(saved, "message").GetString());
        }

        [Fact]
        public async Task ATripWithTrackPointsGivesItsRoute()
        {
            var client = await _program.LoginAsAdminAsync();
            // With no TripId, status 1 starts a new trip, and the result is its id.
            var started = await Json(await client.PostAsJsonAsync("apis/v4/GPS/savetrip", new { TripStatus = 1 }));
            Assert.Equal(0, Get(started, "status").GetInt32());
            var tripId = Get(started, "result").GetInt64();

            // Each pass adds one track point to the same trip and expects status 0.
            for (var i = 0; i < 2; i++)
            {
                var track = await Json(await client.PostAsJsonAsync("apis/v4/GPS/savetriptrack", new { TripId = tripId, TripTrackStatus = 1 }));
                Assert.Equal(0, Get(track, "status").GetInt32());
            }
            // Sending the existing TripId with status 2 ends the trip.
            var ended = await Json(await client.PostAsJsonAsync("apis/v4/GPS/savetrip", new { TripId = tripId, TripStatus = 2 }));
            Assert.Equal(0, Get(ended, "status").GetInt32());

            var route = await Json(await client.GetAsync($"apis/v4/GPS/getroutebyid/routeid/{tripId}"));
            var points = Get(route, "result").EnumerateArray().ToList();
            // Track points live in the tenant document store, which a new start does not clear; trip ids start over.
            Assert.True(points.Count >= 2);
            // Whatever the count, every point returned must carry this trip's id.
            Assert.All(points, p => Assert.Equal(tripId, Get(p, "tripId").GetInt64()));
        }

        [Fact]
        public async Task SavedSettingsAreReadBackAndASecondSaveUpdatesThem()
        {
            var client = await _program.LoginAsAdminAsync();
            // The first save's answer is not checked; it only gives the second save something to
            // update.
            await Json(await client.PostAsJsonAsync("apis/v4/GPS/savegpssettings", new { Distance = 50, TimeInterval = 5, IntervalType = 1 }));
            var saved = await Json(await client.PostAsJsonAsync("apis/v4/GPS/savegpssettings", new { Distance = 100, TimeInterval = 10, IntervalType = 2 }));
            Assert.Equal(0, Get(saved, "status").GetInt32());

            var settings = await Json(await client.GetAsync("apis/v4/GPS/getgpssettings"));
            // The second save's values (100, 10, 2) are read back, not the first's (50, 5, 1).
            Assert.Equal(100, Get(settings, "distance").GetInt32());
            Assert.Equal(10, Get(settings, "timeInterval").GetInt32());
            Assert.Equal(2, Get(settings, "intervalType").GetInt32());
        }
    }
}

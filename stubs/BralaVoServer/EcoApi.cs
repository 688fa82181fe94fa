// Part of the stand-in for the BralaVo back end: the calls Eco makes. A driver's eco scores for a
// day are computed from the trips stored for that person (distance, duration, speed and
// g-force violations, idling, speed profiles, moments and the map points); reverse geocoding
// answers with the stored place nearest the point.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using DorvoRix.BralaVo.Contracts;

namespace BralaVoServer
{
    public static class EcoApi
    {
        // Above this lateral or longitudinal acceleration (in g) a point is a g-force violation;
        // above the second it is a severe one.
        private const double GForceModerate = 0.3;
        private const double GForceSevere = 0.5;

        public class DatedTrip
        {
            public SeedTrip Trip { get; set; }
            public DateTime Start { get; set; }
        }

        public static IEnumerable<DatedTrip> TripsOn(Store store, DateTime day)
        {
            return store.Data.Trips
                .Select(t => new DatedTrip { Trip = t, Start = store.Started.Date.AddDays(-t.DaysAgo).Add(TimeSpan.Parse(t.Start ?? "00:00", CultureInfo.InvariantCulture)) })
                .Where(t => t.Start.Date == day.Date);
        }

        public static SeedPlace NearestPlace(Store store, double lat, double lon)
        {
            return store.Data.Places.OrderBy(p => Store.Distance(lat, lon, p.Lat, p.Lon)).FirstOrDefault();
        }

        private static List<ViolationType> Violations(SeedTripPoint point)
        {
            var types = new List<ViolationType>();
            if (point.MaxSpeed > 0 && point.Speed > point.MaxSpeed)
            {
                types.Add(ViolationType.SPEED);
            }

            if (Math.Abs(point.AccelerationX) > GForceModerate)
            {
                types.Add(Math.Abs(point.AccelerationX) > GForceSevere ? ViolationType.G_FORCE_X_SEVERE : ViolationType.G_FORCE_X_MODERATE);
            }

            if (Math.Abs(point.AccelerationY) > GForceModerate)
            {
                types.Add(Math.Abs(point.AccelerationY) > GForceSevere ? ViolationType.G_FORCE_Y_SEVERE : ViolationType.G_FORCE_Y_MODERATE);
            }

            return types;
        }

        /// <summary>
        /// Counts runs of consecutive points that break the same rule: a run is one violation.
        /// </summary>
        private static int Runs(List<SeedTripPoint> points, Func<SeedTripPoint, bool> breaks)
        {
            var count = 0;
            var inRun = false;
            foreach (var point in points)
            {
                var now = breaks(point);
                if (now && !inRun)
                {
                    count++;
                }

                inRun = now;
            }

            return count;
        }

        private static string Grade(int percent)
        {
            return percent >= 90 ? "A" : percent >= 75 ? "B" : percent >= 60 ? "C" : percent >= 40 ? "D" : "E";
        }

        private static TimeData Time(DateTime moment)
        {
            return new TimeData { Hour = moment.Hour, Minute = moment.Minute };
        }

        private static SpeedProfileMo Profile(List<SeedTripPoint> all, Func<SeedTripPoint, bool> inProfile)
        {
            var points = all.Where(p => p.Speed > 0 && inProfile(p)).ToList();
            if (points.Count == 0)
            {
                return new SpeedProfileMo();
            }

            double Share(Func<int, bool> over)
            {
                return Math.Round(100.0 * points.Count(p => over(p.Speed - p.MaxSpeed)) / points.Count, 1);
            }

            return new SpeedProfileMo
            {
                AvgSpeed = (int)points.Average(p => p.Speed),
                MaxSpeed = points.Max(p => p.Speed),
                Percentage = (int)Math.Round(100.0 * points.Count / all.Count(p => p.Speed > 0)),
                NoViolation = Share(o => o <= 0),
                TenViolation = Share(o => o > 0 && o <= 10),
                TwentyViolation = Share(o => o > 10 && o <= 20),
                ThirtyViolation = Share(o => o > 20 && o <= 30),
                ThirtyPlusViolation = Share(o => o > 30)
            };
        }

        private static EcoScoresMo UnitScores(Store store, long unitId, List<DatedTrip> trips)
        {
            var unit = store.Unit(unitId);
            var points = trips.SelectMany(t => t.Trip.Points).ToList();
            double distance = 0;
            long duration = 0;
            long idle = 0;
            var moments = new List<MomentData>();
            var mapData = new List<MapData>();
            DatedTrip previous = null;
            foreach (var trip in trips.OrderBy(t => t.Start))
            {
                var list = trip.Trip.Points;
                if (list.Count == 0)
                {
                    continue;
                }

                var from = trip.Start.AddSeconds(list.First().Second);
                var to = trip.Start.AddSeconds(list.Last().Second);
                if (previous != null)
                {
                    var parkedFrom = previous.Start.AddSeconds(previous.Trip.Points.Last().Second);
                    var last = previous.Trip.Points.Last();
                    moments.Add(new MomentData
                    {
                        From = Time(parkedFrom),
                        To = Time(from),
                        Duration = (long)(from - parkedFrom).TotalMilliseconds,
                        Type = UnitMomentType.PARKED,
                        FromAddresses = new List<string> { NearestPlace(store, last.Lat, last.Lon)?.FormattedAddress },
                        FromLat = last.Lat,
                        FromLon = last.Lon
                    });
                }

                double tripDistance = 0;
                var idleMoments = new List<IdleMomentMo>();
                long tripIdle = 0;
                for (var i = 0; i < list.Count; i++)
                {
                    var point = list[i];
                    if (i > 0)
                    {
                        tripDistance += Store.Distance(list[i - 1].Lat, list[i - 1].Lon, point.Lat, point.Lon);
                        // Standing still with the engine on between two points of a trip is idling.
                        if (point.Speed == 0 && list[i - 1].Speed == 0)
                        {
                            tripIdle += (point.Second - list[i - 1].Second) * 1000L;
                            idleMoments.Add(new IdleMomentMo
                            {
                                From = Time(trip.Start.AddSeconds(list[i - 1].Second)),
                                To = Time(trip.Start.AddSeconds(point.Second)),
                                Lat = point.Lat,
                                Lon = point.Lon,
                                Addresses = new List<string> { NearestPlace(store, point.Lat, point.Lon)?.FormattedAddress }
                            });
                        }
                    }

                    var types = Violations(point);
                    mapData.Add(new MapData
                    {
                        Lat = point.Lat,
                        Lon = point.Lon,
                        Speed = point.Speed,
                        MaxSpeed = point.MaxSpeed,
                        AccelerationX = point.AccelerationX,
                        AccelerationY = point.AccelerationY,
                        InViolation = types.Count > 0,
                        ViolationTypes = types,
                        Timestamp = trip.Start.AddSeconds(point.Second)
                    });
                }

                var first = list.First();
                var end = list.Last();
                moments.Add(new MomentData
                {
                    From = Time(from),
                    To = Time(to),
                    Distance = (int)tripDistance,
                    Duration = (long)(to - from).TotalMilliseconds,
                    Type = UnitMomentType.DRIVING,
                    FromAddresses = new List<string> { NearestPlace(store, first.Lat, first.Lon)?.FormattedAddress },
                    ToAddresses = new List<string> { NearestPlace(store, end.Lat, end.Lon)?.FormattedAddress },
                    FromLat = first.Lat,
                    FromLon = first.Lon,
                    ToLat = end.Lat,
                    ToLon = end.Lon,
                    IdleMoments = idleMoments,
                    IdleTimeMillis = tripIdle
                });
                distance += tripDistance;
                duration += (long)(to - from).TotalMilliseconds;
                idle += tripIdle;
                previous = trip;
            }

            var speed = Runs(points, p => p.MaxSpeed > 0 && p.Speed > p.MaxSpeed);
            // As the app reads it: a negative longitudinal g is accelerating, a positive one braking.
            var accel = Runs(points, p => p.AccelerationX < -GForceModerate);
            var decel = Runs(points, p => p.AccelerationX > GForceModerate);
            var left = Runs(points, p => p.AccelerationY < -GForceModerate);
            var right = Runs(points, p => p.AccelerationY > GForceModerate);
            var idlePercent = duration == 0 ? 0 : (int)Math.Round(100.0 * idle / duration);
            var speedPercent = Math.Max(0, 100 - 10 * speed);
            var gForcePercent = Math.Max(0, 100 - 10 * (accel + decel + left + right));
            var idlingPercent = Math.Max(0, 100 - idlePercent);
            var total = (speedPercent + gForcePercent + idlingPercent) / 3;
            foreach (var moment in moments)
            {
                moment.TotalEcoScore = moment.Type == UnitMomentType.DRIVING ? Grade(total) : null;
            }

            return new EcoScoresMo
            {
                UnitId = unitId,
                UnitName = unit?.Name,
                Distance = (int)distance,
                DurationMillis = duration,
                AverageSpeed = duration == 0 ? 0 : (int)(distance / 1000 / (duration / 3600000.0)),
                MaxSpeed = points.Count == 0 ? 0 : points.Max(p => p.Speed),
                UrbanSpeedProfile = Profile(points, p => p.MaxSpeed <= 50),
                HighwaySpeedProfile = Profile(points, p => p.MaxSpeed >= 90),
                NrSpeedViolations = speed,
                NrAccelViolations = accel,
                NrDecelViolations = decel,
                NrLeftTurnViolations = left,
                NrRightTurnViolations = right,
                NrViolations = speed + accel + decel + left + right,
                Score = Grade(total),
                ScorePercent = total,
                SpeedScore = Grade(speedPercent),
                SpeedScorePercent = speedPercent,
                IdleScore = Grade(idlingPercent),
                IdlingScorePercent = idlingPercent,
                GForceScore = Grade(gForcePercent),
                GForceScorePercent = gForcePercent,
                UnitMoments = moments,
                MapData = mapData,
                IdlingTimeMillis = idle,
                IdlingTimePercent = idlePercent
            };
        }

        public static void Map(WebApplication app, Store store)
        {
            app.MapPost("/app/eco/scores", async (HttpContext context) =>
            {
                var request = await Wire.Body<EcoScoresRequest>(context.Request) ?? new EcoScoresRequest { Date = DateTime.Today };
                lock (store)
                {
                    var person = store.Person(Auth.Current(context).PersonId);
                    if (person == null)
                    {
                        return Wire.Error(StatusCodes.Status403Forbidden, "IllegalAccess");
                    }

                    var trips = TripsOn(store, request.Date).Where(t => t.Trip.Person == person.Id).ToList();
                    var response = new EcoScoresResponse
                    {
                        RelatedPerson = person.Id,
                        FirstName = person.FirstName,
                        LastName = person.LastName,
                        EcoScores = new List<EcoScoresMo>()
                    };
                    if (trips.Count == 0)
                    {
                        return Wire.Json(response);
                    }

                    response.EcoScores = trips.GroupBy(t => t.Trip.Unit).Select(g => UnitScores(store, g.Key, g.ToList())).ToList();
                    // The day's scores weigh each unit by the distance driven in it.
                    var weights = (double)response.EcoScores.Sum(s => Math.Max(1, s.Distance ?? 0));
                    int Weighted(Func<EcoScoresMo, int?> percent)
                    {
                        return (int)Math.Round(response.EcoScores.Sum(s => (double)(percent(s) ?? 0) * Math.Max(1, s.Distance ?? 0)) / weights);
                    }

                    response.SpeedScorePercent = Weighted(s => s.SpeedScorePercent);
                    response.GForceScorePercent = Weighted(s => s.GForceScorePercent);
                    response.IdlingScorePercent = Weighted(s => s.IdlingScorePercent);
                    response.TotalScorePercent = Weighted(s => s.ScorePercent);
                    response.SpeedScore = Grade(response.SpeedScorePercent.Value);
                    response.GForceScore = Grade(response.GForceScorePercent.Value);
                    response.IdleScore = Grade(response.IdlingScorePercent.Value);
                    response.TotalScore = Grade(response.TotalScorePercent.Value);
                    return Wire.Json(response);
                }
            });

            app.MapPost("/app/common/reverse-geocoding", async (HttpRequest http) =>
            {
                var request = await Wire.Body<ReverseGeocodingRequest>(http);
                if (request?.Coordinate == null)
                {
                    return Wire.BadRequest("COORDINATE_REQUIRED");
                }

                lock (store)
                {
                    var place = NearestPlace(store, request.Coordinate.Latitude, request.Coordinate.Longitude);
                    if (place == null)
                    {
                        return Wire.NotFound("ADDRESS_UNKNOWN");
                    }

                    return Wire.Json(new ReverseGeocodingResponse { FormattedAddress = place.FormattedAddress });
                }
            });
        }
    }
}

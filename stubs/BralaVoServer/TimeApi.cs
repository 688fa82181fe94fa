// Part of the stand-in for the BralaVo back end: the calls Time makes (and the common person,
// unit, site, project-code and avatar calls it shares with the other apps). Identifications
// posted here change the current state, history and crews that later reads return.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using DorvoRix.BralaVo.Contracts;

namespace BralaVoServer
{
    public static class TimeApi
    {
        public static PersonSummaryMo Summary(SeedPerson person)
        {
            return new PersonSummaryMo
            {
                Id = person.Id,
                Description = person.Description,
                Pincode = person.Pincode,
                NeverDriver = person.NeverDriver
            };
        }

        public static UnitEntitySummaryMo UnitSummary(SeedUnit unit)
        {
            return new UnitEntitySummaryMo
            {
                Id = unit.Id,
                Description = unit.Name,
                Category = unit.Category,
                TimeClock = unit.TimeClock ?? false
            };
        }

        public static string Uri(HttpContext context, string path)
        {
            return $"{context.Request.Scheme}://{context.Request.Host}{path}";
        }

        private static string Clean(string code)
        {
            return (code ?? "").Replace(":", "").Replace("-", "").Replace(" ", "").Trim();
        }

        /// <summary>
        /// The units a commissioning code grants (its assets and the units of its asset groups);
        /// null when the session isn't a code that names units.
        /// </summary>
        private static HashSet<long> TokenUnits(Store store, Session session)
        {
            var token = session.ApplicationToken;
            if (token == null || ((token.Assets == null || token.Assets.Count == 0) && (token.AssetGroups == null || token.AssetGroups.Count == 0)))
            {
                return null;
            }

            var ids = new HashSet<long>(token.Assets ?? new List<long>());
            foreach (var unit in store.Data.Units.Where(u => u.Groups.Any(g => token.AssetGroups?.Contains(g) == true)))
            {
                ids.Add(unit.Id);
            }

            return ids;
        }

        private static IEnumerable<T> Sort<T>(IEnumerable<T> items, SortOrder order, Func<T, string> name)
        {
            return order == SortOrder.ALPHABETICAL_REVERSE
                       ? items.OrderByDescending(name, StringComparer.OrdinalIgnoreCase)
                       : items.OrderBy(name, StringComparer.OrdinalIgnoreCase);
        }

        private static TimeIdentificationMo Latest(Store store, long personId, DateTime? before = null)
        {
            return store.Identifications
                .Where(i => i.PersonIdentificationMos.Any(p => p.Person == personId) && (before == null || i.IdentificationTimestamp <= before))
                .OrderByDescending(i => i.IdentificationTimestamp)
                .ThenByDescending(i => i.Id)
                .FirstOrDefault();
        }

        private static long? CrewUnit(Store store, long personId)
        {
            foreach (var crew in store.Crews)
            {
                if (crew.Value.ContainsKey(personId))
                {
                    return crew.Key;
                }
            }

            return null;
        }

        private static void SetCrew(Store store, long unit, long person, PersonRoleType role)
        {
            foreach (var crew in store.Crews.Values)
            {
                crew.Remove(person);
            }

            if (!store.Crews.TryGetValue(unit, out var members))
            {
                members = new Dictionary<long, PersonRoleType>();
                store.Crews[unit] = members;
            }

            if (role == PersonRoleType.DRIVER)
            {
                foreach (var other in members.Where(m => m.Value == PersonRoleType.DRIVER).Select(m => m.Key).ToList())
                {
                    members[other] = PersonRoleType.PASSENGER;
                }
            }

            members[person] = role;
        }

        private static TimeIdentificationMo Record(Store store, TimeIdentificationMo request, PersonIdentificationMo person, SeedStatus status, DateTime timestamp)
        {
            var unit = store.Unit(request.Unit);
            return new TimeIdentificationMo
            {
                Id = store.NextId(),
                PersonIdentificationMos = new List<PersonIdentificationMo> { new PersonIdentificationMo { Person = person.Person, RoleType = person.RoleType } },
                Status = status.Id,
                StatusDescription = status.Description,
                Color = status.Color,
                Site = request.Site,
                Code = request.Code,
                Unit = unit?.Id,
                UnitName = unit?.Name,
                Coordinate = request.Coordinate,
                IdentificationTimestamp = timestamp,
                NotificationToken = request.NotificationToken,
                UseMoIdentificationTimestamp = request.UseMoIdentificationTimestamp,
                Edited = request.Edited
            };
        }

        private static CheckinResponse Checkin(Store store, long person, SeedStatus status, SeedSite site, DateTime timestamp)
        {
            if (!status.Checkin || site == null)
            {
                return null;
            }

            var checkin = new StoredCheckin
            {
                Id = store.NextId(),
                Person = person,
                Site = site.Id,
                Timestamp = timestamp,
                State = string.IsNullOrEmpty(site.RszRegistrationId) ? CheckinState.REJECTED : CheckinState.SUBMITTED,
            };
            checkin.RszConfirmationCode = checkin.State == CheckinState.SUBMITTED ? "RSZ" + checkin.Id : null;
            store.Checkins.Add(checkin);
            return new CheckinResponse
            {
                CheckinItemId = checkin.Id,
                CheckinState = checkin.State == CheckinState.SUBMITTED ? ImmediateCheckinState.SENT : ImmediateCheckinState.ERROR,
                RszConfirmationCode = checkin.RszConfirmationCode
            };
        }

        private static CheckinMo CheckinMo(Store store, StoredCheckin checkin)
        {
            var site = store.Site(checkin.Site);
            return new CheckinMo
            {
                CheckinSite = site == null ? null : new CheckinSite
                {
                    SiteId = site.Id,
                    SiteDescription = site.Description,
                    RegistrationId = site.RszRegistrationId,
                    StopDate = site.Stop ?? DateTime.Today.AddYears(1),
                    Street = site.Street,
                    Number = site.Number,
                    Zip = site.Zip,
                    City = site.City,
                    Country = site.Country
                },
                CheckinState = StateMo(checkin)
            };
        }

        private static CheckinStateMo StateMo(StoredCheckin checkin)
        {
            return new CheckinStateMo
            {
                CheckinItemId = checkin.Id,
                CheckinState = checkin.State,
                RszConfirmationCode = checkin.RszConfirmationCode,
                TimeIndicator = checkin.Timestamp
            };
        }

        private static IResult PostIdentification(Store store, Session session, TimeIdentificationMo request)
        {
            var persons = request?.PersonIdentificationMos ?? new List<PersonIdentificationMo>();
            var sessionUnit = store.Unit(session.ApplicationToken?.Assets?.FirstOrDefault());
            var status = store.Status(request?.Status);
            if (status == null && request != null && Config(store, session).EasyId && store.Data.EasyIdStatuses.Count == 2 && persons.Count == 1)
            {
                // EasyId: the badge alone starts or stops the day, at the time clock's site.
                var last = Latest(store, persons[0].Person ?? 0);
                var started = last != null && last.IdentificationTimestamp.Date == DateTime.Today && last.Status == store.Data.EasyIdStatuses[0];
                status = store.Status(store.Data.EasyIdStatuses[started ? 1 : 0]);
                request.Site = request.Site ?? sessionUnit?.Site;
                if (request.Site == null && sessionUnit?.TimeClock == true)
                {
                    return Wire.BadRequest("ErrorStopTimeout");
                }
            }

            if (status == null)
            {
                return Wire.BadRequest("ERROR_PERSON_WITHOUT_STATUS");
            }

            if (persons.Count == 0 || persons.Any(p => store.Person(p.Person) == null))
            {
                return Wire.NotFound("ERROR_UNKNOWN_PERSON");
            }

            var allowed = TokenUnits(store, session);
            if (request.Unit != null && (store.Unit(request.Unit) == null || (allowed != null && !allowed.Contains(request.Unit.Value))))
            {
                return Wire.NotFound("WRONG_ASSOCIATION");
            }

            // A post without a site is at the site of the unit that signed in (a time clock's).
            request.Site = request.Site ?? sessionUnit?.Site;
            var site = store.Site(request.Site);
            if (request.Site != null && site == null)
            {
                return Wire.NotFound("siteUnknown");
            }

            if (status.Checkin && site == null)
            {
                return Wire.Error(StatusCodes.Status412PreconditionFailed, "NO_SITE_FOR_CHECKIN");
            }

            if (sessionUnit?.TimeClock == true && site == null && status.HasSites)
            {
                return Wire.BadRequest("ERROR_TIMECLOCK_WITHOUT_SITE");
            }

            var timestamp = request.UseMoIdentificationTimestamp || request.IdentificationTimestamp > DateTime.Now.AddYears(-50)
                                ? request.IdentificationTimestamp
                                : DateTime.Now;
            if (timestamp > DateTime.Now.AddMinutes(1))
            {
                return Wire.BadRequest("ERROR_TIME_IN_FUTURE");
            }

            var responses = new List<TimeIdentificationResponse>();
            foreach (var person in persons)
            {
                if (status.OnlyPersons.Count > 0 && !status.OnlyPersons.Contains(person.Person.Value))
                {
                    // A status this person may not take: the others are registered, this one isn't.
                    responses.Add(new TimeIdentificationResponse { Person = new PersonIdentificationMo { Person = person.Person, RoleType = person.RoleType } });
                    continue;
                }

                var record = Record(store, request, person, status, timestamp);
                store.Identifications.Add(record);
                // Posting at a time clock doesn't put anyone in it; in a vehicle it does.
                if (request.Unit != null && !status.VehicleLogout && store.Unit(request.Unit).TimeClock != true)
                {
                    SetCrew(store, request.Unit.Value, person.Person.Value, person.RoleType ?? (status.Passenger ? PersonRoleType.PASSENGER : PersonRoleType.UNASSIGNED));
                }
                else if (status.VehicleLogout)
                {
                    foreach (var crew in store.Crews.Values)
                    {
                        crew.Remove(person.Person.Value);
                    }
                }

                responses.Add(new TimeIdentificationResponse
                {
                    IdentificationId = record.Id,
                    Person = record.PersonIdentificationMos[0],
                    CheckinResponse = Checkin(store, person.Person.Value, status, site, timestamp)
                });
            }

            return Wire.Json(responses);
        }

        public static void Map(WebApplication app, Store store)
        {
            app.MapGet("/app/time/config", (HttpContext context) =>
            {
                lock (store)
                {
                    return Wire.Json(Config(store, Auth.Current(context)));
                }
            });

            app.MapGet("/app/common/persons/{id:long}", (long id) =>
            {
                lock (store)
                {
                    var person = store.Person(id);
                    return person == null ? Wire.NotFound("ERROR_UNKNOWN_PERSON") : Wire.Json(Summary(person));
                }
            });

            app.MapPost("/app/common/persons/scan", async (HttpRequest http) =>
            {
                var request = await Wire.Body<EntityScanRequest>(http);
                var value = Clean(request?.Identifier);
                lock (store)
                {
                    var person = store.Data.Persons.FirstOrDefault(p => p.Badges.Any(b => string.Equals(Clean(b), value, StringComparison.OrdinalIgnoreCase)))
                                 ?? store.Data.Persons.FirstOrDefault(p => value.Length > 0 && string.Equals(p.Username, value, StringComparison.OrdinalIgnoreCase))
                                 ?? store.Data.Persons.FirstOrDefault(p => value.Length > 0 && p.Id.ToString() == value);
                    return person == null ? Wire.NotFound("CANNOT_RELATE_PERSON_TO_BADGE") : Wire.Json(Summary(person));
                }
            });

            app.MapPost("/app/common/persons/search", async (HttpRequest http) =>
            {
                var request = await Wire.Body<EntitySearchRequest>(http) ?? new EntitySearchRequest();
                lock (store)
                {
                    var persons = store.Data.Persons
                        .Where(p => Store.Matches(request.Query, p.Description, p.Username))
                        .Where(p => request.GroupId == null || p.Groups.Contains(request.GroupId.Value));
                    return Wire.Json(Wire.Page(Sort(persons, request.SortOrder, p => p.Description).Select(Summary), request, request.Query));
                }
            });

            app.MapPost("/app/common/units/search", async (HttpContext context) =>
            {
                var request = await Wire.Body<EntitySearchRequest>(context.Request) ?? new EntitySearchRequest();
                lock (store)
                {
                    var allowed = request.FilterApplicationToken == true ? TokenUnits(store, Auth.Current(context)) : null;
                    var units = store.Data.Units
                        .Where(u => allowed == null || allowed.Contains(u.Id))
                        .Where(u => Store.Matches(request.Query, u.Name, u.Code))
                        .Where(u => request.EntityTypeId == null || u.EntityType == request.EntityTypeId)
                        .Where(u => request.GroupId == null || u.Groups.Contains(request.GroupId.Value));
                    return Wire.Json(Wire.Page(Sort(units, request.SortOrder, u => u.Name).Select(UnitSummary), request, request.Query));
                }
            });

            app.MapPost("/app/common/units/by-code", async (HttpContext context) =>
            {
                var request = await Wire.Body<EntityScanRequest>(context.Request);
                // A scanned link (e.g. https://host/units/VAN-201) names the unit by its last part.
                var value = Clean((request?.Identifier ?? "").TrimEnd('/').Split('/').Last());
                lock (store)
                {
                    var allowed = request?.FilterApplicationToken == true ? TokenUnits(store, Auth.Current(context)) : null;
                    var tag = store.Data.Tags.FirstOrDefault(t => t.LinkedItemType == LinkType.ASSET && t.Codes.Any(c => string.Equals(Clean(c), value, StringComparison.OrdinalIgnoreCase)));
                    var unit = store.Data.Units.FirstOrDefault(u => value.Length > 0 &&
                                   (string.Equals(Clean(u.Code), value, StringComparison.OrdinalIgnoreCase) ||
                                    u.Identifiers?.Any(i => string.Equals(Clean(i.Value), value, StringComparison.OrdinalIgnoreCase)) == true ||
                                    u.Id == tag?.LinkedId));
                    if (unit == null || (allowed != null && !allowed.Contains(unit.Id)))
                    {
                        return Wire.NotFound("ERROR_UNKNOWN_UNIT");
                    }

                    return Wire.Json(UnitSummary(unit));
                }
            });

            app.MapPost("/app/common/entity-avatars/batch", async (HttpRequest http) =>
            {
                var request = await Wire.Body<EntityAvatarBatchRequest>(http) ?? new EntityAvatarBatchRequest();
                lock (store)
                {
                    var avatars = new List<EntityAvatarMo>();
                    foreach (var id in request.EntityIds ?? new List<long>())
                    {
                        long? avatarId = null;
                        if (request.EntityType == GroupType.UNIT)
                        {
                            var unit = store.Unit(id);
                            avatarId = unit?.AvatarLarge ?? unit?.AvatarMedium ?? unit?.AvatarSmall;
                        }
                        else if (request.EntityType == GroupType.CONSUMABLE)
                        {
                            var consumable = store.Data.Consumables.FirstOrDefault(c => c.Id == id);
                            avatarId = consumable?.AvatarLarge ?? consumable?.AvatarMedium ?? consumable?.AvatarSmall;
                        }

                        if (avatarId != null && store.Avatars.TryGetValue(avatarId.Value, out var avatar))
                        {
                            avatars.Add(new EntityAvatarMo { EntityId = id, Data = avatar.Data });
                        }
                    }

                    return Wire.Json(new EntityAvatarBatchResponse { EntityType = request.EntityType, Format = request.Format, EntityAvatars = avatars });
                }
            });

            app.MapPost("/app/common/avatars", async (HttpContext context) =>
            {
                var avatar = await Wire.Body<AvatarMo>(context.Request);
                if (avatar?.Data == null || avatar.Data.Length == 0)
                {
                    return Wire.BadRequest("AVATAR_EMPTY");
                }

                lock (store)
                {
                    var id = store.NextId();
                    store.Avatars[id] = avatar;
                    return Wire.Json(new UriMo { uri = Uri(context, "/app/common/avatars/" + id) });
                }
            });

            app.MapGet("/app/common/avatars/{id:long}", (long id) =>
            {
                lock (store)
                {
                    return store.Avatars.TryGetValue(id, out var avatar) ? Wire.Json(avatar) : Wire.NotFound();
                }
            });

            app.MapGet("/app/time/persons/{personId:long}/current-state", (long personId) =>
            {
                lock (store)
                {
                    if (store.Person(personId) == null)
                    {
                        return Wire.NotFound("ERROR_UNKNOWN_PERSON");
                    }

                    var today = DateTime.Today;
                    var own = store.Identifications.Where(i => i.PersonIdentificationMos.Any(p => p.Person == personId)).ToList();
                    var last = own.Where(i => i.IdentificationTimestamp >= today.AddDays(-1)).OrderBy(i => i.IdentificationTimestamp).ToList();
                    if (last.Count == 0 && Latest(store, personId) != null)
                    {
                        last.Add(Latest(store, personId));
                    }

                    var checkins = store.Checkins.Where(c => c.Person == personId && c.Timestamp >= today).OrderBy(c => c.Timestamp).ToList();
                    var unit = store.Unit(CrewUnit(store, personId));
                    var lastCheckin = checkins.LastOrDefault();
                    return Wire.Json(new PersonTimeStateMo
                    {
                        LastIdentifications = last,
                        Unit = unit?.Id,
                        UnitName = unit?.Name,
                        UnitCategory = unit?.Category,
                        TotalCheckins = checkins.Count,
                        TotalFailedCheckins = checkins.Count(c => c.State == CheckinState.REJECTED),
                        LastCheckinId = lastCheckin?.Id,
                        LastCheckinSite = store.Site(lastCheckin?.Site)?.Description,
                        LastCheckinState = lastCheckin?.State ?? default(CheckinState)
                    });
                }
            });

            app.MapPost("/app/time/persons/{personId:long}/status-history", async (long personId, HttpRequest http) =>
            {
                var request = await Wire.Body<StatusHistoryRequest>(http);
                lock (store)
                {
                    if (store.Person(personId) == null)
                    {
                        return Wire.NotFound("ERROR_UNKNOWN_PERSON");
                    }

                    var history = store.Identifications
                        .Where(i => i.PersonIdentificationMos.Any(p => p.Person == personId))
                        .Where(i => request == null || (i.IdentificationTimestamp >= request.Start && i.IdentificationTimestamp <= request.Stop))
                        .OrderByDescending(i => i.IdentificationTimestamp)
                        .ToList();
                    // Newest first; the status that was still running when the period began comes
                    // last, so the day's timeline can start with it.
                    var before = request == null ? null : Latest(store, personId, request.Start);
                    if (before != null && !history.Contains(before))
                    {
                        history.Add(before);
                    }

                    return Wire.Json(history);
                }
            });

            app.MapPost("/app/time/statuses", async (HttpRequest http) =>
            {
                var request = await Wire.Body<TimeStatusRequest>(http);
                lock (store)
                {
                    var persons = request?.Persons ?? new List<long>();
                    if (persons.Any(p => store.Person(p) == null))
                    {
                        return Wire.NotFound("ERROR_UNKNOWN_PERSON");
                    }

                    return Wire.Json(store.Data.Statuses
                        .Where(s => s.OnlyPersons.Count == 0 || persons.All(p => s.OnlyPersons.Contains(p)))
                        .Select(s => new TimeStatusMo { Id = s.Id, Description = s.Description, Color = s.Color })
                        .ToList());
                }
            });

            app.MapPost("/app/time/statuses/{statusId:long}/details", async (long statusId, HttpRequest http) =>
            {
                var request = await Wire.Body<TimeStatusDetailsRequest>(http) ?? new TimeStatusDetailsRequest();
                lock (store)
                {
                    var status = store.Status(statusId);
                    if (status == null)
                    {
                        return Wire.NotFound("STATUS_UNKNOWN");
                    }

                    SeedSite prefill = null;
                    if (store.Data.TimeConfig.AutofillSite && request.Coordinate != null && status.HasSites)
                    {
                        prefill = store.Data.Sites
                            .OrderBy(s => Store.Distance(request.Coordinate.Latitude, request.Coordinate.Longitude, s.Lat, s.Lon))
                            .FirstOrDefault(s => Store.Distance(request.Coordinate.Latitude, request.Coordinate.Longitude, s.Lat, s.Lon) < 500);
                    }

                    var crew = request.Unit != null && store.Crews.TryGetValue(request.Unit.Value, out var members) ? members : new Dictionary<long, PersonRoleType>();
                    var configs = (request.Persons ?? new List<long>()).Select(p => store.Person(p)).Where(p => p != null).Select(p => new PersonStatusConfig
                    {
                        Person = new PersonIdentificationMo { Person = p.Id, RoleType = crew.TryGetValue(p.Id, out var role) ? role : PersonRoleType.UNASSIGNED },
                        CanBeDriver = !p.NeverDriver,
                        CanChangePassengerDriver = status.Mobility
                    }).ToList();
                    var prefillCode = prefill == null ? null : store.Data.ProjectCodes.FirstOrDefault(c => c.Site == prefill.Id);
                    return Wire.Json(new TimeStatusDetailsMo
                    {
                        Status = new TimeStatusMo { Id = status.Id, Description = status.Description, Color = status.Color },
                        Mobility = status.Mobility,
                        Passenger = status.Passenger,
                        Checkin = status.Checkin,
                        VehicleLogout = status.VehicleLogout,
                        CodeBehavior = status.CodeBehavior,
                        AllowCustomCode = status.AllowCustomCode,
                        PrefillSite = prefill == null ? null : SiteMo(prefill, request.Coordinate),
                        PrefillCode = status.HasCodes && prefillCode != null ? CodeMo(prefillCode, request.Coordinate) : null,
                        HasSites = status.HasSites,
                        HasCodes = status.HasCodes,
                        PersonStatusConfigs = configs
                    });
                }
            });

            app.MapPost("/app/time/identifications", async (HttpContext context) =>
            {
                var request = await Wire.Body<TimeIdentificationMo>(context.Request);
                lock (store)
                {
                    return PostIdentification(store, Auth.Current(context), request);
                }
            });

            app.MapPut("/app/time/identifications/{identificationId:long}", async (long identificationId, HttpRequest http) =>
            {
                var request = await Wire.Body<TimeIdentificationMo>(http);
                lock (store)
                {
                    var record = store.Identifications.FirstOrDefault(i => i.Id == identificationId);
                    var status = store.Status(request?.Status);
                    if (record == null)
                    {
                        return Wire.NotFound("IDENTIFICATION_UNKNOWN");
                    }

                    if (status == null)
                    {
                        return Wire.BadRequest("ERROR_PERSON_WITHOUT_STATUS");
                    }

                    if (request.IdentificationTimestamp > DateTime.Now.AddMinutes(1))
                    {
                        return Wire.BadRequest("ERROR_TIME_IN_FUTURE");
                    }

                    var unit = store.Unit(request.Unit);
                    record.Status = status.Id;
                    record.StatusDescription = status.Description;
                    record.Color = status.Color;
                    record.Site = request.Site;
                    record.Code = request.Code;
                    record.Unit = unit?.Id;
                    record.UnitName = unit?.Name;
                    record.Coordinate = request.Coordinate ?? record.Coordinate;
                    if (request.IdentificationTimestamp > DateTime.Now.AddYears(-50))
                    {
                        record.IdentificationTimestamp = request.IdentificationTimestamp;
                    }

                    record.Edited = true;
                    return Wire.Json(new List<TimeIdentificationResponse>
                    {
                        new TimeIdentificationResponse { IdentificationId = record.Id, Person = record.PersonIdentificationMos[0] }
                    });
                }
            });

            app.MapDelete("/app/time/identifications/{identificationId:long}", (HttpContext context, long identificationId) =>
            {
                lock (store)
                {
                    var removed = store.Identifications.RemoveAll(i => i.Id == identificationId);
                    return removed == 0 ? Wire.NotFound("IDENTIFICATION_UNKNOWN") : Wire.Json(new UriMo { uri = Uri(context, "/app/time/identifications/" + identificationId) });
                }
            });

            app.MapPost("/app/time/identifications/driver", async (HttpContext context) =>
            {
                var request = await Wire.Body<PersonDriverRequest>(context.Request);
                lock (store)
                {
                    var unit = store.Unit(request?.Unit);
                    if (unit == null)
                    {
                        return Wire.NotFound("ERROR_UNKNOWN_UNIT");
                    }

                    // A vehicle's code may only change the crew of its own vehicles.
                    var allowed = TokenUnits(store, Auth.Current(context));
                    if (allowed != null && !allowed.Contains(unit.Id))
                    {
                        return Wire.BadRequest("WRONG_ASSOCIATION");
                    }

                    if (!store.Crews.TryGetValue(unit.Id, out var crew))
                    {
                        crew = new Dictionary<long, PersonRoleType>();
                        store.Crews[unit.Id] = crew;
                    }

                    if (request.Person?.Person == null)
                    {
                        // No one chosen: everyone in the vehicle rides as a passenger.
                        foreach (var member in crew.Keys.ToList())
                        {
                            crew[member] = PersonRoleType.PASSENGER;
                        }

                        return Wire.Json(new TimeIdentificationMo { Unit = unit.Id });
                    }

                    var person = store.Person(request.Person.Person);
                    if (person == null)
                    {
                        return Wire.NotFound("ERROR_UNKNOWN_PERSON");
                    }

                    var role = request.Person.RoleType ?? PersonRoleType.DRIVER;
                    if (role == PersonRoleType.DRIVER && person.NeverDriver)
                    {
                        return Wire.BadRequest("personNoDriver");
                    }

                    // The driver takes over his own running status, or else the one the vehicle runs.
                    var current = Latest(store, person.Id);
                    if (store.Status(current?.Status) == null)
                    {
                        current = store.Identifications.Where(i => i.Unit == unit.Id).OrderByDescending(i => i.IdentificationTimestamp).FirstOrDefault();
                    }

                    var status = store.Status(current?.Status);
                    if (status == null)
                    {
                        return Wire.BadRequest("ERROR_PERSON_WITHOUT_STATUS");
                    }

                    SetCrew(store, unit.Id, person.Id, role);
                    var record = Record(store, new TimeIdentificationMo
                    {
                        Unit = unit.Id,
                        Site = current.Site,
                        Code = current.Code,
                        Coordinate = request.Coordinate
                    }, new PersonIdentificationMo { Person = person.Id, RoleType = role }, status, DateTime.Now);
                    store.Identifications.Add(record);
                    return Wire.Json(record);
                }
            });

            app.MapPost("/app/time/identifications/leave-vehicle", async (HttpContext context) =>
            {
                var request = await Wire.Body<LeaveVehicleRequest>(context.Request);
                lock (store)
                {
                    var persons = request?.Persons ?? new List<long>();
                    if (persons.Any(p => store.Person(p) == null))
                    {
                        return Wire.NotFound("ERROR_UNKNOWN_PERSON");
                    }

                    var allowed = TokenUnits(store, Auth.Current(context));
                    if (request.Unit != null && (store.Unit(request.Unit) == null || (allowed != null && !allowed.Contains(request.Unit.Value))))
                    {
                        return Wire.NotFound("WRONG_ASSOCIATION");
                    }

                    var responses = new List<TimeIdentificationResponse>();
                    foreach (var personId in persons)
                    {
                        foreach (var crew in store.Crews.Where(c => request.Unit == null || c.Key == request.Unit))
                        {
                            crew.Value.Remove(personId);
                        }

                        // The person keeps the running status, now without the vehicle.
                        var current = Latest(store, personId);
                        var status = store.Status(current?.Status);
                        if (status == null)
                        {
                            continue;
                        }

                        var record = Record(store, new TimeIdentificationMo { Site = current.Site, Code = current.Code, Coordinate = request.Coordinate },
                            new PersonIdentificationMo { Person = personId, RoleType = PersonRoleType.UNASSIGNED }, status, DateTime.Now);
                        store.Identifications.Add(record);
                        responses.Add(new TimeIdentificationResponse { IdentificationId = record.Id, Person = record.PersonIdentificationMos[0] });
                    }

                    return Wire.Json(responses);
                }
            });

            app.MapPost("/app/time/identifications/adhoc", async (HttpContext context) =>
            {
                var request = await Wire.Body<AdHocCheckinRequest>(context.Request);
                lock (store)
                {
                    // A guest checks in at the site given, or else where the time clock stands.
                    var sessionUnit = store.Unit(Auth.Current(context).ApplicationToken?.Assets?.FirstOrDefault());
                    var site = store.Site(request?.Site ?? store.Unit(request?.Unit)?.Site ?? sessionUnit?.Site);
                    if (site == null)
                    {
                        return Wire.NotFound("siteUnknown");
                    }

                    if (string.IsNullOrWhiteSpace(request.IdentifierValue))
                    {
                        return Wire.BadRequest("IDENTIFIER_REQUIRED");
                    }

                    var checkin = Checkin(store, 0, new SeedStatus { Checkin = true }, site, DateTime.Now);
                    return Wire.Json(checkin);
                }
            });

            app.MapPost("/app/time/persons", async (HttpRequest http) =>
            {
                var request = await Wire.Body<CreatePersonRequest>(http);
                if (string.IsNullOrWhiteSpace(request?.FirstName) || string.IsNullOrWhiteSpace(request.LastName))
                {
                    return Wire.BadRequest("NAME_REQUIRED");
                }

                lock (store)
                {
                    var badge = Clean(request.IdentifierValue);
                    if (badge.Length > 0 && store.Data.Persons.Any(p => p.Badges.Any(b => string.Equals(Clean(b), badge, StringComparison.OrdinalIgnoreCase))))
                    {
                        return Wire.BadRequest("CANNOT_RELATE_PERSON_TO_BADGE");
                    }

                    var person = new SeedPerson
                    {
                        Id = store.NextId(),
                        FirstName = request.FirstName.Trim(),
                        LastName = request.LastName.Trim(),
                        Pincode = string.IsNullOrEmpty(request.Pincode) ? null : request.Pincode
                    };
                    if (badge.Length > 0)
                    {
                        person.Badges.Add(badge);
                    }

                    store.Data.Persons.Add(person);
                    return Wire.Json(new CreatePersonResponse { PersonId = person.Id, Name = person.Description });
                }
            });

            app.MapGet("/app/time/checkins/{personId:long}/today", (long personId) =>
            {
                lock (store)
                {
                    return Wire.Json(store.Checkins.Where(c => c.Person == personId && c.Timestamp >= DateTime.Today)
                        .OrderBy(c => c.Timestamp).Select(c => CheckinMo(store, c)).ToList());
                }
            });

            app.MapPost("/app/time/checkins/person", async (HttpRequest http) =>
            {
                var request = await Wire.Body<TimeCheckinPersonRequest>(http);
                lock (store)
                {
                    var day = (request?.Timestamp ?? DateTime.Now).Date;
                    return Wire.Json(store.Checkins.Where(c => c.Person == request?.Person && c.Timestamp.Date == day)
                        .OrderBy(c => c.Timestamp).Select(c => CheckinMo(store, c)).ToList());
                }
            });

            app.MapPost("/app/time/checkins/state", async (HttpRequest http) =>
            {
                var request = await Wire.Body<TimeCheckinStateRequest>(http);
                lock (store)
                {
                    var ids = request?.CheckinIds ?? new List<long>();
                    return Wire.Json(new TimeCheckinStateResponse
                    {
                        CheckinStates = store.Checkins.Where(c => ids.Contains(c.Id)).Select(StateMo).ToList()
                    });
                }
            });

            app.MapGet("/app/time/checkins/{checkinId:long}", (long checkinId) =>
            {
                lock (store)
                {
                    var checkin = store.Checkins.FirstOrDefault(c => c.Id == checkinId);
                    return checkin == null ? Wire.NotFound("checkinNotFound") : Wire.Json(CheckinMo(store, checkin));
                }
            });

            app.MapPost("/app/common/sites/search", async (HttpRequest http) =>
            {
                var request = await Wire.Body<SiteSearchRequest>(http) ?? new SiteSearchRequest();
                lock (store)
                {
                    var sites = store.Data.Sites.Where(s => Store.Matches(request.Query, s.Description, s.RszRegistrationId))
                        .Select(s => SiteMo(s, request.Coordinate));
                    sites = request.SortOrder == SortOrder.DISTANCE && request.Coordinate != null
                                ? sites.OrderBy(s => s.Distance)
                                : Sort(sites, request.SortOrder, s => s.Description);
                    return Wire.Json(Wire.Page(sites, request, request.Query));
                }
            });

            app.MapPost("/app/common/sites/scan", async (HttpRequest http) =>
            {
                var request = await Wire.Body<SiteScanRequest>(http);
                var value = (request?.RszRegistrationId ?? "").Trim();
                lock (store)
                {
                    var site = store.Data.Sites.FirstOrDefault(s => value.Length > 0 && (string.Equals(s.RszRegistrationId, value, StringComparison.OrdinalIgnoreCase) || s.Id.ToString() == value));
                    return site == null ? Wire.NotFound("siteUnknown") : Wire.Json(SiteMo(site, null));
                }
            });

            app.MapPost("/app/common/projects/search", async (HttpRequest http) =>
            {
                var request = await Wire.Body<ProjectCodeSearchRequest>(http) ?? new ProjectCodeSearchRequest();
                lock (store)
                {
                    var codes = store.Data.ProjectCodes.Where(c => Store.Matches(request.Query, c.Code)).Select(c => CodeMo(c, request.Coordinate));
                    codes = request.SortOrder == SortOrder.DISTANCE && request.Coordinate != null
                                ? codes.OrderBy(c => c.Distance ?? int.MaxValue)
                                : Sort(codes, request.SortOrder, c => c.Code);
                    return Wire.Json(Wire.Page(codes, request, request.Query));
                }
            });

            app.MapPost("/app/common/projects/scan", async (HttpRequest http) =>
            {
                var request = await Wire.Body<ProjectCodeScanRequest>(http);
                lock (store)
                {
                    var code = store.Data.ProjectCodes.FirstOrDefault(c => string.Equals(c.Code, request?.Code?.Trim(), StringComparison.OrdinalIgnoreCase));
                    return code == null ? Wire.NotFound("CODE_UNKNOWN") : Wire.Json(CodeMo(code, null));
                }
            });

            app.MapGet("/app/common/projects/{siteId:long}", (long siteId) =>
            {
                lock (store)
                {
                    var code = store.Data.ProjectCodes.FirstOrDefault(c => c.Site == siteId);
                    return code == null ? Wire.NotFound("CODE_UNKNOWN") : Wire.Json(CodeMo(code, null));
                }
            });

            app.MapPost("/app/common/units/moments", async (HttpRequest http) =>
            {
                var request = await Wire.Body<UnitMomentsRequest>(http);
                lock (store)
                {
                    var day = (request?.MomentsDate ?? DateTime.Today).Date;
                    var moments = EcoApi.TripsOn(store, day)
                        .Where(t => (request?.UnitId == null || t.Trip.Unit == request.UnitId) && (request?.PersonId == null || t.Trip.Person == request.PersonId))
                        .Where(t => t.Trip.Points.Count > 0)
                        .OrderBy(t => t.Start)
                        .Select(t =>
                        {
                            var first = t.Trip.Points.First();
                            var last = t.Trip.Points.Last();
                            return new UnitMomentMo
                            {
                                From = t.Start.AddSeconds(first.Second),
                                To = t.Start.AddSeconds(last.Second),
                                FromCoordinate = new Coordinate { Latitude = first.Lat, Longitude = first.Lon },
                                ToCoordinate = new Coordinate { Latitude = last.Lat, Longitude = last.Lon },
                                FromLocation = EcoApi.NearestPlace(store, first.Lat, first.Lon)?.FormattedAddress,
                                ToLocation = EcoApi.NearestPlace(store, last.Lat, last.Lon)?.FormattedAddress
                            };
                        }).ToList();
                    return Wire.Json(moments);
                }
            });
        }

        private static TimeConfigMo Config(Store store, Session session)
        {
            return session.ApplicationToken?.TimeConfig ?? store.Data.TimeConfig;
        }

        private static SiteMo SiteMo(SeedSite site, Coordinate from)
        {
            return new SiteMo
            {
                Id = site.Id,
                Description = site.Description,
                Distance = from == null ? null : (int?)Store.Distance(from.Latitude, from.Longitude, site.Lat, site.Lon),
                Start = site.Start,
                Stop = site.Stop
            };
        }

        private static ProjectCodeMo CodeMo(SeedProjectCode code, Coordinate from)
        {
            return new ProjectCodeMo
            {
                Id = code.Id,
                Code = code.Code,
                Distance = from == null || code.Lat == null || code.Lon == null ? null : (int?)Store.Distance(from.Latitude, from.Longitude, code.Lat.Value, code.Lon.Value),
                Start = code.Start,
                Stop = code.Stop
            };
        }
    }
}

// Part of the stand-in for the BralaVo back end: its in-memory store, filled at start from
// seed.json (same snake_case naming as the wire), and the sessions its tokens stand for.
// Every endpoint locks the store while it reads or changes it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json;
using DorvoRix.BralaVo.Contracts;

namespace BralaVoServer
{
    public class SeedClient
    {
        public string Id { get; set; }
        public string Secret { get; set; }
    }

    public class SeedUser
    {
        public long Id { get; set; }
        public string Username { get; set; }
        public string Email { get; set; }
        // Uppercase hex MD5 of the password, as the client sends it.
        public string PasswordMd5 { get; set; }
        // Set for a two-factor account: the one-time password the grant must carry.
        public string Otp { get; set; }
        public long? Person { get; set; }
        public string Customer { get; set; }
        public string Profile { get; set; }
        public List<long> LinkedUsers { get; set; } = new List<long>();
        public List<PermissionType> Permissions { get; set; } = new List<PermissionType>();
        public bool Active { get; set; } = true;
    }

    public class SeedApplicationToken : ApplicationTokenMo
    {
        // The commissioning code's digits (the app sends it with hyphens).
        public string Code { get; set; }
        // Time settings for this code when they differ from the seed's time_config.
        public TimeConfigMo TimeConfig { get; set; }
    }

    public class SeedPerson
    {
        public long Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Username { get; set; }
        public List<string> Badges { get; set; } = new List<string>();
        public string Pincode { get; set; }
        public bool NeverDriver { get; set; }
        public List<long> Groups { get; set; } = new List<long>();

        [JsonIgnore]
        public string Description => (FirstName + " " + LastName).Trim();
    }

    public class SeedUnit : UnitMo
    {
        public bool? TimeClock { get; set; }
        public List<long> Groups { get; set; } = new List<long>();
        public double? Lat { get; set; }
        public double? Lon { get; set; }
        // The site a time clock stands at.
        public long? Site { get; set; }
    }

    public class SeedStatus : TimeStatusMo
    {
        public bool Mobility { get; set; }
        public bool Passenger { get; set; }
        public bool Checkin { get; set; }
        public bool VehicleLogout { get; set; }
        public CodeBehavior CodeBehavior { get; set; }
        public bool AllowCustomCode { get; set; }
        public bool HasSites { get; set; }
        public bool HasCodes { get; set; }
        // Persons the status is offered to; empty means everyone.
        public List<long> OnlyPersons { get; set; } = new List<long>();
    }

    public class SeedSite : SiteMo
    {
        public double Lat { get; set; }
        public double Lon { get; set; }
        public string RszRegistrationId { get; set; }
        public string Street { get; set; }
        public string Number { get; set; }
        public string Zip { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
    }

    public class SeedProjectCode : ProjectCodeMo
    {
        public long? Site { get; set; }
        public double? Lat { get; set; }
        public double? Lon { get; set; }
    }

    public class SeedPlace
    {
        public double Lat { get; set; }
        public double Lon { get; set; }
        public string FormattedAddress { get; set; }
    }

    public class SeedTripPoint
    {
        public int Second { get; set; }
        public double Lat { get; set; }
        public double Lon { get; set; }
        public int Speed { get; set; }
        public int MaxSpeed { get; set; }
        public double AccelerationX { get; set; }
        public double AccelerationY { get; set; }
    }

    public class SeedTrip
    {
        public long Person { get; set; }
        public long Unit { get; set; }
        // Days before the day the server starts (0 = today), and the start time of day.
        public int DaysAgo { get; set; }
        public string Start { get; set; }
        public List<SeedTripPoint> Points { get; set; } = new List<SeedTripPoint>();
    }

    public class SeedEntityType : EntityTypeMo
    {
        // UNITS or CONSUMABLES
        public string Target { get; set; }
    }

    public class SeedCustomField : CustomFieldMo
    {
        public string Target { get; set; }
        public long? EntityType { get; set; }
    }

    public class SeedTag
    {
        public long Id { get; set; }
        public string Identifier { get; set; }
        public TagType TagType { get; set; }
        // The codes a scan can read off the tag: NFC UID, QR text, BLE name/address.
        public List<string> Codes { get; set; } = new List<string>();
        public LinkType LinkedItemType { get; set; }
        public long? LinkedId { get; set; }
        public bool Active { get; set; } = true;
        public string CurrentBattery { get; set; }
        public string CurrentConfiguration { get; set; }
        public int? CurrentConfigurationCrc { get; set; }
        public int? TargetConfigurationCrc { get; set; }
        public int? CurrentFirmwareVersion { get; set; }
    }

    public class SeedLicense : CustomerLicenseMo
    {
        // Linking past this many asks the user to confirm (soft limit); Max is the hard limit.
        public int SoftMax { get; set; }
        // What the licence counts: A_TAG or A_TRACK tags linked, or ASSETS.
        public string Counts { get; set; }
    }

    public class SeedStock
    {
        public long Location { get; set; }
        public long Consumable { get; set; }
        public int Amount { get; set; }
    }

    public class SeedDeviceConfiguration
    {
        public long Id { get; set; }
        public TagType TagType { get; set; }
        public int Crc { get; set; }
        public string Description { get; set; }
        // Base64 of the bytes written to the tag.
        public string Data { get; set; }
    }

    public class SeedFirmware
    {
        public TagType TagType { get; set; }
        public int Version { get; set; }
        public string Description { get; set; }
        public string Data { get; set; }
    }

    public class Seed
    {
        public SeedClient Client { get; set; }
        public List<SeedUser> Users { get; set; } = new List<SeedUser>();
        public List<SeedApplicationToken> ApplicationTokens { get; set; } = new List<SeedApplicationToken>();
        public List<SeedPerson> Persons { get; set; } = new List<SeedPerson>();
        public List<SeedUnit> Units { get; set; } = new List<SeedUnit>();
        public TimeConfigMo TimeConfig { get; set; } = new TimeConfigMo();
        // With EasyId a badge posts an identification without a status: the first of these
        // starts (when the person's last status today isn't it), the second stops.
        public List<long> EasyIdStatuses { get; set; } = new List<long>();
        public List<SeedStatus> Statuses { get; set; } = new List<SeedStatus>();
        public List<SeedSite> Sites { get; set; } = new List<SeedSite>();
        public List<SeedProjectCode> ProjectCodes { get; set; } = new List<SeedProjectCode>();
        public List<SeedPlace> Places { get; set; } = new List<SeedPlace>();
        public List<SeedTrip> Trips { get; set; } = new List<SeedTrip>();
        public List<SeedEntityType> EntityTypes { get; set; } = new List<SeedEntityType>();
        public List<SeedCustomField> CustomFields { get; set; } = new List<SeedCustomField>();
        public List<ConsumableMo> Consumables { get; set; } = new List<ConsumableMo>();
        public List<StockKeepingUnitMo> Skus { get; set; } = new List<StockKeepingUnitMo>();
        public List<SeedTag> Tags { get; set; } = new List<SeedTag>();
        public List<CostStockLocationMo> Locations { get; set; } = new List<CostStockLocationMo>();
        public List<SeedStock> Stock { get; set; } = new List<SeedStock>();
        public List<SeedLicense> Licenses { get; set; } = new List<SeedLicense>();
        public List<UnlinkReasonMo> UnlinkReasons { get; set; } = new List<UnlinkReasonMo>();
        public BatteryInfoResponse BatteryTypes { get; set; } = new BatteryInfoResponse();
        public List<SeedDeviceConfiguration> DeviceConfigurations { get; set; } = new List<SeedDeviceConfiguration>();
        public List<SeedFirmware> Firmwares { get; set; } = new List<SeedFirmware>();
    }

    /// <summary>
    /// Who a bearer token stands for: a user (username, openid or linked-user login) or a
    /// commissioning code (application_token grant).
    /// </summary>
    public class Session
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public DateTime Expires { get; set; }
        public SeedUser User { get; set; }
        public SeedApplicationToken ApplicationToken { get; set; }

        public long? PersonId => User?.Person ?? ApplicationToken?.Persons?.FirstOrDefault();
    }

    public class Store
    {
        public Seed Data { get; }
        public TimeSpan TokenLifetime { get; }
        public DateTime Started { get; } = DateTime.Now;

        public readonly Dictionary<string, Session> Sessions = new Dictionary<string, Session>();
        public readonly Dictionary<string, Session> RefreshTokens = new Dictionary<string, Session>();

        // The sign-in provider (OpenId): codes not yet traded for their id token, and the user each id token stands for.
        public readonly Dictionary<string, string> OpenIdCodes = new Dictionary<string, string>();
        public readonly Dictionary<string, SeedUser> IdTokens = new Dictionary<string, SeedUser>();

        // Time: identifications (one per person each), check-ins, and who sits in which unit.
        public readonly List<TimeIdentificationMo> Identifications = new List<TimeIdentificationMo>();
        public readonly List<StoredCheckin> Checkins = new List<StoredCheckin>();
        public readonly Dictionary<long, Dictionary<long, PersonRoleType>> Crews = new Dictionary<long, Dictionary<long, PersonRoleType>>();

        // Enrollment: avatars and attachments posted by the apps, transfers.
        public readonly Dictionary<long, AvatarMo> Avatars = new Dictionary<long, AvatarMo>();
        public readonly Dictionary<string, AttachmentWithContentMo> Attachments = new Dictionary<string, AttachmentWithContentMo>();
        public readonly List<TransferCreateRequest> Transfers = new List<TransferCreateRequest>();

        private long nextId = 100000;

        private Store(Seed data, TimeSpan tokenLifetime)
        {
            Data = data;
            TokenLifetime = tokenLifetime;
        }

        public static Store Load(string path, TimeSpan tokenLifetime)
        {
            var seed = JsonConvert.DeserializeObject<Seed>(File.ReadAllText(path), Wire.Settings);
            return new Store(seed, tokenLifetime);
        }

        public long NextId()
        {
            return ++nextId;
        }

        public Session CreateSession(SeedUser user, SeedApplicationToken applicationToken)
        {
            var session = new Session
            {
                AccessToken = NewToken(),
                RefreshToken = NewToken(),
                Expires = DateTime.UtcNow + TokenLifetime,
                User = user,
                ApplicationToken = applicationToken
            };
            Sessions[session.AccessToken] = session;
            RefreshTokens[session.RefreshToken] = session;
            return session;
        }

        /// <summary>
        /// A refresh gives the session a new access token (the old one stops working) and a new
        /// refresh token.
        /// </summary>
        public Session Refresh(string refreshToken)
        {
            if (refreshToken == null || !RefreshTokens.TryGetValue(refreshToken, out var session))
            {
                return null;
            }

            RefreshTokens.Remove(refreshToken);
            Sessions.Remove(session.AccessToken);
            session.AccessToken = NewToken();
            session.RefreshToken = NewToken();
            session.Expires = DateTime.UtcNow + TokenLifetime;
            Sessions[session.AccessToken] = session;
            RefreshTokens[session.RefreshToken] = session;
            return session;
        }

        public Session FindSession(string accessToken)
        {
            if (accessToken == null || !Sessions.TryGetValue(accessToken, out var session))
            {
                return null;
            }

            return session.Expires > DateTime.UtcNow ? session : null;
        }

        public SeedPerson Person(long? id)
        {
            return id == null ? null : Data.Persons.FirstOrDefault(p => p.Id == id);
        }

        public SeedUnit Unit(long? id)
        {
            return id == null ? null : Data.Units.FirstOrDefault(u => u.Id == id);
        }

        public SeedStatus Status(long? id)
        {
            return id == null ? null : Data.Statuses.FirstOrDefault(s => s.Id == id);
        }

        public SeedSite Site(long? id)
        {
            return id == null ? null : Data.Sites.FirstOrDefault(s => s.Id == id);
        }

        private static string NewToken()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
        }

        public static string Md5(string text)
        {
            return Convert.ToHexString(MD5.HashData(System.Text.Encoding.ASCII.GetBytes(text ?? string.Empty)));
        }

        /// <summary>
        /// Distance in metres between two points (haversine).
        /// </summary>
        public static double Distance(double lat1, double lon1, double lat2, double lon2)
        {
            var r = 6371000.0;
            var dLat = (lat2 - lat1) * Math.PI / 180;
            var dLon = (lon2 - lon1) * Math.PI / 180;
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                    Math.Cos(lat1 * Math.PI / 180) * Math.Cos(lat2 * Math.PI / 180) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 2 * r * Math.Asin(Math.Sqrt(a));
        }

        public static bool Matches(string query, params string[] values)
        {
            if (string.IsNullOrWhiteSpace(query))
            {
                return true;
            }

            return values.Any(v => v != null && v.IndexOf(query.Trim(), StringComparison.OrdinalIgnoreCase) >= 0);
        }
    }

    public class StoredCheckin
    {
        public long Id { get; set; }
        public long Person { get; set; }
        public long Site { get; set; }
        public DateTime Timestamp { get; set; }
        public CheckinState State { get; set; }
        public string RszConfirmationCode { get; set; }
    }
}

// Part of the stand-in for the BralaVo back end: the calls Enrollment makes. Tags are looked up by
// any code a scan reads off them and route to what they are linked to; assets (units),
// consumables and SKUs are searched by category and text, created and edited with their custom
// fields; tags are linked and unlinked within the licences' limits; stock, transfers, locations,
// batteries and tag configurations change the store, and later reads show it.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using DorvoRix.BralaVo.Contracts;

namespace BralaVoServer
{
    public static class EnrollmentApi
    {
        private const string Units = "UNITS";
        private const string Consumables = "CONSUMABLES";

        private static string Clean(string code)
        {
            return (code ?? "").Replace(":", "").Replace("-", "").Replace(" ", "").Trim();
        }

        private static bool SameCode(string a, string b)
        {
            return Clean(a).Length > 0 && string.Equals(Clean(a), Clean(b), StringComparison.OrdinalIgnoreCase);
        }

        private static SeedTag TagByCode(Store store, string code)
        {
            return store.Data.Tags.FirstOrDefault(t => t.Codes.Any(c => SameCode(c, code)) || SameCode(t.Identifier, code));
        }

        private static IEnumerable<SeedTag> TagsOf(Store store, LinkType type, long id)
        {
            return store.Data.Tags.Where(t => t.LinkedItemType == type && t.LinkedId == id);
        }

        private static SeedUnit Asset(Store store, long? id)
        {
            return store.Unit(id);
        }

        private static ConsumableMo Consumable(Store store, long? id)
        {
            return id == null ? null : store.Data.Consumables.FirstOrDefault(c => c.Id == id);
        }

        private static StockKeepingUnitMo Sku(Store store, long? id)
        {
            return id == null ? null : store.Data.Skus.FirstOrDefault(s => s.Id == id);
        }

        private static SeedEntityType Type(Store store, long? id)
        {
            return id == null ? null : store.Data.EntityTypes.FirstOrDefault(t => t.Id == id);
        }

        /// <summary>
        /// The type and all types above it.
        /// </summary>
        private static HashSet<long> WithAncestors(Store store, long? typeId)
        {
            var ids = new HashSet<long>();
            var type = Type(store, typeId);
            while (type != null && ids.Add(type.Id))
            {
                type = Type(store, type.ParentId);
            }

            return ids;
        }

        /// <summary>
        /// The type and all types below it.
        /// </summary>
        private static HashSet<long> WithDescendants(Store store, long typeId)
        {
            var ids = new HashSet<long> { typeId };
            var added = true;
            while (added)
            {
                added = false;
                foreach (var type in store.Data.EntityTypes.Where(t => t.ParentId != null && ids.Contains(t.ParentId.Value)))
                {
                    added |= ids.Add(type.Id);
                }
            }

            return ids;
        }

        /// <summary>
        /// The custom-field definitions that apply to an entity of the target and type: those for
        /// every type of the target and those of the type or a type above it.
        /// </summary>
        private static List<SeedCustomField> Definitions(Store store, string target, long? typeId)
        {
            var types = WithAncestors(store, typeId);
            return store.Data.CustomFields
                .Where(f => string.Equals(f.Target, target, StringComparison.OrdinalIgnoreCase))
                .Where(f => f.EntityType == null || types.Contains(f.EntityType.Value))
                .OrderBy(f => f.Order ?? short.MaxValue)
                .ToList();
        }

        private static CustomFieldMo Field(SeedCustomField definition, string value)
        {
            return new CustomFieldMo
            {
                DefinitionId = definition.DefinitionId,
                DefinitionName = definition.DefinitionName,
                DefaultValue = definition.DefaultValue,
                Value = value,
                FieldType = definition.FieldType,
                Order = definition.Order,
                Required = definition.Required,
                SelectItems = definition.SelectItems,
                GroupRestriction = definition.GroupRestriction,
                DefaultEntityId = definition.DefaultEntityId
            };
        }

        private static List<CustomFieldMo> Fields(Store store, string target, long? typeId, List<CustomFieldMo> values)
        {
            return Definitions(store, target, typeId)
                .Select(d => WithEntity(store, Field(d, values?.FirstOrDefault(v => v.DefinitionId == d.DefinitionId)?.Value)))
                .ToList();
        }

        /// <summary>
        /// An entity field (unit, person, location) stores the entity's id; it reads back as that
        /// entity's id with its name as the value.
        /// </summary>
        private static CustomFieldMo WithEntity(Store store, CustomFieldMo field)
        {
            if (!long.TryParse(field.Value, out var id))
            {
                return field;
            }

            var name = field.FieldType switch
            {
                CustomFieldTypeMo.UNIT => store.Unit(id)?.Name,
                CustomFieldTypeMo.PERSON => store.Data.Persons.FirstOrDefault(p => p.Id == id)?.Description,
                CustomFieldTypeMo.LOCATION => store.Data.Sites.FirstOrDefault(s => s.Id == id)?.Description,
                _ => null
            };
            if (name != null)
            {
                field.EntityId = id;
                field.Value = name;
            }

            return field;
        }

        /// <summary>
        /// Checks saved values against the definitions: required fields need a value.
        /// </summary>
        private static string Validate(Store store, string target, long? typeId, List<CustomFieldSaveMo> values)
        {
            foreach (var definition in Definitions(store, target, typeId).Where(d => d.Required))
            {
                var value = values?.FirstOrDefault(v => v.CustomFieldDefinitionId == definition.DefinitionId)?.Value;
                if (string.IsNullOrWhiteSpace(value))
                {
                    return "CUSTOM_FIELD_REQUIRED_" + definition.DefinitionId;
                }
            }

            return null;
        }

        private static List<CustomFieldMo> Merge(List<CustomFieldMo> stored, List<CustomFieldSaveMo> saved)
        {
            var result = (stored ?? new List<CustomFieldMo>()).Select(f => new CustomFieldMo { DefinitionId = f.DefinitionId, Value = f.Value }).ToList();
            foreach (var value in saved ?? new List<CustomFieldSaveMo>())
            {
                result.RemoveAll(f => f.DefinitionId == value.CustomFieldDefinitionId);
                result.Add(new CustomFieldMo { DefinitionId = value.CustomFieldDefinitionId, Value = value.Value });
            }

            return result;
        }

        public static UnitMo UnitMo(Store store, SeedUnit unit)
        {
            var identifiers = new List<Identifier>(unit.Identifiers ?? new List<Identifier>());
            foreach (var tag in TagsOf(store, LinkType.ASSET, unit.Id))
            {
                identifiers.AddRange(tag.Codes.Select(c => new Identifier { Type = IdentifierType.LINKED_TAG_DEV_EUI, Value = c }));
            }

            var location = store.Data.Locations.FirstOrDefault(l => l.Id == unit.LastCostStockLocation);
            return new UnitMo
            {
                Id = unit.Id,
                Category = unit.Category,
                Name = unit.Name,
                Type = Type(store, unit.EntityType)?.Label ?? unit.Type,
                AvatarSmall = unit.AvatarSmall,
                AvatarMedium = unit.AvatarMedium,
                AvatarLarge = unit.AvatarLarge,
                CreationDate = unit.CreationDate,
                Enabled = unit.Enabled,
                EntityType = unit.EntityType,
                EntityTypeDescription = Type(store, unit.EntityType)?.Label ?? unit.EntityTypeDescription,
                Code = unit.Code,
                CustomFields = Fields(store, Units, unit.EntityType, unit.CustomFields),
                Status = unit.Status,
                StatusColor = unit.StatusColor,
                LastActivity = unit.LastActivity,
                LastCostStockLocation = unit.LastCostStockLocation,
                LastCostStockLocationDescription = location?.Description,
                LastCostStockLocationTimestamp = unit.LastCostStockLocationTimestamp,
                Identifiers = identifiers,
                ScannedBy = unit.ScannedBy,
                ScannedByFirstName = unit.ScannedByFirstName,
                ScannedByLastName = unit.ScannedByLastName,
                ScannedTimestamp = unit.ScannedTimestamp,
                BatteryType = unit.BatteryType,
                ConfigUpdateAvailable = TagsOf(store, LinkType.ASSET, unit.Id).Any(t => ConfigUpdate(store, t)),
                FirmwareUpdateAvailable = TagsOf(store, LinkType.ASSET, unit.Id).Any(t => FirmwareUpdate(store, t)),
                IxdalinInfo = unit.IxdalinInfo
            };
        }

        public static ConsumableMo ConsumableMo(Store store, ConsumableMo consumable, long? location)
        {
            var stock = store.Data.Stock.Where(s => s.Consumable == consumable.Id).ToList();
            return new ConsumableMo
            {
                Id = consumable.Id,
                EntityType = consumable.EntityType,
                EntityTypeDescription = Type(store, consumable.EntityType)?.Label ?? consumable.EntityTypeDescription,
                Description = consumable.Description,
                // The app reads a consumable's code as the code of the tag linked to it.
                Code = TagsOf(store, LinkType.CONSUMABLE, consumable.Id).Select(t => t.Codes.FirstOrDefault()).FirstOrDefault(),
                Cost = consumable.Cost,
                StockKeepingUnits = store.Data.Skus.Where(s => s.Consumable == consumable.Id).Select(s => SkuMo(store, s)).ToList(),
                CustomFields = Fields(store, Consumables, consumable.EntityType, consumable.CustomFields),
                AvatarSmall = consumable.AvatarSmall,
                AvatarMedium = consumable.AvatarMedium,
                AvatarLarge = consumable.AvatarLarge,
                NrInStockCurrentLocation = location == null ? null : (int?)stock.Where(s => s.Location == location).Sum(s => s.Amount),
                NrInStockOtherLocations = stock.Where(s => s.Location != location).Sum(s => s.Amount)
            };
        }

        private static StockKeepingUnitMo SkuMo(Store store, StockKeepingUnitMo sku)
        {
            var consumable = Consumable(store, sku.Consumable);
            return new StockKeepingUnitMo
            {
                Id = sku.Id,
                Consumable = sku.Consumable,
                ConsumableName = consumable?.Description,
                Description = sku.Description,
                Code = sku.Code,
                Amount = sku.Amount,
                Cost = sku.Cost,
                EntityType = consumable?.EntityType,
                EntityTypeDescription = Type(store, consumable?.EntityType)?.Label
            };
        }

        private static SeedDeviceConfiguration TargetConfiguration(Store store, SeedTag tag)
        {
            // Only a configuration assigned to the tag is its target; without one the user chooses.
            return store.Data.DeviceConfigurations.FirstOrDefault(c => c.TagType == tag.TagType && c.Crc == tag.TargetConfigurationCrc);
        }

        private static SeedFirmware TargetFirmware(Store store, SeedTag tag)
        {
            return store.Data.Firmwares.Where(f => f.TagType == tag.TagType).OrderByDescending(f => f.Version).FirstOrDefault();
        }

        private static bool ConfigUpdate(Store store, SeedTag tag)
        {
            var target = TargetConfiguration(store, tag);
            return target != null && target.Crc != tag.CurrentConfigurationCrc;
        }

        private static bool FirmwareUpdate(Store store, SeedTag tag)
        {
            var target = TargetFirmware(store, tag);
            return target != null && tag.CurrentFirmwareVersion != null && target.Version > tag.CurrentFirmwareVersion;
        }

        private static TagInfoResponse TagInfo(Store store, SeedTag tag, long? location)
        {
            var configuration = TargetConfiguration(store, tag);
            var firmware = TargetFirmware(store, tag);
            var response = new TagInfoResponse
            {
                TagType = tag.TagType,
                TagId = tag.Id,
                TagIdentifier = tag.Identifier,
                Linked = tag.LinkedId != null && tag.LinkedItemType != LinkType.NONE,
                Active = tag.Active,
                Activatable = !tag.Active && tag.TagType == TagType.A_TAG,
                CanUpdateConfig = tag.TagType == TagType.A_TAG || tag.TagType == TagType.A_TRACK,
                LinkedItemType = tag.LinkedId == null ? LinkType.NONE : tag.LinkedItemType,
                CurrentBattery = tag.CurrentBattery,
                CurrentConfiguration = tag.CurrentConfiguration,
                CurrentConfigurationCrc = tag.CurrentConfigurationCrc,
                TargetConfigurationCrc = configuration?.Crc,
                TargetConfigurationDescription = configuration?.Description,
                CurrentFirmwareVersion = tag.CurrentFirmwareVersion,
                TargetFirmwareVersion = firmware?.Version,
                TargetFirmwareDescription = firmware?.Description
            };
            if (!response.Linked)
            {
                return response;
            }

            switch (tag.LinkedItemType)
            {
                case LinkType.ASSET:
                    var unit = Asset(store, tag.LinkedId);
                    response.Unit = unit == null ? null : UnitMo(store, unit);
                    // An asset last seen at another location than the user's: the app offers to
                    // transfer it.
                    response.ShowError = unit != null && location != null && unit.LastCostStockLocation != null && unit.LastCostStockLocation != location;
                    response.ErrorOptionTransfer = response.ShowError;
                    break;
                case LinkType.CONSUMABLE:
                    var consumable = Consumable(store, tag.LinkedId);
                    response.Consumable = consumable == null ? null : ConsumableMo(store, consumable, location);
                    break;
                case LinkType.SKU:
                    var sku = Sku(store, tag.LinkedId);
                    response.Sku = sku == null ? null : SkuMo(store, sku);
                    var skuConsumable = Consumable(store, sku?.Consumable);
                    response.Consumable = skuConsumable == null ? null : ConsumableMo(store, skuConsumable, location);
                    break;
            }

            return response;
        }

        private static long? LocationOf(HttpContext context, Store store)
        {
            var location = Auth.CurrentLocation(context);
            if (location != null)
            {
                return location;
            }

            // Without a chosen location, the position picks the nearest one.
            var coordinate = Auth.CurrentCoordinate(context);
            return coordinate == null
                       ? null
                       : store.Data.Locations.Where(l => l.Lat != null && l.Lon != null)
                             .OrderBy(l => Store.Distance(coordinate.Latitude, coordinate.Longitude, l.Lat.Value, l.Lon.Value))
                             .FirstOrDefault()?.Id;
        }

        /// <summary>
        /// Assets or consumables of a search: at the top the root categories, inside a category
        /// its sub-categories and the items of that category; a query searches the items in the
        /// category and below it (names only, or also codes, categories and field values).
        /// </summary>
        private static PagedResponse<AssetSearchResult> Search(Store store, string target, AssetSearchRequest request,
            IEnumerable<(long Id, string Name, string Code, long? Type, long? Location, bool Linked, IEnumerable<string> Values)> items)
        {
            var types = new List<AssetSearchResult>();
            var found = items;
            var query = request.Query?.Trim();
            if (string.IsNullOrEmpty(query))
            {
                if (request.QueryTypes)
                {
                    types = store.Data.EntityTypes
                        .Where(t => string.Equals(t.Target, target, StringComparison.OrdinalIgnoreCase) && t.ParentId == request.EntityTypeId)
                        .Select(t => TypeResult(store, t))
                        .ToList();
                }

                found = found.Where(i => i.Type == request.EntityTypeId);
            }
            else
            {
                var scope = request.EntityTypeId == null ? null : WithDescendants(store, request.EntityTypeId.Value);
                found = found.Where(i => scope == null || (i.Type != null && scope.Contains(i.Type.Value)))
                    .Where(i => request.SearchNameOnly
                                    ? Store.Matches(query, i.Name)
                                    : Store.Matches(query, new[] { i.Name, i.Code, Type(store, i.Type)?.Label }.Concat(i.Values).ToArray()));
                if (request.QueryTypes && !request.SearchNameOnly)
                {
                    types = store.Data.EntityTypes
                        .Where(t => string.Equals(t.Target, target, StringComparison.OrdinalIgnoreCase) && Store.Matches(query, t.Label))
                        .Where(t => scope == null || scope.Contains(t.Id))
                        .Select(t => TypeResult(store, t))
                        .ToList();
                }
            }

            if (request.OnlyUnlinked)
            {
                found = found.Where(i => !i.Linked);
            }

            if (request.CostStockLocationFilter != null)
            {
                found = found.Where(i => i.Location == request.CostStockLocationFilter);
            }

            var results = found.Select(i => new AssetSearchResult
            {
                Id = i.Id,
                Description = i.Name,
                TypeDescription = Type(store, i.Type)?.Label,
                LastCostStockLocation = i.Location,
                NrOpenDamages = target == Units ? store.Unit(i.Id)?.NrOpenDamages ?? 0 : 0,
                NrOverdueEvents = target == Units ? store.Unit(i.Id)?.NrOverdueEvents ?? 0 : 0
            });
            results = request.SortOrder == SortOrder.ALPHABETICAL_REVERSE
                          ? results.OrderByDescending(r => r.Description, StringComparer.OrdinalIgnoreCase)
                          : request.SortOrder == SortOrder.BEST_MATCH && !string.IsNullOrEmpty(query)
                              ? results.OrderBy(r => r.Description.StartsWith(query, StringComparison.OrdinalIgnoreCase) ? 0 : 1).ThenBy(r => r.Description, StringComparer.OrdinalIgnoreCase)
                              : results.OrderBy(r => r.Description, StringComparer.OrdinalIgnoreCase);
            return Wire.Page(types.OrderBy(t => t.TypeDescription, StringComparer.OrdinalIgnoreCase).Concat(results), request, request.Query);
        }

        private static AssetSearchResult TypeResult(Store store, SeedEntityType type)
        {
            return new AssetSearchResult
            {
                Id = type.Id,
                TypeDescription = type.Label,
                HasSubTypes = store.Data.EntityTypes.Any(t => t.ParentId == type.Id)
            };
        }

        private static SeedLicense License(Store store, string counts)
        {
            return store.Data.Licenses.FirstOrDefault(l => string.Equals(l.Counts, counts, StringComparison.OrdinalIgnoreCase));
        }

        private static int Used(Store store, SeedLicense license)
        {
            if (string.Equals(license.Counts, "ASSETS", StringComparison.OrdinalIgnoreCase))
            {
                return store.Data.Units.Count(u => u.Category == UnitCategory.ASSET.ToString());
            }

            return store.Data.Tags.Count(t => t.TagType.ToString() == license.Counts && t.LinkedId != null && t.LinkedItemType != LinkType.NONE);
        }

        private static AssetInfoResponse AssetInfo(Store store, string code, bool onlyAssets, long? location)
        {
            var tag = TagByCode(store, code);
            var unit = tag?.LinkedItemType == LinkType.ASSET ? Asset(store, tag.LinkedId) : null;
            unit = unit ?? store.Data.Units.FirstOrDefault(u => SameCode(u.Code, code) || u.Identifiers?.Any(i => SameCode(i.Value, code)) == true);
            if (unit != null)
            {
                if (onlyAssets && unit.Category != UnitCategory.ASSET.ToString())
                {
                    return null;
                }

                return new AssetInfoResponse
                {
                    Unit = UnitMo(store, unit),
                    CostStockLocation = store.Data.Locations.FirstOrDefault(l => l.Id == unit.LastCostStockLocation),
                    Tag = tag == null ? null : new DeviceMo { DeviceId = tag.Id, DeviceType = tag.TagType.ToString(), UnitId = unit.Id, UnitName = unit.Name },
                    TransferAllowed = true,
                    ScannedBy = unit.ScannedBy,
                    ScannedByFirstName = unit.ScannedByFirstName,
                    ScannedByLastName = unit.ScannedByLastName,
                    ShowError = location != null && unit.LastCostStockLocation != null && unit.LastCostStockLocation != location,
                    ErrorOptionTransfer = location != null && unit.LastCostStockLocation != null && unit.LastCostStockLocation != location,
                    IxdalinTool = unit.IxdalinInfo
                };
            }

            if (onlyAssets)
            {
                return null;
            }

            var consumable = tag?.LinkedItemType == LinkType.CONSUMABLE ? Consumable(store, tag.LinkedId) : store.Data.Consumables.FirstOrDefault(c => SameCode(c.Code, code));
            var sku = tag?.LinkedItemType == LinkType.SKU ? Sku(store, tag.LinkedId) : store.Data.Skus.FirstOrDefault(s => SameCode(s.Code, code));
            consumable = consumable ?? Consumable(store, sku?.Consumable);
            if (consumable != null)
            {
                return new AssetInfoResponse
                {
                    Consumable = ConsumableMo(store, consumable, location),
                    StockKeepingUnit = sku == null ? null : SkuMo(store, sku)
                };
            }

            var costStockLocation = store.Data.Locations.FirstOrDefault(l => SameCode(l.Code, code));
            return costStockLocation == null ? null : new AssetInfoResponse { CostStockLocation = costStockLocation };
        }

        private static CostStockLocationMo LocationMo(CostStockLocationMo location, Coordinate from)
        {
            return new CostStockLocationMo
            {
                Id = location.Id,
                Description = location.Description,
                Code = location.Code,
                Type = location.Type,
                Lat = location.Lat,
                Lon = location.Lon,
                Distance = from == null || location.Lat == null || location.Lon == null
                               ? null
                               : (int?)Store.Distance(from.Latitude, from.Longitude, location.Lat.Value, location.Lon.Value)
            };
        }

        private static string SkuError(Store store, long? skuId, long consumableId, string description, string code)
        {
            if (Consumable(store, consumableId) == null)
            {
                return StockKeepingUnitValidationError.INVALID_CONSUMABLE.ToString();
            }

            if (string.IsNullOrWhiteSpace(description))
            {
                return StockKeepingUnitValidationError.DESCRIPTION_REQUIRED.ToString();
            }

            if (store.Data.Skus.Any(s => s.Id != skuId && s.Consumable == consumableId && string.Equals(s.Description?.Trim(), description.Trim(), StringComparison.OrdinalIgnoreCase)))
            {
                return StockKeepingUnitValidationError.DESCRIPTION_NOT_UNIQUE.ToString();
            }

            if (!string.IsNullOrWhiteSpace(code) &&
                (store.Data.Skus.Any(s => s.Id != skuId && SameCode(s.Code, code)) || store.Data.Tags.Any(t => t.LinkedId != null && t.Codes.Any(c => SameCode(c, code)))))
            {
                return StockKeepingUnitValidationError.QR_CODE_NOT_UNIQUE.ToString();
            }

            return null;
        }

        public static void Map(WebApplication app, Store store)
        {
            app.MapPost("/app/enrollment/tags/info", async (HttpContext context) =>
            {
                var request = await Wire.Body<TagInfoRequest>(context.Request);
                lock (store)
                {
                    var location = LocationOf(context, store);
                    if (location == null && store.Data.Locations.Count > 0)
                    {
                        return Wire.BadRequest(DorvoRix.BralaVo.ReasonPhrase.ERROR_LOCATION_REQUIRED.ToString());
                    }

                    var tag = TagByCode(store, request?.Code);
                    if (tag == null)
                    {
                        return Wire.NotFound("NOT_FOUND");
                    }

                    var session = Auth.Current(context);
                    if (tag.LinkedItemType == LinkType.ASSET && Asset(store, tag.LinkedId) is SeedUnit scanned)
                    {
                        var person = store.Person(session.PersonId);
                        scanned.ScannedBy = person?.Id;
                        scanned.ScannedByFirstName = person?.FirstName;
                        scanned.ScannedByLastName = person?.LastName;
                        scanned.ScannedTimestamp = DateTime.Now;
                        scanned.LastActivity = DateTime.Now;
                    }

                    return Wire.Json(TagInfo(store, tag, location));
                }
            });

            app.MapPost("/app/common/by-code", async (HttpContext context) =>
            {
                var request = await Wire.Body<AssetInfoRequest>(context.Request);
                lock (store)
                {
                    var info = AssetInfo(store, request?.Identifier, request?.OnlyAssetUnits ?? false, LocationOf(context, store));
                    return info == null ? Wire.NotFound("NOT_FOUND") : Wire.Json(info);
                }
            });

            app.MapPost("/app/common/by-code/batch", async (HttpContext context) =>
            {
                var requests = await Wire.Body<List<AssetInfoRequest>>(context.Request) ?? new List<AssetInfoRequest>();
                lock (store)
                {
                    var location = LocationOf(context, store);
                    return Wire.Json(requests.Select(r => AssetInfo(store, r.Identifier, r.OnlyAssetUnits, location)).Where(i => i != null).ToList());
                }
            });

            app.MapPost("/app/common/assets/search", async (HttpRequest http) =>
            {
                var request = await Wire.Body<AssetSearchRequest>(http) ?? new AssetSearchRequest();
                lock (store)
                {
                    var assets = store.Data.Units.Where(u => u.Category == UnitCategory.ASSET.ToString())
                        .Select(u => (u.Id, u.Name, u.Code, u.EntityType, u.LastCostStockLocation, TagsOf(store, LinkType.ASSET, u.Id).Any(),
                                      (IEnumerable<string>)(u.CustomFields ?? new List<CustomFieldMo>()).Select(f => f.Value)))
                        .ToList();
                    return Wire.Json(Search(store, Units, request, assets));
                }
            });

            app.MapPost("/app/common/consumables/search", async (HttpRequest http) =>
            {
                var request = await Wire.Body<AssetSearchRequest>(http) ?? new AssetSearchRequest();
                lock (store)
                {
                    var consumables = store.Data.Consumables
                        // A consumable counts as at a location when it has stock there.
                        .Select(c => (c.Id, c.Description, c.Code, c.EntityType,
                                      store.Data.Stock.Any(s => s.Consumable == c.Id && s.Location == request.CostStockLocationFilter && s.Amount > 0) ? request.CostStockLocationFilter : null,
                                      TagsOf(store, LinkType.CONSUMABLE, c.Id).Any(),
                                      (IEnumerable<string>)(c.CustomFields ?? new List<CustomFieldMo>()).Select(f => f.Value)))
                        .ToList();
                    return Wire.Json(Search(store, Consumables, request, consumables));
                }
            });

            app.MapGet("/app/common/{target}/custom-fields", (HttpContext context, string target) =>
            {
                long? entityType = long.TryParse(context.Request.Query["entity-type"].ToString(), out var type) ? type : (long?)null;
                var noEntityTypeOnly = bool.TryParse(context.Request.Query["no-entity-type-only"].ToString(), out var only) && only;
                lock (store)
                {
                    var definitions = entityType == null && !noEntityTypeOnly
                                          ? store.Data.CustomFields.Where(f => string.Equals(f.Target, target, StringComparison.OrdinalIgnoreCase)).OrderBy(f => f.Order ?? short.MaxValue).ToList()
                                          : Definitions(store, target, noEntityTypeOnly ? null : entityType);
                    return Wire.Json(definitions.Select(d => Field(d, null)).ToList());
                }
            });

            app.MapGet("/app/common/units/{id:long}", (long id) =>
            {
                lock (store)
                {
                    var unit = Asset(store, id);
                    return unit == null ? Wire.NotFound("ERROR_UNKNOWN_UNIT") : Wire.Json(UnitMo(store, unit));
                }
            });

            app.MapGet("/app/common/units/{id:long}/link-info", (HttpContext context, long id) =>
            {
                lock (store)
                {
                    var unit = Asset(store, id);
                    if (unit == null)
                    {
                        return Wire.NotFound("ERROR_UNKNOWN_UNIT");
                    }

                    var info = JsonConvert.DeserializeObject<UnitLinkInfo>(Wire.Serialize(UnitMo(store, unit)), Wire.Settings);
                    var tag = TagsOf(store, LinkType.ASSET, unit.Id).OrderBy(t => t.TagType == TagType.CODE ? 1 : 0).FirstOrDefault();
                    if (tag != null)
                    {
                        var tagInfo = TagInfo(store, tag, LocationOf(context, store));
                        info.Linked = true;
                        info.TagId = tag.Id;
                        info.TagType = tag.TagType;
                        info.TagConfigUpdateAvailable = ConfigUpdate(store, tag);
                        info.CurrentBattery = tag.CurrentBattery;
                        info.CurrentConfiguration = tag.CurrentConfiguration;
                        info.CurrentConfigurationCrc = tag.CurrentConfigurationCrc;
                        info.TargetConfigurationCrc = tagInfo.TargetConfigurationCrc;
                        info.TargetConfigurationDescription = tagInfo.TargetConfigurationDescription;
                        info.CurrentFirmwareVersion = tag.CurrentFirmwareVersion;
                        info.TargetFirmwareVersion = tagInfo.TargetFirmwareVersion;
                        info.TargetFirmwareDescription = tagInfo.TargetFirmwareDescription;
                        info.ShowError = tagInfo.ShowError;
                        info.ErrorOptionTransfer = tagInfo.ErrorOptionTransfer;
                    }

                    return Wire.Json(info);
                }
            });

            app.MapPost("/app/common/units", async (HttpContext context) =>
            {
                var request = await Wire.Body<UnitCreateRequest>(context.Request);
                if (string.IsNullOrWhiteSpace(request?.Name))
                {
                    return Wire.BadRequest("NAME_REQUIRED");
                }

                lock (store)
                {
                    var error = Validate(store, Units, request.EntityType, request.CustomFields);
                    if (error != null)
                    {
                        return Wire.BadRequest(error);
                    }

                    var license = License(store, "ASSETS");
                    if (request.Category == UnitCategory.ASSET && license != null && Used(store, license) >= license.Max)
                    {
                        return Wire.BadRequest(LinkFailureReason.HARD_LIMIT_REACHED.ToString());
                    }

                    if (!string.IsNullOrWhiteSpace(request.Code) && store.Data.Units.Any(u => SameCode(u.Code, request.Code)))
                    {
                        return Wire.BadRequest("CODE_NOT_UNIQUE");
                    }

                    var location = LocationOf(context, store);
                    var unit = new SeedUnit
                    {
                        Id = store.NextId(),
                        Name = request.Name.Trim(),
                        Category = request.Category.ToString(),
                        EntityType = request.EntityType,
                        Code = request.Code,
                        Enabled = true,
                        CreationDate = DateTime.Now,
                        CustomFields = Merge(null, request.CustomFields),
                        AvatarSmall = request.AvatarSmall,
                        AvatarMedium = request.AvatarMedium,
                        AvatarLarge = request.AvatarLarge,
                        LastCostStockLocation = location,
                        LastCostStockLocationTimestamp = location == null ? null : (DateTime?)DateTime.Now
                    };
                    store.Data.Units.Add(unit);
                    return Wire.Json(unit.Id);
                }
            });

            app.MapPost("/app/common/units/{unitId:long}/units/save", async (long unitId, HttpRequest http) =>
            {
                var request = await Wire.Body<AssetSaveRequest>(http);
                lock (store)
                {
                    var unit = Asset(store, unitId);
                    if (unit == null || request == null || (request.UnitId != 0 && request.UnitId != unitId))
                    {
                        return Wire.NotFound("ERROR_UNKNOWN_UNIT");
                    }

                    var fields = Merge(unit.CustomFields, request.CustomFields);
                    var error = Validate(store, Units, unit.EntityType, fields.Select(f => new CustomFieldSaveMo { CustomFieldDefinitionId = f.DefinitionId, Value = f.Value }).ToList());
                    if (error != null)
                    {
                        return Wire.BadRequest(error);
                    }

                    unit.Name = string.IsNullOrWhiteSpace(request.Name) ? unit.Name : request.Name.Trim();
                    unit.CustomFields = fields;
                    unit.AvatarSmall = request.AvatarSmall ?? unit.AvatarSmall;
                    unit.AvatarMedium = request.AvatarMedium ?? unit.AvatarMedium;
                    unit.AvatarLarge = request.AvatarLarge ?? unit.AvatarLarge;
                    return Wire.Empty();
                }
            });

            app.MapPost("/app/common/consumables", async (HttpRequest http) =>
            {
                var request = await Wire.Body<ConsumableUpdateRequest>(http);
                if (string.IsNullOrWhiteSpace(request?.Description))
                {
                    return Wire.Json(new ConsumableCreationResponse { Success = false, Reason = LinkFailureReason.MISSING_PARAM });
                }

                lock (store)
                {
                    if (Validate(store, Consumables, request.EntityType, request.CustomFields) != null)
                    {
                        return Wire.Json(new ConsumableCreationResponse { Success = false, Reason = LinkFailureReason.MISSING_PARAM });
                    }

                    var consumable = new ConsumableMo
                    {
                        Id = store.NextId(),
                        EntityType = request.EntityType,
                        Description = request.Description.Trim(),
                        Code = request.Code,
                        Cost = request.Cost,
                        CustomFields = Merge(null, request.CustomFields),
                        AvatarSmall = request.AvatarSmall,
                        AvatarMedium = request.AvatarMedium,
                        AvatarLarge = request.AvatarLarge
                    };
                    store.Data.Consumables.Add(consumable);
                    return Wire.Json(new ConsumableCreationResponse { Success = true, ConsumableId = consumable.Id });
                }
            });

            app.MapGet("/app/common/consumables/{id:long}", (HttpContext context, long id) =>
            {
                lock (store)
                {
                    var consumable = Consumable(store, id);
                    return consumable == null ? Wire.NotFound() : Wire.Json(ConsumableMo(store, consumable, LocationOf(context, store)));
                }
            });

            app.MapPut("/app/common/consumables/{id:long}", async (long id, HttpRequest http) =>
            {
                var request = await Wire.Body<ConsumableUpdateRequest>(http);
                lock (store)
                {
                    var consumable = Consumable(store, id);
                    if (consumable == null || request == null)
                    {
                        return Wire.NotFound();
                    }

                    var fields = Merge(consumable.CustomFields, request.CustomFields);
                    var entityType = request.EntityType ?? consumable.EntityType;
                    var error = Validate(store, Consumables, entityType, fields.Select(f => new CustomFieldSaveMo { CustomFieldDefinitionId = f.DefinitionId, Value = f.Value }).ToList());
                    if (error != null)
                    {
                        return Wire.BadRequest(error);
                    }

                    consumable.EntityType = entityType;
                    consumable.Description = string.IsNullOrWhiteSpace(request.Description) ? consumable.Description : request.Description.Trim();
                    consumable.Code = request.Code ?? consumable.Code;
                    consumable.Cost = request.Cost ?? consumable.Cost;
                    consumable.CustomFields = fields;
                    consumable.AvatarSmall = request.AvatarSmall ?? consumable.AvatarSmall;
                    consumable.AvatarMedium = request.AvatarMedium ?? consumable.AvatarMedium;
                    consumable.AvatarLarge = request.AvatarLarge ?? consumable.AvatarLarge;
                    return Wire.Empty();
                }
            });

            app.MapPost("/app/common/consumables/update-stock", async (HttpContext context) =>
            {
                var request = await Wire.Body<ConsumableStockUpdateRequest>(context.Request);
                lock (store)
                {
                    if (request == null || Consumable(store, request.ConsumableId) == null || !store.Data.Locations.Any(l => l.Id == request.LocationId))
                    {
                        return Wire.NotFound();
                    }

                    if (request.Amount < 0)
                    {
                        return Wire.BadRequest("AMOUNT_NEGATIVE");
                    }

                    // The amount is the new stock at the location, not a change.
                    store.Data.Stock.RemoveAll(s => s.Consumable == request.ConsumableId && s.Location == request.LocationId);
                    store.Data.Stock.Add(new SeedStock { Consumable = request.ConsumableId, Location = request.LocationId, Amount = request.Amount });
                    return Wire.Json(new UriMo { uri = TimeApi.Uri(context, "/app/common/consumables/" + request.ConsumableId) });
                }
            });

            app.MapPost("/app/common/skus", async (HttpRequest http) =>
            {
                var request = await Wire.Body<StockKeepingUnitCreateRequest>(http);
                lock (store)
                {
                    var error = request == null ? StockKeepingUnitValidationError.INVALID_CONSUMABLE.ToString() : SkuError(store, null, request.Consumable, request.Description, request.Code);
                    if (error != null)
                    {
                        return Wire.ValidationError(error);
                    }

                    var sku = new StockKeepingUnitMo
                    {
                        Id = store.NextId(),
                        Consumable = request.Consumable,
                        Description = request.Description.Trim(),
                        Code = string.IsNullOrWhiteSpace(request.Code) ? null : request.Code.Trim(),
                        Amount = request.Amount,
                        Cost = request.Cost
                    };
                    store.Data.Skus.Add(sku);
                    // An unlinked tag that carries the code now stands for the SKU.
                    foreach (var tag in store.Data.Tags.Where(t => t.LinkedId == null && sku.Code != null && t.Codes.Any(c => SameCode(c, sku.Code))))
                    {
                        tag.LinkedItemType = LinkType.SKU;
                        tag.LinkedId = sku.Id;
                    }

                    return Wire.Json(sku.Id);
                }
            });

            app.MapPut("/app/common/skus/{id:long}", async (HttpContext context, long id) =>
            {
                var request = await Wire.Body<StockKeepingUnitUpdateRequest>(context.Request);
                lock (store)
                {
                    var sku = Sku(store, id);
                    if (sku == null || request == null)
                    {
                        return Wire.NotFound();
                    }

                    var consumable = request.Consumable == 0 ? sku.Consumable : request.Consumable;
                    var error = SkuError(store, id, consumable, request.Description, request.Code);
                    if (error != null)
                    {
                        return Wire.ValidationError(error);
                    }

                    sku.Consumable = consumable;
                    sku.Description = request.Description.Trim();
                    sku.Code = string.IsNullOrWhiteSpace(request.Code) ? null : request.Code.Trim();
                    sku.Amount = request.Amount;
                    sku.Cost = request.Cost;
                    return Wire.Json(new UriMo { uri = TimeApi.Uri(context, "/app/common/skus/" + id) });
                }
            });

            app.MapDelete("/app/common/skus/{id:long}", (long id) =>
            {
                lock (store)
                {
                    if (store.Data.Skus.RemoveAll(s => s.Id == id) == 0)
                    {
                        return Wire.NotFound();
                    }

                    foreach (var tag in TagsOf(store, LinkType.SKU, id).ToList())
                    {
                        tag.LinkedItemType = LinkType.NONE;
                        tag.LinkedId = null;
                    }

                    return Wire.Empty();
                }
            });

            app.MapPost("/app/enrollment/tags/link", async (HttpRequest http) =>
            {
                var request = await Wire.Body<TagLinkRequest>(http);
                lock (store)
                {
                    if (request == null || string.IsNullOrWhiteSpace(request.ScanValue))
                    {
                        return Wire.Json(new TagLinkResponse { Success = false, Reason = LinkFailureReason.MISSING_PARAM, Remark = LinkFailureRemark.SCAN_VALUE.ToString() });
                    }

                    var targetType = request.TargetType switch
                    {
                        LinkTargetType.ASSET => LinkType.ASSET,
                        LinkTargetType.CONSUMABLE => LinkType.CONSUMABLE,
                        LinkTargetType.SKU => LinkType.SKU,
                        _ => LinkType.NONE
                    };
                    var targetExists = targetType == LinkType.ASSET ? Asset(store, request.TargetId) != null
                                       : targetType == LinkType.CONSUMABLE ? Consumable(store, request.TargetId) != null
                                       : targetType == LinkType.SKU && Sku(store, request.TargetId) != null;
                    if (!targetExists)
                    {
                        return Wire.Json(new TagLinkResponse { Success = false, Reason = LinkFailureReason.NOT_ALLOWED, Remark = LinkFailureRemark.NOT_FOUND.ToString() });
                    }

                    var tag = TagByCode(store, request.ScanValue);
                    if (tag == null)
                    {
                        // A printed code nobody knows yet becomes a code tag; other tags must exist.
                        if (request.ScanType != AssetInfoScanType.QR)
                        {
                            return Wire.Json(new TagLinkResponse { Success = false, Reason = LinkFailureReason.NOT_ALLOWED, Remark = LinkFailureRemark.NOT_FOUND.ToString() });
                        }

                        tag = new SeedTag { Id = store.NextId(), Identifier = request.ScanValue.Trim(), TagType = TagType.CODE, Codes = new List<string> { request.ScanValue.Trim() }, LinkedItemType = LinkType.NONE };
                        store.Data.Tags.Add(tag);
                    }

                    if (tag.LinkedId != null && tag.LinkedItemType != LinkType.NONE)
                    {
                        return Wire.Json(new TagLinkResponse { Success = false, Reason = LinkFailureReason.NOT_ALLOWED, Remark = LinkFailureRemark.ALREADY_LINKED.ToString() });
                    }

                    if (tag.TagType == TagType.A_TRACK && targetType != LinkType.ASSET)
                    {
                        return Wire.Json(new TagLinkResponse { Success = false, Reason = LinkFailureReason.NOT_ALLOWED, Remark = LinkFailureRemark.ONLY_ASSETS.ToString() });
                    }

                    var license = License(store, tag.TagType.ToString());
                    if (license != null)
                    {
                        var used = Used(store, license);
                        if (used >= license.Max)
                        {
                            return Wire.Json(new TagLinkResponse { Success = false, Reason = LinkFailureReason.HARD_LIMIT_REACHED });
                        }

                        if (used >= license.SoftMax && license.SoftMax > 0 && !request.OverrideSoftLimit)
                        {
                            return Wire.Json(new TagLinkResponse { Success = false, Reason = LinkFailureReason.SOFT_LIMIT_REACHED });
                        }
                    }

                    tag.LinkedItemType = targetType;
                    tag.LinkedId = request.TargetId;
                    tag.Active = true;
                    return Wire.Json(new TagLinkResponse { Success = true });
                }
            });

            app.MapPost("/app/enrollment/tags/unlink", async (HttpRequest http) =>
            {
                var request = await Wire.Body<TagUnlinkRequest>(http);
                lock (store)
                {
                    if (request == null || !store.Data.UnlinkReasons.Any(r => r.Key == request.UnlinkReason))
                    {
                        return Wire.BadRequest("UNLINK_REASON_REQUIRED");
                    }

                    var tag = TagByCode(store, request.ScanValue);
                    if (tag == null && request.TargetId != null)
                    {
                        var type = request.TargetType == LinkTargetType.ASSET ? LinkType.ASSET : request.TargetType == LinkTargetType.CONSUMABLE ? LinkType.CONSUMABLE : LinkType.SKU;
                        tag = TagsOf(store, type, request.TargetId.Value).FirstOrDefault();
                    }

                    if (tag == null || tag.LinkedId == null)
                    {
                        return Wire.NotFound("NOT_LINKED");
                    }

                    tag.LinkedItemType = LinkType.NONE;
                    tag.LinkedId = null;
                    return Wire.Empty();
                }
            });

            app.MapGet("/app/enrollment/tags/unlink-reasons", () =>
            {
                lock (store)
                {
                    return Wire.Json(store.Data.UnlinkReasons);
                }
            });

            app.MapGet("/app/enrollment/battery/types", (HttpContext context) =>
            {
                lock (store)
                {
                    return Wire.Json(new BatteryInfoResponse
                    {
                        Batteries = store.Data.BatteryTypes.Batteries,
                        InstructionsUrl = store.Data.BatteryTypes.InstructionsUrl ?? TimeApi.Uri(context, "/docs/battery")
                    });
                }
            });

            app.MapPost("/app/enrollment/battery/ofDevice", async (HttpRequest http) =>
            {
                var request = await Wire.Body<BatteryLinkRequest>(http);
                lock (store)
                {
                    // No battery name takes the battery out.
                    if (request == null || (request.BatteryName != null && !(store.Data.BatteryTypes.Batteries ?? new List<BatteryMo>()).Any(b => b.Name == request.BatteryName)))
                    {
                        return Wire.BadRequest("BATTERY_UNKNOWN");
                    }

                    var tag = store.Data.Tags.FirstOrDefault(t => t.Id == request.DeviceId);
                    var unit = Asset(store, request.UnitId ?? (tag?.LinkedItemType == LinkType.ASSET ? tag.LinkedId : null));
                    if (tag == null && unit == null)
                    {
                        return Wire.NotFound();
                    }

                    // Given the asset only, its trackers get the battery.
                    foreach (var powered in tag != null ? new[] { tag } : TagsOf(store, LinkType.ASSET, unit.Id).Where(t => t.TagType == TagType.A_TRACK).ToArray())
                    {
                        powered.CurrentBattery = request.BatteryName;
                    }

                    if (unit != null)
                    {
                        unit.BatteryType = request.BatteryName;
                    }

                    return Wire.Empty();
                }
            });

            app.MapGet("/app/enrollment/activation/instructions", (HttpContext context) =>
            {
                return Wire.Text(TimeApi.Uri(context, "/docs/activation/" + Uri.EscapeDataString(context.Request.Query["type"].ToString())));
            });

            app.MapGet("/app/enrollment/devices/{deviceId:long}/configurations", (HttpContext context, long deviceId) =>
            {
                lock (store)
                {
                    var tag = store.Data.Tags.FirstOrDefault(t => t.Id == deviceId);
                    if (tag == null)
                    {
                        return Wire.NotFound();
                    }

                    return Wire.Json(new SettingsResponse
                    {
                        Settings = store.Data.DeviceConfigurations.Where(c => c.TagType == tag.TagType)
                            .Select(c => new SettingsMo { Crc = c.Crc, Description = c.Description, Data = c.Data == null ? null : Convert.FromBase64String(c.Data) }).ToList(),
                        InstructionsUrl = TimeApi.Uri(context, "/docs/activation/" + tag.TagType)
                    });
                }
            });

            app.MapGet("/app/enrollment/devices/{deviceId:long}/configurations/{configurationId:long}", (long deviceId, long configurationId) =>
            {
                lock (store)
                {
                    var tag = store.Data.Tags.FirstOrDefault(t => t.Id == deviceId);
                    var config = store.Data.DeviceConfigurations.FirstOrDefault(c => c.TagType == tag?.TagType && (c.Crc == configurationId || c.Id == configurationId));
                    return config == null
                               ? Wire.NotFound()
                               : Wire.Json(new SettingsMo { Crc = config.Crc, Description = config.Description, Data = config.Data == null ? null : Convert.FromBase64String(config.Data) });
                }
            });

            app.MapPost("/app/enrollment/devices/{deviceId:long}/configurations/{configurationId:long}", (long deviceId, long configurationId) =>
            {
                lock (store)
                {
                    var tag = store.Data.Tags.FirstOrDefault(t => t.Id == deviceId);
                    var config = store.Data.DeviceConfigurations.FirstOrDefault(c => c.TagType == tag?.TagType && (c.Crc == configurationId || c.Id == configurationId));
                    if (config == null)
                    {
                        return Wire.NotFound();
                    }

                    // The tag now runs this configuration (the app wrote and verified it).
                    tag.CurrentConfigurationCrc = config.Crc;
                    tag.CurrentConfiguration = config.Description;
                    tag.Active = true;
                    return Wire.Text(Guid.NewGuid().ToString());
                }
            });

            app.MapGet("/app/enrollment/devices/{deviceId:long}/firmwares/{firmwareVersion:int}", (long deviceId, int firmwareVersion) =>
            {
                lock (store)
                {
                    var tag = store.Data.Tags.FirstOrDefault(t => t.Id == deviceId);
                    var firmware = store.Data.Firmwares.FirstOrDefault(f => f.TagType == tag?.TagType && f.Version == firmwareVersion);
                    return firmware == null
                               ? Wire.NotFound()
                               : Wire.Json(new FirmwareMo { Version = firmware.Version, Data = firmware.Data == null ? null : Convert.FromBase64String(firmware.Data) });
                }
            });

            app.MapPost("/app/enrollment/devices/{deviceId:long}/firmwares/{firmwareVersion:int}", (long deviceId, int firmwareVersion) =>
            {
                lock (store)
                {
                    var tag = store.Data.Tags.FirstOrDefault(t => t.Id == deviceId);
                    if (tag == null || !store.Data.Firmwares.Any(f => f.TagType == tag.TagType && f.Version == firmwareVersion))
                    {
                        return Wire.NotFound();
                    }

                    tag.CurrentFirmwareVersion = firmwareVersion;
                    return Wire.Text(Guid.NewGuid().ToString());
                }
            });

            app.MapGet("/app/enrollment/licenses", () =>
            {
                lock (store)
                {
                    return Wire.Json(store.Data.Licenses.Select(l => new CustomerLicenseMo { Description = l.Description, Max = l.Max, Used = Used(store, l) }).ToList());
                }
            });

            app.MapGet("/app/common/locations/available", () =>
            {
                lock (store)
                {
                    return Wire.Json(store.Data.Locations.Count > 0);
                }
            });

            app.MapPost("/app/common/locations/search", async (HttpContext context) =>
            {
                var request = await Wire.Body<CostStockLocationSearchRequest>(context.Request) ?? new CostStockLocationSearchRequest();
                lock (store)
                {
                    var from = request.Coordinate ?? Auth.CurrentCoordinate(context);
                    var query = request.SearchValue?.Trim();
                    var locations = store.Data.Locations.Where(l => Store.Matches(query, l.Description, l.Code)).Select(l => LocationMo(l, from));
                    switch (request.SortOrder)
                    {
                        case SortOrder.ALPHABETICAL_REVERSE:
                            locations = locations.OrderByDescending(l => l.Description, StringComparer.OrdinalIgnoreCase);
                            break;
                        case SortOrder.DISTANCE:
                            locations = locations.OrderBy(l => l.Distance ?? int.MaxValue).ThenBy(l => l.Description, StringComparer.OrdinalIgnoreCase);
                            break;
                        case SortOrder.BEST_MATCH:
                            // Names that start with the query first, then the rest; alphabetical within.
                            locations = locations.OrderBy(l => !string.IsNullOrEmpty(query) && l.Description.StartsWith(query, StringComparison.OrdinalIgnoreCase) ? 0 : 1)
                                .ThenBy(l => l.Description, StringComparer.OrdinalIgnoreCase);
                            break;
                        default:
                            locations = locations.OrderBy(l => l.Description, StringComparer.OrdinalIgnoreCase);
                            break;
                    }

                    return Wire.Json(Wire.Page(locations, request, request.SearchValue));
                }
            });

            app.MapPost("/app/common/fences/search", async (HttpRequest http) =>
            {
                var request = await Wire.Body<EntitySearchRequest>(http) ?? new EntitySearchRequest();
                lock (store)
                {
                    var fences = store.Data.Sites.Where(s => Store.Matches(request.Query, s.Description))
                        .OrderBy(s => s.Description, StringComparer.OrdinalIgnoreCase)
                        .Select(s => new EntitySummaryMo { Id = s.Id, Description = s.Description });
                    if (request.SortOrder == SortOrder.ALPHABETICAL_REVERSE)
                    {
                        fences = fences.Reverse();
                    }

                    return Wire.Json(Wire.Page(fences, request, request.Query));
                }
            });

            app.MapPost("/app/assetmgmt/transfers", async (HttpContext context) =>
            {
                var request = await Wire.Body<TransferCreateRequest>(context.Request);
                lock (store)
                {
                    var target = store.Data.Locations.FirstOrDefault(l => l.Id == request?.TargetLocationId);
                    if (target == null)
                    {
                        return Wire.NotFound("TARGET_LOCATION_UNKNOWN");
                    }

                    var items = request.Items ?? new List<TransferItemCreateMo>();
                    if (items.Count == 0 || items.Any(i => (i.AssetId != null && Asset(store, i.AssetId) == null) || (i.ConsumableId != null && Consumable(store, i.ConsumableId) == null)))
                    {
                        return Wire.BadRequest("TRANSFER_ITEMS_INVALID");
                    }

                    foreach (var item in items)
                    {
                        if (item.AssetId != null)
                        {
                            var unit = Asset(store, item.AssetId);
                            unit.LastCostStockLocation = target.Id;
                            unit.LastCostStockLocationTimestamp = DateTime.Now;
                        }

                        if (item.ConsumableId != null)
                        {
                            // Each SKU line moves its packs (amount × pack size) from the source.
                            var moved = (item.StockKeepingUnits ?? new List<TransferItemSkuCreateMo>())
                                .Sum(s => (s.Amount ?? 0) * (Sku(store, s.SkuId)?.Amount ?? 1));
                            MoveStock(store, item.ConsumableId.Value, request.SourceLocationId, target.Id, moved);
                        }
                    }

                    request.Id = string.IsNullOrEmpty(request.Id) ? Guid.NewGuid().ToString() : request.Id;
                    store.Transfers.Add(request);
                    return Wire.Json(new UriMo { uri = TimeApi.Uri(context, "/app/assetmgmt/transfers/" + request.Id) });
                }
            });

            app.MapPost("/app/common/attachments", async (HttpContext context) =>
            {
                var attachment = await Wire.Body<AttachmentWithContentMo>(context.Request);
                if (attachment?.Content == null || attachment.Content.Length == 0)
                {
                    return Wire.BadRequest("ATTACHMENT_EMPTY");
                }

                lock (store)
                {
                    // The app names a new attachment itself and saves that id in the field.
                    attachment.Id = string.IsNullOrEmpty(attachment.Id) ? Guid.NewGuid().ToString() : attachment.Id;
                    attachment.Timestamp = DateTime.Now;
                    store.Attachments[attachment.Id] = attachment;
                    return Wire.Json(new UriMo { uri = TimeApi.Uri(context, "/app/common/attachments/" + attachment.Id) });
                }
            });

            app.MapGet("/app/common/attachments/{guid}", (string guid) =>
            {
                lock (store)
                {
                    return store.Attachments.TryGetValue(guid, out var attachment) ? Wire.Json(attachment) : Wire.NotFound();
                }
            });

            app.MapDelete("/app/common/attachments/{guid}", (HttpContext context, string guid) =>
            {
                lock (store)
                {
                    return store.Attachments.Remove(guid) ? Wire.Json(new UriMo { uri = TimeApi.Uri(context, "/app/common/attachments/" + guid) }) : Wire.NotFound();
                }
            });
        }

        private static void MoveStock(Store store, long consumable, long? source, long target, int amount)
        {
            if (amount <= 0)
            {
                return;
            }

            if (source != null)
            {
                var from = store.Data.Stock.FirstOrDefault(s => s.Consumable == consumable && s.Location == source);
                if (from != null)
                {
                    from.Amount = Math.Max(0, from.Amount - amount);
                }
            }

            var to = store.Data.Stock.FirstOrDefault(s => s.Consumable == consumable && s.Location == target);
            if (to == null)
            {
                store.Data.Stock.Add(new SeedStock { Consumable = consumable, Location = target, Amount = amount });
            }
            else
            {
                to.Amount += amount;
            }
        }
    }
}

/*
 * Snapshot for offline work: a timestamp read and written through MyDateTimeConverter, id lists of
 * assets, consumables and their entity types, the asset and consumable ids in transfer, and full
 * records of locations, damages, transfers, schedules and next due schedules. It also carries the
 * asset management, damage, inventory and transfer configurations, unit statuses, permission
 * names, counts of previous inventories and transfer restrictions.
 */
using System;
using System.Collections.Generic;
using DorvoRix.BralaVo.Utils;
using Newtonsoft.Json;

namespace DorvoRix.BralaVo.Contracts
{
    public class OfflineData
    {
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Timestamp { get; set; }
        public List<long> Assets { get; set; }
        public List<long> Consumables { get; set; }
        public List<CostStockLocationMo> Locations { get; set; }
        public List<UnitDamageMo> Damages { get; set; }
        public List<TransferMo> Transfers { get; set; }
        public List<long> AssetsInTransfer { get; set; }
        public List<long> ConsumablesInTransfer { get; set; }
        public List<long> AssetEntityTypes { get; set; }
        public List<long> ConsumableEntityTypes { get; set; }
        public List<ScheduleMo> Schedules { get; set; }
        public List<UnitScheduleDueMo> NextDueSchedules { get; set; }
        public AssetManagementConfigMo AssetManagementConfig { get; set; }
        public DamageConfigMo DamageConfig { get; set; }
        public InventoryConfigMo InventoryConfig { get; set; }
        public TransferConfigMo TransferConfig { get; set; }
        public List<UnitStatusMo> UnitStatuses { get; set; }
        public List<string> Permissions { get; set; }
        public List<InventoryCountsMo> PreviousInventories { get; set; }
        public List<TransferRestrictionMo> TransferRestrictions { get; set; }
    }
}

/*
 * Holds the unit, consumable and avatar found by an entity search, and builds an independent copy
 * of them through Clone. Clone rebuilds the unit and the consumable field by field. It creates new
 * lists and new items for custom fields, their select items, identifiers and stock keeping units,
 * so adding or removing entries in the copy's lists leaves the source untouched. Null parts of the
 * source stay null in the copy, and the avatar image source is shared rather than rebuilt.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using DorvoRix.BralaVo.Contracts;

namespace Enrollment.ViewModels.SearchEntity
{
    /// <summary>
    /// Unit and Consumable are independent: either, both or neither may be set, and Clone handles
    /// each on its own.
    /// </summary>
    public class EntityInfoDataModel
    {
        public UnitMo Unit { get; set; }
        public ConsumableMo Consumable { get; set; }
        /// <summary>
        /// Kept apart from the AvatarSmall, AvatarMedium and AvatarLarge values on Unit and
        /// Consumable; Clone passes it through as the same ImageSource instance.
        /// </summary>
        public ImageSource Avatar { get; set; }
        /// <summary>
        /// Builds the copy in three separate steps (unit, consumable, avatar); a source with all
        /// three null yields an empty EntityInfoDataModel, not null.
        /// </summary>
        public EntityInfoDataModel Clone()
        {
            EntityInfoDataModel result = new EntityInfoDataModel();

            // When Unit is null the copy's Unit also stays null rather than becoming an empty
            // UnitMo.
            if (this.Unit != null)
            {
                // The fresh UnitMo is filled only by the explicit assignments below, so any UnitMo
                // property without an assignment here keeps its default value in the copy; a
                // property added to UnitMo must also be added here to survive cloning.
                result.Unit = new UnitMo();

                result.Unit.AvatarLarge = Unit.AvatarLarge;
                result.Unit.AvatarMedium = Unit.AvatarMedium;
                result.Unit.AvatarSmall = Unit.AvatarSmall;
                result.Unit.Category = Unit.Category;
                result.Unit.Code = Unit.Code;
                result.Unit.ConfigUpdateAvailable = Unit.ConfigUpdateAvailable;
                result.Unit.CreationDate = Unit.CreationDate;
                
                // A null CustomFields list stays null, while an empty one becomes a new empty
                // list, so callers can still tell the two apart; for example, two source fields
                // give a new list of two new CustomFieldMo objects in the same order.
                if(Unit.CustomFields != null)
                {
                    result.Unit.CustomFields = new List<CustomFieldMo>();
                    for (int i = 0; i < Unit.CustomFields.Count; i++)
                    {
                        CustomFieldMo customField = new CustomFieldMo();
                        customField.DefaultEntityId = Unit.CustomFields[i].DefaultEntityId;
                        customField.DefaultFileName = Unit.CustomFields[i].DefaultFileName;
                        customField.DefaultValue = Unit.CustomFields[i].DefaultValue;
                        customField.DefinitionId = Unit.CustomFields[i].DefinitionId;
                        customField.DefinitionName = Unit.CustomFields[i].DefinitionName;
                        customField.EntityId = Unit.CustomFields[i].EntityId;
                        customField.FieldType = Unit.CustomFields[i].FieldType;
                        customField.FileName = Unit.CustomFields[i].FileName;
                        customField.GroupRestriction = Unit.CustomFields[i].GroupRestriction;
                        customField.Order = Unit.CustomFields[i].Order;
                        customField.Required = Unit.CustomFields[i].Required;

                        // Select items are rebuilt from Label and TranslatedLabel only; a field
                        // with three select items gets a new list of three new
                        // CustomFieldSelectItemMo objects in the same order, and a null
                        // SelectItems list stays null.
                        if(Unit.CustomFields[i].SelectItems != null)
                        {
                            customField.SelectItems = new List<CustomFieldSelectItemMo>();

                            for (int j = 0; j < Unit.CustomFields[i].SelectItems.Count; j++)
                            {
                                CustomFieldSelectItemMo customSelect = new CustomFieldSelectItemMo();
                                customSelect.Label = Unit.CustomFields[i].SelectItems[j].Label;
                                customSelect.TranslatedLabel = Unit.CustomFields[i].SelectItems[j].TranslatedLabel;

                                customField.SelectItems.Add(customSelect);
                            }
                        }


                        customField.Value = Unit.CustomFields[i].Value;

                        result.Unit.CustomFields.Add(customField);
                    }
                }

                result.Unit.Enabled = Unit.Enabled;
                result.Unit.EntityType = Unit.EntityType;
                result.Unit.EntityTypeDescription = Unit.EntityTypeDescription;
                result.Unit.FirmwareUpdateAvailable = Unit.FirmwareUpdateAvailable;
                result.Unit.HasOdometer = Unit.HasOdometer;
                result.Unit.HasOperationHours = Unit.HasOperationHours;
                result.Unit.Id = Unit.Id;

                // Identifiers follow the same rule: a null list stays null, otherwise each Type
                // and Value pair goes into a new Identifier in a new list, keeping order.
                if(Unit.Identifiers != null)
                {
                    result.Unit.Identifiers = new List<Identifier>();

                    for (int i = 0; i < Unit.Identifiers.Count; i++)
                    {
                        Identifier identifier = new Identifier();
                        identifier.Type = Unit.Identifiers[i].Type;
                        identifier.Value = Unit.Identifiers[i].Value;

                        result.Unit.Identifiers.Add(identifier);
                    }
                }

                result.Unit.LastActivity = Unit.LastActivity;
                result.Unit.LastCostStockLocation = Unit.LastCostStockLocation;
                result.Unit.LastCostStockLocationDescription = Unit.LastCostStockLocationDescription;
                result.Unit.Name = Unit.Name;
                result.Unit.NrOpenDamages = Unit.NrOpenDamages;
                result.Unit.NrOverdueEvents = Unit.NrOverdueEvents;
                result.Unit.Status = Unit.Status;
                result.Unit.StatusColor = Unit.StatusColor;
                result.Unit.Type = Unit.Type;
            }

            // The consumable branch mirrors the unit branch, including the null-versus-empty
            // handling of CustomFields and SelectItems, and again leaves a null Consumable null in
            // the copy.
            if (this.Consumable != null)
            {
                result.Consumable = new ConsumableMo();

                result.Consumable.AvatarLarge = Consumable.AvatarLarge;
                result.Consumable.AvatarMedium = Consumable.AvatarMedium;
                result.Consumable.AvatarSmall = Consumable.AvatarSmall;
                result.Consumable.Code = Consumable.Code;
                result.Consumable.Cost = Consumable.Cost;

                if(Consumable.CustomFields != null)
                {
                    result.Consumable.CustomFields = new List<CustomFieldMo>();
                    for (int i = 0; i < Consumable.CustomFields.Count; i++)
                    {
                        CustomFieldMo customField = new CustomFieldMo();
                        customField.DefaultEntityId = Consumable.CustomFields[i].DefaultEntityId;
                        customField.DefaultFileName = Consumable.CustomFields[i].DefaultFileName;
                        customField.DefaultValue = Consumable.CustomFields[i].DefaultValue;
                        customField.DefinitionId = Consumable.CustomFields[i].DefinitionId;
                        customField.DefinitionName = Consumable.CustomFields[i].DefinitionName;
                        customField.EntityId = Consumable.CustomFields[i].EntityId;
                        customField.FieldType = Consumable.CustomFields[i].FieldType;
                        customField.FileName = Consumable.CustomFields[i].FileName;
                        customField.GroupRestriction = Consumable.CustomFields[i].GroupRestriction;
                        customField.Order = Consumable.CustomFields[i].Order;
                        customField.Required = Consumable.CustomFields[i].Required;

                        if (Consumable.CustomFields[i].SelectItems != null)
                        {
                            customField.SelectItems = new List<CustomFieldSelectItemMo>();

                            for (int j = 0; j < Consumable.CustomFields[i].SelectItems.Count; j++)
                            {
                                CustomFieldSelectItemMo customSelect = new CustomFieldSelectItemMo();
                                customSelect.Label = Consumable.CustomFields[i].SelectItems[j].Label;
                                customSelect.TranslatedLabel = Consumable.CustomFields[i].SelectItems[j].TranslatedLabel;

                                customField.SelectItems.Add(customSelect);
                            }
                        }


                        customField.Value = Consumable.CustomFields[i].Value;

                        result.Consumable.CustomFields.Add(customField);
                    }
                }

                result.Consumable.Description = Consumable.Description;
                result.Consumable.EntityType = Consumable.EntityType;
                result.Consumable.EntityTypeDescription = Consumable.EntityTypeDescription;
                result.Consumable.Id = Consumable.Id;
                result.Consumable.NrInStockCurrentLocation = Consumable.NrInStockCurrentLocation;
                result.Consumable.NrInStockOtherLocations = Consumable.NrInStockOtherLocations;

                // Each source entry becomes a new StockKeepingUnitMo, appended in the same order;
                // a null StockKeepingUnits list stays null and an empty one becomes a new empty
                // list.
                if(Consumable.StockKeepingUnits != null)
                {
                    result.Consumable.StockKeepingUnits = new List<StockKeepingUnitMo>();

                    for (int i = 0; i < Consumable.StockKeepingUnits.Count; i++)
                    {
                        StockKeepingUnitMo skuInfo = new StockKeepingUnitMo();

                        skuInfo.Amount = Consumable.StockKeepingUnits[i].Amount;
                        skuInfo.Code = Consumable.StockKeepingUnits[i].Code;
                        // The SKU's own Consumable property is assigned as it stands and is not
                        // rebuilt the way the outer consumable is.
                        skuInfo.Consumable = Consumable.StockKeepingUnits[i].Consumable;
                        skuInfo.ConsumableName = Consumable.StockKeepingUnits[i].ConsumableName;
                        skuInfo.Cost = Consumable.StockKeepingUnits[i].Cost;
                        skuInfo.Description = Consumable.StockKeepingUnits[i].Description;
                        skuInfo.EntityType = Consumable.StockKeepingUnits[i].EntityType;
                        skuInfo.EntityTypeDescription = Consumable.StockKeepingUnits[i].EntityTypeDescription;
                        skuInfo.Id = Consumable.StockKeepingUnits[i].Id;
                        

                        result.Consumable.StockKeepingUnits.Add(skuInfo);
                    }
                }
            }

            // The avatar is not rebuilt: the copy refers to the same ImageSource instance as the
            // source.
            if (this.Avatar != null)
            {
                result.Avatar = Avatar;
            }

            return result;
        }
    }
}

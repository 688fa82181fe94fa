/*
 * Describes a backend REST API as a Refit interface: each method pairs an HTTP verb attribute with
 * a relative route, and Refit builds the implementation that sends the request and deserializes
 * the reply into the declared return type. Routes resolve against the base address of the
 * HttpClient handed to Refit, so none of them carry a host. Values named in braces fill the path,
 * parameters marked [Body] are serialized into the request body, and any other parameter goes onto
 * the query string. The methods share no state and need no particular call order. With default
 * Refit settings, a non-success status faults the returned task with an ApiException.
 */
using Refit;
using DorvoRix.BralaVo.Contracts;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorvoRix.BralaVo
{
    /// <summary>
    /// Being internal, the interface can only be used inside its own assembly. The routes fall into
    /// groups by path prefix ("/app/assetmgmt", "/app/common", "/app/ciaw", "/app/enrollment",
    /// "/app/time", "/app/timeregistration", "/app/eco" and "/draveren-app"), but they all live on
    /// this one interface.
    /// </summary>
    internal interface IBralaVo
    {
        /// <summary>
        /// Has no parameters and no "/app" prefix, so the request goes straight to "status" under
        /// the base address, and the JSON reply becomes a Status.
        /// </summary>
        [Get("/status")]
        Task<Status> GetStatus();

        /// <summary>
        /// Both arguments fill the path in order: application "x" with lang "en" requests
        /// /reset-password/x/en. Refit escapes each value, so a slash inside one does not add an
        /// extra path segment.
        /// </summary>
        [Get("/reset-password/{application}/{lang}")]
        Task<UriMo> GetResetPasswordUrl(string application, string lang);

        /// <summary>
        /// Returns the whole list in one reply, with no paging request, unlike the search calls
        /// further down.
        /// </summary>
        [Get("/applications/last-versions")]
        Task<List<ApplicationVersion>> GetApplicationVersions();

        [Get("/user-selection")]
        Task<List<LinkedUserOption>> GetLinkedUsers();

        /// <summary>
        /// TagType is not named in the route, so Refit appends it as a query parameter called type.
        /// The reply is handed back as raw text in a string rather than deserialized from JSON.
        /// </summary>
        [Get("/app/enrollment/activation/instructions")]
        Task<string> GetActivationInstructions(TagType type);

        [Get("/app/common/application-token")]
        Task<ApplicationTokenMo> GetApplicationToken();

        /// <summary>
        /// assetId fills the path. The result is a plain list rather than a PagedResponse, so every
        /// status arrives in one reply.
        /// </summary>
        [Get("/app/assetmgmt/assets/{assetId}/schedule-statuses")]
        Task<List<UnitScheduleStatusDueMo>> GetAssetScheduleStatuses(long assetId);

        /// <summary>
        /// Search calls here POST a JSON request object and get a PagedResponse back. The same
        /// AssetSearchRequest type is reused by PostConsumableSearch under a different route.
        /// </summary>
        [Post("/app/common/assets/search")]
        Task<PagedResponse<AssetSearchResult>> PostAssetSearch(
            [Body] AssetSearchRequest assetSearchRequest);

        /// <summary>
        /// Looks up a single asset from the code carried in the body. PostAssetByCodeBatch sends a
        /// list of these same requests in one round trip.
        /// </summary>
        [Post("/app/common/by-code")]
        Task<AssetInfoResponse> PostAssetByCode(
            [Body] AssetInfoRequest assetInfoRequest);

        /// <summary>
        /// The reply is a list of AssetInfoResponse. Nothing in this declaration ties its order or
        /// length to the list that was sent.
        /// </summary>
        [Post("/app/common/by-code/batch")]
        Task<List<AssetInfoResponse>> PostAssetByCodeBatch(
            [Body] List<AssetInfoRequest> assetInfoRequests);

        /// <summary>
        /// Because the return type is a nullable long, a JSON null reply deserializes to null
        /// instead of failing.
        /// </summary>
        [Post("/app/common/units")]
        Task<long?> PostUnitCreate(
            [Body] UnitCreateRequest unitCreateReques);

        /// <summary>
        /// The id is read from the path. GetUnitLinkInfo and PostAssociatedUnits build on the same
        /// /units/{id} base.
        /// </summary>
        [Get("/app/common/units/{id}")]
        Task<UnitMo> GetUnitById(long id);

        /// <summary>
        /// A bare Task reads no response content, so a caller learns only whether the call
        /// succeeded. unitId goes into the path and the request object into the body.
        /// </summary>
        [Post("/app/common/units/{unitId}/units/save")]
        Task PostAssetSave(long unitId, [Body] AssetSaveRequest assetSaveRequest);

        [Get("/app/common/units/{id}/link-info")]
        Task<UnitLinkInfo> GetUnitLinkInfo(long id);

        /// <summary>
        /// Combines a path id with a PagedRequest body, the shape most paged child listings in this
        /// interface follow.
        /// </summary>
        [Post("/app/common/units/{id}/associated-units")]
        Task<PagedResponse<UnitSummaryMo>> PostAssociatedUnits(long id,
            [Body] PagedRequest pagedRequest);

        [Get("/app/assetmgmt/asset-statuses")]
        Task<List<StatusResponse>> GetAssetStatuses();

        /// <summary>
        /// Many status changes go out in one POST body, and the reply is a UriMo rather than the
        /// updated statuses.
        /// </summary>
        [Post("/app/assetmgmt/asset-statuses/batch")]
        Task<UriMo> PostStatusBatch(
            [Body] AssetStatusBatchRequest assetStatusBatchRequest);

        [Post("/app/assetmgmt/assets/status")]
        Task<PagedResponse<AssetStatusResponse>> PostStatus(
            [Body] AssetsStatusesRequest assetsStatusesRequest);

        /// <summary>
        /// Sets statuses through a separate "/set" route. The neighbouring PostStatus queries
        /// statuses and returns them paged.
        /// </summary>
        [Post("/app/assetmgmt/assets/status/set")]
        Task<UriMo> PostSetStatus(
            [Body] AssetSetStatusRequest assetSetStatusRequest);

        /// <summary>
        /// The attachment content travels inside the JSON body object, not as a multipart upload.
        /// GetAttachment and DeleteAttachment address the same item by its guid string in the path.
        /// </summary>
        [Post("/app/common/attachments")]
        Task<UriMo> PostAttachment([Body] AttachmentWithContentMo attachmentWithContentMo);

        [Get("/app/common/attachments/{guid}")]
        Task<AttachmentWithContentMo> GetAttachment(string guid);

        [Delete("/app/common/attachments/{guid}")]
        Task<UriMo> DeleteAttachment(string guid);

        [Post("/app/common/avatars")]
        Task<UriMo> PostAvatar([Body] AvatarMo avatarMo);

        /// <summary>
        /// id fills the path. size is not part of the route, so it is sent as a query parameter.
        /// </summary>
        [Get("/app/common/avatars/{id}")]
        Task<AvatarMo> GetAvatar(long id, string size);

        [Delete("/app/common/avatars/{id}")]
        Task<UriMo> DeleteAvatar(long id);

        [Post("/app/common/entity-avatars/batch")]
        Task<EntityAvatarBatchResponse> PostEntityAvatarsBatch([Body] EntityAvatarBatchRequest request);

        /// <summary>
        /// bareTool fills the last path segment, and the reply is declared as a byte array instead
        /// of a JSON model.
        /// </summary>
        [Get("/app/ixdalin/avatars/{bareTool}")]
        Task<byte[]> GetIxdalinAvatar(string bareTool);

        [Post("/app/ciaw/checkin")]
        Task<CheckinResponse> PostCheckin([Body] CheckinRequest checkinRequest);

        [Post("/app/ciaw/checkins/state")]
        Task<CheckinStateResponse> PostCheckinState([Body] CheckinStateRequest checkinStateRequest);

        [Post("/app/ciaw/sites/scan")]
        Task<CheckinSite> PostCheckinScan([Body] CheckinSiteScanRequest siteScanRequest);

        /// <summary>
        /// Results come wrapped in InvalidKeysPagedResponse rather than the PagedResponse the other
        /// searches use.
        /// </summary>
        [Post("/app/ciaw/sites/search")]
        Task<InvalidKeysPagedResponse<CheckinSite>> PostCheckinSites([Body] CheckinSiteSearchRequest siteSearchRequest);

        [Post("/app/ciaw/sites/validate")]
        Task<CheckinSiteValidationResponse> PostCheckinSitesValidate([Body] CheckinSiteValidationRequest siteValidationRequest);


        [Get("/app/assetmgmt/config")]
        Task<AssetManagementConfigMo> GetConfig();

        /// <summary>
        /// The damage, inventory and transfer settings each have their own route under /config, so
        /// each can be fetched without the full AssetManagementConfigMo.
        /// </summary>
        [Get("/app/assetmgmt/config/damage")]
        Task<DamageConfigMo> GetDamageConfig();
        [Get("/app/assetmgmt/config/inventory")]
        Task<InventoryConfigMo> GetInventoryConfig();

        [Get("/app/assetmgmt/config/transfer")]
        Task<TransferConfigMo> GetTransferConfig();

        /// <summary>
        /// deviceId fills the path. GetDeviceConfiguration and PostDeviceConfiguration add a
        /// configurationId segment after it.
        /// </summary>
        [Get("/app/enrollment/devices/{deviceId}/configurations")]
        Task<SettingsResponse> GetDeviceConfigurations(long deviceId);

        [Get("/app/enrollment/devices/{deviceId}/configurations/{configurationId}")]
        Task<SettingsMo> GetDeviceConfiguration(long deviceId, long configurationId);

        /// <summary>
        /// Sends no body; both ids travel in the path, and the reply is read as a raw string.
        /// </summary>
        [Post("/app/enrollment/devices/{deviceId}/configurations/{configurationId}")]
        Task<string> PostDeviceConfiguration(long deviceId, long configurationId);


        [Post("/app/common/consumables")]
        Task<ConsumableCreationResponse> PostConsumable([Body] ConsumableUpdateRequest request);

        [Post("/app/common/consumables/update-stock")]
        Task<UriMo> PostConsumableStock([Body] ConsumableStockUpdateRequest request);

        [Get("/app/common/consumables/{id}")]
        Task<ConsumableMo> GetConsumableById(long id);

        /// <summary>
        /// Reuses the ConsumableUpdateRequest that PostConsumable sends. The id comes from the
        /// path, and the bare Task reads no reply.
        /// </summary>
        [Put("/app/common/consumables/{id}")]
        Task PutConsumable(long id, [Body] ConsumableUpdateRequest request);

        [Post("/app/common/consumables/search")]
        Task<PagedResponse<AssetSearchResult>> PostConsumableSearch(
            [Body] AssetSearchRequest assetSearchRequest);

        /// <summary>
        /// target is placed between /app/common/ and /custom-fields, while the two optional filters
        /// go onto the query string under the hyphenated names given by AliasAs. For example,
        /// target "units" with entityType 5 requests /app/common/units/custom-fields with
        /// entity-type=5 in the query.
        /// </summary>
        [Get("/app/common/{target}/custom-fields")]
        Task<List<CustomFieldMo>> GetCustomFields(
            string target,
            [AliasAs("entity-type")] long? entityType,
            [AliasAs("no-entity-type-only")] bool? noEntityTypeOnly);

        /// <summary>
        /// The path id selects the custom field, and the body carries the new value.
        /// PostScheduleChecklistItem sends the same NewCustomFieldValueMo type.
        /// </summary>
        [Post("/app/common/custom-fields/{id}")]
        Task<UriMo> PostCustomFieldValue(long id, [Body] NewCustomFieldValueMo newValue);

        [Post("/app/assetmgmt/assets/{assetId}/damage-history")]
        Task<PagedResponse<DamageOverviewMo>> PostDamageHistory(
            long assetId, [Body] PagedRequest pagedRequest);

        [Post("/app/assetmgmt/damages")]
        Task<UriMo> PostDamage([Body] DamageCreateRequest damageCreateRequest);

        /// <summary>
        /// Fixing damages takes its own request object and returns a UriMo. GetDamagesDetails then
        /// reads a single damage by its guid.
        /// </summary>
        [Post("/app/assetmgmt/damages/fix")]
        Task<UriMo> PostDamagesFix(
            [Body] DamageFixRequest damageFixRequest);

        [Get("/app/assetmgmt/damages/{guid}")]
        Task<DamageMo> GetDamagesDetails(string guid);

        [Post("/app/eco/scores")]
        Task<EcoScoresResponse> PostEcoScores(
            [Body] EcoScoresRequest ecoScoresRequest);

        [Post("/app/assetmgmt/schedules/execute")]
        Task<UriMo> PostScheduleExecution([Body] ExecutionSaveMo executionSaveMo);

        /// <summary>
        /// The asset id in the path scopes the history, and the body carries an
        /// ExecutionHistoryRequest rather than a plain PagedRequest.
        /// </summary>
        [Post("/app/assetmgmt/assets/{assetId}/events/history")]
        Task<PagedResponse<ExecutionSummaryMo>> PostEventHistory(long assetId,
            [Body] ExecutionHistoryRequest executionHistoryRequest);

        /// <summary>
        /// Needs both assetId and executionId in the path. It returns a PagedResponse from a GET,
        /// so no paging input is sent.
        /// </summary>
        [Get("/app/assetmgmt/assets/{assetId}/executions/{executionId}")]
        Task<PagedResponse<ExecutionDataMo>> GetScheduleExecution(long assetId, long executionId);

        /// <summary>
        /// Takes the same EntitySearchRequest type that PostPersonsSearch and PostUnitsSearch send
        /// as their body.
        /// </summary>
        [Post("/app/common/fences/search")]
        Task<PagedResponse<EntitySummaryMo>> PostFencesSearch(EntitySearchRequest request);

        [Get("/app/enrollment/devices/{deviceId}/firmwares/{firmwareVersion}")]
        Task<FirmwareMo> GetFirmware(long deviceId, int firmwareVersion);

        /// <summary>
        /// Like PostDeviceConfiguration, this posts no body. deviceId and the int firmwareVersion
        /// both go into the path, and the reply is read as a raw string.
        /// </summary>
        [Post("/app/enrollment/devices/{deviceId}/firmwares/{firmwareVersion}")]
        Task<string> PostFirmware(long deviceId, int firmwareVersion);

        [Post("/app/assetmgmt/cost-stock-location/{locationId}/inventory")]
        Task<PagedResponse<InventorySummaryMo>> PostInventoriesAtLocation(
            long locationId, [Body] PagedRequest request);

        [Post("/app/assetmgmt/inventories")]
        Task<UriMo> PostInventory(InventorySaveMo request);

        [Get("/app/assetmgmt/inventories/{guid}")]
        Task<InventoryCountsMo> GetInventory(string guid);

        /// <summary>
        /// The expected, missing and unexpected listings share one shape: the inventory guid in the
        /// path and a PagedRequest body. They differ only in the last route segment.
        /// </summary>
        [Post("/app/assetmgmt/inventories/{guid}/expected")]
        Task<PagedResponse<UnitSummaryMo>> PostInventoryExpected(
            string guid, [Body] PagedRequest request);

        [Post("/app/assetmgmt/inventories/{guid}/missing")]
        Task<PagedResponse<UnitSummaryMo>> PostInventoryMissing(
            string guid, [Body] PagedRequest request);

        [Post("/app/assetmgmt/inventories/{guid}/unexpected")]
        Task<PagedResponse<UnitSummaryMo>> PostInventoryUnexpected(
            string guid, [Body] PagedRequest request);

        [Get("/app/enrollment/licenses")]
        Task<List<CustomerLicenseMo>> GetLicenses();

        [Post("/app/assetmgmt/locations/{locationId}/damages")]
        Task<PagedResponse<UnitDamageMo>> PostDamagesAtLocation(
            long locationId, [Body] PagedRequest pagedRequest);

        [Get("/app/assetmgmt/locations/{locationId}/open-items")]
        Task<CostStockLocationOpenItemsSummaryMo> GetOpenItemsAtLocation(
            long locationId);

        /// <summary>
        /// The reply body is deserialized straight into a bool.
        /// </summary>
        [Get("/app/common/locations/available")]
        Task<bool> GetLocationsAvailable();

        [Get("/app/common/locations/by-id/{id}")]
        Task<CostStockLocationMo> GetLocationById(long id);

        /// <summary>
        /// qrCode is escaped into a single path segment, so a code containing slashes or spaces
        /// still occupies one segment.
        /// </summary>
        [Get("/app/common/locations/by-qr/{qrCode}")]
        Task<CostStockLocationMo> GetCostStockLocationsByQrCode(string qrCode);

        [Post("/app/common/locations/search")]
        Task<PagedResponse<CostStockLocationMo>> PostCostStockLocationsSearch(
            [Body] CostStockLocationSearchRequest costStockLocationSearchRequest);

        [Post("/app/common/locations/{locationId}/units")]
        Task<PagedResponse<UnitSummaryMo>> PostUnitsAtLocation(
            long locationId, [Body] PagedRequest request);

        /// <summary>
        /// The same route serves both directions: a GET downloads an OfflineDataWrapper, and the
        /// POST below uploads an OfflineDataUpload.
        /// </summary>
        [Get("/app/assetmgmt/offline-data")]
        Task<OfflineDataWrapper> GetOfflineData();

        [Post("/app/assetmgmt/offline-data")]
        Task<UriMo> PostOfflineData([Body] OfflineDataUpload dataUpload);

        /// <summary>
        /// cslId fills the path and the OrderStatus value becomes the query parameter called type.
        /// The PagedResponse comes back from a GET with no paging input.
        /// </summary>
        [Get("/app/assetmgmt/csl/{cslId}/orders")]
        Task<PagedResponse<OrderPickerResponse>> GetCslOrders(long cslId, OrderStatus type);

        [Post("/app/assetmgmt/orderItems/save")]
        Task<UriMo> PostOrderItemSave([Body] SaveOrderItemMo saveOrderItemMo);

        [Post("/app/assetmgmt/orders/create")]
        Task<Order> PostOrderCreate([Body] OrderMo orderMo);
        
        /// <summary>
        /// A PUT with no body; only the order id in the path identifies what is cancelled.
        /// </summary>
        [Put("/app/assetmgmt/orders/{orderId}/cancel")]
        Task<UriMo> PutOrderCancel(long orderId);


        [Get("/app/assetmgmt/orders/{orderId}/details")]
        Task<Order> GetOrderDetails(long orderId);


        /// <summary>
        /// Uses all three kinds of parameter at once: orderId in the path, saveOrderMo as the JSON
        /// body, and type appended as a query parameter.
        /// </summary>
        [Put("/app/assetmgmt/orders/{orderId}/update")]
        Task<UriMo> PutOrderUpdate(long orderId, [Body] SaveOrderMo saveOrderMo,
            OrderStatus type);

        /// <summary>
        /// OrderRequestType is not in the route, so it is sent as the query parameter called type.
        /// </summary>
        [Get("/app/assetmgmt/user/orders")]
        Task<PagedResponse<ResponseRecentOrders>> GetOrders(OrderRequestType type);

        [Get("/app/common/permissions")]
        Task<PermissionProfileMo> GetPermissions();

        [Get("/app/common/persons/{id}")]
        Task<PersonSummaryMo> GetPerson(long id);

        [Post("/app/common/persons/scan")]
        Task<PersonSummaryMo> PostPersonsScan([Body] EntityScanRequest request);

        [Post("/app/common/persons/search")]
        Task<PagedResponse<PersonSummaryMo>> PostPersonsSearch([Body] EntitySearchRequest request);

        [Post("/app/common/projects/scan")]
        Task<ProjectCodeMo> PostProjectsScan([Body] ProjectCodeScanRequest request);

        [Post("/app/common/projects/search")]
        Task<PagedResponse<ProjectCodeMo>> PostProjectsSearch([Body] ProjectCodeSearchRequest request);

        /// <summary>
        /// siteId fills the last segment, so this route sits beside the POST-only scan and search
        /// routes under /projects.
        /// </summary>
        [Get("/app/common/projects/{siteId}")]
        Task<ProjectCodeMo> GetProjectBySite(long siteId);

        [Get("/app/common/related-persons")]
        Task<PersonSummaryMo> GetRelatedPerson();

        [Post("/app/common/reverse-geocoding")]
        Task<ReverseGeocodingResponse> PostReverseGeocoding([Body] ReverseGeocodingRequest request);

        [Post("/app/assetmgmt/LoadSchedules")]
        Task<List<ScheduleSummaryMo>> PostLoadSchedules(UnitSchedulesRequest unitSchedulesRequest);

        [Get("/app/assetmgmt/assets/{assetId}/schedules")]
        Task<List<UnitScheduleDueMo>> GetSchedules(long assetId);

        /// <summary>
        /// PostSchedule is overloaded. This version posts a UnitsSchedulesRequest body to
        /// /schedules, while the version taking a scheduleId posts no body to
        /// /schedules/{scheduleId} and returns ScheduleDetail items.
        /// </summary>
        [Post("/app/assetmgmt/schedules")]
        Task<List<ScheduleSummaryMo>> PostSchedule(
            [Body] UnitsSchedulesRequest unitsSchedulesRequest);

        [Post("/app/assetmgmt/schedules/next-due")]
        Task<PagedResponse<UnitScheduleDueMo>> PostSchedulesNextDue(
            [Body] ScheduleNextDueRequest scheduleNextDueRequest);

        [Get("/app/assetmgmt/schedules/{scheduleId}")]
        Task<ScheduleMo> GetSchedule(long scheduleId);

        [Post("/app/assetmgmt/schedules/{scheduleId}")]
        Task<List<ScheduleDetail>> PostSchedule(long scheduleId);

        /// <summary>
        /// Two path values pick the schedule and its checklist item, and the body carries the
        /// item's new value.
        /// </summary>
        [Post("/app/assetmgmt/schedules/{scheduleId}/checklist-item/{itemId}")]
        Task<UriMo> PostScheduleChecklistItem(long scheduleId, long itemId, 
            [Body] NewCustomFieldValueMo newValue);

        [Post("/app/common/sites/scan")]
        Task<SiteMo> PostSitesScan([Body] SiteScanRequest request);

        [Post("/app/common/sites/search")]
        Task<PagedResponse<SiteMo>> PostSitesSearch([Body] SiteSearchRequest request);

        /// <summary>
        /// The "/draveren-app" routes sit outside the "/app" prefix that the other endpoints share.
        /// </summary>
        [Post("/draveren-app/detail")]
        Task<EntityDetailResponse> PostEntityDetails([Body] EntityDetailRequest request);

        [Get("/draveren-app/location/geoInfo/{locationId}")]
        Task<LocationGeoInfo> GetLocationGeoInfo(long locationId);

        [Post("/draveren-app/location/search")]
        Task<PagedResponse<LocationSearchItem>> PostSearchLocations([Body] LocationSearchRequest request);

        [Post("/draveren-app/groups")]
        Task<PagedResponse<GroupMo>> PostSearchGroups([Body] CommonSearchRequest request);

        [Get("/draveren-app/liveTrackingFilters")]
        Task<List<LiveTrackingFilterMo>> GetLiveTrackingFilters();

        /// <summary>
        /// Deleting a message and marking it read both post a MessageChangeRequest and get a bool
        /// back; they differ only in the route.
        /// </summary>
        [Post("/draveren-app/deleteMessage")]
        Task<bool> PostDeleteMessage([Body] MessageChangeRequest request);

        [Post("/draveren-app/entityMessages")]
        Task<PagedResponse<EntityMessage>> PostEntityMessages([Body] EntityMessageRequest request);

        [Post("/draveren-app/markMessageRead")]
        Task<bool> PostMarkMessageAsRead([Body] MessageChangeRequest request);

        [Post("/draveren-app/messagesOverview")]
        Task<PagedResponse<MessagesOverviewItem>> PostMessagesOverview([Body] PagedRequest request);

        [Get("/draveren-app/quickMessages")]
        Task<List<string>> GetQuickMessages();

        /// <summary>
        /// A nullable long lets a JSON null reply come back as null rather than as a number.
        /// PostSendTask declares the same return type.
        /// </summary>
        [Post("/draveren-app/sendMessage")]
        Task<long?> PostSendMessage([Body] SendMessageRequest request);

        [Post("/draveren-app/search")]
        Task<PagedResponse<GeneralSearchResponseItem>> PostSearchEntities([Body] GeneralSearchRequest request);

        /// <summary>
        /// Returns the same EntityDetailResponse as PostEntityDetails, reached from a code instead
        /// of a detail request.
        /// </summary>
        [Post("/draveren-app/search/code")]
        Task<EntityDetailResponse> PostEntityByCode([Body] CodeSearchRequest request);

        [Post("/draveren-app/deleteTask")]
        Task<bool> PostDeleteTask([Body] TaskDeleteRequest request);

        [Post("/draveren-app/entityTasksOverview")]
        Task<PagedResponse<EntityTasksOverviewItem>> PostEntityTasksOverview([Body] PagedRequest request);

        [Post("/draveren-app/sendTask")]
        Task<long?> PostSendTask([Body] SendTaskRequest request);

        /// <summary>
        /// taskId fills the path. The overview and summary calls around it use POST with paging or
        /// no parameters at all.
        /// </summary>
        [Get("/draveren-app/taskDetails/{taskId}")]
        Task<TaskDetails> GetTaskDetails(long taskId);

        [Post("/draveren-app/tasksOverview")]
        Task<PagedResponse<TasksOverviewItem>> PostTasksOverview([Body] PagedRequest request);

        [Get("/draveren-app/tasksSummary")]
        Task<TaskStatusSummary> GetTasksSummary();

        [Post("/draveren-app/types")]
        Task<PagedResponse<SingleEntityTypeMo>> PostSearchTypes([Body] CommonSearchRequest request);

        
        /// <summary>
        /// The SKU routes cover create, read, update and delete. Create returns a nullable long,
        /// GET and PUT take the id from the path, and DELETE returns a bare Task that reads no
        /// reply.
        /// </summary>
        [Post("/app/common/skus")]
        Task<long?> PostSkuCreate(
            [Body] StockKeepingUnitCreateRequest stockKeepingUnitCreateRequest);

        [Get("/app/common/skus/{id}")]
        Task<StockKeepingUnitMo> GetSkuById(long id);

        [Put("/app/common/skus/{id}")]
        Task<UriMo> PutSkuById(long id,
            [Body] StockKeepingUnitUpdateRequest stockKeepingUnitUpdateRequest);

        [Delete("/app/common/skus/{id}")]
        Task DeleteSkuById(long id);

        [Get("/app/enrollment/battery/instructions")]
        Task<string> GetBatteryInstructions();

        /// <summary>
        /// The bare Task means only success or failure reaches the caller. The link details travel
        /// in the body.
        /// </summary>
        [Post("/app/enrollment/battery/ofDevice")]
        Task PostBatteryLink(
            [Body] BatteryLinkRequest batteryLinkRequest);

        [Get("/app/enrollment/battery/types")]
        Task<BatteryInfoResponse> GetBatteryTypes();

        [Post("/app/enrollment/tags/info")]
        Task<TagInfoResponse> PostTagInfo([Body] TagInfoRequest tagInfoRequest);

        [Post("/app/enrollment/tags/link")]
        Task<TagLinkResponse> PostTagLink([Body] TagLinkRequest tagLinkRequest);

        /// <summary>
        /// Unlinking returns nothing. GetUnlinkReasons supplies the list of reasons from a separate
        /// route.
        /// </summary>
        [Post("/app/enrollment/tags/unlink")]
        Task PostTagUnlink([Body] TagUnlinkRequest tagUnlinkRequest);

        [Get("/app/enrollment/tags/unlink-reasons")]
        Task<List<UnlinkReasonMo>> GetUnlinkReasons();

        [Get("/app/time/checkins/{checkinId}")]
        Task<CheckinMo> GetTimeCheckinDetails(long checkinId);

        /// <summary>
        /// Although the name starts with Get, the attribute makes this a POST, and the request
        /// object goes in the body.
        /// </summary>
        [Post("/app/time/checkins/state")]
        Task<TimeCheckinStateResponse> GetTimeCheckinState([Body] TimeCheckinStateRequest request);

        /// <summary>
        /// personId fills the segment just before "today", so the route has a fixed suffix after
        /// the id.
        /// </summary>
        [Get("/app/time/checkins/{personId}/today")]
        Task<List<CheckinMo>> GetTimeCheckinsToday(long personId);

        [Post("/app/time/checkins/person")]
        Task<List<CheckinMo>> PostTimeCheckinsPerson(
            [Body] TimeCheckinPersonRequest request);

        [Get("/app/time/config")]
        Task<TimeConfigMo> GetTimeConfig();

        [Post("/app/time/identifications")]
        Task<List<TimeIdentificationResponse>> PostTimeIdentification([Body] TimeIdentificationMo request);

        /// <summary>
        /// The identification id comes from the path and the new data from the body. The reply is a
        /// list, the same as PostTimeIdentification returns.
        /// </summary>
        [Put("/app/time/identifications/{identificationId}")]
        Task<List<TimeIdentificationResponse>> PutTimeIdentification(long identificationId, 
            [Body] TimeIdentificationMo request);

        [Delete("/app/time/identifications/{identificationId}")]
        Task<UriMo> DeleteTimeIdentification(long identificationId);

        [Post("/app/time/identifications/driver")]
        Task<TimeIdentificationMo> PostChangeDriver([Body] PersonDriverRequest request);

        [Post("/app/time/identifications/leave-vehicle")]
        Task<List<TimeIdentificationResponse>> PostLeaveVehicle(
            [Body] LeaveVehicleRequest request);

        /// <summary>
        /// Returns the same CheckinResponse type as the check-in route under /app/ciaw.
        /// </summary>
        [Post("/app/time/identifications/adhoc")]
        Task<CheckinResponse> PostAdHocCheckin([Body] AdHocCheckinRequest request);

        [Post("/app/time/persons")]
        Task<CreatePersonResponse> PostTimeCreatePerson([Body] CreatePersonRequest request);

        [Get("/app/time/persons/{personId}/current-state")]
        Task<PersonTimeStateMo> GetTimeCurrentState(long personId);

        /// <summary>
        /// Despite its Get prefix, this is a POST: personId goes into the path and the request
        /// object into the body.
        /// </summary>
        [Post("/app/time/persons/{personId}/status-history")]
        Task<List<TimeIdentificationMo>> GetTimeStatusHistory(long personId, [Body] StatusHistoryRequest request);

        [Post("/app/time/statuses")]
        Task<List<TimeStatusMo>> PostTimeStatuses([Body] TimeStatusRequest timeStatusRequest);

        /// <summary>
        /// statusId in the path selects the status, and the body carries the request for its
        /// details.
        /// </summary>
        [Post("/app/time/statuses/{statusId}/details")]
        Task<TimeStatusDetailsMo> PostTimeStatusesDetails(
            long statusId, [Body] TimeStatusDetailsRequest timeStatusDetailsRequest);
       
        [Post("/app/timeregistration/activities/has-access")]
        Task<ActivityAccessResponse> PostTimeRegistrationActivitiesHasAccess(
            [Body] ActivityAccessRequest activityAccessRequest);

        [Post("/app/timeregistration/activities/search")]
        Task<PagedResponse<ActivityMo>> PostTimeRegistrationActivities(
            [Body] ActivitySearchRequest activitySearchRequest);

        [Post("/app/timeregistration/batch")]
        Task<HoursBatchResponse> PostTimeRegistrationSetBatchHours(
            [Body] HoursBatchRequest hoursBatchRequest);

        [Post("/app/timeregistration/persons/check-locked")]
        Task<LockStatusResponse> PostTimeRegistrationCheckLocked(
            [Body] CheckLockStatusRequest checkLockStatusRequest);

        /// <summary>
        /// Day, week and month details use separate routes and request types. Week and month share
        /// DetailDataResponse, while day has its own response type.
        /// </summary>
        [Post("/app/timeregistration/detail/day")]
        Task<DayDetailResponse> PostTimeRegistrationDayDetail(
            [Body] DayDetailRequest dayDetailRequest);

        [Post("/app/timeregistration/detail/week")]
        Task<DetailDataResponse> PostTimeRegistrationWeekDetail(
            [Body] WeekDetailRequest weekDetailRequest);

        [Post("/app/timeregistration/detail/month")]
        Task<DetailDataResponse> PostTimeRegistrationMonthDetail(
            [Body] MonthDetailRequest monthDetailRequest);

        [Post("/app/timeregistration/mobility")]
        Task<MobilityResponse> PostTimeRegistrationAddMobilityHours(
            [Body] AddMobilityRequest addMobilityRequest);

        /// <summary>
        /// Deleting a mobility entry is a POST to a "/delete" route with a request body, not an
        /// HTTP DELETE.
        /// </summary>
        [Post("/app/timeregistration/mobility/delete")]
        Task<MobilityResponse> PostTimeRegistrationDeleteMobilityEnrty(
            [Body] RemoveMobilityRequest removeMobilityRequest);

        [Post("/app/timeregistration/pauses")]
        Task<SetPauseResponse> PostTimeRegistrationSetPauseTime(
            [Body] SetPauseTimeRequest setPauseTimeRequest);

        [Post("/app/timeregistration/projects/search")]
        Task<PagedResponse<ProjectMo>> PostTimeRegistrationProjects(
            [Body] ProjectSearchRequest projectSearchRequest);

        [Get("/app/timeregistration/configuration")]
        Task<ConfigurationMo> GetTimeRegistrationConfiguration();

        [Get("/app/timeregistration/subordinates")]
        Task<List<PersonMo>> GetSubordinates();

        /// <summary>
        /// Deleting work hours is also a POST, with single and batch versions. Both return the same
        /// SetWorkHoursResponse as registering hours.
        /// </summary>
        [Post("/app/timeregistration/work/delete")]
        Task<SetWorkHoursResponse> PostTimeRegistrationDeleteWorkHours(
            [Body] DeleteWorkHoursRequest deleteWorkHoursRequest);

        [Post("/app/timeregistration/work/batch-delete")]
        Task<SetWorkHoursResponse> PostTimeRegistrationDeleteWorkHoursBatch(
            [Body] BatchDeleteWorkHoursRequest batchDeleteWorkHoursRequest);

        [Post("/app/timeregistration/work/register")]
        Task<SetWorkHoursResponse> PostTimeRegistrationSetWorkHours(
            [Body] SetWorkHoursRequest setWorkhoursRequest);

        [Post("/app/timeregistration/overview")]
        Task<PagedResponse<PersonDayItemMo>> PostTimeRegistrationOverview(
            [Body] OverviewRequest overviewRequest);

        /// <summary>
        /// locationId fills the path and a PagedRequest body drives the paging of the open
        /// transfers.
        /// </summary>
        [Post("/app/assetmgmt/cost-stock-locations/{locationId}/open-transfers")]
        Task<PagedResponse<TransferOverviewMo>> PostOpenTransfers(
            long locationId, [Body] PagedRequest pagedRequest);

        [Post("/app/assetmgmt/transfers")]
        Task<UriMo> PostTransfers(
            [Body] TransferCreateRequest transferCreateRequest);

        /// <summary>
        /// The transfer is addressed by a guid string in the path. PostTransferConfirm confirms a
        /// transfer through a separate request body.
        /// </summary>
        [Get("/app/assetmgmt/transfers/{guid}")]
        Task<TransferMo> Gettransfer(string guid);

        [Post("/app/assetmgmt/transfers/confirm")]
        Task<UriMo> PostTransferConfirm(
            [Body] TransferConfirmRequest transferConfirmRequest);

        [Get("/app/assetmgmt/units/{unitId}/open-items")]
        Task<UnitUnresolvedItemsSummaryMo> GetOpenItemsByUnit(
            long unitId);

        [Post("/app/common/units/search")]
        Task<PagedResponse<UnitEntitySummaryMo>> PostUnitsSearch([Body] EntitySearchRequest request);

        [Post("/app/common/units/by-code")]
        Task<UnitEntitySummaryMo> PostUnitByCode([Body] EntityScanRequest request);

        /// <summary>
        /// The nullable long lets the reply be JSON null, which comes back as null rather than a
        /// number.
        /// </summary>
        [Get("/app/common/units/{unitId}/odometer")]
        Task<long?> GetUnitOdometer(long unitId);

        /// <summary>
        /// Sends one UnitMomentsRequest body and gets back a plain list, without a paging wrapper.
        /// </summary>
        [Post("/app/common/units/moments")]
        Task<List<UnitMomentMo>> PostUnitMoments([Body] UnitMomentsRequest request);

    }
}

using Refit;
using DorvoRix.BralaVo.Contracts;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace DorvoRix.BralaVo
{
    /// <summary>
    /// Refit contract: each method's HTTP verb attribute and route template decide the request, and
    /// each route placeholder is filled from the method parameter of the same name. A generated
    /// class forwards every call to a Refit request builder, so a method renamed or re-typed here
    /// must be renamed or re-typed in the same way in that class.
    /// </summary>
    public interface IBralaVo
    {
        /// <summary>
        /// Takes no arguments, so the request carries only the fixed path and whatever headers the
        /// HttpClient adds.
        /// </summary>
        [Get("/status/")]
        Task<Status> GetStatus();

        /// <summary>
        /// Both arguments are placed into the path as segments, so each value is URL-escaped by
        /// Refit's URL parameter formatter.
        /// </summary>
        [Get("/getResetPasswordUrl/{application}/{lang}")]
        Task<UriMo> GetResetPasswordUrl(string application, string lang);

        /// <summary>
        /// Takes no arguments, so nothing is added to the fixed path. The reply must be a JSON
        /// array. Each element becomes an ApplicationVersion, and an empty array comes back as an
        /// empty list.
        /// </summary>
        [Get("/getApplicationVersions/")]
        Task<List<ApplicationVersion>> GetApplicationVersions();

        /// <summary>
        /// Nothing from the caller goes into this request, so only the HttpClient's own headers and
        /// handlers can make one call differ from another. The result is a plain list, so every
        /// entry arrives in the one reply with no paging.
        /// </summary>
        [Get("/userinfo/")]
        Task<List<LinkedUserOption>> GetLinkedUsers();

        /// <summary>
        /// The enum argument goes into the path through Refit's URL parameter formatter. Renaming a
        /// TagType member changes the segment that is sent.
        /// </summary>
        [Get("/activation/instructions/{type}")]
        Task<string> GetActivationInstructions(TagType type);

        /// <summary>
        /// Takes no arguments, and the reply body is deserialized into ApplicationTokenMo. A
        /// non-success status faults the returned task with Refit's ApiException rather than
        /// yielding an empty object.
        /// </summary>
        [Get("/getApplicationToken/")]
        Task<ApplicationTokenMo> GetApplicationToken();

        #region Inspection and maintenance

        /// <summary>
        /// assetId fills the {assetId} placeholder because the names match. For example, 42
        /// produces /assets/42/schedules/. The due statuses come back as a whole list with no
        /// paging wrapper.
        /// </summary>
        [Get("/assets/{assetId}/schedules/")]
        Task<List<UnitScheduleStatusDueMo>> GetAssetScheduleStatuses(long assetId);

        /// <summary>
        /// Only the request object is sent, as the serialized JSON body.
        /// </summary>
        [Post("/assets/findList/{tenant}")]
        Task<PagedResponse<AssetSearchResult>> PostAssetSearch([Body]AssetSearchRequest assetSearchRequest);

        [Post("/assets/find/{tenant}")]
        Task<AssetInfoResponse> PostAssetByCode([Body]AssetInfoRequest assetInfoRequest);

        /// <summary>
        /// The whole list is sent as one JSON array body. An empty list is still sent as a request.
        /// </summary>
        [Post("/assets/findBatch/{tenant}")]
        Task<List<AssetInfoResponse>> PostAssetByCodeBatch([Body]List<AssetInfoRequest> assetInfoRequests);

        /// <summary>
        /// The result is nullable, so callers must handle a response with no id.
        /// </summary>
        [Post("/units")]
        Task<long?> PostUnitCreate([Body]UnitCreateRequest unitCreateReques);

        /// <summary>
        /// The {id} placeholder is bound to the parameter called id. If either name is changed on
        /// its own, the placeholder has no matching parameter and Refit cannot build the request
        /// for this method.
        /// </summary>
        [Get("/units/{id}")]
        Task<UnitMo> GetUnitById(long id);

        /// <summary>
        /// Returns a non-generic Task, so any response body is ignored. The task completes once the
        /// call finishes and faults if the status is not a success.
        /// </summary>
        [Post("/assets/{unitId}")]
        Task PostAssetSave(long unitId, [Body]AssetSaveRequest assetSaveRequest);

        /// <summary>
        /// Same id-in-path shape as GetUnitById. The extra /unitlinkinfo segment selects a
        /// different resource, and the reply is deserialized into UnitLinkInfo instead of UnitMo.
        /// </summary>
        [Get("/units/{id}/unitlinkinfo")]
        Task<UnitLinkInfo> GetUnitLinkInfo(long id);

        /// <summary>
        /// The id fills the path and the paging request is sent as the body. Parameter order
        /// matters only to the generated forwarder, not to the route.
        /// </summary>
        [Post("/associatedunits/find/{id}")]
        Task<PagedResponse<UnitSummaryMo>> PostAssociatedUnits(long id, [Body]PagedRequest pagedRequest);

        /// <summary>
        /// No arguments. The trailing slash in the template is sent as written, and the statuses
        /// come back as one unpaged list.
        /// </summary>
        [Get("/assetstatuses/")]
        Task<List<StatusResponse>> GetAssetStatuses();

        [Post("/assetstatuses/{tenant}")]
        Task<UriMo> PostStatusBatch([Body]AssetStatusBatchRequest assetStatusBatchRequest);

        [Post("/assetstatuses/find/{tenant}")]
        Task<PagedResponse<AssetStatusResponse>> PostStatus([Body]AssetsStatusesRequest assetsStatusesRequest);

        [Post("/assetstatuses/set/{tenant}")]
        Task<UriMo> PostSetStatus([Body]AssetSetStatusRequest assetSetStatusRequest);

        /// <summary>
        /// The entire AttachmentWithContentMo, content included, is serialized as one JSON body.
        /// The reply is read as UriMo, the same type the matching delete call returns.
        /// </summary>
        [Post("/attachments")]
        Task<UriMo> PostAttachment([Body]AttachmentWithContentMo attachmentWithContentMo);

        /// <summary>
        /// The guid is a plain string placed into the path, with no format check on the client
        /// side.
        /// </summary>
        [Get("/attachments/{guid}")]
        Task<AttachmentWithContentMo> GetAttachment(string guid);

        /// <summary>
        /// Uses POST, not DELETE, with no body. The verb shown in the attribute is the one that is
        /// sent.
        /// </summary>
        [Post("/attachments/{guid}")]
        Task<UriMo> DeleteAttachment(string guid);

        /// <summary>
        /// The avatar object is the whole body. GetAvatar and DeleteAvatar below address avatars by
        /// id in the path, while this call carries no id in its route.
        /// </summary>
        [Post("/avatars")]
        Task<UriMo> PostAvatar([Body]AvatarMo avatarMo);

        /// <summary>
        /// Both values fill path segments, and size is passed through as given.
        /// </summary>
        [Get("/avatars/{id}/{size}")]
        Task<AvatarMo> GetAvatar(long id, string size);

        /// <summary>
        /// Also uses POST, not DELETE, with no body.
        /// </summary>
        [Post("/avatars/{id}")]
        Task<UriMo> DeleteAvatar(long id);

        /// <summary>
        /// batchV2 is fixed text, not a placeholder. The whole batch request goes out in one POST
        /// body, and one EntityAvatarBatchResponse comes back for all of it.
        /// </summary>
        [Post("/avatars/batchV2")]
        Task<EntityAvatarBatchResponse> PostEntityAvatarsBatch([Body] EntityAvatarBatchRequest request);

        /// <summary>
        /// Returned as raw bytes, so the response content is not deserialized as JSON.
        /// </summary>
        [Get("/ixdalin/avatars/{bareTool}")]
        Task<byte[]> GetIxdalinAvatar(string bareTool);

        [Post("/checkin/{tenant}")]
        Task<CheckinResponse> PostCheckin([Body]CheckinRequest checkinRequest);

        [Post("/checkin/state/{tenant}")]
        Task<CheckinStateResponse> PostCheckinState([Body]CheckinStateRequest checkinStateRequest);

        [Post("/checkinSite/find/{tenant}")]
        Task<CheckinSite> PostCheckinScan([Body]CheckinSiteScanRequest siteScanRequest);

        /// <summary>
        /// The result type is InvalidKeysPagedResponse rather than PagedResponse, so callers handle
        /// a different wrapper here than at the other search calls.
        /// </summary>
        [Post("/checkinSite/find/list/{tenant}")]
        Task<InvalidKeysPagedResponse<CheckinSite>> PostCheckinSites([Body]CheckinSiteSearchRequest siteSearchRequest);

        [Post("/checkinSite/validate/{tenant}")]
        Task<CheckinSiteValidationResponse> PostCheckinSitesValidate([Body]CheckinSiteValidationRequest siteValidationRequest);

        /// <summary>
        /// First of four configuration getters. None takes arguments, and they differ only in path
        /// and result type, so each reply is deserialized into its own config class.
        /// </summary>
        [Get("/config")]
        Task<AssetManagementConfigMo> GetConfig();

        /// <summary>
        /// Sub-path of /config. The reply is deserialized into DamageConfigMo rather than the
        /// general AssetManagementConfigMo.
        /// </summary>
        [Get("/config/damage")]
        Task<DamageConfigMo> GetDamageConfig();

        /// <summary>
        /// Same no-argument form as the other config getters. The result type is InventoryConfigMo.
        /// </summary>
        [Get("/config/inventory")]
        Task<InventoryConfigMo> GetInventoryConfig();

        /// <summary>
        /// Last config getter. Its reply is deserialized into TransferConfigMo.
        /// </summary>
        [Get("/config/transfer")]
        Task<TransferConfigMo> GetTransferConfig();

        /// <summary>
        /// The device id fills the path. A long always formats as a plain integer.
        /// </summary>
        [Get("/configs/deviceId/{deviceId}")]
        Task<SettingsResponse> GetDeviceConfigurations(long deviceId);

        /// <summary>
        /// Both ids are bound by name. For example, deviceId 7 and configurationId 3 produce
        /// /configs/deviceId/7/id/3. PostDeviceConfiguration uses the same route template with
        /// POST.
        /// </summary>
        [Get("/configs/deviceId/{deviceId}/id/{configurationId}")]
        Task<SettingsMo> GetDeviceConfiguration(long deviceId, long configurationId);

        /// <summary>
        /// POST with no body. Both ids travel only in the path, and the reply is read as a string.
        /// </summary>
        [Post("/configs/deviceId/{deviceId}/id/{configurationId}")]
        Task<string> PostDeviceConfiguration(long deviceId, long configurationId);

        /// <summary>
        /// Takes the same ConsumableUpdateRequest type as PutConsumable, so a field added to that
        /// type is sent by both create and update. The reply is a ConsumableCreationResponse, not a
        /// UriMo.
        /// </summary>
        [Post("/consumables/create/")]
        Task<ConsumableCreationResponse> PostConsumable([Body] ConsumableUpdateRequest request);

        /// <summary>
        /// The nested path /create/addstock/ is fixed text. Only the ConsumableStockUpdateRequest
        /// body varies from call to call.
        /// </summary>
        [Post("/consumables/create/addstock/")]
        Task<UriMo> PostConsumableStock([Body] ConsumableStockUpdateRequest request);

        /// <summary>
        /// A long id fills the path, so 15 gives /consumables/15. PutConsumable writes to the same
        /// path template with PUT.
        /// </summary>
        [Get("/consumables/{id}")]
        Task<ConsumableMo> GetConsumableById(long id);

        /// <summary>
        /// PUT with a non-generic Task, so success is signalled only by the task completing.
        /// </summary>
        [Put("/consumables/{id}")]
        Task PutConsumable(long id, [Body]ConsumableUpdateRequest request);

        /// <summary>
        /// Reuses the asset search request and result types, so a shape change to them affects both
        /// asset and consumable searches.
        /// </summary>
        [Post("/consumables/find/")]
        Task<PagedResponse<AssetSearchResult>> PostConsumableSearch([Body] AssetSearchRequest assetSearchRequest);

        /// <summary>
        /// None of these parameters appears in the route and none is marked as the body, so Refit
        /// sends all three as query-string values.
        /// </summary>
        [Get("/customfields/")]
        Task<List<CustomFieldMo>> GetCustomFields(string target, long? entityType, bool? noEntityTypeOnly);

        /// <summary>
        /// id goes into the path and newValue becomes the JSON body. PostScheduleChecklistItem
        /// sends the same NewCustomFieldValueMo body type, so a change to it affects both calls.
        /// </summary>
        [Post("/customfields/{id}")]
        Task<UriMo> PostCustomFieldValue(long id, [Body]NewCustomFieldValueMo newValue);

        /// <summary>
        /// assetId fills the path and the PagedRequest body carries the paging input. The reply is
        /// one page of DamageOverviewMo.
        /// </summary>
        [Post("/damage/history/{assetId}")]
        Task<PagedResponse<DamageOverviewMo>> PostDamageHistory(long assetId, [Body]PagedRequest pagedRequest);

        /// <summary>
        /// The create request is the only argument and goes out as the body. The reply is read as
        /// UriMo.
        /// </summary>
        [Post("/damages")]
        Task<UriMo> PostDamage([Body]DamageCreateRequest damageCreateRequest);

        /// <summary>
        /// Same body-only pattern as PostDamage, but with its own request type and path.
        /// </summary>
        [Post("/damages/fix")]
        Task<UriMo> PostDamagesFix([Body]DamageFixRequest damageFixRequest);

        /// <summary>
        /// Uses POST although the name reads as a fetch, and sends no body.
        /// </summary>
        [Post("/damages/{guid}")]
        Task<DamageMo> GetDamagesDetails(string guid);

        /// <summary>
        /// The path is fixed text, so every input comes from the EcoScoresRequest body.
        /// </summary>
        [Post("/drivingbehavior/search")]
        Task<EcoScoresResponse> PostEcoScores([Body]EcoScoresRequest ecoScoresRequest);

        /// <summary>
        /// Posts to the /events/ collection with the execution as the body. The trailing slash is
        /// part of the path that is sent.
        /// </summary>
        [Post("/events/")]
        Task<UriMo> PostScheduleExecution([Body]ExecutionSaveMo executionSaveMo);

        /// <summary>
        /// assetId fills the path. The body is an ExecutionHistoryRequest, a request type of its
        /// own rather than the plain PagedRequest used by PostDamageHistory.
        /// </summary>
        [Post("/events/history/{assetId}")]
        Task<PagedResponse<ExecutionSummaryMo>> PostEventHistory(long assetId, [Body]ExecutionHistoryRequest executionHistoryRequest);

        /// <summary>
        /// Uses POST although the name reads as a fetch. It sends no body and returns a paged
        /// result.
        /// </summary>
        [Post("/events/schedule/{assetId}/execution/{executionId}")]
        Task<PagedResponse<ExecutionDataMo>> GetScheduleExecution(long assetId, long executionId);

        /// <summary>
        /// Takes the shared EntitySearchRequest body, which the person and unit searches also take,
        /// so a field added to it is sent by all three.
        /// </summary>
        [Post("/fences/search")]
        Task<PagedResponse<EntitySummaryMo>> PostFencesSearch([Body] EntitySearchRequest request);

        /// <summary>
        /// firmwareVersion is an int here, while other ids in this contract are long.
        /// </summary>
        [Get("/firmware/deviceId/{deviceId}/targetVersion/{firmwareVersion}")]
        Task<FirmwareMo> GetFirmware(long deviceId, int firmwareVersion);

        /// <summary>
        /// POST with no body. The reply is read as a string.
        /// </summary>
        [Post("/firmware/deviceId/{deviceId}/targetVersion/{firmwareVersion}")]
        Task<string> PostFirmware(long deviceId, int firmwareVersion);

        [Post("/inventories/atlocation/{targetId}")]
        Task<PagedResponse<InventorySummaryMo>> PostInventoriesAtLocation(long locationId, [Body] PagedRequest request);

        /// <summary>
        /// Creates an inventory from the InventorySaveMo body. The reply is read as UriMo.
        /// </summary>
        [Post("/inventories/create")]
        Task<UriMo> PostInventory([Body] InventorySaveMo request);

        /// <summary>
        /// The guid is a plain string placed into the path, and the reply carries the inventory
        /// counts.
        /// </summary>
        [Get("/inventories/{guid}")]
        Task<InventoryCountsMo> GetInventory(string guid);

        /// <summary>
        /// The expected, missing and unexpected lists share one shape: guid in the path,
        /// PagedRequest as the body, and a page of UnitSummaryMo back.
        /// </summary>
        [Post("/inventory/expected/{guid}")]
        Task<PagedResponse<UnitSummaryMo>> PostInventoryExpected(string guid, [Body] PagedRequest request);

        /// <summary>
        /// Same shape as PostInventoryExpected. Only the fixed path segment differs.
        /// </summary>
        [Post("/inventory/missing/{guid}")]
        Task<PagedResponse<UnitSummaryMo>> PostInventoryMissing(string guid, [Body] PagedRequest request);

        /// <summary>
        /// Same shape again. A change to PagedRequest reaches all three inventory lists, as well as
        /// every other call here that takes it as its body.
        /// </summary>
        [Post("/inventory/unexpected/{guid}")]
        Task<PagedResponse<UnitSummaryMo>> PostInventoryUnexpected(string guid, [Body] PagedRequest request);

        /// <summary>
        /// No arguments. The licenses come back as one unpaged list.
        /// </summary>
        [Get("/licenses")]
        Task<List<CustomerLicenseMo>> GetLicenses();

        [Post("/locations/atlocation/damages/{targetId}")]
        Task<PagedResponse<UnitDamageMo>> PostDamagesAtLocation(long locationId, [Body]PagedRequest pagedRequest);

        [Get("/locations/atlocation/openitems/{targetId}")]
        Task<CostStockLocationOpenItemsSummaryMo> GetOpenItemsAtLocation(long locationId);

        /// <summary>
        /// The reply is deserialized straight to a bool, so the body must be a JSON true or false.
        /// </summary>
        [Get("/locations/available")]
        Task<bool> GetLocationsAvailable();

        /// <summary>
        /// Fetches one location by numeric id. GetCostStockLocationsByQrCode returns the same
        /// CostStockLocationMo type for a scanned code.
        /// </summary>
        [Get("/locations/{id}")]
        Task<CostStockLocationMo> GetLocationById(long id);

        /// <summary>
        /// The QR code text is placed in the path and is URL-escaped by Refit, so characters such
        /// as "/" are sent encoded.
        /// </summary>
        [Get("/locations/qrcode/{qrCode}")]
        Task<CostStockLocationMo> GetCostStockLocationsByQrCode(string qrCode);

        /// <summary>
        /// The trailing slash is part of the sent path. Filters and paging come from the
        /// CostStockLocationSearchRequest body.
        /// </summary>
        [Post("/locations/search/")]
        Task<PagedResponse<CostStockLocationMo>> PostCostStockLocationsSearch([Body] CostStockLocationSearchRequest costStockLocationSearchRequest);

        [Post("/locations/atlocation/units/{targetId}")]
        Task<PagedResponse<UnitSummaryMo>> PostUnitsAtLocation(long locationId, [Body]PagedRequest request);

        /// <summary>
        /// Takes no arguments. The whole offline data set comes back in one response.
        /// </summary>
        [Get("/offlinedata/")]
        Task<OfflineDataWrapper> GetOfflineData();

        /// <summary>
        /// Counterpart of GetOfflineData: that call takes no input, while this one sends the whole
        /// OfflineDataUpload as the body and reads a UriMo back.
        /// </summary>
        [Post("/offlinedata/")]
        Task<UriMo> PostOfflineData([Body]OfflineDataUpload dataUpload);

        /// <summary>
        /// The enum fills a path segment. Renaming an OrderStatus member changes the URL that is
        /// sent.
        /// </summary>
        [Get("/orders/stocklocationid/{cslId}/ordertype/{type}")]
        Task<PagedResponse<OrderPickerResponse>> GetCslOrders(long cslId, OrderStatus type);

        [Post("/orders/{orderId}/items")]
        Task<UriMo> PostOrderItemSave([Body]SaveOrderItemMo saveOrderItemMo);

        /// <summary>
        /// Returns a full Order rather than a UriMo. GetOrderDetails returns the same Order type.
        /// </summary>
        [Post("/orders/create")]
        Task<Order> PostOrderCreate([Body]OrderMo orderMo);

        /// <summary>
        /// PUT with no body. Only the order id in the path identifies the order.
        /// </summary>
        [Put("/orders/cancel/{orderId}")]
        Task<UriMo> PutOrderCancel(long orderId);

        /// <summary>
        /// orderId fills the path. The reply is the same Order type that PostOrderCreate returns,
        /// so both can feed the same display code.
        /// </summary>
        [Get("/orders/{orderId}")]
        Task<Order> GetOrderDetails(long orderId);

        /// <summary>
        /// The body parameter sits between the two path parameters. The generated forwarder must
        /// keep this same order of arguments.
        /// </summary>
        [Put("/orders/{orderId}/{type}")]
        Task<UriMo> PutOrderUpdate(long orderId, [Body] SaveOrderMo saveOrderMo, OrderStatus type);

        /// <summary>
        /// The enum fills the path segment through Refit's URL parameter formatter.
        /// </summary>
        [Get("/orders/{type}/")]
        Task<PagedResponse<ResponseRecentOrders>> GetOrders(OrderRequestType type);

        /// <summary>
        /// No arguments. The reply is deserialized into a single PermissionProfileMo.
        /// </summary>
        [Get("/permissions/find")]
        Task<PermissionProfileMo> GetPermissions();

        /// <summary>
        /// Looks up one person by the numeric id in the path.
        /// </summary>
        [Get("/persons/{id}")]
        Task<PersonSummaryMo> GetPerson(long id);

        /// <summary>
        /// Scan lookup: the EntityScanRequest body identifies the person, and a single
        /// PersonSummaryMo comes back. PostUnitByCode takes the same body type.
        /// </summary>
        [Post("/persons/find")]
        Task<PersonSummaryMo> PostPersonsScan([Body]EntityScanRequest request);

        /// <summary>
        /// List counterpart of PostPersonsScan. It takes EntitySearchRequest instead of
        /// EntityScanRequest and returns a page instead of one match.
        /// </summary>
        [Post("/persons/find/list")]
        Task<PagedResponse<PersonSummaryMo>> PostPersonsSearch([Body] EntitySearchRequest request);

        /// <summary>
        /// A ProjectCodeScanRequest body goes out, and one ProjectCodeMo comes back rather than a
        /// page.
        /// </summary>
        [Post("/projects/find")]
        Task<ProjectCodeMo> PostProjectsScan([Body]ProjectCodeScanRequest request);

        /// <summary>
        /// Paged counterpart of PostProjectsScan, with its own ProjectCodeSearchRequest body.
        /// </summary>
        [Post("/projects/find/list")]
        Task<PagedResponse<ProjectCodeMo>> PostProjectsSearch([Body] ProjectCodeSearchRequest request);

        /// <summary>
        /// Uses POST with no body. The site id in the path is the only input.
        /// </summary>
        [Post("/projects/findBySite/{siteId}")]
        Task<ProjectCodeMo> GetProjectBySite(long siteId);

        /// <summary>
        /// No arguments. A single PersonSummaryMo comes back.
        /// </summary>
        [Get("/related_person")]
        Task<PersonSummaryMo> GetRelatedPerson();

        /// <summary>
        /// The path is fixed, so all lookup input comes from the ReverseGeocodingRequest body.
        /// </summary>
        [Post("/reverseGeocoding")]
        Task<ReverseGeocodingResponse> PostReverseGeocoding([Body] ReverseGeocodingRequest request);

        [Post("/schedules/context/{tenant}")]
        Task<List<ScheduleSummaryMo>> PostLoadSchedules([Body]UnitSchedulesRequest unitSchedulesRequest);

        /// <summary>
        /// assetId fills the path. The due schedules come back as a plain list with no paging.
        /// </summary>
        [Get("/schedules/{assetId}")]
        Task<List<UnitScheduleDueMo>> GetSchedules(long assetId);

        [Post("/schedules/{assetId}")]
        Task<List<ScheduleSummaryMo>> PostSchedule([Body]UnitsSchedulesRequest unitsSchedulesRequest);

        /// <summary>
        /// The fixed /search segment sets this POST apart from the /schedules routes that take an
        /// id. Filters come from the ScheduleNextDueRequest body.
        /// </summary>
        [Post("/schedules/search")]
        Task<PagedResponse<UnitScheduleDueMo>> PostSchedulesNextDue([Body]ScheduleNextDueRequest scheduleNextDueRequest);

        /// <summary>
        /// scheduleId fills the path, and the reply is one ScheduleMo.
        /// </summary>
        [Get("/schedules/{scheduleId}")]
        Task<ScheduleMo> GetSchedule(long scheduleId);

        /// <summary>
        /// This overload shares its name with the body-taking PostSchedule above. The generated
        /// forwarder tells the two apart only by their parameter type lists.
        /// </summary>
        [Post("/schedules/{scheduleId}")]
        Task<List<ScheduleDetail>> PostSchedule(long scheduleId);

        /// <summary>
        /// Two path ids plus a body. The generated argument array must list them in this same
        /// order.
        /// </summary>
        [Post("/schedules/{scheduleId}/items/{itemId}")]
        Task<UriMo> PostScheduleChecklistItem(long scheduleId, long itemId, [Body]NewCustomFieldValueMo newValue);

        #endregion

        #region Sites
        /// <summary>
        /// The result is a single site rather than a page, so an unmatched scan depends on how the
        /// service replies.
        /// </summary>
        [Post("/sites/find")]
        Task<SiteMo> PostSitesScan([Body] SiteScanRequest request);

        /// <summary>
        /// List counterpart of PostSitesScan. It uses the same path prefix plus /list and returns a
        /// page.
        /// </summary>
        [Post("/sites/find/list")]
        Task<PagedResponse<SiteMo>> PostSitesSearch([Body] SiteSearchRequest request);

        #endregion

        #region Entity details

        /// <summary>
        /// Only the body is sent.
        /// </summary>
        [Post("/entities/typeid/{id}")]
        Task<EntityDetailResponse> PostEntityDetails([Body] EntityDetailRequest request);

        #endregion


        #region Tracking API
        #region Locations
        /// <summary>
        /// Retrieves the location geo information for the requested location
        /// </summary>
        [Get("/location/{locationId}")]
        Task<LocationGeoInfo> GetLocationGeoInfo(long locationId);

        /// <summary>
        /// POST to a plural path returns a paged list, while the GET above uses the singular path.
        /// </summary>
        [Post("/locations")]
        Task<PagedResponse<LocationSearchItem>> PostSearchLocations([Body] LocationSearchRequest request);
        #endregion


        /// <summary>
        /// Gets the list of groups.
        /// </summary>
        [Post("/groups/list")]
        Task<PagedResponse<GroupMo>> PostSearchGroups([Body] CommonSearchRequest request);

        #region Map view
        /// <summary>
        /// Takes no arguments. The list is returned whole, not paged.
        /// </summary>
        [Get("/filters")]
        Task<List<LiveTrackingFilterMo>> GetLiveTrackingFilters();

        #endregion
        #endregion


        #region Messaging
        /// <summary>
        /// The reply is read as a bool, so the body must deserialize to a JSON boolean.
        /// </summary>
        [Post("/messages/delete")]
        Task<bool> PostDeleteMessage([Body] MessageChangeRequest request);

        /// <summary>
        /// The EntityMessageRequest body selects which messages come back as a page.
        /// </summary>
        [Post("/messages/list")]
        Task<PagedResponse<EntityMessage>> PostEntityMessages([Body] EntityMessageRequest request);

        /// <summary>
        /// The reply is deserialized straight to a bool, as with PostDeleteMessage. Both calls take
        /// a MessageChangeRequest body.
        /// </summary>
        [Post("/messages/markasread")]
        Task<bool> PostMarkMessageAsRead([Body] MessageChangeRequest request);

        /// <summary>
        /// Takes only a PagedRequest, so the body carries paging input and nothing tied to one
        /// entity.
        /// </summary>
        [Post("/messages/overview/list")]
        Task<PagedResponse<MessagesOverviewItem>> PostMessagesOverview([Body] PagedRequest request);

        /// <summary>
        /// Returns a plain list of strings with no paging.
        /// </summary>
        [Get("/messages/quickmessages")]
        Task<List<string>> GetQuickMessages();

        /// <summary>
        /// A nullable id comes back, so callers must allow for a null result.
        /// </summary>
        [Post("/messages/send")]
        Task<long?> PostSendMessage([Body] SendMessageRequest request);

        /// <summary>
        /// Sends a GeneralSearchRequest body to the fixed /search path and returns a page of
        /// GeneralSearchResponseItem.
        /// </summary>
        [Post("/search")]
        Task<PagedResponse<GeneralSearchResponseItem>> PostSearchEntities([Body] GeneralSearchRequest request);
        #endregion

        #region Tasks
        /// <summary>
        /// Returns the same EntityDetailResponse as PostEntityDetails, but here the entity is found
        /// by the code carried in the CodeSearchRequest body.
        /// </summary>
        [Post("/entities/code")]
        Task<EntityDetailResponse> PostEntityByCode([Body] CodeSearchRequest request);

        /// <summary>
        /// Like the message delete, the outcome is a bool read from the reply body.
        /// </summary>
        [Post("/tasks/delete")]
        Task<bool> PostDeleteTask([Body] TaskDeleteRequest request);

        /// <summary>
        /// Only paging input travels in the body, and the reply is a page of
        /// EntityTasksOverviewItem.
        /// </summary>
        [Post("/tasks/entity/list")]
        Task<PagedResponse<EntityTasksOverviewItem>> PostEntityTasksOverview([Body] PagedRequest request);

        /// <summary>
        /// A nullable id comes back, as with sending a message.
        /// </summary>
        [Post("/tasks/send")]
        Task<long?> PostSendTask([Body] SendTaskRequest request);

        /// <summary>
        /// taskId fills the path, and one TaskDetails object comes back.
        /// </summary>
        [Get("/tasks/{taskId}")]
        Task<TaskDetails> GetTaskDetails(long taskId);

        /// <summary>
        /// Same PagedRequest body as PostEntityTasksOverview, but on a different path and with a
        /// different item type.
        /// </summary>
        [Post("/tasks/overview/list")]
        Task<PagedResponse<TasksOverviewItem>> PostTasksOverview([Body] PagedRequest request);

        /// <summary>
        /// No arguments. The reply is deserialized into a single TaskStatusSummary.
        /// </summary>
        [Get("/tasks/summary")]
        Task<TaskStatusSummary> GetTasksSummary();

        /// <summary>
        /// Takes the same CommonSearchRequest body as PostSearchGroups. A change to that type
        /// affects both searches.
        /// </summary>
        [Post("/types/list")]
        Task<PagedResponse<SingleEntityTypeMo>> PostSearchTypes([Body] CommonSearchRequest request);
        #endregion


        #region Sku
        /// <summary>
        /// The new id comes back as long?, so a reply of JSON null yields a null id that callers
        /// must handle.
        /// </summary>
        [Post("/sku/create")]
        Task<long?> PostSkuCreate([Body] StockKeepingUnitCreateRequest stockKeepingUnitCreateRequest);

        /// <summary>
        /// id fills the path, and the reply is one StockKeepingUnitMo.
        /// </summary>
        [Get("/sku/{id}")]
        Task<StockKeepingUnitMo> GetSkuById(long id);

        /// <summary>
        /// PUT with the id in the path and the update request as the body. Unlike DeleteSkuById, it
        /// reads a UriMo from the reply.
        /// </summary>
        [Put("/sku/{id}")]
        Task<UriMo> PutSkuById(long id, [Body] StockKeepingUnitUpdateRequest stockKeepingUnitUpdateRequest);

        /// <summary>
        /// DELETE with a non-generic Task, so no reply body is read.
        /// </summary>
        [Delete("/sku/{id}")]
        Task DeleteSkuById(long id);
        #endregion


        #region Tracking API

        #region Battery
        /// <summary>
        /// The reply is read as a single string.
        /// </summary>
        [Get("/battery/instructions/")]
        Task<string> GetBatteryInstructions();

        /// <summary>
        /// The result is discarded; only success or failure is surfaced through the task.
        /// </summary>
        [Post("/battery/link")]
        Task PostBatteryLink([Body] BatteryLinkRequest batteryLinkRequest);

        /// <summary>
        /// No arguments. The reply is deserialized into a single BatteryInfoResponse.
        /// </summary>
        [Get("/battery/types")]
        Task<BatteryInfoResponse> GetBatteryTypes();
        #endregion


        #region Tracking tags
        /// <summary>
        /// Tag lookup uses a route under the battery path.
        /// </summary>
        [Post("/battery/find")]
        Task<TagInfoResponse> PostTagInfo([Body] TagInfoRequest tagInfoRequest);

        [Post("/battery/link")]
        Task<TagLinkResponse> PostTagLink([Body] TagLinkRequest tagLinkRequest);

        /// <summary>
        /// Non-generic Task, so no reply body is read.
        /// </summary>
        [Post("/battery/unlink")]
        Task PostTagUnlink([Body] TagUnlinkRequest tagUnlinkRequest);
        #endregion


        #region Entities
        /// <summary>
        /// No arguments. The reasons come back as a plain list.
        /// </summary>
        [Get("/entities/unlinkreasons")]
        Task<List<UnlinkReasonMo>> GetUnlinkReasons();
        #endregion


        #region Trips
        #region Checkin & Identification
        /// <summary>
        /// checkinId fills the path, and one CheckinMo comes back.
        /// </summary>
        [Get("/person/checkin/{checkinId}")]
        Task<CheckinMo> GetTimeCheckinDetails(long checkinId);

        /// <summary>
        /// Uses POST, with the request in the body, although the name starts with Get.
        /// </summary>
        [Post("/person/currentstate")]
        Task<TimeCheckinStateResponse> GetTimeCheckinState([Body] TimeCheckinStateRequest request);

        /// <summary>
        /// personId fills the path. The reply is a list of CheckinMo, the same element type as
        /// GetTimeCheckinDetails returns singly.
        /// </summary>
        [Get("/person/todaycheckin/{personId}")]
        Task<List<CheckinMo>> GetTimeCheckinsToday(long personId);

        /// <summary>
        /// The route has two placeholders, but the only parameter is the body. Refit matches
        /// placeholders by parameter name, so the interface and the route must agree before this
        /// can build a request.
        /// </summary>
        [Post("/person/{personId}/vehicle/{vehicleId}")]
        Task<List<CheckinMo>> PostTimeCheckinsPerson([Body] TimeCheckinPersonRequest request);

        [Get("/configuration")]
        Task<TimeConfigMo> GetTimeConfig();

        /// <summary>
        /// The TimeIdentificationMo is the body, and the reply is a list of responses rather than
        /// one.
        /// </summary>
        [Post("/identification")]
        Task<List<TimeIdentificationResponse>> PostTimeIdentification([Body] TimeIdentificationMo request);

        /// <summary>
        /// PUT with the id in the path and the full record in the body. The reply is a list, not a
        /// single record.
        /// </summary>
        [Put("/identification/{identificationId}")]
        Task<List<TimeIdentificationResponse>> PutTimeIdentification(long identificationId, [Body] TimeIdentificationMo request);

        /// <summary>
        /// DELETE that still reads a reply body into UriMo.
        /// </summary>
        [Delete("/identification/{identificationId}")]
        Task<UriMo> DeleteTimeIdentification(long identificationId);

        /// <summary>
        /// The PersonDriverRequest body goes out, and a TimeIdentificationMo comes back.
        /// </summary>
        [Post("/person/driver")]
        Task<TimeIdentificationMo> PostChangeDriver([Body] PersonDriverRequest request);

        /// <summary>
        /// The LeaveVehicleRequest body goes out. The reply uses the same list type as
        /// PostTimeIdentification.
        /// </summary>
        [Post("/person/endvehicleuse")]
        Task<List<TimeIdentificationResponse>> PostLeaveVehicle([Body] LeaveVehicleRequest request);

        /// <summary>
        /// Returns the same CheckinResponse type as PostCheckin, but takes an AdHocCheckinRequest
        /// body on its own path.
        /// </summary>
        [Post("/checkin/adhoc")]
        Task<CheckinResponse> PostAdHocCheckin([Body] AdHocCheckinRequest request);

        /// <summary>
        /// The CreatePersonRequest body goes out, and a CreatePersonResponse comes back.
        /// </summary>
        [Post("/person/create")]
        Task<CreatePersonResponse> PostTimeCreatePerson([Body] CreatePersonRequest request);

        /// <summary>
        /// personId fills the path, and one PersonTimeStateMo comes back.
        /// </summary>
        [Get("/person/currentstate/{personId}")]
        Task<PersonTimeStateMo> GetTimeCurrentState(long personId);

        /// <summary>
        /// Uses POST, with the filter in the body, although the name starts with Get.
        /// </summary>
        [Post("/person/identificationhistory/{personId}")]
        Task<List<TimeIdentificationMo>> GetTimeStatusHistory(long personId, [Body] StatusHistoryRequest request);
        #endregion


        #region Statuses
        /// <summary>
        /// The body selects the statuses, and the reply is a plain list rather than a page.
        /// </summary>
        [Post("/statuses/list")]
        Task<List<TimeStatusMo>> PostTimeStatuses([Body] TimeStatusRequest timeStatusRequest);

        /// <summary>
        /// The status id fills the path and the request object is the body.
        /// </summary>
        [Post("/statuses/details/{statusId}")]
        Task<TimeStatusDetailsMo> PostTimeStatusesDetails(long statusId, [Body] TimeStatusDetailsRequest timeStatusDetailsRequest);
        #endregion
        #endregion


        #region Registration
        #region Access
        /// <summary>
        /// The ActivityAccessRequest body goes to the fixed /hasaccess path, and an
        /// ActivityAccessResponse comes back.
        /// </summary>
        [Post("/hasaccess")]
        Task<ActivityAccessResponse> PostTimeRegistrationActivitiesHasAccess([Body] ActivityAccessRequest activityAccessRequest);
        #endregion


        #region Activities
        /// <summary>
        /// The ActivitySearchRequest body carries the search input, and the reply is a page of
        /// ActivityMo.
        /// </summary>
        [Post("/enumeration/list")]
        Task<PagedResponse<ActivityMo>> PostTimeRegistrationActivities([Body] ActivitySearchRequest activitySearchRequest);

        /// <summary>
        /// Sends a whole batch of hours in one HoursBatchRequest body and reads one
        /// HoursBatchResponse.
        /// </summary>
        [Post("/hours/batch")]
        Task<HoursBatchResponse> PostTimeRegistrationSetBatchHours([Body] HoursBatchRequest hoursBatchRequest);

        /// <summary>
        /// The CheckLockStatusRequest body goes out, and a LockStatusResponse comes back.
        /// </summary>
        [Post("/hours/checklocked")]
        Task<LockStatusResponse> PostTimeRegistrationCheckLocked([Body] CheckLockStatusRequest checkLockStatusRequest);

        /// <summary>
        /// The DayDetailRequest body goes out. The day view has its own response type, while the
        /// week and month views share DetailDataResponse.
        /// </summary>
        [Post("/overview/day")]
        Task<DayDetailResponse> PostTimeRegistrationDayDetail([Body] DayDetailRequest dayDetailRequest);

        /// <summary>
        /// Week and month details both deserialize into DetailDataResponse. Only the path and the
        /// request type differ.
        /// </summary>
        [Post("/overview/detail/week")]
        Task<DetailDataResponse> PostTimeRegistrationWeekDetail([Body] WeekDetailRequest weekDetailRequest);

        /// <summary>
        /// Month counterpart of PostTimeRegistrationWeekDetail, with the same response type.
        /// </summary>
        [Post("/overview/detail/month")]
        Task<DetailDataResponse> PostTimeRegistrationMonthDetail([Body] MonthDetailRequest monthDetailRequest);

        /// <summary>
        /// Shares MobilityResponse with the delete call that follows, so one handler type serves
        /// both add and delete.
        /// </summary>
        [Post("/mobility/add")]
        Task<MobilityResponse> PostTimeRegistrationAddMobilityHours([Body] AddMobilityRequest addMobilityRequest);

        /// <summary>
        /// The method name is spelled as it stands. The generated forwarder looks the method up by
        /// this exact string, so a rename must change both places.
        /// </summary>
        [Post("/mobility/delete")]
        Task<MobilityResponse> PostTimeRegistrationDeleteMobilityEnrty([Body] RemoveMobilityRequest removeMobilityRequest);

        /// <summary>
        /// The SetPauseTimeRequest body goes out, and a SetPauseResponse comes back.
        /// </summary>
        [Post("/breaks/set")]
        Task<SetPauseResponse> PostTimeRegistrationSetPauseTime([Body] SetPauseTimeRequest setPauseTimeRequest);


        [Post("/projects/find/list")]
        Task<PagedResponse<ProjectMo>> PostTimeRegistrationProjects([Body] ProjectSearchRequest projectSearchRequest);

        [Get("/configuration")]
        Task<ConfigurationMo> GetTimeRegistrationConfiguration();

        /// <summary>
        /// No arguments. The subordinates come back as a plain list of PersonMo.
        /// </summary>
        [Get("/subordinates")]
        Task<List<PersonMo>> GetSubordinates();

        /// <summary>
        /// Returns SetWorkHoursResponse, the same type as the set and batch-delete calls, so the
        /// three replies are read the same way.
        /// </summary>
        [Post("/hours/delete")]
        Task<SetWorkHoursResponse> PostTimeRegistrationDeleteWorkHours([Body] DeleteWorkHoursRequest deleteWorkHoursRequest);

        /// <summary>
        /// Same verb as the single-delete call above, but with its own batch route and a different
        /// body type.
        /// </summary>
        [Post("/hours/batchdelete")]
        Task<SetWorkHoursResponse> PostTimeRegistrationDeleteWorkHoursBatch([Body] BatchDeleteWorkHoursRequest batchDeleteWorkHoursRequest);

        /// <summary>
        /// The request parameter is spelled setWorkhoursRequest. Only [Body] marks it, so its name
        /// does not reach the route.
        /// </summary>
        [Post("/hours/set")]
        Task<SetWorkHoursResponse> PostTimeRegistrationSetWorkHours([Body] SetWorkHoursRequest setWorkhoursRequest);

        /// <summary>
        /// Returns paged per-person day items.
        /// </summary>
        [Post("/phsc/overview/list")]
        Task<PagedResponse<PersonDayItemMo>> PostTimeRegistrationOverview([Body] OverviewRequest overviewRequest);
        #endregion
        #endregion


        #region Transfer
        [Post("/curtransfers/{targetId}/find")]
        Task<PagedResponse<TransferOverviewMo>> PostOpenTransfers(long locationId, [Body]PagedRequest pagedRequest);

        /// <summary>
        /// The TransferCreateRequest body goes out, and a UriMo comes back.
        /// </summary>
        [Post("/transfers/create")]
        Task<UriMo> PostTransfers([Body] TransferCreateRequest transferCreateRequest);

        /// <summary>
        /// The lowercase "t" in the method name is part of the lookup key used by the generated
        /// forwarder.
        /// </summary>
        [Get("/transfers/{guid}")]
        Task<TransferMo> Gettransfer(string guid);

        [Post("/transfer/confirm/{tenant}")]
        Task<UriMo> PostTransferConfirm([Body] TransferConfirmRequest transferConfirmRequest);
        #endregion


        /// <summary>
        /// Returns the open-items summary for a single unit.
        /// </summary>
        [Get("/units/atlocation/openitems/{targetId}")]
        Task<UnitUnresolvedItemsSummaryMo> GetOpenItemsByUnit(long unitId);

        #region Units
        /// <summary>
        /// The trailing slash after list is sent as written. The shared EntitySearchRequest body
        /// drives the search.
        /// </summary>
        [Post("/units/find/list/")]
        Task<PagedResponse<UnitEntitySummaryMo>> PostUnitsSearch([Body] EntitySearchRequest request);

        /// <summary>
        /// Scan counterpart of PostUnitsSearch. It takes the same EntityScanRequest body as
        /// PostPersonsScan and returns one UnitEntitySummaryMo.
        /// </summary>
        [Post("/units/find")]
        Task<UnitEntitySummaryMo> PostUnitByCode([Body] EntityScanRequest request);

        /// <summary>
        /// A nullable long, so a unit without a reading can come back as null.
        /// </summary>
        [Get("/units/odometer/{unitId}")]
        Task<long?> GetUnitOdometer(long unitId);

        /// <summary>
        /// Returns a plain list, not a paged one.
        /// </summary>
        [Post("/units/moments/list")]
        Task<List<UnitMomentMo>> PostUnitMoments([Body] UnitMomentsRequest request);
        #endregion
        #endregion
    }

    /// <summary>
    /// Generated Refit implementation. Every method packs its arguments into an object array and
    /// passes them, together with the method name and parameter types, to the request builder. The
    /// request builder does all routing, serialization and HTTP work.
    /// </summary>
    [Obfuscation(Exclude=true)]
    [DebuggerNonUserCode]
    [RefitInternalGenerated.Preserve]
    [ExcludeFromCodeCoverage]
    internal class AutoGeneratedIBralaVo : IBralaVo
    {
        /// <summary>
        /// Exposed so callers can reach the underlying HttpClient, for example its base address or
        /// headers. The setter is protected, so only this class or a subclass can swap it.
        /// </summary>
        public HttpClient Client { get; protected set; }
        /// <summary>
        /// Readonly: set once in the constructor and shared by every call on this instance.
        /// </summary>
        readonly IRequestBuilder requestBuilder;

        /// <summary>
        /// Neither argument is null-checked here. A null client or builder fails only when the
        /// first call is made.
        /// </summary>
        public AutoGeneratedIBralaVo(HttpClient client, IRequestBuilder requestBuilder)
        {
            // Stored as given. Each forwarder passes this same client to the built function, so
            // the client's BaseAddress is the base the relative route templates are resolved
            // against.
            Client = client;
            // The builder is kept for the life of the instance. Each forwarder asks it for a
            // request function by method name and Type array.
            this.requestBuilder = requestBuilder;
        }

        /// <summary>
        /// Every method follows this pattern. An empty argument array goes with an empty Type
        /// array, so the builder resolves the overload that takes no parameters.
        /// </summary>
        Task<DorvoRix.BralaVo.Contracts.Status> IBralaVo.GetStatus()
        {
            // An empty array, not null, because the function returned by the builder always
            // receives an argument array.
            object[] arguments = new object[] { };
            // The builder returns a delegate that is typed as object. The cast to the declared
            // Task type throws InvalidCastException if the builder resolved a method with a
            // different return type.
            return (Task<DorvoRix.BralaVo.Contracts.Status>)requestBuilder.BuildRestResultFuncForMethod("GetStatus", new Type[] { })(Client, arguments);
        }

        /// <summary>
        /// Implemented explicitly, so this method and the rest of this class's forwarders can be
        /// called only through an IBralaVo reference, not through a variable typed as this class.
        /// </summary>
        Task<DorvoRix.BralaVo.Contracts.UriMo> IBralaVo.GetResetPasswordUrl(string application, string lang)
        {
            // For the values "app" and "en", the array is { "app", "en" } and the built request
            // path is /getResetPasswordUrl/app/en.
            object[] arguments = new object[] { application, lang };
            // Arguments are passed in declaration order. The builder binds them to route
            // placeholders by position in the resolved method's parameter list, so swapping these
            // two would swap the application and lang segments.
            return (Task<DorvoRix.BralaVo.Contracts.UriMo>)requestBuilder.BuildRestResultFuncForMethod("GetResetPasswordUrl", new Type[] { typeof(string), typeof(string) })(Client, arguments);
        }

        /// <summary>
        /// Every no-argument forwarder pairs an empty argument array with an empty Type array. Both
        /// describe a method that takes no parameters.
        /// </summary>
        Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.ApplicationVersion>> IBralaVo.GetApplicationVersions()
        {
            object[] arguments = new object[] { };
            // The function is requested from the builder on every call. Nothing is stored in this
            // class between calls, so each call goes through the name-and-type lookup again.
            return (Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.ApplicationVersion>>)requestBuilder.BuildRestResultFuncForMethod("GetApplicationVersions", new Type[] { })(Client, arguments);
        }

        /// <summary>
        /// The return type names the closed generic List of LinkedUserOption. The builder's task
        /// must carry exactly that type argument for the cast below to succeed.
        /// </summary>
        Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.LinkedUserOption>> IBralaVo.GetLinkedUsers()
        {
            object[] arguments = new object[] { };
            // A list-returning method uses the same empty-array form as a single-object getter.
            // Only the cast and the name string change.
            return (Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.LinkedUserOption>>)requestBuilder.BuildRestResultFuncForMethod("GetLinkedUsers", new Type[] { })(Client, arguments);
        }

        /// <summary>
        /// TagType is listed in the Type array by its own enum type, not by its underlying integer,
        /// so the lookup matches the interface signature.
        /// </summary>
        Task<string> IBralaVo.GetActivationInstructions(DorvoRix.BralaVo.Contracts.TagType type)
        {
            object[] arguments = new object[] { type };
            // The enum is boxed into the object array. The builder formats it when it builds the
            // path.
            return (Task<string>)requestBuilder.BuildRestResultFuncForMethod("GetActivationInstructions", new Type[] { typeof(DorvoRix.BralaVo.Contracts.TagType) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.ApplicationTokenMo> IBralaVo.GetApplicationToken()
        {
            object[] arguments = new object[] { };
            // Besides the two fields, no state is read. Concurrent calls on one instance share
            // only the client and the builder.
            return (Task<DorvoRix.BralaVo.Contracts.ApplicationTokenMo>)requestBuilder.BuildRestResultFuncForMethod("GetApplicationToken", new Type[] { })(Client, arguments);
        }

        Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.UnitScheduleStatusDueMo>> IBralaVo.GetAssetScheduleStatuses(long assetId)
        {
            // assetId is boxed as a long. The Type array entry must be typeof(long) to match the
            // interface; typeof(int) would not find the method.
            object[] arguments = new object[] { assetId };
            return (Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.UnitScheduleStatusDueMo>>)requestBuilder.BuildRestResultFuncForMethod("GetAssetScheduleStatuses", new Type[] { typeof(long) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.AssetSearchResult>> IBralaVo.PostAssetSearch(DorvoRix.BralaVo.Contracts.AssetSearchRequest assetSearchRequest)
        {
            // The single request object is the only array element. It is serialized later, inside
            // the built function, not in this method.
            object[] arguments = new object[] { assetSearchRequest };
            // The Type array must match the interface signature exactly. It is the key the builder
            // uses to pick the method, alongside the name string.
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.AssetSearchResult>>)requestBuilder.BuildRestResultFuncForMethod("PostAssetSearch", new Type[] { typeof(DorvoRix.BralaVo.Contracts.AssetSearchRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.AssetInfoResponse> IBralaVo.PostAssetByCode(DorvoRix.BralaVo.Contracts.AssetInfoRequest assetInfoRequest)
        {
            // The request object goes into the array by reference, so changes made to it before
            // the built function runs are what gets serialized.
            object[] arguments = new object[] { assetInfoRequest };
            return (Task<DorvoRix.BralaVo.Contracts.AssetInfoResponse>)requestBuilder.BuildRestResultFuncForMethod("PostAssetByCode", new Type[] { typeof(DorvoRix.BralaVo.Contracts.AssetInfoRequest) })(Client, arguments);
        }

        Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.AssetInfoResponse>> IBralaVo.PostAssetByCodeBatch(System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.AssetInfoRequest> assetInfoRequests)
        {
            object[] arguments = new object[] { assetInfoRequests };
            // The Type array holds the closed generic List type, so the builder resolves the
            // overload that takes a list of requests.
            return (Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.AssetInfoResponse>>)requestBuilder.BuildRestResultFuncForMethod("PostAssetByCodeBatch", new Type[] { typeof(System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.AssetInfoRequest>) })(Client, arguments);
        }

        Task<long?> IBralaVo.PostUnitCreate(DorvoRix.BralaVo.Contracts.UnitCreateRequest unitCreateReques)
        {
            object[] arguments = new object[] { unitCreateReques };
            // The parameter name is spelled as it is in the interface. It must stay identical
            // there, because only the name string and the types reach the builder.
            return (Task<long?>)requestBuilder.BuildRestResultFuncForMethod("PostUnitCreate", new Type[] { typeof(DorvoRix.BralaVo.Contracts.UnitCreateRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.UnitMo> IBralaVo.GetUnitById(long id)
        {
            // For id 42 the array is { 42L } and the Type array is { typeof(long) }. The builder
            // fills {id} with 42.
            object[] arguments = new object[] { id };
            return (Task<DorvoRix.BralaVo.Contracts.UnitMo>)requestBuilder.BuildRestResultFuncForMethod("GetUnitById", new Type[] { typeof(long) })(Client, arguments);
        }

        Task IBralaVo.PostAssetSave(long unitId, DorvoRix.BralaVo.Contracts.AssetSaveRequest assetSaveRequest)
        {
            object[] arguments = new object[] { unitId, assetSaveRequest };
            // Cast to the non-generic Task. The builder returns a task that completes without a
            // value.
            return (Task)requestBuilder.BuildRestResultFuncForMethod("PostAssetSave", new Type[] { typeof(long), typeof(DorvoRix.BralaVo.Contracts.AssetSaveRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.UnitLinkInfo> IBralaVo.GetUnitLinkInfo(long id)
        {
            // Same single-long pattern as GetUnitById. Only the name string and the cast differ.
            object[] arguments = new object[] { id };
            return (Task<DorvoRix.BralaVo.Contracts.UnitLinkInfo>)requestBuilder.BuildRestResultFuncForMethod("GetUnitLinkInfo", new Type[] { typeof(long) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.UnitSummaryMo>> IBralaVo.PostAssociatedUnits(long id, DorvoRix.BralaVo.Contracts.PagedRequest pagedRequest)
        {
            object[] arguments = new object[] { id, pagedRequest };
            // The id is placed first and the body second, the same order the interface declares.
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.UnitSummaryMo>>)requestBuilder.BuildRestResultFuncForMethod("PostAssociatedUnits", new Type[] { typeof(long), typeof(DorvoRix.BralaVo.Contracts.PagedRequest) })(Client, arguments);
        }

        Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.StatusResponse>> IBralaVo.GetAssetStatuses()
        {
            // Empty arrays again. The cast names a list of StatusResponse.
            object[] arguments = new object[] { };
            return (Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.StatusResponse>>)requestBuilder.BuildRestResultFuncForMethod("GetAssetStatuses", new Type[] { })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.UriMo> IBralaVo.PostStatusBatch(DorvoRix.BralaVo.Contracts.AssetStatusBatchRequest assetStatusBatchRequest)
        {
            // One body object, one Type entry. The builder picks PostStatusBatch by name, and the
            // Type array confirms its single parameter.
            object[] arguments = new object[] { assetStatusBatchRequest };
            return (Task<DorvoRix.BralaVo.Contracts.UriMo>)requestBuilder.BuildRestResultFuncForMethod("PostStatusBatch", new Type[] { typeof(DorvoRix.BralaVo.Contracts.AssetStatusBatchRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.AssetStatusResponse>> IBralaVo.PostStatus(DorvoRix.BralaVo.Contracts.AssetsStatusesRequest assetsStatusesRequest)
        {
            // The request type is AssetsStatusesRequest, with a plural first word. It is a
            // different type from AssetSetStatusRequest below, and each Type array must name its
            // own.
            object[] arguments = new object[] { assetsStatusesRequest };
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.AssetStatusResponse>>)requestBuilder.BuildRestResultFuncForMethod("PostStatus", new Type[] { typeof(DorvoRix.BralaVo.Contracts.AssetsStatusesRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.UriMo> IBralaVo.PostSetStatus(DorvoRix.BralaVo.Contracts.AssetSetStatusRequest assetSetStatusRequest)
        {
            // The single request object is forwarded as is, and the reply is cast to Task of
            // UriMo.
            object[] arguments = new object[] { assetSetStatusRequest };
            return (Task<DorvoRix.BralaVo.Contracts.UriMo>)requestBuilder.BuildRestResultFuncForMethod("PostSetStatus", new Type[] { typeof(DorvoRix.BralaVo.Contracts.AssetSetStatusRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.UriMo> IBralaVo.PostAttachment(DorvoRix.BralaVo.Contracts.AttachmentWithContentMo attachmentWithContentMo)
        {
            // The attachment object is placed into the array as is. Serialization happens inside
            // the built function, not here.
            object[] arguments = new object[] { attachmentWithContentMo };
            return (Task<DorvoRix.BralaVo.Contracts.UriMo>)requestBuilder.BuildRestResultFuncForMethod("PostAttachment", new Type[] { typeof(DorvoRix.BralaVo.Contracts.AttachmentWithContentMo) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.AttachmentWithContentMo> IBralaVo.GetAttachment(string guid)
        {
            // The guid string reaches the builder with no validation or trimming in this method.
            object[] arguments = new object[] { guid };
            return (Task<DorvoRix.BralaVo.Contracts.AttachmentWithContentMo>)requestBuilder.BuildRestResultFuncForMethod("GetAttachment", new Type[] { typeof(string) })(Client, arguments);
        }

        /// <summary>
        /// Named Delete, but it forwards to the POST route declared on the interface. The verb
        /// comes from the attribute, not from this method's name.
        /// </summary>
        Task<DorvoRix.BralaVo.Contracts.UriMo> IBralaVo.DeleteAttachment(string guid)
        {
            object[] arguments = new object[] { guid };
            return (Task<DorvoRix.BralaVo.Contracts.UriMo>)requestBuilder.BuildRestResultFuncForMethod("DeleteAttachment", new Type[] { typeof(string) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.UriMo> IBralaVo.PostAvatar(DorvoRix.BralaVo.Contracts.AvatarMo avatarMo)
        {
            object[] arguments = new object[] { avatarMo };
            return (Task<DorvoRix.BralaVo.Contracts.UriMo>)requestBuilder.BuildRestResultFuncForMethod("PostAvatar", new Type[] { typeof(DorvoRix.BralaVo.Contracts.AvatarMo) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.AvatarMo> IBralaVo.GetAvatar(long id, string size)
        {
            // Argument order is id, then size, matching the Type array { long, string }. For id 5
            // and size "small", the path becomes /avatars/5/small.
            object[] arguments = new object[] { id, size };
            return (Task<DorvoRix.BralaVo.Contracts.AvatarMo>)requestBuilder.BuildRestResultFuncForMethod("GetAvatar", new Type[] { typeof(long), typeof(string) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.UriMo> IBralaVo.DeleteAvatar(long id)
        {
            // The id is boxed as a long. The same route template serves GetAvatar's first segment,
            // but the name string keeps the two lookups apart.
            object[] arguments = new object[] { id };
            return (Task<DorvoRix.BralaVo.Contracts.UriMo>)requestBuilder.BuildRestResultFuncForMethod("DeleteAvatar", new Type[] { typeof(long) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.EntityAvatarBatchResponse> IBralaVo.PostEntityAvatarsBatch(DorvoRix.BralaVo.Contracts.EntityAvatarBatchRequest request)
        {
            // One batch request object forms the whole argument array.
            object[] arguments = new object[] { request };
            return (Task<DorvoRix.BralaVo.Contracts.EntityAvatarBatchResponse>)requestBuilder.BuildRestResultFuncForMethod("PostEntityAvatarsBatch", new Type[] { typeof(DorvoRix.BralaVo.Contracts.EntityAvatarBatchRequest) })(Client, arguments);
        }

        Task<byte[]> IBralaVo.GetIxdalinAvatar(string bareTool)
        {
            object[] arguments = new object[] { bareTool };
            // Cast to Task<byte[]>, matching the interface's raw-bytes return.
            return (Task<byte[]>)requestBuilder.BuildRestResultFuncForMethod("GetIxdalinAvatar", new Type[] { typeof(string) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.CheckinResponse> IBralaVo.PostCheckin(DorvoRix.BralaVo.Contracts.CheckinRequest checkinRequest)
        {
            // The check-in request object is the only argument placed into the array.
            object[] arguments = new object[] { checkinRequest };
            return (Task<DorvoRix.BralaVo.Contracts.CheckinResponse>)requestBuilder.BuildRestResultFuncForMethod("PostCheckin", new Type[] { typeof(DorvoRix.BralaVo.Contracts.CheckinRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.CheckinStateResponse> IBralaVo.PostCheckinState(DorvoRix.BralaVo.Contracts.CheckinStateRequest checkinStateRequest)
        {
            // Same one-body pattern as PostCheckin, with the CheckinStateRequest type in the Type
            // array.
            object[] arguments = new object[] { checkinStateRequest };
            return (Task<DorvoRix.BralaVo.Contracts.CheckinStateResponse>)requestBuilder.BuildRestResultFuncForMethod("PostCheckinState", new Type[] { typeof(DorvoRix.BralaVo.Contracts.CheckinStateRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.CheckinSite> IBralaVo.PostCheckinScan(DorvoRix.BralaVo.Contracts.CheckinSiteScanRequest siteScanRequest)
        {
            // The scan request is the only argument, and the reply is cast to a single
            // CheckinSite.
            object[] arguments = new object[] { siteScanRequest };
            return (Task<DorvoRix.BralaVo.Contracts.CheckinSite>)requestBuilder.BuildRestResultFuncForMethod("PostCheckinScan", new Type[] { typeof(DorvoRix.BralaVo.Contracts.CheckinSiteScanRequest) })(Client, arguments);
        }

        /// <summary>
        /// The cast names InvalidKeysPagedResponse, not PagedResponse. They are distinct generic
        /// types, so neither cast would accept the other's task.
        /// </summary>
        Task<DorvoRix.BralaVo.Contracts.InvalidKeysPagedResponse<DorvoRix.BralaVo.Contracts.CheckinSite>> IBralaVo.PostCheckinSites(DorvoRix.BralaVo.Contracts.CheckinSiteSearchRequest siteSearchRequest)
        {
            object[] arguments = new object[] { siteSearchRequest };
            return (Task<DorvoRix.BralaVo.Contracts.InvalidKeysPagedResponse<DorvoRix.BralaVo.Contracts.CheckinSite>>)requestBuilder.BuildRestResultFuncForMethod("PostCheckinSites", new Type[] { typeof(DorvoRix.BralaVo.Contracts.CheckinSiteSearchRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.CheckinSiteValidationResponse> IBralaVo.PostCheckinSitesValidate(DorvoRix.BralaVo.Contracts.CheckinSiteValidationRequest siteValidationRequest)
        {
            // The validation request object is the only element, and its type is the only Type
            // array entry.
            object[] arguments = new object[] { siteValidationRequest };
            return (Task<DorvoRix.BralaVo.Contracts.CheckinSiteValidationResponse>)requestBuilder.BuildRestResultFuncForMethod("PostCheckinSitesValidate", new Type[] { typeof(DorvoRix.BralaVo.Contracts.CheckinSiteValidationRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.AssetManagementConfigMo> IBralaVo.GetConfig()
        {
            object[] arguments = new object[] { };
            // The four config forwarders share this empty-array form and differ only in their name
            // strings and cast types.
            return (Task<DorvoRix.BralaVo.Contracts.AssetManagementConfigMo>)requestBuilder.BuildRestResultFuncForMethod("GetConfig", new Type[] { })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.DamageConfigMo> IBralaVo.GetDamageConfig()
        {
            object[] arguments = new object[] { };
            // Empty arrays, cast to Task of DamageConfigMo.
            return (Task<DorvoRix.BralaVo.Contracts.DamageConfigMo>)requestBuilder.BuildRestResultFuncForMethod("GetDamageConfig", new Type[] { })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.InventoryConfigMo> IBralaVo.GetInventoryConfig()
        {
            object[] arguments = new object[] { };
            // Empty arrays, cast to Task of InventoryConfigMo.
            return (Task<DorvoRix.BralaVo.Contracts.InventoryConfigMo>)requestBuilder.BuildRestResultFuncForMethod("GetInventoryConfig", new Type[] { })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.TransferConfigMo> IBralaVo.GetTransferConfig()
        {
            object[] arguments = new object[] { };
            // Empty arrays, cast to Task of TransferConfigMo.
            return (Task<DorvoRix.BralaVo.Contracts.TransferConfigMo>)requestBuilder.BuildRestResultFuncForMethod("GetTransferConfig", new Type[] { })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.SettingsResponse> IBralaVo.GetDeviceConfigurations(long deviceId)
        {
            // The device id is boxed as a long, and the Type array holds typeof(long) to match.
            object[] arguments = new object[] { deviceId };
            return (Task<DorvoRix.BralaVo.Contracts.SettingsResponse>)requestBuilder.BuildRestResultFuncForMethod("GetDeviceConfigurations", new Type[] { typeof(long) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.SettingsMo> IBralaVo.GetDeviceConfiguration(long deviceId, long configurationId)
        {
            // deviceId comes first. Both are long, so swapping the two values here would still
            // pass the type lookup but would silently swap the path segments.
            object[] arguments = new object[] { deviceId, configurationId };
            return (Task<DorvoRix.BralaVo.Contracts.SettingsMo>)requestBuilder.BuildRestResultFuncForMethod("GetDeviceConfiguration", new Type[] { typeof(long), typeof(long) })(Client, arguments);
        }

        Task<string> IBralaVo.PostDeviceConfiguration(long deviceId, long configurationId)
        {
            // Same two longs as GetDeviceConfiguration. The name string, not the Type array,
            // separates this POST from the GET.
            object[] arguments = new object[] { deviceId, configurationId };
            return (Task<string>)requestBuilder.BuildRestResultFuncForMethod("PostDeviceConfiguration", new Type[] { typeof(long), typeof(long) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.ConsumableCreationResponse> IBralaVo.PostConsumable(DorvoRix.BralaVo.Contracts.ConsumableUpdateRequest request)
        {
            // The Type array holds ConsumableUpdateRequest, the type PutConsumable also lists
            // after its long. The name strings keep the two methods apart.
            object[] arguments = new object[] { request };
            return (Task<DorvoRix.BralaVo.Contracts.ConsumableCreationResponse>)requestBuilder.BuildRestResultFuncForMethod("PostConsumable", new Type[] { typeof(DorvoRix.BralaVo.Contracts.ConsumableUpdateRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.UriMo> IBralaVo.PostConsumableStock(DorvoRix.BralaVo.Contracts.ConsumableStockUpdateRequest request)
        {
            // The stock update request is the only element.
            object[] arguments = new object[] { request };
            return (Task<DorvoRix.BralaVo.Contracts.UriMo>)requestBuilder.BuildRestResultFuncForMethod("PostConsumableStock", new Type[] { typeof(DorvoRix.BralaVo.Contracts.ConsumableStockUpdateRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.ConsumableMo> IBralaVo.GetConsumableById(long id)
        {
            // The single long id is boxed and forwarded.
            object[] arguments = new object[] { id };
            return (Task<DorvoRix.BralaVo.Contracts.ConsumableMo>)requestBuilder.BuildRestResultFuncForMethod("GetConsumableById", new Type[] { typeof(long) })(Client, arguments);
        }

        Task IBralaVo.PutConsumable(long id, DorvoRix.BralaVo.Contracts.ConsumableUpdateRequest request)
        {
            // id and request are packed in interface order, and the result is cast to the
            // non-generic Task.
            object[] arguments = new object[] { id, request };
            return (Task)requestBuilder.BuildRestResultFuncForMethod("PutConsumable", new Type[] { typeof(long), typeof(DorvoRix.BralaVo.Contracts.ConsumableUpdateRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.AssetSearchResult>> IBralaVo.PostConsumableSearch(DorvoRix.BralaVo.Contracts.AssetSearchRequest assetSearchRequest)
        {
            // Takes AssetSearchRequest, the same type PostAssetSearch uses. Only the name string
            // selects the consumable route instead of the asset one.
            object[] arguments = new object[] { assetSearchRequest };
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.AssetSearchResult>>)requestBuilder.BuildRestResultFuncForMethod("PostConsumableSearch", new Type[] { typeof(DorvoRix.BralaVo.Contracts.AssetSearchRequest) })(Client, arguments);
        }

        Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.CustomFieldMo>> IBralaVo.GetCustomFields(string target, long? entityType, bool? noEntityTypeOnly)
        {
            object[] arguments = new object[] { target, entityType, noEntityTypeOnly };
            // Nullable value types are boxed as null when they have no value. The Type array still
            // lists long? and bool?, so the overload lookup does not depend on the values passed.
            return (Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.CustomFieldMo>>)requestBuilder.BuildRestResultFuncForMethod("GetCustomFields", new Type[] { typeof(string), typeof(long?), typeof(bool?) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.UriMo> IBralaVo.PostCustomFieldValue(long id, DorvoRix.BralaVo.Contracts.NewCustomFieldValueMo newValue)
        {
            // The long id comes first and the body second, matching the Type array order.
            object[] arguments = new object[] { id, newValue };
            return (Task<DorvoRix.BralaVo.Contracts.UriMo>)requestBuilder.BuildRestResultFuncForMethod("PostCustomFieldValue", new Type[] { typeof(long), typeof(DorvoRix.BralaVo.Contracts.NewCustomFieldValueMo) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.DamageOverviewMo>> IBralaVo.PostDamageHistory(long assetId, DorvoRix.BralaVo.Contracts.PagedRequest pagedRequest)
        {
            // assetId first, then the PagedRequest, matching the interface and the Type array.
            object[] arguments = new object[] { assetId, pagedRequest };
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.DamageOverviewMo>>)requestBuilder.BuildRestResultFuncForMethod("PostDamageHistory", new Type[] { typeof(long), typeof(DorvoRix.BralaVo.Contracts.PagedRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.UriMo> IBralaVo.PostDamage(DorvoRix.BralaVo.Contracts.DamageCreateRequest damageCreateRequest)
        {
            // The create request is the only element, and the reply is cast to Task of UriMo.
            object[] arguments = new object[] { damageCreateRequest };
            return (Task<DorvoRix.BralaVo.Contracts.UriMo>)requestBuilder.BuildRestResultFuncForMethod("PostDamage", new Type[] { typeof(DorvoRix.BralaVo.Contracts.DamageCreateRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.UriMo> IBralaVo.PostDamagesFix(DorvoRix.BralaVo.Contracts.DamageFixRequest damageFixRequest)
        {
            // The fix request is the only element.
            object[] arguments = new object[] { damageFixRequest };
            return (Task<DorvoRix.BralaVo.Contracts.UriMo>)requestBuilder.BuildRestResultFuncForMethod("PostDamagesFix", new Type[] { typeof(DorvoRix.BralaVo.Contracts.DamageFixRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.DamageMo> IBralaVo.GetDamagesDetails(string guid)
        {
            // Only the guid string is forwarded. The interface sends it on a POST route with no
            // body.
            object[] arguments = new object[] { guid };
            return (Task<DorvoRix.BralaVo.Contracts.DamageMo>)requestBuilder.BuildRestResultFuncForMethod("GetDamagesDetails", new Type[] { typeof(string) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.EcoScoresResponse> IBralaVo.PostEcoScores(DorvoRix.BralaVo.Contracts.EcoScoresRequest ecoScoresRequest)
        {
            // The eco scores request object is the only argument.
            object[] arguments = new object[] { ecoScoresRequest };
            return (Task<DorvoRix.BralaVo.Contracts.EcoScoresResponse>)requestBuilder.BuildRestResultFuncForMethod("PostEcoScores", new Type[] { typeof(DorvoRix.BralaVo.Contracts.EcoScoresRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.UriMo> IBralaVo.PostScheduleExecution(DorvoRix.BralaVo.Contracts.ExecutionSaveMo executionSaveMo)
        {
            // The execution object is the only argument, and the reply is cast to Task of UriMo.
            object[] arguments = new object[] { executionSaveMo };
            return (Task<DorvoRix.BralaVo.Contracts.UriMo>)requestBuilder.BuildRestResultFuncForMethod("PostScheduleExecution", new Type[] { typeof(DorvoRix.BralaVo.Contracts.ExecutionSaveMo) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.ExecutionSummaryMo>> IBralaVo.PostEventHistory(long assetId, DorvoRix.BralaVo.Contracts.ExecutionHistoryRequest executionHistoryRequest)
        {
            // assetId and the history request are packed in interface order.
            object[] arguments = new object[] { assetId, executionHistoryRequest };
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.ExecutionSummaryMo>>)requestBuilder.BuildRestResultFuncForMethod("PostEventHistory", new Type[] { typeof(long), typeof(DorvoRix.BralaVo.Contracts.ExecutionHistoryRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.ExecutionDataMo>> IBralaVo.GetScheduleExecution(long assetId, long executionId)
        {
            // Two longs again. Swapping assetId and executionId here would still match the Type
            // array but would fill the wrong path segments.
            object[] arguments = new object[] { assetId, executionId };
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.ExecutionDataMo>>)requestBuilder.BuildRestResultFuncForMethod("GetScheduleExecution", new Type[] { typeof(long), typeof(long) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.EntitySummaryMo>> IBralaVo.PostFencesSearch(DorvoRix.BralaVo.Contracts.EntitySearchRequest request)
        {
            // The search request is the only argument, and the cast names a page of
            // EntitySummaryMo.
            object[] arguments = new object[] { request };
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.EntitySummaryMo>>)requestBuilder.BuildRestResultFuncForMethod("PostFencesSearch", new Type[] { typeof(DorvoRix.BralaVo.Contracts.EntitySearchRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.FirmwareMo> IBralaVo.GetFirmware(long deviceId, int firmwareVersion)
        {
            // firmwareVersion is boxed as an int and the Type array lists typeof(int). Listing
            // typeof(long) would not match the interface method.
            object[] arguments = new object[] { deviceId, firmwareVersion };
            return (Task<DorvoRix.BralaVo.Contracts.FirmwareMo>)requestBuilder.BuildRestResultFuncForMethod("GetFirmware", new Type[] { typeof(long), typeof(int) })(Client, arguments);
        }

        Task<string> IBralaVo.PostFirmware(long deviceId, int firmwareVersion)
        {
            // Same long and int pair as GetFirmware. Only the name string selects the POST
            // variant.
            object[] arguments = new object[] { deviceId, firmwareVersion };
            return (Task<string>)requestBuilder.BuildRestResultFuncForMethod("PostFirmware", new Type[] { typeof(long), typeof(int) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.InventorySummaryMo>> IBralaVo.PostInventoriesAtLocation(long locationId, DorvoRix.BralaVo.Contracts.PagedRequest request)
        {
            // locationId first, then the paging body, in interface order.
            object[] arguments = new object[] { locationId, request };
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.InventorySummaryMo>>)requestBuilder.BuildRestResultFuncForMethod("PostInventoriesAtLocation", new Type[] { typeof(long), typeof(DorvoRix.BralaVo.Contracts.PagedRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.UriMo> IBralaVo.PostInventory(DorvoRix.BralaVo.Contracts.InventorySaveMo request)
        {
            // The InventorySaveMo is the only element, even though the parameter is named request.
            object[] arguments = new object[] { request };
            return (Task<DorvoRix.BralaVo.Contracts.UriMo>)requestBuilder.BuildRestResultFuncForMethod("PostInventory", new Type[] { typeof(DorvoRix.BralaVo.Contracts.InventorySaveMo) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.InventoryCountsMo> IBralaVo.GetInventory(string guid)
        {
            // The guid string is the only argument.
            object[] arguments = new object[] { guid };
            return (Task<DorvoRix.BralaVo.Contracts.InventoryCountsMo>)requestBuilder.BuildRestResultFuncForMethod("GetInventory", new Type[] { typeof(string) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.UnitSummaryMo>> IBralaVo.PostInventoryExpected(string guid, DorvoRix.BralaVo.Contracts.PagedRequest request)
        {
            // A string and a PagedRequest, in that order. The three inventory list forwarders
            // differ only in their name strings and return casts.
            object[] arguments = new object[] { guid, request };
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.UnitSummaryMo>>)requestBuilder.BuildRestResultFuncForMethod("PostInventoryExpected", new Type[] { typeof(string), typeof(DorvoRix.BralaVo.Contracts.PagedRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.UnitSummaryMo>> IBralaVo.PostInventoryMissing(string guid, DorvoRix.BralaVo.Contracts.PagedRequest request)
        {
            // Same argument pair as PostInventoryExpected.
            object[] arguments = new object[] { guid, request };
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.UnitSummaryMo>>)requestBuilder.BuildRestResultFuncForMethod("PostInventoryMissing", new Type[] { typeof(string), typeof(DorvoRix.BralaVo.Contracts.PagedRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.UnitSummaryMo>> IBralaVo.PostInventoryUnexpected(string guid, DorvoRix.BralaVo.Contracts.PagedRequest request)
        {
            // Same argument pair as the other two inventory list forwarders.
            object[] arguments = new object[] { guid, request };
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.UnitSummaryMo>>)requestBuilder.BuildRestResultFuncForMethod("PostInventoryUnexpected", new Type[] { typeof(string), typeof(DorvoRix.BralaVo.Contracts.PagedRequest) })(Client, arguments);
        }

        Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.CustomerLicenseMo>> IBralaVo.GetLicenses()
        {
            object[] arguments = new object[] { };
            // Empty arrays, cast to a list of CustomerLicenseMo.
            return (Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.CustomerLicenseMo>>)requestBuilder.BuildRestResultFuncForMethod("GetLicenses", new Type[] { })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.UnitDamageMo>> IBralaVo.PostDamagesAtLocation(long locationId, DorvoRix.BralaVo.Contracts.PagedRequest pagedRequest)
        {
            // locationId first, then the paging body, matching the Type array.
            object[] arguments = new object[] { locationId, pagedRequest };
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.UnitDamageMo>>)requestBuilder.BuildRestResultFuncForMethod("PostDamagesAtLocation", new Type[] { typeof(long), typeof(DorvoRix.BralaVo.Contracts.PagedRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.CostStockLocationOpenItemsSummaryMo> IBralaVo.GetOpenItemsAtLocation(long locationId)
        {
            // The single long is boxed and forwarded unchanged.
            object[] arguments = new object[] { locationId };
            return (Task<DorvoRix.BralaVo.Contracts.CostStockLocationOpenItemsSummaryMo>)requestBuilder.BuildRestResultFuncForMethod("GetOpenItemsAtLocation", new Type[] { typeof(long) })(Client, arguments);
        }

        Task<bool> IBralaVo.GetLocationsAvailable()
        {
            object[] arguments = new object[] { };
            // Cast to Task of bool, a value type. The builder's task for this method must be of
            // exactly that type.
            return (Task<bool>)requestBuilder.BuildRestResultFuncForMethod("GetLocationsAvailable", new Type[] { })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.CostStockLocationMo> IBralaVo.GetLocationById(long id)
        {
            object[] arguments = new object[] { id };
            // The single long id is forwarded as is.
            return (Task<DorvoRix.BralaVo.Contracts.CostStockLocationMo>)requestBuilder.BuildRestResultFuncForMethod("GetLocationById", new Type[] { typeof(long) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.CostStockLocationMo> IBralaVo.GetCostStockLocationsByQrCode(string qrCode)
        {
            // The QR code string goes into the array as given. Any escaping happens later, when
            // the builder formats the path.
            object[] arguments = new object[] { qrCode };
            return (Task<DorvoRix.BralaVo.Contracts.CostStockLocationMo>)requestBuilder.BuildRestResultFuncForMethod("GetCostStockLocationsByQrCode", new Type[] { typeof(string) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.CostStockLocationMo>> IBralaVo.PostCostStockLocationsSearch(DorvoRix.BralaVo.Contracts.CostStockLocationSearchRequest costStockLocationSearchRequest)
        {
            // The search request is the only argument.
            object[] arguments = new object[] { costStockLocationSearchRequest };
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.CostStockLocationMo>>)requestBuilder.BuildRestResultFuncForMethod("PostCostStockLocationsSearch", new Type[] { typeof(DorvoRix.BralaVo.Contracts.CostStockLocationSearchRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.UnitSummaryMo>> IBralaVo.PostUnitsAtLocation(long locationId, DorvoRix.BralaVo.Contracts.PagedRequest request)
        {
            // locationId first, then the paging body.
            object[] arguments = new object[] { locationId, request };
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.UnitSummaryMo>>)requestBuilder.BuildRestResultFuncForMethod("PostUnitsAtLocation", new Type[] { typeof(long), typeof(DorvoRix.BralaVo.Contracts.PagedRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.OfflineDataWrapper> IBralaVo.GetOfflineData()
        {
            object[] arguments = new object[] { };
            // Empty arrays. The whole offline data set comes back as one OfflineDataWrapper.
            return (Task<DorvoRix.BralaVo.Contracts.OfflineDataWrapper>)requestBuilder.BuildRestResultFuncForMethod("GetOfflineData", new Type[] { })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.UriMo> IBralaVo.PostOfflineData(DorvoRix.BralaVo.Contracts.OfflineDataUpload dataUpload)
        {
            // The upload object is the only element.
            object[] arguments = new object[] { dataUpload };
            return (Task<DorvoRix.BralaVo.Contracts.UriMo>)requestBuilder.BuildRestResultFuncForMethod("PostOfflineData", new Type[] { typeof(DorvoRix.BralaVo.Contracts.OfflineDataUpload) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.OrderPickerResponse>> IBralaVo.GetCslOrders(long cslId, DorvoRix.BralaVo.Contracts.OrderStatus type)
        {
            // cslId is boxed as a long and type as the OrderStatus enum. The Type array lists both
            // so the lookup matches exactly.
            object[] arguments = new object[] { cslId, type };
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.OrderPickerResponse>>)requestBuilder.BuildRestResultFuncForMethod("GetCslOrders", new Type[] { typeof(long), typeof(DorvoRix.BralaVo.Contracts.OrderStatus) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.UriMo> IBralaVo.PostOrderItemSave(DorvoRix.BralaVo.Contracts.SaveOrderItemMo saveOrderItemMo)
        {
            // The order item object is the only element.
            object[] arguments = new object[] { saveOrderItemMo };
            return (Task<DorvoRix.BralaVo.Contracts.UriMo>)requestBuilder.BuildRestResultFuncForMethod("PostOrderItemSave", new Type[] { typeof(DorvoRix.BralaVo.Contracts.SaveOrderItemMo) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.Order> IBralaVo.PostOrderCreate(DorvoRix.BralaVo.Contracts.OrderMo orderMo)
        {
            // The new order is the only element, and the reply is cast to Task of Order.
            object[] arguments = new object[] { orderMo };
            return (Task<DorvoRix.BralaVo.Contracts.Order>)requestBuilder.BuildRestResultFuncForMethod("PostOrderCreate", new Type[] { typeof(DorvoRix.BralaVo.Contracts.OrderMo) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.UriMo> IBralaVo.PutOrderCancel(long orderId)
        {
            // Only the order id is forwarded. The interface sends this PUT without a body.
            object[] arguments = new object[] { orderId };
            return (Task<DorvoRix.BralaVo.Contracts.UriMo>)requestBuilder.BuildRestResultFuncForMethod("PutOrderCancel", new Type[] { typeof(long) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.Order> IBralaVo.GetOrderDetails(long orderId)
        {
            // The order id is boxed as a long and forwarded.
            object[] arguments = new object[] { orderId };
            return (Task<DorvoRix.BralaVo.Contracts.Order>)requestBuilder.BuildRestResultFuncForMethod("GetOrderDetails", new Type[] { typeof(long) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.UriMo> IBralaVo.PutOrderUpdate(long orderId, DorvoRix.BralaVo.Contracts.SaveOrderMo saveOrderMo, DorvoRix.BralaVo.Contracts.OrderStatus type)
        {
            object[] arguments = new object[] { orderId, saveOrderMo, type };
            // Three arguments in interface order, with the body in the middle. The Type array must
            // list them in the same sequence or the lookup fails.
            return (Task<DorvoRix.BralaVo.Contracts.UriMo>)requestBuilder.BuildRestResultFuncForMethod("PutOrderUpdate", new Type[] { typeof(long), typeof(DorvoRix.BralaVo.Contracts.SaveOrderMo), typeof(DorvoRix.BralaVo.Contracts.OrderStatus) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.ResponseRecentOrders>> IBralaVo.GetOrders(DorvoRix.BralaVo.Contracts.OrderRequestType type)
        {
            // The type is OrderRequestType, not OrderStatus. The two enums are distinct types, so
            // the Type array must name this one.
            object[] arguments = new object[] { type };
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.ResponseRecentOrders>>)requestBuilder.BuildRestResultFuncForMethod("GetOrders", new Type[] { typeof(DorvoRix.BralaVo.Contracts.OrderRequestType) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PermissionProfileMo> IBralaVo.GetPermissions()
        {
            object[] arguments = new object[] { };
            // Empty arrays, cast to Task of PermissionProfileMo.
            return (Task<DorvoRix.BralaVo.Contracts.PermissionProfileMo>)requestBuilder.BuildRestResultFuncForMethod("GetPermissions", new Type[] { })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PersonSummaryMo> IBralaVo.GetPerson(long id)
        {
            // The single person id is forwarded as a long.
            object[] arguments = new object[] { id };
            return (Task<DorvoRix.BralaVo.Contracts.PersonSummaryMo>)requestBuilder.BuildRestResultFuncForMethod("GetPerson", new Type[] { typeof(long) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PersonSummaryMo> IBralaVo.PostPersonsScan(DorvoRix.BralaVo.Contracts.EntityScanRequest request)
        {
            // Listing EntityScanRequest in the Type array fits both this method and
            // PostUnitByCode. The name string tells them apart.
            object[] arguments = new object[] { request };
            return (Task<DorvoRix.BralaVo.Contracts.PersonSummaryMo>)requestBuilder.BuildRestResultFuncForMethod("PostPersonsScan", new Type[] { typeof(DorvoRix.BralaVo.Contracts.EntityScanRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.PersonSummaryMo>> IBralaVo.PostPersonsSearch(DorvoRix.BralaVo.Contracts.EntitySearchRequest request)
        {
            // EntitySearchRequest is also the parameter type of PostFencesSearch and
            // PostUnitsSearch. The name string picks this one.
            object[] arguments = new object[] { request };
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.PersonSummaryMo>>)requestBuilder.BuildRestResultFuncForMethod("PostPersonsSearch", new Type[] { typeof(DorvoRix.BralaVo.Contracts.EntitySearchRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.ProjectCodeMo> IBralaVo.PostProjectsScan(DorvoRix.BralaVo.Contracts.ProjectCodeScanRequest request)
        {
            // The project scan request is the only argument.
            object[] arguments = new object[] { request };
            return (Task<DorvoRix.BralaVo.Contracts.ProjectCodeMo>)requestBuilder.BuildRestResultFuncForMethod("PostProjectsScan", new Type[] { typeof(DorvoRix.BralaVo.Contracts.ProjectCodeScanRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.ProjectCodeMo>> IBralaVo.PostProjectsSearch(DorvoRix.BralaVo.Contracts.ProjectCodeSearchRequest request)
        {
            // The project search request is the only argument, and the cast names a page of
            // ProjectCodeMo.
            object[] arguments = new object[] { request };
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.ProjectCodeMo>>)requestBuilder.BuildRestResultFuncForMethod("PostProjectsSearch", new Type[] { typeof(DorvoRix.BralaVo.Contracts.ProjectCodeSearchRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.ProjectCodeMo> IBralaVo.GetProjectBySite(long siteId)
        {
            // Only the site id is forwarded. The interface sends this POST with no body.
            object[] arguments = new object[] { siteId };
            return (Task<DorvoRix.BralaVo.Contracts.ProjectCodeMo>)requestBuilder.BuildRestResultFuncForMethod("GetProjectBySite", new Type[] { typeof(long) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PersonSummaryMo> IBralaVo.GetRelatedPerson()
        {
            object[] arguments = new object[] { };
            // Empty arrays, cast to a single PersonSummaryMo.
            return (Task<DorvoRix.BralaVo.Contracts.PersonSummaryMo>)requestBuilder.BuildRestResultFuncForMethod("GetRelatedPerson", new Type[] { })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.ReverseGeocodingResponse> IBralaVo.PostReverseGeocoding(DorvoRix.BralaVo.Contracts.ReverseGeocodingRequest request)
        {
            object[] arguments = new object[] { request };
            // The geocoding request is the only argument.
            return (Task<DorvoRix.BralaVo.Contracts.ReverseGeocodingResponse>)requestBuilder.BuildRestResultFuncForMethod("PostReverseGeocoding", new Type[] { typeof(DorvoRix.BralaVo.Contracts.ReverseGeocodingRequest) })(Client, arguments);
        }

        Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.ScheduleSummaryMo>> IBralaVo.PostLoadSchedules(DorvoRix.BralaVo.Contracts.UnitSchedulesRequest unitSchedulesRequest)
        {
            object[] arguments = new object[] { unitSchedulesRequest };
            // The schedules request is the only argument, and the reply is cast to a list of
            // ScheduleSummaryMo.
            return (Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.ScheduleSummaryMo>>)requestBuilder.BuildRestResultFuncForMethod("PostLoadSchedules", new Type[] { typeof(DorvoRix.BralaVo.Contracts.UnitSchedulesRequest) })(Client, arguments);
        }

        Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.UnitScheduleDueMo>> IBralaVo.GetSchedules(long assetId)
        {
            // The single long asset id is forwarded.
            object[] arguments = new object[] { assetId };
            return (Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.UnitScheduleDueMo>>)requestBuilder.BuildRestResultFuncForMethod("GetSchedules", new Type[] { typeof(long) })(Client, arguments);
        }

        Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.ScheduleSummaryMo>> IBralaVo.PostSchedule(DorvoRix.BralaVo.Contracts.UnitsSchedulesRequest unitsSchedulesRequest)
        {
            object[] arguments = new object[] { unitsSchedulesRequest };
            // Shares the name "PostSchedule" with the forwarder below. Only this Type array,
            // holding the request type, selects the body-taking overload.
            return (Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.ScheduleSummaryMo>>)requestBuilder.BuildRestResultFuncForMethod("PostSchedule", new Type[] { typeof(DorvoRix.BralaVo.Contracts.UnitsSchedulesRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.UnitScheduleDueMo>> IBralaVo.PostSchedulesNextDue(DorvoRix.BralaVo.Contracts.ScheduleNextDueRequest scheduleNextDueRequest)
        {
            // The next-due request is the only argument, and the cast names a page of
            // UnitScheduleDueMo.
            object[] arguments = new object[] { scheduleNextDueRequest };
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.UnitScheduleDueMo>>)requestBuilder.BuildRestResultFuncForMethod("PostSchedulesNextDue", new Type[] { typeof(DorvoRix.BralaVo.Contracts.ScheduleNextDueRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.ScheduleMo> IBralaVo.GetSchedule(long scheduleId)
        {
            // The single long schedule id is forwarded. GetSchedules also takes one long, but its
            // name string differs.
            object[] arguments = new object[] { scheduleId };
            return (Task<DorvoRix.BralaVo.Contracts.ScheduleMo>)requestBuilder.BuildRestResultFuncForMethod("GetSchedule", new Type[] { typeof(long) })(Client, arguments);
        }

        Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.ScheduleDetail>> IBralaVo.PostSchedule(long scheduleId)
        {
            object[] arguments = new object[] { scheduleId };
            // The same name as above, but the Type array holds a single long, so the builder
            // resolves the overload that takes only a path id.
            return (Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.ScheduleDetail>>)requestBuilder.BuildRestResultFuncForMethod("PostSchedule", new Type[] { typeof(long) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.UriMo> IBralaVo.PostScheduleChecklistItem(long scheduleId, long itemId, DorvoRix.BralaVo.Contracts.NewCustomFieldValueMo newValue)
        {
            object[] arguments = new object[] { scheduleId, itemId, newValue };
            // Three arguments, packed in the same order the interface declares.
            return (Task<DorvoRix.BralaVo.Contracts.UriMo>)requestBuilder.BuildRestResultFuncForMethod("PostScheduleChecklistItem", new Type[] { typeof(long), typeof(long), typeof(DorvoRix.BralaVo.Contracts.NewCustomFieldValueMo) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.SiteMo> IBralaVo.PostSitesScan(DorvoRix.BralaVo.Contracts.SiteScanRequest request)
        {
            // The site scan request is the only argument.
            object[] arguments = new object[] { request };
            return (Task<DorvoRix.BralaVo.Contracts.SiteMo>)requestBuilder.BuildRestResultFuncForMethod("PostSitesScan", new Type[] { typeof(DorvoRix.BralaVo.Contracts.SiteScanRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.SiteMo>> IBralaVo.PostSitesSearch(DorvoRix.BralaVo.Contracts.SiteSearchRequest request)
        {
            // The site search request is the only argument.
            object[] arguments = new object[] { request };
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.SiteMo>>)requestBuilder.BuildRestResultFuncForMethod("PostSitesSearch", new Type[] { typeof(DorvoRix.BralaVo.Contracts.SiteSearchRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.EntityDetailResponse> IBralaVo.PostEntityDetails(DorvoRix.BralaVo.Contracts.EntityDetailRequest request)
        {
            // The entity detail request is the only argument, and the reply is cast to
            // EntityDetailResponse.
            object[] arguments = new object[] { request };
            return (Task<DorvoRix.BralaVo.Contracts.EntityDetailResponse>)requestBuilder.BuildRestResultFuncForMethod("PostEntityDetails", new Type[] { typeof(DorvoRix.BralaVo.Contracts.EntityDetailRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.LocationGeoInfo> IBralaVo.GetLocationGeoInfo(long locationId)
        {
            // The single long location id is forwarded.
            object[] arguments = new object[] { locationId };
            return (Task<DorvoRix.BralaVo.Contracts.LocationGeoInfo>)requestBuilder.BuildRestResultFuncForMethod("GetLocationGeoInfo", new Type[] { typeof(long) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.LocationSearchItem>> IBralaVo.PostSearchLocations(DorvoRix.BralaVo.Contracts.LocationSearchRequest request)
        {
            // The location search request is the only argument, and the cast names a page of
            // LocationSearchItem.
            object[] arguments = new object[] { request };
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.LocationSearchItem>>)requestBuilder.BuildRestResultFuncForMethod("PostSearchLocations", new Type[] { typeof(DorvoRix.BralaVo.Contracts.LocationSearchRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.GroupMo>> IBralaVo.PostSearchGroups(DorvoRix.BralaVo.Contracts.CommonSearchRequest request)
        {
            // CommonSearchRequest is also taken by PostSearchTypes. The name string selects the
            // groups call.
            object[] arguments = new object[] { request };
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.GroupMo>>)requestBuilder.BuildRestResultFuncForMethod("PostSearchGroups", new Type[] { typeof(DorvoRix.BralaVo.Contracts.CommonSearchRequest) })(Client, arguments);
        }

        Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.LiveTrackingFilterMo>> IBralaVo.GetLiveTrackingFilters()
        {
            object[] arguments = new object[] { };
            // Empty arrays, cast to a list of LiveTrackingFilterMo.
            return (Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.LiveTrackingFilterMo>>)requestBuilder.BuildRestResultFuncForMethod("GetLiveTrackingFilters", new Type[] { })(Client, arguments);
        }

        Task<bool> IBralaVo.PostDeleteMessage(DorvoRix.BralaVo.Contracts.MessageChangeRequest request)
        {
            object[] arguments = new object[] { request };
            // PostMarkMessageAsRead takes the same MessageChangeRequest and also returns bool, so
            // only the name strings distinguish the two forwarders.
            return (Task<bool>)requestBuilder.BuildRestResultFuncForMethod("PostDeleteMessage", new Type[] { typeof(DorvoRix.BralaVo.Contracts.MessageChangeRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.EntityMessage>> IBralaVo.PostEntityMessages(DorvoRix.BralaVo.Contracts.EntityMessageRequest request)
        {
            object[] arguments = new object[] { request };
            // The entity message request is the only argument.
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.EntityMessage>>)requestBuilder.BuildRestResultFuncForMethod("PostEntityMessages", new Type[] { typeof(DorvoRix.BralaVo.Contracts.EntityMessageRequest) })(Client, arguments);
        }

        Task<bool> IBralaVo.PostMarkMessageAsRead(DorvoRix.BralaVo.Contracts.MessageChangeRequest request)
        {
            object[] arguments = new object[] { request };
            // Same request type and return type as PostDeleteMessage. Only this name string
            // differs.
            return (Task<bool>)requestBuilder.BuildRestResultFuncForMethod("PostMarkMessageAsRead", new Type[] { typeof(DorvoRix.BralaVo.Contracts.MessageChangeRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.MessagesOverviewItem>> IBralaVo.PostMessagesOverview(DorvoRix.BralaVo.Contracts.PagedRequest request)
        {
            object[] arguments = new object[] { request };
            // The PagedRequest is the only argument, and the cast names a page of
            // MessagesOverviewItem.
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.MessagesOverviewItem>>)requestBuilder.BuildRestResultFuncForMethod("PostMessagesOverview", new Type[] { typeof(DorvoRix.BralaVo.Contracts.PagedRequest) })(Client, arguments);
        }

        Task<System.Collections.Generic.List<string>> IBralaVo.GetQuickMessages()
        {
            object[] arguments = new object[] { };
            // Empty arrays, cast to a list of strings.
            return (Task<System.Collections.Generic.List<string>>)requestBuilder.BuildRestResultFuncForMethod("GetQuickMessages", new Type[] { })(Client, arguments);
        }

        Task<long?> IBralaVo.PostSendMessage(DorvoRix.BralaVo.Contracts.SendMessageRequest request)
        {
            object[] arguments = new object[] { request };
            // Cast to Task of long?. A null id in the reply passes through to the caller
            // unchanged.
            return (Task<long?>)requestBuilder.BuildRestResultFuncForMethod("PostSendMessage", new Type[] { typeof(DorvoRix.BralaVo.Contracts.SendMessageRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.GeneralSearchResponseItem>> IBralaVo.PostSearchEntities(DorvoRix.BralaVo.Contracts.GeneralSearchRequest request)
        {
            object[] arguments = new object[] { request };
            // The general search request is the only argument.
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.GeneralSearchResponseItem>>)requestBuilder.BuildRestResultFuncForMethod("PostSearchEntities", new Type[] { typeof(DorvoRix.BralaVo.Contracts.GeneralSearchRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.EntityDetailResponse> IBralaVo.PostEntityByCode(DorvoRix.BralaVo.Contracts.CodeSearchRequest request)
        {
            object[] arguments = new object[] { request };
            // The code search request is the only argument. The cast is the same
            // EntityDetailResponse used by PostEntityDetails.
            return (Task<DorvoRix.BralaVo.Contracts.EntityDetailResponse>)requestBuilder.BuildRestResultFuncForMethod("PostEntityByCode", new Type[] { typeof(DorvoRix.BralaVo.Contracts.CodeSearchRequest) })(Client, arguments);
        }

        Task<bool> IBralaVo.PostDeleteTask(DorvoRix.BralaVo.Contracts.TaskDeleteRequest request)
        {
            object[] arguments = new object[] { request };
            // The task delete request is the only argument, and the result is a bool.
            return (Task<bool>)requestBuilder.BuildRestResultFuncForMethod("PostDeleteTask", new Type[] { typeof(DorvoRix.BralaVo.Contracts.TaskDeleteRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.EntityTasksOverviewItem>> IBralaVo.PostEntityTasksOverview(DorvoRix.BralaVo.Contracts.PagedRequest request)
        {
            object[] arguments = new object[] { request };
            // A lone PagedRequest, like PostMessagesOverview and PostTasksOverview. The name
            // strings keep them apart.
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.EntityTasksOverviewItem>>)requestBuilder.BuildRestResultFuncForMethod("PostEntityTasksOverview", new Type[] { typeof(DorvoRix.BralaVo.Contracts.PagedRequest) })(Client, arguments);
        }

        Task<long?> IBralaVo.PostSendTask(DorvoRix.BralaVo.Contracts.SendTaskRequest request)
        {
            object[] arguments = new object[] { request };
            // Cast to Task of long?, as with PostSendMessage.
            return (Task<long?>)requestBuilder.BuildRestResultFuncForMethod("PostSendTask", new Type[] { typeof(DorvoRix.BralaVo.Contracts.SendTaskRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.TaskDetails> IBralaVo.GetTaskDetails(long taskId)
        {
            object[] arguments = new object[] { taskId };
            // The single long task id is forwarded.
            return (Task<DorvoRix.BralaVo.Contracts.TaskDetails>)requestBuilder.BuildRestResultFuncForMethod("GetTaskDetails", new Type[] { typeof(long) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.TasksOverviewItem>> IBralaVo.PostTasksOverview(DorvoRix.BralaVo.Contracts.PagedRequest request)
        {
            object[] arguments = new object[] { request };
            // A lone PagedRequest again. This name string selects the tasks overview route.
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.TasksOverviewItem>>)requestBuilder.BuildRestResultFuncForMethod("PostTasksOverview", new Type[] { typeof(DorvoRix.BralaVo.Contracts.PagedRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.TaskStatusSummary> IBralaVo.GetTasksSummary()
        {
            object[] arguments = new object[] { };
            // Empty arrays, cast to Task of TaskStatusSummary.
            return (Task<DorvoRix.BralaVo.Contracts.TaskStatusSummary>)requestBuilder.BuildRestResultFuncForMethod("GetTasksSummary", new Type[] { })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.SingleEntityTypeMo>> IBralaVo.PostSearchTypes(DorvoRix.BralaVo.Contracts.CommonSearchRequest request)
        {
            object[] arguments = new object[] { request };
            // CommonSearchRequest again. This name string selects the types search rather than the
            // groups search.
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.SingleEntityTypeMo>>)requestBuilder.BuildRestResultFuncForMethod("PostSearchTypes", new Type[] { typeof(DorvoRix.BralaVo.Contracts.CommonSearchRequest) })(Client, arguments);
        }

        Task<long?> IBralaVo.PostSkuCreate(DorvoRix.BralaVo.Contracts.StockKeepingUnitCreateRequest stockKeepingUnitCreateRequest)
        {
            object[] arguments = new object[] { stockKeepingUnitCreateRequest };
            // Cast to Task of long?. The new SKU id can come back as null.
            return (Task<long?>)requestBuilder.BuildRestResultFuncForMethod("PostSkuCreate", new Type[] { typeof(DorvoRix.BralaVo.Contracts.StockKeepingUnitCreateRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.StockKeepingUnitMo> IBralaVo.GetSkuById(long id)
        {
            object[] arguments = new object[] { id };
            // The single long id is forwarded.
            return (Task<DorvoRix.BralaVo.Contracts.StockKeepingUnitMo>)requestBuilder.BuildRestResultFuncForMethod("GetSkuById", new Type[] { typeof(long) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.UriMo> IBralaVo.PutSkuById(long id, DorvoRix.BralaVo.Contracts.StockKeepingUnitUpdateRequest stockKeepingUnitUpdateRequest)
        {
            object[] arguments = new object[] { id, stockKeepingUnitUpdateRequest };
            // id first, then the update request, matching the Type array order.
            return (Task<DorvoRix.BralaVo.Contracts.UriMo>)requestBuilder.BuildRestResultFuncForMethod("PutSkuById", new Type[] { typeof(long), typeof(DorvoRix.BralaVo.Contracts.StockKeepingUnitUpdateRequest) })(Client, arguments);
        }

        Task IBralaVo.DeleteSkuById(long id)
        {
            object[] arguments = new object[] { id };
            // Non-generic Task cast, matching the interface's DELETE with no result.
            return (Task)requestBuilder.BuildRestResultFuncForMethod("DeleteSkuById", new Type[] { typeof(long) })(Client, arguments);
        }

        Task<string> IBralaVo.GetBatteryInstructions()
        {
            object[] arguments = new object[] { };
            // Empty arrays, cast to Task of string.
            return (Task<string>)requestBuilder.BuildRestResultFuncForMethod("GetBatteryInstructions", new Type[] { })(Client, arguments);
        }

        Task IBralaVo.PostBatteryLink(DorvoRix.BralaVo.Contracts.BatteryLinkRequest batteryLinkRequest)
        {
            object[] arguments = new object[] { batteryLinkRequest };
            // Non-generic Task, so no reply body is read.
            return (Task)requestBuilder.BuildRestResultFuncForMethod("PostBatteryLink", new Type[] { typeof(DorvoRix.BralaVo.Contracts.BatteryLinkRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.BatteryInfoResponse> IBralaVo.GetBatteryTypes()
        {
            object[] arguments = new object[] { };
            // Empty arrays, cast to Task of BatteryInfoResponse.
            return (Task<DorvoRix.BralaVo.Contracts.BatteryInfoResponse>)requestBuilder.BuildRestResultFuncForMethod("GetBatteryTypes", new Type[] { })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.TagInfoResponse> IBralaVo.PostTagInfo(DorvoRix.BralaVo.Contracts.TagInfoRequest tagInfoRequest)
        {
            object[] arguments = new object[] { tagInfoRequest };
            // The tag info request is the only argument.
            return (Task<DorvoRix.BralaVo.Contracts.TagInfoResponse>)requestBuilder.BuildRestResultFuncForMethod("PostTagInfo", new Type[] { typeof(DorvoRix.BralaVo.Contracts.TagInfoRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.TagLinkResponse> IBralaVo.PostTagLink(DorvoRix.BralaVo.Contracts.TagLinkRequest tagLinkRequest)
        {
            object[] arguments = new object[] { tagLinkRequest };
            // The tag link request is the only argument, and the reply is cast to TagLinkResponse.
            return (Task<DorvoRix.BralaVo.Contracts.TagLinkResponse>)requestBuilder.BuildRestResultFuncForMethod("PostTagLink", new Type[] { typeof(DorvoRix.BralaVo.Contracts.TagLinkRequest) })(Client, arguments);
        }

        Task IBralaVo.PostTagUnlink(DorvoRix.BralaVo.Contracts.TagUnlinkRequest tagUnlinkRequest)
        {
            object[] arguments = new object[] { tagUnlinkRequest };
            // Non-generic Task, so no reply body is read.
            return (Task)requestBuilder.BuildRestResultFuncForMethod("PostTagUnlink", new Type[] { typeof(DorvoRix.BralaVo.Contracts.TagUnlinkRequest) })(Client, arguments);
        }

        Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.UnlinkReasonMo>> IBralaVo.GetUnlinkReasons()
        {
            object[] arguments = new object[] { };
            // Empty arrays, cast to a list of UnlinkReasonMo.
            return (Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.UnlinkReasonMo>>)requestBuilder.BuildRestResultFuncForMethod("GetUnlinkReasons", new Type[] { })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.CheckinMo> IBralaVo.GetTimeCheckinDetails(long checkinId)
        {
            object[] arguments = new object[] { checkinId };
            // The single long check-in id is forwarded.
            return (Task<DorvoRix.BralaVo.Contracts.CheckinMo>)requestBuilder.BuildRestResultFuncForMethod("GetTimeCheckinDetails", new Type[] { typeof(long) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.TimeCheckinStateResponse> IBralaVo.GetTimeCheckinState(DorvoRix.BralaVo.Contracts.TimeCheckinStateRequest request)
        {
            object[] arguments = new object[] { request };
            // The state request goes in as the only argument, matching the interface's POST with a
            // body.
            return (Task<DorvoRix.BralaVo.Contracts.TimeCheckinStateResponse>)requestBuilder.BuildRestResultFuncForMethod("GetTimeCheckinState", new Type[] { typeof(DorvoRix.BralaVo.Contracts.TimeCheckinStateRequest) })(Client, arguments);
        }

        Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.CheckinMo>> IBralaVo.GetTimeCheckinsToday(long personId)
        {
            object[] arguments = new object[] { personId };
            // The single long person id is forwarded, and the reply is cast to a list of
            // CheckinMo.
            return (Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.CheckinMo>>)requestBuilder.BuildRestResultFuncForMethod("GetTimeCheckinsToday", new Type[] { typeof(long) })(Client, arguments);
        }

        Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.CheckinMo>> IBralaVo.PostTimeCheckinsPerson(DorvoRix.BralaVo.Contracts.TimeCheckinPersonRequest request)
        {
            object[] arguments = new object[] { request };
            return (Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.CheckinMo>>)requestBuilder.BuildRestResultFuncForMethod("PostTimeCheckinsPerson", new Type[] { typeof(DorvoRix.BralaVo.Contracts.TimeCheckinPersonRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.TimeConfigMo> IBralaVo.GetTimeConfig()
        {
            object[] arguments = new object[] { };
            // Empty arrays, cast to Task of TimeConfigMo.
            return (Task<DorvoRix.BralaVo.Contracts.TimeConfigMo>)requestBuilder.BuildRestResultFuncForMethod("GetTimeConfig", new Type[] { })(Client, arguments);
        }

        Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.TimeIdentificationResponse>> IBralaVo.PostTimeIdentification(DorvoRix.BralaVo.Contracts.TimeIdentificationMo request)
        {
            object[] arguments = new object[] { request };
            // PutTimeIdentification takes the same TimeIdentificationMo after a long, so the Type
            // arrays and the name strings both differ between the two methods.
            return (Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.TimeIdentificationResponse>>)requestBuilder.BuildRestResultFuncForMethod("PostTimeIdentification", new Type[] { typeof(DorvoRix.BralaVo.Contracts.TimeIdentificationMo) })(Client, arguments);
        }

        Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.TimeIdentificationResponse>> IBralaVo.PutTimeIdentification(long identificationId, DorvoRix.BralaVo.Contracts.TimeIdentificationMo request)
        {
            // identificationId first, then the body, in interface order.
            object[] arguments = new object[] { identificationId, request };
            return (Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.TimeIdentificationResponse>>)requestBuilder.BuildRestResultFuncForMethod("PutTimeIdentification", new Type[] { typeof(long), typeof(DorvoRix.BralaVo.Contracts.TimeIdentificationMo) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.UriMo> IBralaVo.DeleteTimeIdentification(long identificationId)
        {
            // Only the long identification id is forwarded. The reply is still cast to Task of
            // UriMo.
            object[] arguments = new object[] { identificationId };
            return (Task<DorvoRix.BralaVo.Contracts.UriMo>)requestBuilder.BuildRestResultFuncForMethod("DeleteTimeIdentification", new Type[] { typeof(long) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.TimeIdentificationMo> IBralaVo.PostChangeDriver(DorvoRix.BralaVo.Contracts.PersonDriverRequest request)
        {
            object[] arguments = new object[] { request };
            // The driver request is the only argument, and the reply is cast to
            // TimeIdentificationMo.
            return (Task<DorvoRix.BralaVo.Contracts.TimeIdentificationMo>)requestBuilder.BuildRestResultFuncForMethod("PostChangeDriver", new Type[] { typeof(DorvoRix.BralaVo.Contracts.PersonDriverRequest) })(Client, arguments);
        }

        Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.TimeIdentificationResponse>> IBralaVo.PostLeaveVehicle(DorvoRix.BralaVo.Contracts.LeaveVehicleRequest request)
        {
            object[] arguments = new object[] { request };
            // The leave-vehicle request is the only argument.
            return (Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.TimeIdentificationResponse>>)requestBuilder.BuildRestResultFuncForMethod("PostLeaveVehicle", new Type[] { typeof(DorvoRix.BralaVo.Contracts.LeaveVehicleRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.CheckinResponse> IBralaVo.PostAdHocCheckin(DorvoRix.BralaVo.Contracts.AdHocCheckinRequest request)
        {
            object[] arguments = new object[] { request };
            // The ad hoc check-in request is the only argument, and the cast is the same
            // CheckinResponse used by PostCheckin.
            return (Task<DorvoRix.BralaVo.Contracts.CheckinResponse>)requestBuilder.BuildRestResultFuncForMethod("PostAdHocCheckin", new Type[] { typeof(DorvoRix.BralaVo.Contracts.AdHocCheckinRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.CreatePersonResponse> IBralaVo.PostTimeCreatePerson(DorvoRix.BralaVo.Contracts.CreatePersonRequest request)
        {
            object[] arguments = new object[] { request };
            // The create-person request is the only argument.
            return (Task<DorvoRix.BralaVo.Contracts.CreatePersonResponse>)requestBuilder.BuildRestResultFuncForMethod("PostTimeCreatePerson", new Type[] { typeof(DorvoRix.BralaVo.Contracts.CreatePersonRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PersonTimeStateMo> IBralaVo.GetTimeCurrentState(long personId)
        {
            object[] arguments = new object[] { personId };
            // The single long person id is forwarded.
            return (Task<DorvoRix.BralaVo.Contracts.PersonTimeStateMo>)requestBuilder.BuildRestResultFuncForMethod("GetTimeCurrentState", new Type[] { typeof(long) })(Client, arguments);
        }

        Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.TimeIdentificationMo>> IBralaVo.GetTimeStatusHistory(long personId, DorvoRix.BralaVo.Contracts.StatusHistoryRequest request)
        {
            object[] arguments = new object[] { personId, request };
            // personId first, then the history request, matching the Type array order.
            return (Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.TimeIdentificationMo>>)requestBuilder.BuildRestResultFuncForMethod("GetTimeStatusHistory", new Type[] { typeof(long), typeof(DorvoRix.BralaVo.Contracts.StatusHistoryRequest) })(Client, arguments);
        }

        Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.TimeStatusMo>> IBralaVo.PostTimeStatuses(DorvoRix.BralaVo.Contracts.TimeStatusRequest timeStatusRequest)
        {
            object[] arguments = new object[] { timeStatusRequest };
            // The status request is the only argument, and the reply is cast to a list of
            // TimeStatusMo.
            return (Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.TimeStatusMo>>)requestBuilder.BuildRestResultFuncForMethod("PostTimeStatuses", new Type[] { typeof(DorvoRix.BralaVo.Contracts.TimeStatusRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.TimeStatusDetailsMo> IBralaVo.PostTimeStatusesDetails(long statusId, DorvoRix.BralaVo.Contracts.TimeStatusDetailsRequest timeStatusDetailsRequest)
        {
            // statusId first, then the details request, in interface order.
            object[] arguments = new object[] { statusId, timeStatusDetailsRequest };
            return (Task<DorvoRix.BralaVo.Contracts.TimeStatusDetailsMo>)requestBuilder.BuildRestResultFuncForMethod("PostTimeStatusesDetails", new Type[] { typeof(long), typeof(DorvoRix.BralaVo.Contracts.TimeStatusDetailsRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.ActivityAccessResponse> IBralaVo.PostTimeRegistrationActivitiesHasAccess(DorvoRix.BralaVo.Contracts.ActivityAccessRequest activityAccessRequest)
        {
            object[] arguments = new object[] { activityAccessRequest };
            // The access request is the only argument.
            return (Task<DorvoRix.BralaVo.Contracts.ActivityAccessResponse>)requestBuilder.BuildRestResultFuncForMethod("PostTimeRegistrationActivitiesHasAccess", new Type[] { typeof(DorvoRix.BralaVo.Contracts.ActivityAccessRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.ActivityMo>> IBralaVo.PostTimeRegistrationActivities(DorvoRix.BralaVo.Contracts.ActivitySearchRequest activitySearchRequest)
        {
            object[] arguments = new object[] { activitySearchRequest };
            // The activity search request is the only argument, and the cast names a page of
            // ActivityMo.
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.ActivityMo>>)requestBuilder.BuildRestResultFuncForMethod("PostTimeRegistrationActivities", new Type[] { typeof(DorvoRix.BralaVo.Contracts.ActivitySearchRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.HoursBatchResponse> IBralaVo.PostTimeRegistrationSetBatchHours(DorvoRix.BralaVo.Contracts.HoursBatchRequest hoursBatchRequest)
        {
            object[] arguments = new object[] { hoursBatchRequest };
            // The batch hours request is the only argument.
            return (Task<DorvoRix.BralaVo.Contracts.HoursBatchResponse>)requestBuilder.BuildRestResultFuncForMethod("PostTimeRegistrationSetBatchHours", new Type[] { typeof(DorvoRix.BralaVo.Contracts.HoursBatchRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.LockStatusResponse> IBralaVo.PostTimeRegistrationCheckLocked(DorvoRix.BralaVo.Contracts.CheckLockStatusRequest checkLockStatusRequest)
        {
            object[] arguments = new object[] { checkLockStatusRequest };
            // The lock check request is the only argument.
            return (Task<DorvoRix.BralaVo.Contracts.LockStatusResponse>)requestBuilder.BuildRestResultFuncForMethod("PostTimeRegistrationCheckLocked", new Type[] { typeof(DorvoRix.BralaVo.Contracts.CheckLockStatusRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.DayDetailResponse> IBralaVo.PostTimeRegistrationDayDetail(DorvoRix.BralaVo.Contracts.DayDetailRequest dayDetailRequest)
        {
            object[] arguments = new object[] { dayDetailRequest };
            // The day detail request is the only argument.
            return (Task<DorvoRix.BralaVo.Contracts.DayDetailResponse>)requestBuilder.BuildRestResultFuncForMethod("PostTimeRegistrationDayDetail", new Type[] { typeof(DorvoRix.BralaVo.Contracts.DayDetailRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.DetailDataResponse> IBralaVo.PostTimeRegistrationWeekDetail(DorvoRix.BralaVo.Contracts.WeekDetailRequest weekDetailRequest)
        {
            object[] arguments = new object[] { weekDetailRequest };
            // Both the week and month forwarders cast to DetailDataResponse. Their Type arrays
            // name different request types.
            return (Task<DorvoRix.BralaVo.Contracts.DetailDataResponse>)requestBuilder.BuildRestResultFuncForMethod("PostTimeRegistrationWeekDetail", new Type[] { typeof(DorvoRix.BralaVo.Contracts.WeekDetailRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.DetailDataResponse> IBralaVo.PostTimeRegistrationMonthDetail(DorvoRix.BralaVo.Contracts.MonthDetailRequest monthDetailRequest)
        {
            object[] arguments = new object[] { monthDetailRequest };
            // Month counterpart of the week forwarder. The name string and the MonthDetailRequest
            // type select it.
            return (Task<DorvoRix.BralaVo.Contracts.DetailDataResponse>)requestBuilder.BuildRestResultFuncForMethod("PostTimeRegistrationMonthDetail", new Type[] { typeof(DorvoRix.BralaVo.Contracts.MonthDetailRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.MobilityResponse> IBralaVo.PostTimeRegistrationAddMobilityHours(DorvoRix.BralaVo.Contracts.AddMobilityRequest addMobilityRequest)
        {
            object[] arguments = new object[] { addMobilityRequest };
            // The add-mobility request is the only argument, and the reply is cast to
            // MobilityResponse.
            return (Task<DorvoRix.BralaVo.Contracts.MobilityResponse>)requestBuilder.BuildRestResultFuncForMethod("PostTimeRegistrationAddMobilityHours", new Type[] { typeof(DorvoRix.BralaVo.Contracts.AddMobilityRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.MobilityResponse> IBralaVo.PostTimeRegistrationDeleteMobilityEnrty(DorvoRix.BralaVo.Contracts.RemoveMobilityRequest removeMobilityRequest)
        {
            object[] arguments = new object[] { removeMobilityRequest };
            // The name string keeps the exact spelling used in the interface. Correcting it in
            // only one place would stop the builder from finding the method.
            return (Task<DorvoRix.BralaVo.Contracts.MobilityResponse>)requestBuilder.BuildRestResultFuncForMethod("PostTimeRegistrationDeleteMobilityEnrty", new Type[] { typeof(DorvoRix.BralaVo.Contracts.RemoveMobilityRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.SetPauseResponse> IBralaVo.PostTimeRegistrationSetPauseTime(DorvoRix.BralaVo.Contracts.SetPauseTimeRequest setPauseTimeRequest)
        {
            object[] arguments = new object[] { setPauseTimeRequest };
            // The pause time request is the only argument.
            return (Task<DorvoRix.BralaVo.Contracts.SetPauseResponse>)requestBuilder.BuildRestResultFuncForMethod("PostTimeRegistrationSetPauseTime", new Type[] { typeof(DorvoRix.BralaVo.Contracts.SetPauseTimeRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.ProjectMo>> IBralaVo.PostTimeRegistrationProjects(DorvoRix.BralaVo.Contracts.ProjectSearchRequest projectSearchRequest)
        {
            object[] arguments = new object[] { projectSearchRequest };
            // The project search request is the only argument, and the cast names a page of
            // ProjectMo.
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.ProjectMo>>)requestBuilder.BuildRestResultFuncForMethod("PostTimeRegistrationProjects", new Type[] { typeof(DorvoRix.BralaVo.Contracts.ProjectSearchRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.ConfigurationMo> IBralaVo.GetTimeRegistrationConfiguration()
        {
            object[] arguments = new object[] { };
            // Empty arrays, cast to Task of ConfigurationMo.
            return (Task<DorvoRix.BralaVo.Contracts.ConfigurationMo>)requestBuilder.BuildRestResultFuncForMethod("GetTimeRegistrationConfiguration", new Type[] { })(Client, arguments);
        }

        Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.PersonMo>> IBralaVo.GetSubordinates()
        {
            object[] arguments = new object[] { };
            // Empty arrays, cast to a list of PersonMo.
            return (Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.PersonMo>>)requestBuilder.BuildRestResultFuncForMethod("GetSubordinates", new Type[] { })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.SetWorkHoursResponse> IBralaVo.PostTimeRegistrationDeleteWorkHours(DorvoRix.BralaVo.Contracts.DeleteWorkHoursRequest deleteWorkHoursRequest)
        {
            object[] arguments = new object[] { deleteWorkHoursRequest };
            // Two delete forwarders sit side by side. Each one passes its own name string and body
            // type, so each resolves to its own interface method.
            return (Task<DorvoRix.BralaVo.Contracts.SetWorkHoursResponse>)requestBuilder.BuildRestResultFuncForMethod("PostTimeRegistrationDeleteWorkHours", new Type[] { typeof(DorvoRix.BralaVo.Contracts.DeleteWorkHoursRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.SetWorkHoursResponse> IBralaVo.PostTimeRegistrationDeleteWorkHoursBatch(DorvoRix.BralaVo.Contracts.BatchDeleteWorkHoursRequest batchDeleteWorkHoursRequest)
        {
            object[] arguments = new object[] { batchDeleteWorkHoursRequest };
            // The batch delete request is the only argument, and it shares the
            // SetWorkHoursResponse cast with the single delete.
            return (Task<DorvoRix.BralaVo.Contracts.SetWorkHoursResponse>)requestBuilder.BuildRestResultFuncForMethod("PostTimeRegistrationDeleteWorkHoursBatch", new Type[] { typeof(DorvoRix.BralaVo.Contracts.BatchDeleteWorkHoursRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.SetWorkHoursResponse> IBralaVo.PostTimeRegistrationSetWorkHours(DorvoRix.BralaVo.Contracts.SetWorkHoursRequest setWorkhoursRequest)
        {
            object[] arguments = new object[] { setWorkhoursRequest };
            // The set-hours request is the only argument. Its parameter is spelled
            // setWorkhoursRequest, as in the interface.
            return (Task<DorvoRix.BralaVo.Contracts.SetWorkHoursResponse>)requestBuilder.BuildRestResultFuncForMethod("PostTimeRegistrationSetWorkHours", new Type[] { typeof(DorvoRix.BralaVo.Contracts.SetWorkHoursRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.PersonDayItemMo>> IBralaVo.PostTimeRegistrationOverview(DorvoRix.BralaVo.Contracts.OverviewRequest overviewRequest)
        {
            object[] arguments = new object[] { overviewRequest };
            // The overview request is the only argument, and the cast names a page of
            // PersonDayItemMo.
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.PersonDayItemMo>>)requestBuilder.BuildRestResultFuncForMethod("PostTimeRegistrationOverview", new Type[] { typeof(DorvoRix.BralaVo.Contracts.OverviewRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.TransferOverviewMo>> IBralaVo.PostOpenTransfers(long locationId, DorvoRix.BralaVo.Contracts.PagedRequest pagedRequest)
        {
            // locationId first, then the paging body, matching the Type array.
            object[] arguments = new object[] { locationId, pagedRequest };
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.TransferOverviewMo>>)requestBuilder.BuildRestResultFuncForMethod("PostOpenTransfers", new Type[] { typeof(long), typeof(DorvoRix.BralaVo.Contracts.PagedRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.UriMo> IBralaVo.PostTransfers(DorvoRix.BralaVo.Contracts.TransferCreateRequest transferCreateRequest)
        {
            object[] arguments = new object[] { transferCreateRequest };
            // The transfer create request is the only argument.
            return (Task<DorvoRix.BralaVo.Contracts.UriMo>)requestBuilder.BuildRestResultFuncForMethod("PostTransfers", new Type[] { typeof(DorvoRix.BralaVo.Contracts.TransferCreateRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.TransferMo> IBralaVo.Gettransfer(string guid)
        {
            object[] arguments = new object[] { guid };
            // The lowercase name string must match the interface method name exactly.
            return (Task<DorvoRix.BralaVo.Contracts.TransferMo>)requestBuilder.BuildRestResultFuncForMethod("Gettransfer", new Type[] { typeof(string) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.UriMo> IBralaVo.PostTransferConfirm(DorvoRix.BralaVo.Contracts.TransferConfirmRequest transferConfirmRequest)
        {
            // The confirm request is the only argument, and the reply is cast to Task of UriMo.
            object[] arguments = new object[] { transferConfirmRequest };
            return (Task<DorvoRix.BralaVo.Contracts.UriMo>)requestBuilder.BuildRestResultFuncForMethod("PostTransferConfirm", new Type[] { typeof(DorvoRix.BralaVo.Contracts.TransferConfirmRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.UnitUnresolvedItemsSummaryMo> IBralaVo.GetOpenItemsByUnit(long unitId)
        {
            object[] arguments = new object[] { unitId };
            // The single long unit id is forwarded.
            return (Task<DorvoRix.BralaVo.Contracts.UnitUnresolvedItemsSummaryMo>)requestBuilder.BuildRestResultFuncForMethod("GetOpenItemsByUnit", new Type[] { typeof(long) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.UnitEntitySummaryMo>> IBralaVo.PostUnitsSearch(DorvoRix.BralaVo.Contracts.EntitySearchRequest request)
        {
            object[] arguments = new object[] { request };
            // Shares EntitySearchRequest with the persons and fences searches. This name string
            // selects the units route.
            return (Task<DorvoRix.BralaVo.Contracts.PagedResponse<DorvoRix.BralaVo.Contracts.UnitEntitySummaryMo>>)requestBuilder.BuildRestResultFuncForMethod("PostUnitsSearch", new Type[] { typeof(DorvoRix.BralaVo.Contracts.EntitySearchRequest) })(Client, arguments);
        }

        Task<DorvoRix.BralaVo.Contracts.UnitEntitySummaryMo> IBralaVo.PostUnitByCode(DorvoRix.BralaVo.Contracts.EntityScanRequest request)
        {
            object[] arguments = new object[] { request };
            // Shares EntityScanRequest with PostPersonsScan. This name string and the
            // UnitEntitySummaryMo cast select the units variant.
            return (Task<DorvoRix.BralaVo.Contracts.UnitEntitySummaryMo>)requestBuilder.BuildRestResultFuncForMethod("PostUnitByCode", new Type[] { typeof(DorvoRix.BralaVo.Contracts.EntityScanRequest) })(Client, arguments);
        }

        Task<long?> IBralaVo.GetUnitOdometer(long unitId)
        {
            object[] arguments = new object[] { unitId };
            // Cast to Task<long?>. The nullable result is passed through unchanged.
            return (Task<long?>)requestBuilder.BuildRestResultFuncForMethod("GetUnitOdometer", new Type[] { typeof(long) })(Client, arguments);
        }

        Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.UnitMomentMo>> IBralaVo.PostUnitMoments(DorvoRix.BralaVo.Contracts.UnitMomentsRequest request)
        {
            // The moments request is the only argument, and the reply is cast to a plain list of
            // UnitMomentMo.
            object[] arguments = new object[] { request };
            return (Task<System.Collections.Generic.List<DorvoRix.BralaVo.Contracts.UnitMomentMo>>)requestBuilder.BuildRestResultFuncForMethod("PostUnitMoments", new Type[] { typeof(DorvoRix.BralaVo.Contracts.UnitMomentsRequest) })(Client, arguments);
        }
    }
}

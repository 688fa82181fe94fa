/*
 * Declares the asynchronous calls the client makes to the back end, grouped by region into areas
 * such as assets and units, attachments, check-in, configuration, inventories, orders, schedules,
 * tags, time tracking, time registration and transfers. Two synchronous setters take the current
 * location id and coordinate, which an implementation can hold between calls; the declarations
 * don't show which requests use them. Every other member returns a Task whose result is a
 * BralaVoResponse, alone or paired with a typed payload from the Contracts namespace. Some
 * entities are addressed by long id and others by string guid, so the right key type depends on
 * the entity.
 */
using DorvoRix.BralaVo.Contracts;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorvoRix.BralaVo
{
    /// <summary>
    /// Contract for the back end. Every call returns the outcome as a BralaVoResponse, either on
    /// its own or as the first element of an unnamed tuple paired with the payload. Callers
    /// deconstruct these tuples by position, so swapping the two elements or their types breaks
    /// every caller at compile time or silently at runtime.
    /// </summary>
    public interface IBralaVoService
    {
        /// <summary>
        /// Takes a nullable id, so null is an accepted argument at compile time. Returns void
        /// rather than a Task, so nothing is awaited and no BralaVoResponse reports the outcome.
        /// </summary>
        void SetCurrentLocation(long? currentLocationId);
        /// <summary>
        /// Like the location setter, this returns void, so a caller gets no BralaVoResponse telling
        /// whether the coordinate was accepted.
        /// </summary>
        void SetCurrentCoordinate(Coordinate currentCoordinate);
        /// <summary>
        /// An implementing member must use the same tuple element names as this interface or C#
        /// rejects it, so names such as response and status are part of the contract along with the
        /// element order.
        /// </summary>
        Task<(BralaVoResponse response, Status status)> GetStatus();
        /// <summary>
        /// Returns a System.Uri, unlike the many members below that return a UriMo. The application
        /// string is the only input that selects which reset URL comes back.
        /// </summary>
        Task<(BralaVoResponse response, Uri url)> GetResetPasswordUrl(string application);
        Task<(BralaVoResponse response, List<ApplicationVersion> applicationVersions)> GetApplicationVersions();
        #region Account
        /// <summary>
        /// The element is named linkedUsersResponse, but its type is a plain
        /// List&lt;LinkedUserOption&gt;, so callers read it as a list, not as a response object.
        /// </summary>
        Task<(BralaVoResponse response, List<LinkedUserOption> linkedUsersResponse)> GetLinkedUsers();
        #endregion

        #region Activation
        /// <summary>
        /// The TagType argument selects the instructions, which come back as a single string rather
        /// than a structured contract type.
        /// </summary>
        Task<(BralaVoResponse response, string activationInstructions)> GetActivationInstructions(TagType type);
        #endregion Activation

        #region Application token
        Task<(BralaVoResponse response, ApplicationTokenMo applicationToken)> GetApplicationToken();
        #endregion Application token

        #region Asset schedule statuses
        /// <summary>
        /// Keyed by the long assetId. The payload is a list of UnitScheduleStatusDueMo rather than
        /// a paged response, so there are no paging parameters.
        /// </summary>
        Task<(BralaVoResponse response, List<UnitScheduleStatusDueMo> unitScheduleStatuses)> GetAssetScheduleStatuses(long assetId);
        #endregion Asset schedule statuses

        #region Asset
        Task<(BralaVoResponse response, PagedResponse<AssetSearchResult> assetSearchResult)> PostAssetSearch(AssetSearchRequest assetSearchRequest);
        Task<(BralaVoResponse response, AssetInfoResponse assetInfoResponse)> PostAssetByCode(AssetInfoRequest assetInfoRequest);
        /// <summary>
        /// A whole batch of requests shares one BralaVoResponse, so a single outcome covers every
        /// item in the list rather than one outcome per item.
        /// </summary>
        Task<(BralaVoResponse response, List<AssetInfoResponse> assetInfoResponses)> PostAssetByCodeBatch(List<AssetInfoRequest> assetInfoRequests);
        #endregion Asset

        #region Unit
        /// <summary>
        /// The parameter name unitCreateReques is part of the signature as written. The id payload
        /// is a nullable long, so callers test HasValue before using it.
        /// </summary>
        Task<(BralaVoResponse response, long? id)> PostUnitCreate(UnitCreateRequest unitCreateReques);
        /// <summary>
        /// Both tuple elements are unnamed here, so callers reach them by deconstruction or as
        /// Item1 and Item2.
        /// </summary>
        Task<(BralaVoResponse, UnitMo)> GetUnitById(long id);
        /// <summary>
        /// Returns only a BralaVoResponse, so the outcome of saving against the unitId can be
        /// judged only from that response.
        /// </summary>
        Task<BralaVoResponse> PostAssetSave(long unitId, AssetSaveRequest assetSaveRequest);
        Task<(BralaVoResponse, UnitLinkInfo)> GetUnitLinkInfo(long id);
        Task<(BralaVoResponse, PagedResponse<UnitSummaryMo>)> PostAssociatedUnits(long id, PagedRequest pagedRequest);
        #endregion Unit

        #region Status
        Task<(BralaVoResponse, List<StatusResponse>)> GetAssetStatuses();
        /// <summary>
        /// Both the batch and the single set-status call return a UriMo. PostStatus returns a paged
        /// list of AssetStatusResponse instead.
        /// </summary>
        Task<(BralaVoResponse, UriMo)> PostStatusBatch(AssetStatusBatchRequest assetStatusBatchRequest);
        Task<(BralaVoResponse, PagedResponse<AssetStatusResponse>)> PostStatus(AssetsStatusesRequest assetsStatusesRequest);
        Task<(BralaVoResponse, UriMo)> PostSetStatus(AssetSetStatusRequest assetSetStatusRequest);
        #endregion Status

        #region Attachment
        Task<(BralaVoResponse, UriMo)> PostAttachment(AttachmentWithContentMo attachmentWithContentMo);
        /// <summary>
        /// Attachments are addressed by a string guid, not a long id. The get returns the same
        /// AttachmentWithContentMo type that PostAttachment accepts.
        /// </summary>
        Task<(BralaVoResponse, AttachmentWithContentMo)> GetAttachment(string guid);
        Task<(BralaVoResponse, UriMo)> DeleteAttachment(string guid);
        #endregion Attachment

        #region Avatar
        Task<(BralaVoResponse, UriMo)> PostAvatar(AvatarMo avatarMo);
        /// <summary>
        /// The size is passed as a free string, so the signature does not limit it to fixed values.
        /// </summary>
        Task<(BralaVoResponse response, AvatarMo result)> GetAvatar(long id, string size);
        Task<(BralaVoResponse response, UriMo result)> DeleteAvatar(long id);
        Task<(BralaVoResponse response, EntityAvatarBatchResponse result)> PostEntityAvatarsBatch(EntityAvatarBatchRequest request);
        /// <summary>
        /// Returns raw bytes instead of an AvatarMo, so the caller decodes the image itself.
        /// </summary>
        Task<(BralaVoResponse response, byte[] result)> GetIxdalinAvatar(string bareTool);
        #endregion Avatar

        #region Check-in
        Task<(BralaVoResponse response, CheckinResponse result)> PostCheckin(CheckinRequest checkinRequest);
        Task<(BralaVoResponse response, CheckinStateResponse result)> PostCheckinState(CheckinStateRequest checkinStateRequest);
        Task<(BralaVoResponse response, CheckinSite result)> PostCheckinScan(CheckinSiteScanRequest siteScanRequest);
        /// <summary>
        /// The page type here is InvalidKeysPagedResponse&lt;CheckinSite&gt;, distinct from the
        /// PagedResponse used elsewhere, so code written for PagedResponse does not take it
        /// unchanged.
        /// </summary>
        Task<(BralaVoResponse response, InvalidKeysPagedResponse<CheckinSite> result)> PostCheckinSites(CheckinSiteSearchRequest siteSearchRequest);
        Task<(BralaVoResponse response, CheckinSiteValidationResponse result)> PostCheckinSitesValidate(CheckinSiteValidationRequest siteValidationRequest);
        #endregion Check-in

        #region Configuration
        Task<(BralaVoResponse response, AssetManagementConfigMo result)> GetConfig();
        Task<(BralaVoResponse response, DamageConfigMo result)> GetDamageConfig();
        Task<(BralaVoResponse response, InventoryConfigMo result)> GetInventoryConfig();
        /// <summary>
        /// From here the configuration calls name their elements result and value rather than
        /// response and payload, so code that reads .response against these tuples fails to
        /// compile.
        /// </summary>
        Task<(BralaVoResponse result, TransferConfigMo value)> GetTransferConfig();
        Task<(BralaVoResponse result, SettingsResponse value)> GetDeviceConfigurations(long deviceId);
        Task<(BralaVoResponse result, SettingsMo value)> GetDeviceConfiguration(long deviceId, long configurationId);
        /// <summary>
        /// Takes only the two ids with no request body and returns a string, unlike the get above,
        /// which returns a SettingsMo.
        /// </summary>
        Task<(BralaVoResponse result, string value)> PostDeviceConfiguration(long deviceId, long configurationId);
        #endregion Configuration

        #region Consumable
        Task<(BralaVoResponse result, ConsumableCreationResponse value)> PostConsumable(ConsumableUpdateRequest request);
        Task<(BralaVoResponse result, UriMo value)> PostConsumableStock(ConsumableStockUpdateRequest request);

        Task<(BralaVoResponse result, ConsumableMo value)> GetConsumableById(long id);

        /// <summary>
        /// Returns only a BralaVoResponse, so any updated consumable must be fetched again with
        /// GetConsumableById.
        /// </summary>
        Task<BralaVoResponse> PutConsumable(long id, ConsumableUpdateRequest request);

        Task<(BralaVoResponse result, PagedResponse<AssetSearchResult> value)> PostConsumableSearch(AssetSearchRequest assetSearchRequest);
        #endregion

        #region Custom fields
        /// <summary>
        /// The nullable entityType and noEntityTypeOnly let a caller pass null for either, so the
        /// target string is the only argument that must be given.
        /// </summary>
        Task<(BralaVoResponse result, List<CustomFieldMo> value)> GetCustomFields(string target, long? entityType, bool? noEntityTypeOnly);
        Task<(BralaVoResponse result, UriMo value)> PostCustomFieldValue(long id, NewCustomFieldValueMo newValue);
        #endregion Custom fields

        #region Damage
        Task<(BralaVoResponse result, PagedResponse<DamageOverviewMo> value)> PostDamageHistory(long assetId, PagedRequest pagedRequest);
        Task<(BralaVoResponse response, UriMo uriMo)> PostDamage(DamageCreateRequest damageCreateRequest);
        /// <summary>
        /// Damage details are addressed by string guid, while damage history above is keyed by the
        /// long assetId.
        /// </summary>
        Task<(BralaVoResponse response, DamageMo damageMo)> GetDamagesDetails(string guid);
        Task<(BralaVoResponse response, UriMo uriMo)> PostDamagesFix(DamageFixRequest damageFixRequest);
        #endregion Damage

        #region Eco Scores
        Task<(BralaVoResponse response, EcoScoresResponse ecoScoresResponse)> PostEcoScores(EcoScoresRequest ecoScoresRequest);
        #endregion Eco Scores

        #region Executions
        Task<(BralaVoResponse response, UriMo uriMo)> PostScheduleExecution(ExecutionSaveMo executionSaveMo);
        Task<(BralaVoResponse response, PagedResponse<ExecutionSummaryMo> executionSummaryMos)> PostEventHistory(long assetId, ExecutionHistoryRequest executionHistoryRequest);
        /// <summary>
        /// Returns a PagedResponse even though the call takes no PagedRequest, so the paging of
        /// this result is not set by the caller.
        /// </summary>
        Task<(BralaVoResponse response, PagedResponse<ExecutionDataMo> executionDataMos)> GetScheduleExecution(long assetId, long executionId);
        #endregion Executions

        #region Fences
        Task<(BralaVoResponse response, PagedResponse<EntitySummaryMo> entitySummaryMos)> PostFencesSearch(EntitySearchRequest request);
        #endregion Fences

        #region Firmware
        /// <summary>
        /// The firmware version is an int while the device id is a long, so the two arguments
        /// cannot be swapped without a compile error.
        /// </summary>
        Task<(BralaVoResponse response, FirmwareMo firmwareMo)> GetFirmware(long deviceId, int firmwareVersion);
        Task<(BralaVoResponse response, string metaData)> PostFirmware(long deviceId, int firmwareVersion);
        #endregion Firmware

        #region Inventories
        Task<(BralaVoResponse response, PagedResponse<InventorySummaryMo> inventorySummaryMos)> PostInventoriesAtLocation(long locationId, PagedRequest request);
        Task<(BralaVoResponse, UriMo)> PostInventory(InventorySaveMo request);
        Task<(BralaVoResponse, InventoryCountsMo)> GetInventory(string guid);
        /// <summary>
        /// These three calls share one signature and payload type, so calling the wrong one still
        /// compiles and silently returns a different set of units for the same inventory guid.
        /// </summary>
        Task<(BralaVoResponse, PagedResponse<UnitSummaryMo>)> PostInventoryExpected(string guid, PagedRequest request);
        Task<(BralaVoResponse, PagedResponse<UnitSummaryMo>)> PostInventoryMissing(string guid, PagedRequest request);
        Task<(BralaVoResponse, PagedResponse<UnitSummaryMo>)> PostInventoryUnexpected(string guid, PagedRequest request);
        #endregion Inventories

        #region Licenses
        Task<(BralaVoResponse, List<CustomerLicenseMo>)> GetLicenses();
        #endregion Licenses

        #region Locations
        Task<(BralaVoResponse, PagedResponse<UnitDamageMo>)> PostDamagesAtLocation(long locationId, PagedRequest pagedRequest);
        Task<(BralaVoResponse, CostStockLocationOpenItemsSummaryMo)> GetOpenItemsAtLocation(long locationId);
        /// <summary>
        /// The payload is a plain bool next to the response, so the availability flag and the call
        /// outcome are two separate values to read.
        /// </summary>
        Task<(BralaVoResponse, bool)> GetLocationsAvailable();
        Task<(BralaVoResponse, CostStockLocationMo)> GetCostStockLocationsById(long id);
        /// <summary>
        /// Looks up the same CostStockLocationMo as the id-based call, but by a scanned QR code
        /// string.
        /// </summary>
        Task<(BralaVoResponse, CostStockLocationMo)> GetCostStockLocationsByQrCode(string qrCode);
        Task<(BralaVoResponse result, PagedResponse<CostStockLocationMo> data)> PostCostStockLocationsSearch(CostStockLocationSearchRequest costStockLocationSearchRequest);

        #endregion Locations

        #region Offline
        Task<(BralaVoResponse result, PagedResponse<UnitSummaryMo> data)> PostUnitsAtLocation(long locationId, PagedRequest request);
        Task<(BralaVoResponse result, OfflineDataWrapper offlineData)> GetOfflineData();
        /// <summary>
        /// The upload takes an OfflineDataUpload while the download returns an OfflineDataWrapper,
        /// so downloaded data is not passed back in its received type.
        /// </summary>
        Task<(BralaVoResponse result, UriMo uri)> PostOfflineData(OfflineDataUpload dataUpload);
        #endregion Offline

        #region Order
        /// <summary>
        /// Filters by OrderStatus, while GetOrders below takes a different enum, OrderRequestType.
        /// </summary>
        Task<(BralaVoResponse result, PagedResponse<OrderPickerResponse> data)> GetCslOrders(long cslId, OrderStatus type);
        Task<(BralaVoResponse result, UriMo uri)> PostOrderItemSave(SaveOrderItemMo saveOrderItemMo);
        /// <summary>
        /// The payload element is named Order, the same as its type.
        /// </summary>
        Task<(BralaVoResponse result, Order Order)> PostOrderCreate(OrderMo orderMo);
        Task<(BralaVoResponse result, UriMo uri)> PutOrderCancel(long orderId);
        Task<(BralaVoResponse result, Order order)> GetOrderDetails(long orderId);
        /// <summary>
        /// Needs the order id, the SaveOrderMo body and an OrderStatus, all three together.
        /// </summary>
        Task<(BralaVoResponse result, UriMo uri)> PutOrderUpdate(long orderId, SaveOrderMo saveOrderMo, OrderStatus type);
        Task<(BralaVoResponse result, PagedResponse<ResponseRecentOrders> orders)> GetOrders(OrderRequestType type);
        #endregion Order

        #region Permissions
        Task<(BralaVoResponse response, PermissionProfileMo data)> GetPermissions();
        #endregion Permissions

        #region Persons
        Task<(BralaVoResponse response, PersonSummaryMo data)> GetPerson(long id);
        Task<(BralaVoResponse response, PersonSummaryMo data)> PostPersonsScan(EntityScanRequest request);
        Task<(BralaVoResponse response, PagedResponse<PersonSummaryMo> data)> PostPersonsSearch(EntitySearchRequest request);

        #endregion Persons

        #region Projects
        Task<(BralaVoResponse response, ProjectCodeMo data)> PostProjectsScan(ProjectCodeScanRequest request);
        Task<(BralaVoResponse response, PagedResponse<ProjectCodeMo> data)> PostProjectsSearch(ProjectCodeSearchRequest request);
        Task<(BralaVoResponse response, ProjectCodeMo data)> GetProjectBySite(long siteId);
        #endregion Projects

        #region Related Person
        Task<(BralaVoResponse response, PersonSummaryMo data)> GetRelatedPerson();
        #endregion Related Person

        #region Reverse geocoding
        Task<(BralaVoResponse response, ReverseGeocodingResponse data)> PostReverseGeocoding(ReverseGeocodingRequest request);
        #endregion Reverse geocoding

        #region Schedule
        Task<(BralaVoResponse response, List<ScheduleSummaryMo> data)> PostLoadSchedules(UnitSchedulesRequest unitSchedulesRequest);
        Task<(BralaVoResponse response, List<UnitScheduleDueMo> data)> GetSchedules(long assetId);
        /// <summary>
        /// Overloaded with the PostSchedule below. A UnitsSchedulesRequest argument picks this
        /// overload and returns summaries, while a long scheduleId picks the other and returns
        /// details.
        /// </summary>
        Task<(BralaVoResponse response, List<ScheduleSummaryMo> schedules)> PostSchedule(UnitsSchedulesRequest unitsSchedulesRequest);
        Task<(BralaVoResponse response, PagedResponse<UnitScheduleDueMo> paged)> PostSchedulesNextDue(ScheduleNextDueRequest scheduleNextDueRequest);
        Task<(BralaVoResponse response, ScheduleMo schedule)> GetSchedule(long scheduleId);
        /// <summary>
        /// Passing a long resolves to this overload, which returns a List&lt;ScheduleDetail&gt;
        /// rather than ScheduleSummaryMo items.
        /// </summary>
        Task<(BralaVoResponse response, List<ScheduleDetail> details)> PostSchedule(long scheduleId);
        Task<(BralaVoResponse response, UriMo uri)> PostScheduleChecklistItem(long scheduleId, long itemId, NewCustomFieldValueMo newValue);
        #endregion Schedule

        #region Sites
        Task<(BralaVoResponse response, SiteMo sites)> PostSitesScan(SiteScanRequest request);
        Task<(BralaVoResponse response, PagedResponse<SiteMo> paged)> PostSitesSearch(SiteSearchRequest request);
        #endregion Sites

        #region Time Tracking
        Task<(BralaVoResponse response, EntityDetailResponse detail)> PostEntityDetails(EntityDetailRequest request);
        Task<(BralaVoResponse response, LocationGeoInfo detail)> GetLocationGeoInfo(long locationId);
        Task<(BralaVoResponse response, PagedResponse<LocationSearchItem> paged)> PostSearchLocations(LocationSearchRequest request);
        Task<(BralaVoResponse response, PagedResponse<GroupMo> paged)> PostSearchGroups(CommonSearchRequest request);
        Task<(BralaVoResponse, List<LiveTrackingFilterMo>)> GetLiveTrackingFilters();
        /// <summary>
        /// Delete and mark-as-read both take a MessageChangeRequest and return a bool, so calling
        /// the wrong one still compiles.
        /// </summary>
        Task<(BralaVoResponse, bool)> PostDeleteMessage(MessageChangeRequest request);
        Task<(BralaVoResponse, PagedResponse<EntityMessage>)> PostEntityMessages(EntityMessageRequest request);
        Task<(BralaVoResponse, bool)> PostMarkMessageAsRead(MessageChangeRequest request);
        Task<(BralaVoResponse, PagedResponse<MessagesOverviewItem>)> PostMessagesOverview(PagedRequest request);
        Task<(BralaVoResponse, List<string>)> GetQuickMessages();
        /// <summary>
        /// The new id is a nullable long, so callers test HasValue before use; PostSendTask below
        /// follows the same shape.
        /// </summary>
        Task<(BralaVoResponse, long?)> PostSendMessage(SendMessageRequest request);
        Task<(BralaVoResponse, PagedResponse<GeneralSearchResponseItem>)> PostSearchEntities(GeneralSearchRequest request);
        Task<(BralaVoResponse, EntityDetailResponse)> PostEntityByCode(CodeSearchRequest request);
        Task<(BralaVoResponse, bool)> PostDeleteTask(TaskDeleteRequest request);
        Task<(BralaVoResponse, PagedResponse<EntityTasksOverviewItem>)> PostEntityTasksOverview(PagedRequest request);
        Task<(BralaVoResponse, long?)> PostSendTask(SendTaskRequest request);
        /// <summary>
        /// From here the tuple elements are named BralaVoResponse and Content, so the first element
        /// carries the same name as its type.
        /// </summary>
        Task<(BralaVoResponse BralaVoResponse, TaskDetails Content)> GetTaskDetails(long taskId);
        Task<(BralaVoResponse BralaVoResponse, PagedResponse<TasksOverviewItem> Content)> PostTasksOverview(PagedRequest request);
        Task<(BralaVoResponse BralaVoResponse, TaskStatusSummary Content)> GetTasksSummary();
        #endregion Time Tracking

        #region Types
        Task<(BralaVoResponse BralaVoResponse, PagedResponse<SingleEntityTypeMo> Content)> PostSearchTypes(CommonSearchRequest request);
        #endregion Types

        #region SKU
        Task<(BralaVoResponse BralaVoResponse, long? Id)> PostSkuCreate(StockKeepingUnitCreateRequest stockKeepingUnitCreateRequest);
        Task<(BralaVoResponse BralaVoResponse, StockKeepingUnitMo Content)> GetSkuById(long id);
        Task<(BralaVoResponse BralaVoResponse, UriMo Content)> PutSkuById(long id, StockKeepingUnitUpdateRequest stockKeepingUnitUpdateRequest);
        /// <summary>
        /// Returns only a BralaVoResponse, like PostBatteryLink and PostTagUnlink below, so the
        /// response is the only result to check.
        /// </summary>
        Task<BralaVoResponse> DeleteSkuById(long id);
        #endregion SKU

        #region Tags

        Task<(BralaVoResponse BralaVoResponse, string InstructionsHtml)> GetBatteryInstructions();
        Task<BralaVoResponse> PostBatteryLink(BatteryLinkRequest batteryLinkRequest);
        Task<(BralaVoResponse BralaVoResponse, BatteryInfoResponse BatteryInfoResponse)> GetBatteryTypes();
        Task<(BralaVoResponse BralaVoResponse, TagInfoResponse TagInfoResponse)> PostTagInfo(TagInfoRequest tagInfoRequest);
        Task<(BralaVoResponse, TagLinkResponse)> PostTagLink(TagLinkRequest tagLinkRequest);
        Task<BralaVoResponse> PostTagUnlink(TagUnlinkRequest tagUnlinkRequest);
        Task<(BralaVoResponse, List<UnlinkReasonMo>)> GetUnlinkReasons();
        #endregion Tags

        #region Time Registration
        Task<(BralaVoResponse response, CheckinMo result)> GetTimeCheckinDetails(long checkinId);
        Task<(BralaVoResponse response, TimeCheckinStateResponse checkinState)> GetTimeCheckinState(TimeCheckinStateRequest request);
        /// <summary>
        /// Elements are named Model and json here, so named access differs from the response and
        /// result names used by the neighbouring members.
        /// </summary>
        Task<(BralaVoResponse Model, List<CheckinMo> json)> GetTimeCheckinsToday(long personId);
        Task<(BralaVoResponse, List<CheckinMo>)> PostTimeCheckinsPerson(TimeCheckinPersonRequest request);
        Task<(BralaVoResponse, TimeConfigMo)> GetTimeConfig();
        Task<(BralaVoResponse, List<TimeIdentificationResponse>)> PostTimeIdentification(TimeIdentificationMo request);
        Task<(BralaVoResponse, List<TimeIdentificationResponse>)> PutTimeIdentification(long identificationId, TimeIdentificationMo request);
        Task<(BralaVoResponse, UriMo)> DeleteTimeIdentification(long identificationId);
        /// <summary>
        /// Only the first element is named. The TimeIdentificationMo payload has no name and is
        /// reached as Item2 or by deconstruction.
        /// </summary>
        Task<(BralaVoResponse response, TimeIdentificationMo)> PostChangeDriver(PersonDriverRequest request);
        Task<(BralaVoResponse response, List<TimeIdentificationResponse> result)> PostLeaveVehicle(LeaveVehicleRequest request);
        Task<(BralaVoResponse response, CheckinResponse result)> PostAdHocCheckin(AdHocCheckinRequest request);
        Task<(BralaVoResponse Model, CreatePersonResponse json)> PostTimeCreatePerson(CreatePersonRequest request);
        Task<(BralaVoResponse response, PersonTimeStateMo result)> GetTimeCurrentState(long personId);
        Task<(BralaVoResponse response, List<TimeIdentificationMo> result)> GetTimeStatusHistory(long personId, StatusHistoryRequest request);
        Task<(BralaVoResponse response, List<TimeStatusMo> result)> PostTimeStatuses(TimeStatusRequest timeStatusRequest);
        Task<(BralaVoResponse response, TimeStatusDetailsMo result)> PostTimeStatusesDetails(long statusId, TimeStatusDetailsRequest timeStatusDetailsRequest);
        Task<(BralaVoResponse response, ActivityAccessResponse result)> PostTimeRegistrationActivitiesHasAccess(ActivityAccessRequest activityAccessRequest);
        Task<(BralaVoResponse response, ConfigurationMo result)> GetTimeRegistrationConfiguration();
        Task<(BralaVoResponse response, List<PersonMo> result)> GetSubordinates();
        Task<(BralaVoResponse Response, PagedResponse<PersonDayItemMo> resultResponse)> PostTimeRegistrationOverview(OverviewRequest overviewRequest);
        Task<(BralaVoResponse Response, DayDetailResponse resultResponse)> PostTimeRegistrationDayDetail(DayDetailRequest dayDetailRequest);
        Task<(BralaVoResponse response, PagedResponse<ActivityMo> result)> PostTimeRegistrationActivities(ActivitySearchRequest activitySearchRequest);
        Task<(BralaVoResponse Response, DetailDataResponse resultResponse)> PostTimeRegistrationWeekDetail(WeekDetailRequest weekDetailRequest);
        Task<(BralaVoResponse Response, DetailDataResponse resultResponse)> PostTimeRegistrationMonthDetail(MonthDetailRequest monthDetailRequest);
        Task<(BralaVoResponse Response, MobilityResponse resultResponse)> PostTimeRegistrationAddMobilityHours(AddMobilityRequest addMobilityRequest);
        /// <summary>
        /// The method name PostTimeRegistrationDeleteMobilityEnrty is part of the contract as
        /// written. It returns the same MobilityResponse as adding mobility hours.
        /// </summary>
        Task<(BralaVoResponse Response, MobilityResponse resultResponse)> PostTimeRegistrationDeleteMobilityEnrty(RemoveMobilityRequest removeMobilityRequest);
        Task<(BralaVoResponse Response, SetPauseResponse resultResponse)> PostTimeRegistrationSetPauseTime(SetPauseTimeRequest setPauseTimeRequest);
        Task<(BralaVoResponse Response, PagedResponse<ProjectMo> resultResponse)> PostTimeRegistrationProjects(ProjectSearchRequest projectSearchRequest);
        /// <summary>
        /// Single delete, batch delete and set of work hours all return SetWorkHoursResponse, so
        /// one result handler can serve all three.
        /// </summary>
        Task<(BralaVoResponse Response, SetWorkHoursResponse resultResponse)> PostTimeRegistrationDeleteWorkHours(DeleteWorkHoursRequest deleteWorkHoursRequest);
        Task<(BralaVoResponse Response, SetWorkHoursResponse resultResponse)> PostTimeRegistrationDeleteWorkHoursBatch(BatchDeleteWorkHoursRequest batchDeleteWorkHoursRequest);
        Task<(BralaVoResponse Response, SetWorkHoursResponse resultResponse)> PostTimeRegistrationSetWorkHours(SetWorkHoursRequest setWorkhoursRequest);
        Task<(BralaVoResponse response, HoursBatchResponse hoursBatchResponse)> PostTimeRegistrationSetBatchHours(HoursBatchRequest hoursBatchRequest);
        Task<(BralaVoResponse response, LockStatusResponse lockStatusResponse)> PostTimeRegistrationCheckLocked(CheckLockStatusRequest checkLockStatusRequest);
        #endregion Time Registration

        #region Transfers
        Task<(BralaVoResponse response, PagedResponse<TransferOverviewMo> pagedTransfersResponse)> PostOpenTransfers(long locationId, PagedRequest pagedRequest);
        Task<(BralaVoResponse response, UriMo uriMo)> PostTransfers(TransferCreateRequest transferCreateRequest);
        /// <summary>
        /// The method name Gettransfer, with a lowercase t, is part of the contract as written.
        /// Transfers are addressed by string guid.
        /// </summary>
        Task<(BralaVoResponse response, TransferMo transferMo)> Gettransfer(string guid);
        /// <summary>
        /// Returns only a BralaVoResponse, so any change in the transfer's state must be read back
        /// with Gettransfer.
        /// </summary>
        Task<BralaVoResponse> PostTransferConfirm(TransferConfirmRequest transferConfirmRequest);
        #endregion Transfers

        #region Unit
        /// <summary>
        /// A second Unit region. Regions only group code in the editor, so these members belong to
        /// the same interface as the first Unit block.
        /// </summary>
        Task<(BralaVoResponse response, UnitUnresolvedItemsSummaryMo unitUnresolvedItemsSummaryMo)> GetOpenItemsByUnit(long unitId);
        Task<(BralaVoResponse response, PagedResponse<UnitEntitySummaryMo> unitEntitySummaryMos)> PostUnitsSearch(EntitySearchRequest request);
        Task<(BralaVoResponse response, UnitEntitySummaryMo unitEntitySummaryMo)> PostUnitByCode(EntityScanRequest request);
        /// <summary>
        /// The odometer is a nullable long, so a caller must handle the case where no reading comes
        /// back.
        /// </summary>
        Task<(BralaVoResponse response, long? odometer)> GetUnitOdometer(long unitId);
        Task<(BralaVoResponse response, List<UnitMomentMo> unitMomentMos)> PostUnitMoments(UnitMomentsRequest request);
        #endregion Unit
    }
}

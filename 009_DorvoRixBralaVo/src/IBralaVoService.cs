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
        /// Synchronous and returns nothing. The location is kept as state on the service rather
        /// than passed per call, so every later request made through the same instance sees it.
        /// Passing null is allowed by the signature and is how the current location is cleared.
        /// </summary>
        void SetCurrentLocation(long? currentLocationId);
        /// <summary>
        /// Like SetCurrentLocation, this stores state on the instance rather than sending anything.
        /// Because the service may be shared, changing it affects all later calls through the same
        /// instance.
        /// </summary>
        void SetCurrentCoordinate(Coordinate currentCoordinate);
        Task<(BralaVoResponse, Status)> GetStatus();
        Task<(BralaVoResponse, Uri)> GetResetPasswordUrl(string application);
        /// <summary>
        /// Returns every application version as a list and takes no filter.
        /// </summary>
        Task<(BralaVoResponse, List<ApplicationVersion>)> GetApplicationVersions();
        #region Account
        Task<(BralaVoResponse, List<LinkedUserOption>)> GetLinkedUsers();
        #endregion

        #region Activation
        Task<(BralaVoResponse, string)> GetActivationInstructions(TagType type);
        #endregion Activation

        #region Application token
        Task<(BralaVoResponse, ApplicationTokenMo)> GetApplicationToken();
        #endregion Application token

        #region Asset schedule statuses
        Task<(BralaVoResponse, List<UnitScheduleStatusDueMo>)> GetAssetScheduleStatuses(long assetId);
        #endregion Asset schedule statuses

        #region Asset
        Task<(BralaVoResponse, PagedResponse<AssetSearchResult>)> PostAssetSearch(AssetSearchRequest assetSearchRequest);
        Task<(BralaVoResponse, AssetInfoResponse)> PostAssetByCode(AssetInfoRequest assetInfoRequest);
        /// <summary>
        /// Batch form of PostAssetByCode. It takes a list of requests and returns a list of
        /// results.
        /// </summary>
        Task<(BralaVoResponse, List<AssetInfoResponse>)> PostAssetByCodeBatch(List<AssetInfoRequest> assetInfoRequests);
        #endregion Asset

        #region Unit
        /// <summary>
        /// Creation calls return a nullable id, so callers need to handle null in the second
        /// element and not assume a value.
        /// </summary>
        Task<(BralaVoResponse, long?)> PostUnitCreate(UnitCreateRequest unitCreateReques);
        Task<(BralaVoResponse, UnitMo)> GetUnitById(long id);
        /// <summary>
        /// Returns only the response with no payload, so the outcome is the sole result. The unit
        /// id and the body travel as separate arguments.
        /// </summary>
        Task<BralaVoResponse> PostAssetSave(long unitId, AssetSaveRequest assetSaveRequest);
        Task<(BralaVoResponse, UnitLinkInfo)> GetUnitLinkInfo(long id);
        /// <summary>
        /// Paged lookups like this one take a PagedRequest alongside the entity id and return a
        /// PagedResponse of the item type.
        /// </summary>
        Task<(BralaVoResponse, PagedResponse<UnitSummaryMo>)> PostAssociatedUnits(long id, PagedRequest pagedRequest);
        #endregion Unit

        #region Status
        Task<(BralaVoResponse, List<StatusResponse>)> GetAssetStatuses();
        Task<(BralaVoResponse, UriMo)> PostStatusBatch(AssetStatusBatchRequest assetStatusBatchRequest);
        Task<(BralaVoResponse, PagedResponse<AssetStatusResponse>)> PostStatus(AssetsStatusesRequest assetsStatusesRequest);
        Task<(BralaVoResponse, UriMo)> PostSetStatus(AssetSetStatusRequest assetSetStatusRequest);
        #endregion Status

        #region Attachment
        Task<(BralaVoResponse, UriMo)> PostAttachment(AttachmentWithContentMo attachmentWithContentMo);
        /// <summary>
        /// Attachments are addressed by a string guid here and on delete, while avatars below use a
        /// long id.
        /// </summary>
        Task<(BralaVoResponse, AttachmentWithContentMo)> GetAttachment(string guid);
        Task<(BralaVoResponse, UriMo)> DeleteAttachment(string guid);
        #endregion Attachment

        #region Avatar
        Task<(BralaVoResponse, UriMo)> PostAvatar(AvatarMo avatarMo);
        /// <summary>
        /// The size is passed as a free string. Nothing in this signature restricts its values.
        /// </summary>
        Task<(BralaVoResponse, AvatarMo)> GetAvatar(long id, string size);
        Task<(BralaVoResponse, UriMo)> DeleteAvatar(long id);
        Task<(BralaVoResponse, EntityAvatarBatchResponse)> PostEntityAvatarsBatch(EntityAvatarBatchRequest request);
        /// <summary>
        /// The payload is raw bytes, unlike GetAvatar, which wraps the image in an AvatarMo.
        /// </summary>
        Task<(BralaVoResponse, byte[])> GetIxdalinAvatar(string bareTool);
        #endregion Avatar

        #region Check-in
        Task<(BralaVoResponse, CheckinResponse)> PostCheckin(CheckinRequest checkinRequest);
        Task<(BralaVoResponse, CheckinStateResponse)> PostCheckinState(CheckinStateRequest checkinStateRequest);
        Task<(BralaVoResponse, CheckinSite)> PostCheckinScan(CheckinSiteScanRequest siteScanRequest);
        /// <summary>
        /// Unlike the other searches, this returns an InvalidKeysPagedResponse rather than a plain
        /// PagedResponse, so callers read its results through that type.
        /// </summary>
        Task<(BralaVoResponse, InvalidKeysPagedResponse<CheckinSite>)> PostCheckinSites(CheckinSiteSearchRequest siteSearchRequest);
        Task<(BralaVoResponse, CheckinSiteValidationResponse)> PostCheckinSitesValidate(CheckinSiteValidationRequest siteValidationRequest);
        #endregion Check-in

        #region Configuration
        Task<(BralaVoResponse, AssetManagementConfigMo)> GetConfig();
        Task<(BralaVoResponse, DamageConfigMo)> GetDamageConfig();
        Task<(BralaVoResponse,InventoryConfigMo)> GetInventoryConfig();
        Task<(BralaVoResponse, TransferConfigMo)> GetTransferConfig();
        Task<(BralaVoResponse, SettingsResponse)> GetDeviceConfigurations(long deviceId);
        Task<(BralaVoResponse, SettingsMo)> GetDeviceConfiguration(long deviceId, long configurationId);
        /// <summary>
        /// Returns a string payload rather than a UriMo or model. PostFirmware follows the same
        /// shape.
        /// </summary>
        Task<(BralaVoResponse, string)> PostDeviceConfiguration(long deviceId, long configurationId);
        #endregion Configuration

        #region Consumable
        Task<(BralaVoResponse, ConsumableCreationResponse)> PostConsumable(ConsumableUpdateRequest request);
        Task<(BralaVoResponse, UriMo)> PostConsumableStock(ConsumableStockUpdateRequest request);

        Task<(BralaVoResponse, ConsumableMo)> GetConsumableById(long id);

        Task<BralaVoResponse> PutConsumable(long id, ConsumableUpdateRequest request);

        Task<(BralaVoResponse, PagedResponse<AssetSearchResult>)> PostConsumableSearch(AssetSearchRequest assetSearchRequest);
        #endregion

        #region Custom fields
        /// <summary>
        /// All three filters are optional. The nullable entityType and noEntityTypeOnly let a
        /// caller leave either one unset.
        /// </summary>
        Task<(BralaVoResponse, List<CustomFieldMo>)> GetCustomFields(string target, long? entityType, bool? noEntityTypeOnly);
        Task<(BralaVoResponse, UriMo)> PostCustomFieldValue(long id, NewCustomFieldValueMo newValue);
        #endregion Custom fields

        #region Damage
        Task<(BralaVoResponse, PagedResponse<DamageOverviewMo>)> PostDamageHistory(long assetId, PagedRequest pagedRequest);
        Task<(BralaVoResponse, UriMo)> PostDamage(DamageCreateRequest damageCreateRequest);
        Task<(BralaVoResponse, DamageMo)> GetDamagesDetails(string guid);
        Task<(BralaVoResponse, UriMo)> PostDamagesFix(DamageFixRequest damageFixRequest);
        #endregion Damage

        #region Eco Scores
        Task<(BralaVoResponse, EcoScoresResponse)> PostEcoScores(EcoScoresRequest ecoScoresRequest);
        #endregion Eco Scores

        #region Executions
        Task<(BralaVoResponse, UriMo)> PostScheduleExecution(ExecutionSaveMo executionSaveMo);
        Task<(BralaVoResponse, PagedResponse<ExecutionSummaryMo>)> PostEventHistory(long assetId, ExecutionHistoryRequest executionHistoryRequest);
        Task<(BralaVoResponse, PagedResponse<ExecutionDataMo>)> GetScheduleExecution(long assetId, long executionId);
        #endregion Executions

        #region Fences
        Task<(BralaVoResponse, PagedResponse<EntitySummaryMo>)> PostFencesSearch(EntitySearchRequest request);
        #endregion Fences

        #region Firmware
        /// <summary>
        /// The firmware version is an int while device ids are long. Widening one without the other
        /// changes this signature for every implementer.
        /// </summary>
        Task<(BralaVoResponse, FirmwareMo)> GetFirmware(long deviceId, int firmwareVersion);
        Task<(BralaVoResponse, string)> PostFirmware(long deviceId, int firmwareVersion);
        #endregion Firmware

        #region Inventories
        Task<(BralaVoResponse, PagedResponse<InventorySummaryMo>)> PostInventoriesAtLocation(long locationId, PagedRequest request);
        Task<(BralaVoResponse, UriMo)> PostInventory(InventorySaveMo request);
        Task<(BralaVoResponse, InventoryCountsMo)> GetInventory(string guid);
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
        /// The payload is a bool, so a false second element is a valid answer and does not signal
        /// failure. Failure shows only in the response.
        /// </summary>
        Task<(BralaVoResponse, bool)> GetLocationsAvailable();
        Task<(BralaVoResponse, CostStockLocationMo)> GetCostStockLocationsById(long id);
        Task<(BralaVoResponse, CostStockLocationMo)> GetCostStockLocationsByQrCode(string qrCode);
        Task<(BralaVoResponse, PagedResponse<CostStockLocationMo>)> PostCostStockLocationsSearch(CostStockLocationSearchRequest costStockLocationSearchRequest);

        #endregion Locations

        #region Offline
        Task<(BralaVoResponse, PagedResponse<UnitSummaryMo>)> PostUnitsAtLocation(long locationId, PagedRequest request);
        /// <summary>
        /// The download is wrapped in an OfflineDataWrapper. The upload below uses a different
        /// type, OfflineDataUpload, so the two are not interchangeable.
        /// </summary>
        Task<(BralaVoResponse, OfflineDataWrapper)> GetOfflineData();
        Task<(BralaVoResponse, UriMo)> PostOfflineData(OfflineDataUpload dataUpload);
        #endregion Offline

        #region Order
        /// <summary>
        /// Orders are filtered by an OrderStatus value. GetOrders below uses the separate
        /// OrderRequestType instead.
        /// </summary>
        Task<(BralaVoResponse, PagedResponse<OrderPickerResponse>)> GetCslOrders(long cslId, OrderStatus type);
        Task<(BralaVoResponse, UriMo)> PostOrderItemSave(SaveOrderItemMo saveOrderItemMo);
        Task<(BralaVoResponse, Order)> PostOrderCreate(OrderMo orderMo);
        Task<(BralaVoResponse, UriMo)> PutOrderCancel(long orderId);
        Task<(BralaVoResponse, Order)> GetOrderDetails(long orderId);
        /// <summary>
        /// The update needs the order id, the body and the status type together.
        /// </summary>
        Task<(BralaVoResponse, UriMo)> PutOrderUpdate(long orderId, SaveOrderMo saveOrderMo, OrderStatus type);
        Task<(BralaVoResponse, PagedResponse<ResponseRecentOrders>)> GetOrders(OrderRequestType type);
        #endregion Order

        #region Permissions
        Task<(BralaVoResponse, PermissionProfileMo)> GetPermissions();
        #endregion Permissions

        #region Persons
        Task<(BralaVoResponse, PersonSummaryMo)> GetPerson(long id);
        Task<(BralaVoResponse, PersonSummaryMo)> PostPersonsScan(EntityScanRequest request);
        Task<(BralaVoResponse, PagedResponse<PersonSummaryMo>)> PostPersonsSearch(EntitySearchRequest request);

        #endregion Persons

        #region Projects
        Task<(BralaVoResponse, ProjectCodeMo)> PostProjectsScan(ProjectCodeScanRequest request);
        Task<(BralaVoResponse, PagedResponse<ProjectCodeMo>)> PostProjectsSearch(ProjectCodeSearchRequest request);
        Task<(BralaVoResponse, ProjectCodeMo)> GetProjectBySite(long siteId);
        #endregion Projects

        #region Related Person
        Task<(BralaVoResponse, PersonSummaryMo)> GetRelatedPerson();
        #endregion Related Person

        #region Reverse geocoding
        Task<(BralaVoResponse, ReverseGeocodingResponse)> PostReverseGeocoding(ReverseGeocodingRequest request);
        #endregion Reverse geocoding

        #region Schedule
        Task<(BralaVoResponse, List<ScheduleSummaryMo>)> PostLoadSchedules(UnitSchedulesRequest unitSchedulesRequest);
        Task<(BralaVoResponse, List<UnitScheduleDueMo>)> GetSchedules(long assetId);
        /// <summary>
        /// One of two PostSchedule overloads. This one takes the request object, and the other
        /// takes a schedule id.
        /// </summary>
        Task<(BralaVoResponse, List<ScheduleSummaryMo>)> PostSchedule(UnitsSchedulesRequest unitsSchedulesRequest);
        Task<(BralaVoResponse, PagedResponse<UnitScheduleDueMo>)> PostSchedulesNextDue(ScheduleNextDueRequest scheduleNextDueRequest);
        Task<(BralaVoResponse, ScheduleMo)> GetSchedule(long scheduleId);
        /// <summary>
        /// This overloads PostSchedule at line 197 by parameter type alone: a long id here, a
        /// UnitsSchedulesRequest there. The two also return different payload types. If either
        /// parameter type is changed, calls may bind to the other overload or stop compiling.
        /// </summary>
        Task<(BralaVoResponse, List<ScheduleDetail>)> PostSchedule(long scheduleId);
        Task<(BralaVoResponse, UriMo)> PostScheduleChecklistItem(long scheduleId, long itemId, NewCustomFieldValueMo newValue);
        #endregion Schedule

        #region Sites
        Task<(BralaVoResponse, SiteMo)> PostSitesScan(SiteScanRequest request);
        Task<(BralaVoResponse, PagedResponse<SiteMo>)> PostSitesSearch(SiteSearchRequest request);
        #endregion Sites

        #region Time Tracking
        Task<(BralaVoResponse, EntityDetailResponse)> PostEntityDetails(EntityDetailRequest request);
        Task<(BralaVoResponse, LocationGeoInfo)> GetLocationGeoInfo(long locationId);
        Task<(BralaVoResponse, PagedResponse<LocationSearchItem>)> PostSearchLocations(LocationSearchRequest request);
        Task<(BralaVoResponse, PagedResponse<GroupMo>)> PostSearchGroups(CommonSearchRequest request);
        Task<(BralaVoResponse, List<LiveTrackingFilterMo>)> GetLiveTrackingFilters();
        /// <summary>
        /// Delete and mark-read report their result as a bool payload in addition to the response.
        /// </summary>
        Task<(BralaVoResponse, bool)> PostDeleteMessage(MessageChangeRequest request);
        Task<(BralaVoResponse, PagedResponse<EntityMessage>)> PostEntityMessages(EntityMessageRequest request);
        Task<(BralaVoResponse, bool)> PostMarkMessageAsRead(MessageChangeRequest request);
        Task<(BralaVoResponse, PagedResponse<MessagesOverviewItem>)> PostMessagesOverview(PagedRequest request);
        Task<(BralaVoResponse, List<string>)> GetQuickMessages();
        /// <summary>
        /// Sending a message or a task returns a nullable id for the created item, so null has to
        /// be handled.
        /// </summary>
        Task<(BralaVoResponse, long?)> PostSendMessage(SendMessageRequest request);
        Task<(BralaVoResponse, PagedResponse<GeneralSearchResponseItem>)> PostSearchEntities(GeneralSearchRequest request);
        Task<(BralaVoResponse, EntityDetailResponse)> PostEntityByCode(CodeSearchRequest request);
        Task<(BralaVoResponse, bool)> PostDeleteTask(TaskDeleteRequest request);
        Task<(BralaVoResponse, PagedResponse<EntityTasksOverviewItem>)> PostEntityTasksOverview(PagedRequest request);
        Task<(BralaVoResponse, long?)> PostSendTask(SendTaskRequest request);
        Task<(BralaVoResponse, TaskDetails)> GetTaskDetails(long taskId);
        Task<(BralaVoResponse, PagedResponse<TasksOverviewItem>)> PostTasksOverview(PagedRequest request);
        Task<(BralaVoResponse, TaskStatusSummary)> GetTasksSummary();
        #endregion Time Tracking

        #region Types
        Task<(BralaVoResponse, PagedResponse<SingleEntityTypeMo>)> PostSearchTypes(CommonSearchRequest request);
        #endregion Types

        #region SKU
        Task<(BralaVoResponse, long?)> PostSkuCreate(StockKeepingUnitCreateRequest stockKeepingUnitCreateRequest);
        Task<(BralaVoResponse, StockKeepingUnitMo)> GetSkuById(long id);
        Task<(BralaVoResponse, UriMo)> PutSkuById(long id, StockKeepingUnitUpdateRequest stockKeepingUnitUpdateRequest);
        /// <summary>
        /// Returns only the response, whereas PutSkuById returns a UriMo.
        /// </summary>
        Task<BralaVoResponse> DeleteSkuById(long id);
        #endregion SKU

        #region Tags

        Task<(BralaVoResponse, string)> GetBatteryInstructions();
        Task<BralaVoResponse> PostBatteryLink(BatteryLinkRequest batteryLinkRequest);
        Task<(BralaVoResponse, BatteryInfoResponse)> GetBatteryTypes();
        Task<(BralaVoResponse, TagInfoResponse)> PostTagInfo(TagInfoRequest tagInfoRequest);
        Task<(BralaVoResponse, TagLinkResponse)> PostTagLink(TagLinkRequest tagLinkRequest);
        Task<BralaVoResponse> PostTagUnlink(TagUnlinkRequest tagUnlinkRequest);
        Task<(BralaVoResponse, List<UnlinkReasonMo>)> GetUnlinkReasons();
        #endregion Tags

        #region Time Registration
        Task<(BralaVoResponse, CheckinMo)> GetTimeCheckinDetails(long checkinId);
        /// <summary>
        /// A Get that still takes a request object, so the request is an argument of the call and
        /// not only of a route.
        /// </summary>
        Task<(BralaVoResponse, TimeCheckinStateResponse)> GetTimeCheckinState(TimeCheckinStateRequest request);
        Task<(BralaVoResponse, List<CheckinMo>)> GetTimeCheckinsToday(long personId);
        Task<(BralaVoResponse, List<CheckinMo>)> PostTimeCheckinsPerson(TimeCheckinPersonRequest request);
        Task<(BralaVoResponse, TimeConfigMo)> GetTimeConfig();
        Task<(BralaVoResponse, List<TimeIdentificationResponse>)> PostTimeIdentification(TimeIdentificationMo request);
        /// <summary>
        /// Update form of PostTimeIdentification. The identification id is passed separately from
        /// the body, and both return the resulting identification list.
        /// </summary>
        Task<(BralaVoResponse, List<TimeIdentificationResponse>)> PutTimeIdentification(long identificationId, TimeIdentificationMo request);
        Task<(BralaVoResponse, UriMo)> DeleteTimeIdentification(long identificationId);
        Task<(BralaVoResponse, TimeIdentificationMo)> PostChangeDriver(PersonDriverRequest request);
        Task<(BralaVoResponse, List<TimeIdentificationResponse>)> PostLeaveVehicle(LeaveVehicleRequest request);
        Task<(BralaVoResponse, CheckinResponse)> PostAdHocCheckin(AdHocCheckinRequest request);
        Task<(BralaVoResponse, CreatePersonResponse)> PostTimeCreatePerson(CreatePersonRequest request);
        Task<(BralaVoResponse, PersonTimeStateMo)> GetTimeCurrentState(long personId);
        /// <summary>
        /// Takes both the person id and a StatusHistoryRequest. Both are needed to form the call.
        /// </summary>
        Task<(BralaVoResponse, List<TimeIdentificationMo>)> GetTimeStatusHistory(long personId, StatusHistoryRequest request);
        Task<(BralaVoResponse, List<TimeStatusMo>)> PostTimeStatuses(TimeStatusRequest timeStatusRequest);
        Task<(BralaVoResponse, TimeStatusDetailsMo)> PostTimeStatusesDetails(long statusId, TimeStatusDetailsRequest timeStatusDetailsRequest);
        Task<(BralaVoResponse, ActivityAccessResponse)> PostTimeRegistrationActivitiesHasAccess(ActivityAccessRequest activityAccessRequest);
        Task<(BralaVoResponse, ConfigurationMo)> GetTimeRegistrationConfiguration();
        Task<(BralaVoResponse, List<PersonMo>)> GetSubordinates();
        Task<(BralaVoResponse, PagedResponse<PersonDayItemMo>)> PostTimeRegistrationOverview(OverviewRequest overviewRequest);
        Task<(BralaVoResponse, DayDetailResponse)> PostTimeRegistrationDayDetail(DayDetailRequest dayDetailRequest);
        Task<(BralaVoResponse, PagedResponse<ActivityMo>)> PostTimeRegistrationActivities(ActivitySearchRequest activitySearchRequest);
        Task<(BralaVoResponse, DetailDataResponse)> PostTimeRegistrationWeekDetail(WeekDetailRequest weekDetailRequest);
        Task<(BralaVoResponse, DetailDataResponse)> PostTimeRegistrationMonthDetail(MonthDetailRequest monthDetailRequest);
        Task<(BralaVoResponse, MobilityResponse)> PostTimeRegistrationAddMobilityHours(AddMobilityRequest addMobilityRequest);
        Task<(BralaVoResponse, MobilityResponse)> PostTimeRegistrationDeleteMobilityEnrty(RemoveMobilityRequest removeMobilityRequest);
        Task<(BralaVoResponse, SetPauseResponse)> PostTimeRegistrationSetPauseTime(SetPauseTimeRequest setPauseTimeRequest);
        Task<(BralaVoResponse, PagedResponse<ProjectMo>)> PostTimeRegistrationProjects(ProjectSearchRequest projectSearchRequest);
        Task<(BralaVoResponse, SetWorkHoursResponse)> PostTimeRegistrationDeleteWorkHours(DeleteWorkHoursRequest deleteWorkHoursRequest);
        /// <summary>
        /// Single and batch delete share the SetWorkHoursResponse payload type with
        /// PostTimeRegistrationSetWorkHours.
        /// </summary>
        Task<(BralaVoResponse, SetWorkHoursResponse)> PostTimeRegistrationDeleteWorkHoursBatch(BatchDeleteWorkHoursRequest batchDeleteWorkHoursRequest);
        Task<(BralaVoResponse, SetWorkHoursResponse)> PostTimeRegistrationSetWorkHours(SetWorkHoursRequest setWorkhoursRequest);
        Task<(BralaVoResponse, HoursBatchResponse)> PostTimeRegistrationSetBatchHours(HoursBatchRequest hoursBatchRequest);
        Task<(BralaVoResponse, LockStatusResponse)> PostTimeRegistrationCheckLocked(CheckLockStatusRequest checkLockStatusRequest);
        #endregion Time Registration

        #region Transfers
        Task<(BralaVoResponse, PagedResponse<TransferOverviewMo>)> PostOpenTransfers(long locationId, PagedRequest pagedRequest);
        Task<(BralaVoResponse, UriMo)> PostTransfers(TransferCreateRequest transferCreateRequest);
        Task<(BralaVoResponse, TransferMo)> Gettransfer(string guid);
        /// <summary>
        /// Confirmation carries no payload, so the response is the only result.
        /// </summary>
        Task<BralaVoResponse> PostTransferConfirm(TransferConfirmRequest transferConfirmRequest);
        #endregion Transfers

        #region Unit
        /// <summary>
        /// A second Unit region. Unit members are split across two regions, so look in both when
        /// searching for them.
        /// </summary>
        Task<(BralaVoResponse, UnitUnresolvedItemsSummaryMo)> GetOpenItemsByUnit(long unitId);
        Task<(BralaVoResponse, PagedResponse<UnitEntitySummaryMo>)> PostUnitsSearch(EntitySearchRequest request);
        Task<(BralaVoResponse, UnitEntitySummaryMo)> PostUnitByCode(EntityScanRequest request);
        /// <summary>
        /// The odometer may be null, so the second element must be checked before use.
        /// </summary>
        Task<(BralaVoResponse, long?)> GetUnitOdometer(long unitId);
        /// <summary>
        /// Returns a list, not a paged response, so all results come back in one call.
        /// </summary>
        Task<(BralaVoResponse, List<UnitMomentMo>)> PostUnitMoments(UnitMomentsRequest request);
        #endregion Unit
    }
}

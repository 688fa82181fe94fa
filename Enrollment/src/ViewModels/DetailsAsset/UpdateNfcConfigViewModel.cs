/*
 * Drives a page that writes a chosen settings and/or firmware configuration onto an NFC tag,
 * checks it after the tag restarts, and reports the result to the server. Setting
 * ConfigUpdateModel loads the options into Configs, and StartCommand only arms the flags. The
 * actual write starts when a matching tag is tapped, either on the phone's NFC (not on iOS) or on
 * an external reader, and UpdateConfig then polls the writer service. After a FlashEnd or
 * ConnectionLost result, the next tap goes either to HandleTagRestart, which checks the tag and
 * saves the result, or back into UpdateConfig to resume. A 15-second timeout runs alongside, and
 * Cleanup resets the shared flags whenever the flow ends or the page goes away.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Enrollment.Services.NFC;
using DorvoRix.Services.Logging;
using MvvmHelpers;
using Newtonsoft.Json.Linq;
using DorvoRix.Services.Navigation;
using DorvoRix.Services.Scanning.ACR;
using DorvoRix.BralaVo;
using DorvoRix.ViewModels.PopUps;
using Xamarin.Essentials;
using Xamarin.Forms;
using Enrollment.Models.BLE;
using Enrollment.Models.NFC;
using Enrollment.Resources;
using Plugin.BLE.Abstractions.Extensions;
using DorvoRix.Interfaces;
using DorvoRix.Services.Scanning;
using DorvoRix.BralaVo.Contracts;
using TagType = DorvoRix.BralaVo.Contracts.TagType;

namespace Enrollment.ViewModels.DetailsAsset
{
    /// <summary>
    /// The lifecycle hooks below attach and detach both tag sources. They leave listening in place
    /// while a write or restart is pending so that the follow-up tap still reaches this object.
    /// </summary>
    public class UpdateNfcConfigViewModel: BaseViewModel, IPageAppearing, IPagePopped
    {
        /// <summary>
        /// The handler is kept in a field so that the same delegate instance can be removed later,
        /// because a newly created lambda would not match for unsubscription. It is only assigned
        /// off iOS, so on iOS it stays null.
        /// </summary>
        private readonly EventHandler<NfcScanResult> OnTagDetected;
        /// <summary>
        /// Set by StartWrite and cleared in UpdateConfig's finally block. While it is set, detected
        /// tags are acted on instead of ignored.
        /// </summary>
        private bool isAttemptingToWrite;
        /// <summary>
        /// Set after a FlashEnd or ConnectionLost result. While set, the next tap is routed to
        /// HandleTagRestart, or to a resumed write when isWaitingToRetry is also set.
        /// </summary>
        private bool waitingForRestart;
        /// <summary>
        /// Starts true and is set false only when a restart wait begins. WaitForRestartEvent polls
        /// it, and a true value makes the timeout do nothing.
        /// </summary>
        private bool restartHandled = true;
        /// <summary>
        /// Set only on a ConnectionLost result, so the next tap resumes writing through
        /// UpdateConfig instead of verifying a restart.
        /// </summary>
        private bool isWaitingToRetry;
        /// <summary>
        /// The tag last connected for writing. HandleTagRestart and the retry branches compare
        /// Uuids against it, and Cleanup disconnects it.
        /// </summary>
        private INfcTag lastTag;
        /// <summary>
        /// The configuration last sent to the tag. A resumed write reuses it without downloading
        /// again, and after a restart its Crc and FirmwareVersion are compared with what the tag
        /// reports.
        /// </summary>
        private BleConfig installedConfig;
        /// <summary>
        /// When true, UpdateConfig downloads the payloads again and passes true to the writer. It
        /// is set by any selection, by a retry on a tag with a different Uuid, and by Cleanup, and
        /// it is cleared as soon as a write starts.
        /// </summary>
        private bool configChanged;

        private readonly INavigationService navigation;
        private readonly INfcService nfcService;
        private readonly DorvoRix.BralaVo.IBralaVoService gatewayService;
        private readonly INfcConfigWriterService nfcConfigWriterService;
        private readonly ILogService logService;
        private readonly IExternalReaderService externalReader;

        private ConfigUpdateModel configUpdateModel;
        private ObservableCollection<BleConfig> configs;
        private object selectedConfig;
        
        private string busyText;
        private bool gridVisible;
        private bool successVisible;
        private double progress;
        private string instructionLink;

        /// <summary>
        /// OnDisappearing clears this after doing its own Cleanup so that OnPopped does not repeat
        /// it. OnAppearing sets it again.
        /// </summary>
        private bool needPopCleanup = true;

        public string ScanIcon => "nfc-seeklogo.svg";
        public string CheckIcon => "check.svg";

        /// <summary>
        /// Each getter builds a new Command, so binding reads give separate instances.
        /// </summary>
        public ICommand CancelCommand => new Command(async () => await CancelPopupAsync());
        public ICommand StartCommand => new Command(async () => await StartWrite());
        /// <summary>
        /// InstructionLink is only filled by GetConfigs when the server returns instructions, so
        /// before that the command does nothing.
        /// </summary>
        public ICommand InstructionsCommand => new Command(async () =>
        {
            if (!string.IsNullOrEmpty(instructionLink))
                await Launcher.OpenAsync(new Uri(instructionLink));
        });
        
        public ConfigUpdateModel ConfigUpdateModel
        {
            get => configUpdateModel;
            set
            {
                // Null and equal models are ignored so that GetConfigs, which makes network calls,
                // only runs for a real change.
                if (value == null || value.Equals(ConfigUpdateModel))
                    return;
                SetProperty(ref configUpdateModel, value);
                GetConfigs();
            }
        }
        public ObservableCollection<BleConfig> Configs 
        {
            get => configs;
            set => SetProperty(ref configs, value);
        }
        public object SelectedConfig 
        { 
            get => selectedConfig; 
            set
            {
                // configChanged is set even when the same value is assigned again. This includes
                // the automatic selection in GetConfigs, so the next write always downloads fresh
                // payloads after a selection.
                SetProperty(ref selectedConfig, value);
                configChanged = true;
            }
        }
        public string BusyText
        {
            get => busyText;
            set => SetProperty(ref busyText, value);
        }
        public bool GridVisible
        {
            get => gridVisible;
            set => SetProperty(ref gridVisible, value);
        }
        public bool SuccessVisible
        {
            get => successVisible;
            set => SetProperty(ref successVisible, value);
        }
        public double Progress 
        {
            get => progress;
            set => SetProperty(ref progress, value);
        }
        public string InstructionLink
        {
            get => instructionLink;
            set => SetProperty(ref instructionLink, value);
        }

        public UpdateNfcConfigViewModel(INavigationService navigation, INfcService nfcService, INfcConfigWriterService nfcConfigWriterService, 
            DorvoRix.BralaVo.IBralaVoService gatewayService, ILogService logService, IExternalReaderService externalReaderService)
        {
            this.navigation = navigation;
            this.nfcService = nfcService;
            this.nfcConfigWriterService = nfcConfigWriterService;
            this.gatewayService = gatewayService;
            this.logService = logService;
            this.externalReader = externalReaderService;
            busyText = "";
            GridVisible = true;
            SuccessVisible = false;
            Progress = 0;

            // iOS relies only on the external reader path. On other platforms the constructor
            // subscribes at once, and OnAppearing's remove-then-add keeps this to one
            // subscription.
            if (Device.RuntimePlatform != Device.iOS)
            {
                OnTagDetected = async (s, e) => await NfcService_OnDeviceDetected(s, e);
                nfcService.OnDeviceDetected += OnTagDetected;
            }
            
            Configs = new ObservableCollection<BleConfig>();
        }
        
        /// <summary>
        /// This runs as an async void event handler, and taps are ignored unless a write, retry or
        /// restart is pending. The tag must match the scanned identifier, which is "7C" followed by
        /// the tag's Uuid; for a Uuid of "AB12" the identifier has to be "7CAB12".
        /// </summary>
        private async void HandleReaderDetectedNFC(object sender, RalnonoExternalNfcTag tag)
        {
            if (isAttemptingToWrite || isWaitingToRetry || waitingForRestart)
            {
                if (tag != null && !string.IsNullOrEmpty(tag.Uuid))
                {
                    if (!configUpdateModel.ScanResult.TagInfoResponse.TagIdentifier.Equals("7C"+tag.Uuid))
                    {
                        Log($"wrong tag 2: {configUpdateModel.ScanResult.TagInfoResponse.TagIdentifier} != 7C{tag.Uuid}");
                        await ShowMessage(Strings.nfcVerifyWrongTagTitle, Strings.nfcWrongTagText, Strings.ok);
                        // Only the write and restart flags are cleared here, so isWaitingToRetry
                        // and restartHandled stay as they were.
                        isAttemptingToWrite = false; 
                        waitingForRestart = false;
                        return;
                    }

                    if (tag.IsIsoDep())
                    {
                        // The reader path connects before routing, unlike the phone path.
                        // UpdateConfig still calls ConnectAsync again on the same tag.
                        if (await tag.ConnectAsync())
                        {
                            // A plain restart wait verifies the tag, while a retry wait, even with
                            // waitingForRestart set, falls through to write again.
                            if (waitingForRestart && !isWaitingToRetry)
                            {
                                await HandleTagRestart(tag);
                            }
                            else
                            {
                                if (isWaitingToRetry)
                                {
                                    // A retry on a tag with a different Uuid sets configChanged,
                                    // so the payload is downloaded again and the write is not
                                    // treated as a resume of installedConfig.
                                    if (!string.Equals(tag.Uuid, lastTag.Uuid))
                                    {
                                        configChanged = true;
                                    }
                                    isWaitingToRetry = false;
                                    restartHandled = true;
                                    waitingForRestart = false;
                                }
                                lastTag = tag;
                                await Task.Delay(100);
                                await UpdateConfig(tag);
                            }
                        }
                    }
                    else
                    {
                        await ShowMessage(Strings.DeviceNotSupportedTitle, Strings.NfcTypeNotSupported, Strings.ok);
                    }
                }
                else
                {
                    Log("tag identifier error 1: " + (tag == null ? "tag null" : "tag.Uuid is null"));
                    await ShowMessage(Strings.nfcTagNullTitle, Strings.nfcTagNullText, Strings.ok);
                    isAttemptingToWrite = false; 
                    waitingForRestart = false;
                }
            }
        }

        /// <summary>
        /// CrossNFC listening is stopped so that the plugin's own listener does not compete with
        /// nfcService for taps.
        /// </summary>
        public async void OnAppearing()
        {
            needPopCleanup = true;
            if (externalReader.IsConnectedToReader)
            {
                externalReader.ReaderDetectedNFC += HandleReaderDetectedNFC;
                await externalReader.WakeUp();
            }

            if (Device.RuntimePlatform != Device.iOS)
            {
                if (Plugin.NFC.CrossNFC.IsSupported)
                {
                    Plugin.NFC.CrossNFC.Current.StopListening();
                }

                // If a write or restart is pending, listening was already set up and is left
                // alone.
                if (!isAttemptingToWrite && !waitingForRestart)
                {
                    if (nfcService.IsAvailable())
                    {
                        nfcService.StartListening();
                        // The handler is removed before being added so that it is never attached
                        // twice, since the constructor has already attached it.
                        nfcService.OnDeviceDetected -= OnTagDetected;
                        nfcService.OnDeviceDetected += OnTagDetected;
                    }
                    else
                    {
                        await Device.InvokeOnMainThreadAsync(async () =>
                        {
                            var config = new WarningDialogConfigModel(Strings.nfcNotSupported, null, Strings.alertError);
                            await navigation.ShowPopupAsync<DialogViewModel>(config);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// The external reader is always detached. While a write or restart wait is pending, phone
        /// listening and all flow state are kept so that the flow can still finish. Otherwise,
        /// CrossNFC listening is handed back and the state is reset.
        /// </summary>
        public async void OnDisappearing()
        {
            externalReader.ReaderDetectedNFC -= HandleReaderDetectedNFC;
            if (!isAttemptingToWrite && !waitingForRestart)
            {
                if (Device.RuntimePlatform != Device.iOS && nfcService.IsAvailable())
                {
                    nfcService.StopListening();
                    nfcService.OnDeviceDetected -= OnTagDetected;
                    if (Plugin.NFC.CrossNFC.IsSupported)
                    {
                        Plugin.NFC.CrossNFC.Current.StartListening();
                    }
                }
                Log("CLEANUP 1 onDisappearing");
                Cleanup();
                needPopCleanup = false;
            }
        }

        /// <summary>
        /// Cleanup runs before navigating back so that a pending restart timeout finds
        /// restartHandled already true and does nothing.
        /// </summary>
        private async Task CancelPopupAsync()
        {
            Log("CLEANUP 2 cancelPopup");
            Cleanup();
            await navigation.GoBack();
        }
        
        /// <summary>
        /// This is async void because it is called from the ConfigUpdateModel setter. A predefined
        /// model gives a single option built from its own fields, and any other model gives the
        /// list the server returns for the tag ID.
        /// </summary>
        private async void GetConfigs()
        {
            if (ConfigUpdateModel == null || ConfigUpdateModel.ScanResult == null || string.IsNullOrEmpty(ConfigUpdateModel.ScanResult.Value))
            {
                await ShowMessage(Strings.bleConfigPayloadErrorTitle, Strings.bleDeviceDataErrorMessage, Strings.ok);
                return;
            }

            if (configUpdateModel.PredefinedConfig)
            {
                var (response, instructions) = await gatewayService.GetActivationInstructions(TagType.A_TAG);
                if (response.Success)
                {
                    InstructionLink = instructions;
                }

                var config = new BleConfig
                {
                    Crc = configUpdateModel.PredifinedSettings,
                    FileName = configUpdateModel.PredifinedSettingsName,
                    FirmwareVersion = configUpdateModel.PredifinedFirmware,
                    FirmwareName = configUpdateModel.PredifinedFirmwareName
                };
                // Contains uses BleConfig's equality, so repeated calls do not add the predefined
                // entry twice.
                if (!Configs.Contains(config))
                {
                    Configs.Add(config);
                }
                // When there is exactly one option, it is selected automatically, which also sets
                // configChanged.
                if (Configs.Count == 1)
                {
                    SelectedConfig = Configs[0];
                }
                return;
            }
            
            var (userSettingsResponse, settingsResponse) = await gatewayService.GetDeviceConfigurations(ConfigUpdateModel.ScanResult.TagInfoResponse.TagId.Value);
            List<BleConfig> newConfigs = new List<BleConfig>();
            
            // A failed call, a null settings object or an empty list all end in the same error
            // message, and Configs is left unchanged.
            if (userSettingsResponse.Success && settingsResponse != null && settingsResponse.Settings != null && settingsResponse.Settings.Count > 0)
            {
                InstructionLink = settingsResponse.InstructionsUrl;

                foreach (SettingsMo setting in settingsResponse.Settings)
                {
                    BleConfig bleConfig = new BleConfig
                    {
                        Crc = setting.Crc,
                        FileName = setting.Description,
                        Data = setting.Data
                    };
                    if (!newConfigs.Contains(bleConfig))
                    {
                        newConfigs.Add(bleConfig);
                    }
                }

                // The order comes from comparing each BleConfig's ToString text, whatever that
                // returns.
                newConfigs.Sort((x,y) => x.ToString().CompareTo(y.ToString()));

                // The existing collection is cleared and refilled instead of replaced, so the
                // instance bound to the view stays the same.
                Configs.Clear();
                foreach (BleConfig config in newConfigs)
                {
                    Configs.Add(config);
                }
                if (Configs.Count == 1)
                {
                    SelectedConfig = Configs[0];
                }
            }
            else
            {
                await ShowMessage(Strings.deviceConfigErrorTitle, Strings.deviceConfigErrorMessage, Strings.ok);
            }
        }

        /// <summary>
        /// Nothing is written here. The flags are armed and the write begins on the next matching
        /// tap. If the external reader already holds a card, it is handled at once.
        /// </summary>
        private async Task StartWrite()
        {
            if (SelectedConfig == null)
            {
                await ShowMessage(Strings.NoBleConfigTitle, Strings.NoBleConfigMessage, Strings.ok);
                return;
            }
            Progress = 0;
            isAttemptingToWrite = true;
            IsBusy = true;
            BusyText = Strings.nfcInstructions;
            if (Device.RuntimePlatform != Device.iOS && nfcService.IsAvailable())
            {
                nfcService.StartListening();
            }
            if (externalReader.CardInField != null)
            {
                HandleReaderDetectedNFC(this, externalReader.CardInField);
            }
        }

        /// <summary>
        /// This is the phone NFC counterpart of HandleReaderDetectedNFC. It follows the same
        /// routing but has no null check and does not connect before UpdateConfig.
        /// </summary>
        private async Task NfcService_OnDeviceDetected(object sender, NfcScanResult e)
        {
            if (isAttemptingToWrite || isWaitingToRetry || waitingForRestart)
            {
                if (!configUpdateModel.ScanResult.TagInfoResponse.TagIdentifier.Equals("7C" + e.Tag.Uuid))
                {
                    Log($"wrong tag 2: {configUpdateModel.ScanResult.TagInfoResponse.TagIdentifier} != 7C{e.Tag.Uuid}");
                    await ShowMessage(Strings.nfcVerifyWrongTagTitle, Strings.nfcWrongTagText, Strings.ok);
                    isAttemptingToWrite = false; 
                    waitingForRestart = false;
                    return;
                }

                if (e.Tag.IsIsoDep())
                {
                    if (waitingForRestart && !isWaitingToRetry)
                    {
                        await HandleTagRestart(e.Tag);
                    }
                    else
                    {
                        if (isWaitingToRetry)
                        {
                            if (!string.Equals(e.Tag.Uuid, lastTag.Uuid))
                            {
                                configChanged = true;
                            }
                            isWaitingToRetry = false;
                            restartHandled = true;
                            waitingForRestart = false;
                        }
                        lastTag = e.Tag;
                        await Task.Delay(100);
                        await UpdateConfig(e.Tag);
                    }
                }
                else
                {
                    await ShowMessage(Strings.DeviceNotSupportedTitle, Strings.NfcTypeNotSupported, Strings.ok);
                }
            }
        }

        /// <summary>
        /// Checks a tag after its restart. Whatever happens, the finally block disconnects the tag,
        /// runs Cleanup and clears IsBusy, so every outcome, including a wrong tag, ends the flow.
        /// </summary>
        private async Task HandleTagRestart(INfcTag detectedTag)
        {
            try
            {
                if (!String.Equals(detectedTag.Uuid, lastTag.Uuid))
                {
                    Log($"wrong tag 1: {detectedTag.Uuid} != 7C{lastTag.Uuid}");
                    await ShowMessage(Strings.nfcVerifyWrongTagTitle, Strings.nfcVerifyWrongTagText, Strings.ok);
                    BusyText = Strings.nfcVerifyFailed;
                    detectedTag.Disconnect();
                    Log("NFC_DISCONNECT (1)");
                    return;
                }
                // The restart tap has arrived, so the pending timeout must not tear down the flow.
                restartHandled = true;
                BusyText = Strings.nfcCheckingInstall;
                TagConfigInfo newConfig = await GetActiveCrc(detectedTag);
                // A null Crc or FirmwareVersion on installedConfig counts as a match. For example,
                // an installed Crc of 5 with no firmware matches a tag reporting Settings 5 and is
                // saved, while Settings 6 falls through to the install-failed text.
                if (newConfig != null && (installedConfig.Crc == null || newConfig.Settings == installedConfig?.Crc.Value) && (installedConfig.FirmwareVersion == null || newConfig.Firmware == installedConfig?.FirmwareVersion.Value))
                {
                    await SaveConfigToServer(installedConfig, installedConfig.FileName, false);
                }
                // GetActiveCrc returns null on any exception, so a failed read shows the
                // verify-failed text.
                if (newConfig == null)
                {
                    BusyText = Strings.nfcVerifyFailed;
                    return;
                }

                // This repeats the match test so that a successful save returns before its status
                // text is replaced with the install-failed text.
                if (installedConfig != null && newConfig != null && (installedConfig.Crc == null || newConfig.Settings == installedConfig?.Crc.Value) && (installedConfig.FirmwareVersion == null || newConfig.Firmware == installedConfig?.FirmwareVersion.Value))
                {
                    newConfig = null;
                    return; //saveconfig has run
                }

                BusyText = Strings.nfcConfigInstallFailed;
            }
            finally
            {
                detectedTag.Disconnect();
                Log("NFC_DISCONNECT (2)");
                Log("CLEANUP 3 finally after tagrestart");
                Cleanup();
                IsBusy = false;
            }
        }

        /// <summary>
        /// First picks the payload. It downloads again when configChanged is set, when nothing is
        /// installed yet, or when installedConfig has neither settings nor firmware data. Otherwise
        /// it resumes with installedConfig. It then connects, writes, and polls until the writer
        /// finishes.
        /// </summary>
        private async Task UpdateConfig(INfcTag tag)
        {
            try
            {
                IsBusy = true;
                BleConfig config = SelectedConfig as BleConfig;
                if (configChanged || installedConfig == null || (installedConfig.Data == null && installedConfig.FirmwareData == null))
                {
                    if (config == null)
                    {
                        await ShowMessage(Strings.NoBleConfigTitle, Strings.NoBleConfigMessage, Strings.ok);
                        return;
                    }

                    if (config.Crc.HasValue)
                    {
                        var (configResponse, configuration) = await gatewayService.GetDeviceConfiguration(ConfigUpdateModel.ScanResult.TagInfoResponse.TagId.Value, config.Crc.Value);
                        if (!configResponse.Success || configuration?.Data == null)
                        {
                            await ShowMessage(Strings.bleConfigPayloadErrorTitle, Strings.bleConfigPayloadRetrieveMessage, Strings.ok);
                            return;
                        }
                        // The downloaded values are written into the selected BleConfig itself,
                        // the same object held in Configs, so that entry keeps the payload.
                        config.Crc = configuration.Crc;
                        config.Data = configuration.Data;
                        config.FileName = configuration.Description;
                        // A description with neither extension gets ".tns" added, so "Default"
                        // becomes "Default.tns", while "Default.bin" is left unchanged.
                        if (!config.FileName.EndsWith(".bin") && !config.FileName.EndsWith(".tns"))
                        {
                            config.FileName += ".tns";
                        }
                    }
                        
                    if (config.FirmwareVersion.HasValue)
                    {
                        var (firmwareResponse, firmware) = await gatewayService.GetFirmware(ConfigUpdateModel.ScanResult.TagInfoResponse.TagId.Value, config.FirmwareVersion.Value);
                        if (!firmwareResponse.Success || firmware?.Data == null)
                        {
                            await ShowMessage(Strings.bleFirmwarePayloadErrorTitle, Strings.bleFirmwarePayloadRetrieveMessage, Strings.ok);
                            return;
                        }
                        config.FirmwareVersion = firmware.Version;
                        config.FirmwareData = firmware.Data;
                    }
                }
                else
                {
                    config = installedConfig;
                }

                BusyText = Strings.bleConnectingToDevice;
                if (!await tag.ConnectAsync())
                {
                    await ShowMessage(Strings.bleConnectionFailedTitle, Strings.bleConnectionFailedMessage, Strings.ok);
                    return;
                }
                
                lastTag = tag;

                BusyText = Strings.nfcWritingConfiguration;
                // configChanged is cleared right after the write starts, so a later resume after a
                // lost connection reuses installedConfig instead of downloading again.
                var resultTask = nfcConfigWriterService.WriteConfigAsync(config, tag, configChanged);
                configChanged = false;
                // Polls every 100 ms. PercentageDone is scaled from 0–100 down to 0–1, so 42
                // becomes 0.42.
                while (!resultTask.IsFaulted && !resultTask.IsCanceled && !resultTask.IsCompleted)
                {
                    Progress = (double)nfcConfigWriterService.PercentageDone / 100;
                    switch (nfcConfigWriterService.WriteStatus)
                    {
                        case NfcWriteStatus.Writing:
                            BusyText = Strings.nfcWritingConfiguration;
                            break;
                        case NfcWriteStatus.ConnectionLost:
                            BusyText = Strings.nfcConnectionLost;
                            break;
                        case NfcWriteStatus.Resuming:
                            BusyText = Strings.nfcResumingWrite;
                            break;
                    }
                    
                    await Task.Delay(100);
                }
                
                Log("resultTask status = "+resultTask.Status);

                if (resultTask != null && System.Threading.Tasks.TaskStatus.RanToCompletion.Equals(resultTask.Status) && resultTask.IsCompleted)
                {
                    Log("resultTask Result = "+resultTask.Result);
                    // AlreadyInstalled is saved straight away with alreadyInstalled true, so the
                    // done text is not set and the page goes back after the save.
                    if (resultTask.Result == NfcWriteResponse.AlreadyInstalled)
                    {
                        Progress = 1;
                        await SaveConfigToServer(config, config.FileName, true);
                    } 
                    else if (resultTask.Result == NfcWriteResponse.FlashEnd)
                    {
                        tag.Disconnect();
                        Progress = 1;
                        BusyText = Strings.nfcWaitingRestart;
                        // The tag is now expected to restart, and the next matching tap goes to
                        // HandleTagRestart.
                        waitingForRestart = true;
                        installedConfig = config;
                        restartHandled = false;
                        // This call is not awaited. The finally block runs now while the countdown
                        // continues in the background.
                        WaitForRestartEvent(15); //wait x seconds for restart confirmation, otherwise consider failed
                    } 
                    else if (resultTask.Result == NfcWriteResponse.ConnectionLost)
                    {
                        BusyText = Strings.nfcConnectionLost;
                        waitingForRestart = true;
                        installedConfig = config;
                        restartHandled = false;
                        // Together with waitingForRestart, this sends the next tap back into
                        // UpdateConfig to resume, with installedConfig as the payload.
                        isWaitingToRetry = true;
                        WaitForRestartEvent(15); //wait 15 seconds for restart confirmation, otherwise consider failed
                    }
                    else
                    {
                        BusyText = Strings.nfcConfigInstallFailed;
                    }
                    return;
                }
                Log("task failed");
                BusyText = Strings.nfcConfigInstallFailed;
            }
            catch (Exception ex)
            {
                logService.LogError(ex, logService.DefaultProperties("UPDATENFCVM0001", "NFC Write failed"));
                Log(ex.Message +" - "+ ex.StackTrace);
                BusyText = Strings.nfcConfigInstallFailed;
            }
            finally
            {
                // During a restart wait, IsBusy stays true and only a card on the external reader
                // is disconnected. Listening is started again off iOS so that the follow-up tap
                // can arrive.
                if (!waitingForRestart)
                {
                    tag.Disconnect();
                    Log("NFC_DISCONNECT (3)");
                    IsBusy = false;
                }
                else if (externalReader.IsConnectedToCard)
                {
                    tag.Disconnect();
                    Log("NFC_DISCONNECT for reader");
                }
                isAttemptingToWrite = false;
                if (Device.RuntimePlatform != Device.iOS)
                {
                    nfcService.StartListening();
                }
            }
        }

        /// <summary>
        /// Settings and firmware are posted separately for the tag ID. If either post fails, the
        /// page shows the failure text and stays open. With neither value present nothing is
        /// posted, but the page still goes back.
        /// </summary>
        private async Task SaveConfigToServer(BleConfig config, string configFileName, bool alreadyInstalled)
        {
            bool confirmFailed = false;
            if (config.Crc.HasValue)
            {
                var (response, _) = await gatewayService.PostDeviceConfiguration(ConfigUpdateModel.ScanResult.TagInfoResponse.TagId.Value, config.Crc.Value);
                if (!response.Success)
                {
                    confirmFailed = true;
                    Log($"Failed to update device configuration on server, got response: {response.StatusCode} - {response.ReasonPhrase} - {response.Content}");
                }
            }
                
            if (config.FirmwareVersion.HasValue)
            {
                var (response, _) = await gatewayService.PostFirmware(ConfigUpdateModel.ScanResult.TagInfoResponse.TagId.Value, config.FirmwareVersion.Value);
                if (!response.Success)
                {
                    confirmFailed = true;
                    Log($"Failed to update device firmware on server, got response: {response.StatusCode} - {response.ReasonPhrase} - {response.Content}");
                }
            }
            if (!confirmFailed)
            {
                if (!alreadyInstalled)
                {
                    BusyText = Strings.done;
                }
                if (config.Crc.HasValue || config.FirmwareVersion.HasValue)
                {
                    // Settings and firmware changes are both broadcast, so the details page's copy
                    // of the tag keeps the firmware now on it.
                    MessagingCenter.Send(this, "ConfigUpdate", config);
                }
                // The 2-second pause keeps the result visible before the page closes.
                await Task.Delay(2000);
                await navigation.GoBack();
            }
            else
            {
                BusyText = Strings.nfcConfigInstallFailed;
            }
        }

        /// <summary>
        /// Any exception from reading the tag becomes a null result, which callers treat as a
        /// failed check.
        /// </summary>
        private async Task<TagConfigInfo> GetActiveCrc(INfcTag tag)
        {
            try 
            {
                TagConfigInfo newConfig = await nfcConfigWriterService.GetActiveConfig(tag);
                Log("new config: "+newConfig.Settings+" "+newConfig.Firmware);
                return newConfig;
            } 
            catch (Exception e) 
            {
                logService.LogError(e, logService.DefaultProperties("UPDATENFCVM0002", "NFC failed to get active CRC"));
                Log($"Could not get active crc: {e.Message} - {e.StackTrace}");
                return null;
            }
        }

        /// <summary>
        /// Polls once a second until restartHandled is set or the limit is reached. With 15, it
        /// gives up after about 15 seconds, then resets the flow and clears IsBusy.
        /// </summary>
        private async Task WaitForRestartEvent(int seconds)
        {
            int secondsWaited = 0;
            while (!restartHandled && secondsWaited < seconds) 
            {
                await Task.Delay(1000);
                secondsWaited++;
            }

            if (!restartHandled)
            {
                Log("CLEANUP 5 waiting for restart event");
                Cleanup();
                BusyText = isWaitingToRetry ? Strings.nfcConfigInstallFailed : Strings.nfcRestartTooLong;
                IsBusy = false;
            }
        }
        
        /// <summary>
        /// Runs on the main thread because it is called from tag event callbacks.
        /// </summary>
        private async Task ShowMessage(string title, string message, string buttonText)
        {
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                var config = new WarningDialogConfigModel(message, null, title);
                await navigation.ShowPopupAsync<DialogViewModel>(config);
            });
        }
        
        /// <summary>
        /// Ends any restart or retry state and releases the last tag. configChanged is set to true
        /// so that the next write downloads its payloads again.
        /// </summary>
        private void Cleanup()
        {
            isWaitingToRetry = false;
            waitingForRestart = false;
            restartHandled = true;
            lastTag?.Disconnect();
            Log("NFC_DISCONNECT (4)");
            lastTag = null;
            installedConfig = null;
            configChanged = true;
        }

        private void Log(string message)
        {
            
        }

        /// <summary>
        /// Stops phone listening and hands NFC back to CrossNFC off iOS. Cleanup runs only if
        /// OnDisappearing has not already done it.
        /// </summary>
        public void OnPopped()
        {
            if (Device.RuntimePlatform != Device.iOS)
            {
                if (nfcService.IsAvailable())
                {
                    nfcService.StopListening();
                    nfcService.OnDeviceDetected -= OnTagDetected;
                }
                if (Plugin.NFC.CrossNFC.IsSupported)
                {
                    Plugin.NFC.CrossNFC.Current.StartListening();
                }
            }
            if (needPopCleanup)
            {
                Log("CLEANUP 7 onpopped");
                Cleanup();
            }
        }
    }
}

/*
 * Drives the update of a BLE tag's settings and/or firmware from a popup. Setting
 * ConfigUpdateModel loads the choices into Configs, either from predefined values or from the
 * BralaVo service. StartCommand then runs StartWrite, which downloads the payloads, scans for the
 * tag and reads its advertised versions. If the tag does not already match, StartWrite installs an
 * embedded programming settings file where needed and hands off to StartConfigWrite, which writes
 * and verifies the payload. ConfirmWrite reports the result to the service and shows the outcome.
 * IsBusy, BusyText and Progress carry the shared UI state, and the finally blocks disconnect and
 * reset the connection manager on every exit.
 */
using Enrollment.Models.BLE;
using Enrollment.Resources;
using Enrollment.Services.BLE;
using Enrollment.Utils;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using DorvoRix.Services.Logging;
using DorvoRix.Services.Navigation;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Utils;
using DorvoRix.ViewModels.PopUps;
using Xamarin.Essentials;
using Xamarin.Forms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmHelpers;
using System.Collections.ObjectModel;
using System.Linq;

namespace Enrollment.ViewModels.DetailsAsset;

/// <summary>
/// View model for a popup that picks one configuration and pushes it to the tag identified by
/// ConfigUpdateModel.ScanResult.
/// </summary>
public class BleUpdateConfigViewModel : BaseViewModel
{
        #region Vars

        /// <summary>
        /// Closes the popup on cancel, shows the result dialogs and navigates back after a
        /// confirmed write.
        /// </summary>
        private readonly INavigationService navigation;
        /// <summary>
        /// Backend calls: lists configurations, downloads settings and firmware payloads, fetches
        /// instruction links and records a confirmed write.
        /// </summary>
        private readonly IBralaVoService bralaVoService;
        /// <summary>
        /// Scans for the tag, connects, writes and reports PercentageDone; every flow here ends
        /// with Disconnect and Reset on it.
        /// </summary>
        private readonly IBleConnectionManager bleManager;
        private readonly ILogService logService;

        private string scanIcon = "bluetooth.svg";
        private string checkIcon = "check.svg";

        /// <summary>
        /// Holds the scanned tag data; TagId, CurrentConfigurationCrc and ScanResult.Value are read
        /// from it throughout the write flow.
        /// </summary>
        private ConfigUpdateModel configUpdateModel;
        private ObservableCollection<BleConfig> configs;

        /// <summary>
        /// Typed as object because it is bound from the view; StartWrite only proceeds when it
        /// holds a BleConfig.
        /// </summary>
        private object selectedConfig;
        private string busyText;
        private bool gridVisible;
        private bool successVisible;
        /// <summary>
        /// A fraction from 0 to 1, not a percentage; StartConfigWrite divides the manager's
        /// PercentageDone by 100.
        /// </summary>
        private double progress;
        private string instructionLink;
        #endregion
        #region properties
        public string ScanIcon
        {
            get => scanIcon;
        }

        public string CheckIcon
        {
            get => checkIcon;
        }

        /// <summary>
        /// Cancels a running scan before closing, but refuses to close while a write is in
        /// progress.
        /// </summary>
        public ICommand CancelCommand => new Command(async () =>
        {
            await this.CancelPopupAsync();
        });

        /// <summary>
        /// The whole scan, download, write and verify sequence runs from here; re-entry is guarded
        /// inside StartWrite through IsBusy.
        /// </summary>
        public ICommand StartCommand => new Command(async () =>
        {
            await this.StartWrite();
        });

        public ICommand InstructionsCommand => new Command(async () =>
        {
            // An unset instruction link opens nothing.
            if (string.IsNullOrEmpty(this.instructionLink))
                return;
            await Launcher.OpenAsync(new Uri(this.instructionLink));
        });
        
        public ConfigUpdateModel ConfigUpdateModel
        {
            get => this.configUpdateModel;
            set
            {
                // A null or equal model is ignored, so re-assigning the same model does not
                // trigger another load.
                if (value == null || value.Equals(this.ConfigUpdateModel))
                    return;

                this.SetProperty(ref this.configUpdateModel, value);
                // GetConfigs is async void and is not awaited, so the setter returns before
                // Configs is filled; load errors surface only as alerts.
                GetConfigs();
            }
        }

        public ObservableCollection<BleConfig> Configs
        {
            get => this.configs;
            set => this.SetProperty(ref this.configs, value);
        }
        public object SelectedConfig
        {
            get => this.selectedConfig;
            set => this.SetProperty(ref this.selectedConfig, value);
        }
        public string BusyText
        {
            get => this.busyText;
            set => this.SetProperty(ref this.busyText, value);
        }
        public bool GridVisible
        {
            get => this.gridVisible;
            set => this.SetProperty(ref this.gridVisible, value);
        }
        public bool SuccessVisible
        {
            get => this.successVisible;
            set => this.SetProperty(ref this.successVisible, value);
        }
        public double Progress
        {
            get => this.progress;
            set => this.SetProperty(ref this.progress, value);
        }

        public string InstructionLink
        {
            get => this.instructionLink;
            set => this.SetProperty(ref this.instructionLink, value);
        }

        #endregion
        #region Constructor

        /// <summary>
        /// Starts with an empty list, the selection grid shown, the success view hidden and
        /// progress at zero.
        /// </summary>
        public BleUpdateConfigViewModel(INavigationService navigation, IBralaVoService bralaVoService, IBleConnectionManager bleConnectionManager, ILogService logService)
        {
            this.navigation                      = navigation;
            this.bralaVoService             = bralaVoService;
            this.bleManager                      = bleConnectionManager;
            this.logService = logService;

            this.Configs = new ObservableCollection<BleConfig>();
            this.BusyText = "";
            this.GridVisible = true;
            this.SuccessVisible = false;
            this.Progress = 0;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fills Configs from one of two sources: the predefined settings and firmware carried by
        /// ConfigUpdateModel, or the list returned by the service for the tag's id.
        /// </summary>
        private async void GetConfigs()
        {
            // ScanResult.Value is later used to find the device in every scan, so the load stops
            // here without it.
            if(this.ConfigUpdateModel == null || this.ConfigUpdateModel.ScanResult == null || string.IsNullOrEmpty(this.ConfigUpdateModel.ScanResult.Value))
            {
                await ShowMessage(Strings.bleConfigPayloadErrorTitle, Strings.bleDeviceDataErrorMessage, Strings.ok);
                return;
            }
            if (this.configUpdateModel.PredefinedConfig)
            {
                // The instruction link is taken from the A_TRACK activation instructions and set
                // only when that call succeeds; otherwise it keeps its previous value.
                var instructionsResponse = await this.bralaVoService.GetActivationInstructions(TagType.A_TRACK);
                if(instructionsResponse.Item1.Success)
                    this.InstructionLink = instructionsResponse.Item2;
                var predefined = new BleConfig()
                {
                    Crc = this.configUpdateModel.PredifinedSettings,
                    FileName = this.configUpdateModel.PredifinedSettingsName,
                    FirmwareVersion = this.configUpdateModel.PredifinedFirmware,
                    FirmwareName = this.configUpdateModel.PredifinedFirmwareName,
                };

                // The predefined entry is appended, not replaced, so the list is checked first to
                // stop an equal entry from appearing twice.
                if(!this.Configs.Contains(predefined))
                    this.Configs.Add(predefined);

                // With exactly one choice it is preselected, so the user can start at once.
                if (this.Configs.Count == 1)
                    this.SelectedConfig = this.Configs[0];
            }
            else
            {
                // Server entries are collected into a separate list first so duplicates and
                // ordering are settled before the bound collection changes.
                List<BleConfig> loadedConfigs = new List<BleConfig>();
                (BralaVoResponse response, SettingsResponse? result) = await this.bralaVoService.GetDeviceConfigurations(this.ConfigUpdateModel.ScanResult.TagInfoResponse.TagId.Value);
                if(response.Success && result != null && result.Settings != null && result.Settings.Count > 0)
                {
                    this.InstructionLink = result.InstructionsUrl;
                    foreach (var config in result.Settings)
                    {
                        var exists = new BleConfig()
                        {
                            Crc = config.Crc,
                            FileName = config.Description,
                            Data = config.Data
                        };

                        if (!loadedConfigs.Contains(exists))
                            loadedConfigs.Add(exists);
                    }
                    // Orders by each entry's ToString using a culture-sensitive string comparison.
                    loadedConfigs.Sort((x, y) => x.ToString().CompareTo(y.ToString()));
                    // The existing ObservableCollection is cleared and refilled rather than
                    // replaced, so the view keeps the same instance and receives change
                    // notifications.
                    this.Configs.Clear();
                    foreach (var config in loadedConfigs)
                        this.Configs.Add(config);
                    if (this.Configs.Count == 1)
                        this.SelectedConfig = this.Configs[0];
                } 
                else
                {
                    // A failed call or an empty settings list leaves Configs as it was and shows
                    // an error.
                    await ShowMessage(Strings.deviceConfigErrorTitle, Strings.deviceConfigErrorMessage, Strings.ok);
                }
            }
        }
        private async Task CancelPopupAsync()
        {
            if (this.bleManager.IsScanning)
            {
                // A scan is cancelled even when a running write then keeps the popup open.
                await this.bleManager.Cancel();
            }

            if(this.bleManager.IsWriting)
            {
                await ShowMessage(Strings.bleWriteInProgressTitle, Strings.bleWriteInProgressMessage, Strings.ok);
                return;
            }
            await this.navigation.ClosePopupsAsync();
        }

        private async Task StartWrite()
        {
            // Progress is reset before the guards, so a rejected start also clears the bar from an
            // earlier run.
            this.Progress = 0;
            if(!await this.bleManager.HasPermissionsAsync())
            {
                await ShowMessage(Strings.noBlePermissionsTitle, Strings.noBlePermissionsMessage, Strings.ok);
                return;
            }

            if(!this.bleManager.IsBluetoothOn())
            {
                await ShowMessage(Strings.bleOffTitle, Strings.bleOffMessage, Strings.ok);
                return;
            }

            if(this.SelectedConfig == null)
            {
                await ShowMessage(Strings.NoBleConfigTitle, Strings.NoBleConfigMessage, Strings.ok);
                return;
            }

            // A second start while a flow is running is ignored silently. During a write, the user
            // is told instead.
            if (this.IsBusy && !bleManager.IsWriting)
                return;

            if(this.IsBusy && bleManager.IsWriting)
            {
                await ShowMessage(Strings.bleWriteInProgressTitle, Strings.bleWriteInProgressMessage, Strings.ok);
                return;
            }
            // A selection that is not a BleConfig gets the same message as no selection.
            if(this.SelectedConfig is not BleConfig config)
            {
                await ShowMessage(Strings.NoBleConfigTitle, Strings.NoBleConfigMessage, Strings.ok);
                return;
            }

            // IsBusy is raised before any download, so a second tap during the downloads hits the
            // silent-ignore branch above.
            this.IsBusy = true;

            // With a CRC, the full settings payload is downloaded and its CRC, data and
            // description overwrite the selected entry.
            if(config.Crc.HasValue)
            {
                var (downloadResponse, configuration) = await this.bralaVoService.GetDeviceConfiguration(this.ConfigUpdateModel.ScanResult.TagInfoResponse.TagId.Value, config.Crc.Value);

                if (!downloadResponse.Success || configuration?.Data == null)
                {
                    await ShowMessage(Strings.bleConfigPayloadErrorTitle, Strings.bleConfigPayloadRetrieveMessage, Strings.ok);
                    this.IsBusy = false;
                    return;
                }
                config.Crc = configuration.Crc;
                config.Data = configuration.Data;
                config.FileName = configuration.Description;
                // A name without a .bin or .tns ending gets .tns appended: "basic" becomes
                // "basic.tns", while "basic.bin" stays unchanged.
                if(!config.FileName.EndsWith(".bin") && !config.FileName.EndsWith(".tns"))
                    config.FileName = config.FileName + ".tns";
            }

            // With a firmware version, the image is downloaded and its version and data are copied
            // onto the entry.
            if(config.FirmwareVersion.HasValue)
            {
                var (downloadResponse, firmware) = await this.bralaVoService.GetFirmware(
                    this.ConfigUpdateModel.ScanResult.TagInfoResponse.TagId.Value,
                    config.FirmwareVersion.Value
                    );

                if (!downloadResponse.Success || firmware?.Data == null)
                {
                    await ShowMessage(Strings.bleFirmwarePayloadErrorTitle, Strings.bleFirmwarePayloadRetrieveMessage, Strings.ok);
                    this.IsBusy = false;
                    return;
                }
                config.FirmwareVersion = firmware.Version;
                config.FirmwareData = firmware.Data;
                // if the crc was not already selected and the firmware is downloaded, we need to also select the settings associated with the firmware
                if(!config.Crc.HasValue)
                {
                    // The tag's currently reported settings CRC is used, so the firmware is
                    // written together with the settings the tag already runs; with none known,
                    // the flow aborts.
                    if(this.ConfigUpdateModel.ScanResult.TagInfoResponse.CurrentConfigurationCrc.HasValue)
                    {
                        var (settingResponse, firmwareSetting) = await this.bralaVoService.GetDeviceConfiguration(this.ConfigUpdateModel.ScanResult.TagInfoResponse.TagId.Value, this.ConfigUpdateModel.ScanResult.TagInfoResponse.CurrentConfigurationCrc.Value);

                        if (!settingResponse.Success || firmwareSetting?.Data == null)
                        {
                            await ShowMessage(Strings.bleConfigPayloadErrorTitle, Strings.bleConfigPayloadRetrieveMessage, Strings.ok);
                            this.IsBusy = false;
                            return;
                        }
                        config.Crc = firmwareSetting.Crc;
                        config.Data = firmwareSetting.Data;
                        config.FileName = firmwareSetting.Description;
                        if(!config.FileName.EndsWith(".bin") && !config.FileName.EndsWith(".tns"))
                            config.FileName = config.FileName + ".tns";
                    } 
                    else
                    {
                        await ShowMessage(Strings.alertError, Strings.bleNoSettingsForFirmware, Strings.ok);
                        this.IsBusy = false;
                        return;
                    }
                }
            }

            try
            {
                this.IsBusy = true;
                this.BusyText = Strings.bleScanningForDevice;
                // Looks for the tag by ScanResult.Value for up to 15000 ms in low-latency mode.
                var device = await bleManager.ScanForDeviceAsync(this.ConfigUpdateModel.ScanResult.Value, 15000, ScanMode.LowLatency);
                if (device == null)
                {
                    this.BusyText = Strings.failed;
                    await ShowMessage(Strings.bleTagNotFoundTitle, Strings.bleTagNotFoundMessage, Strings.ok);
                    this.IsBusy = false;
                    return;
                }
                // Assigns the field directly, so no property change is raised for this text.
                busyText = Strings.bleConnectingToDevice;
                // Reads the tag's current settings CRC and firmware from its advertisement data
                // before connecting.
                var currentVersions = this.parseCurrentConfig(device.AdvertisementRecords);
                if(currentVersions != null)
                {
                    // An unset field counts as a match. For example, a config with CRC 500 and no
                    // firmware, on a tag advertising settings 500, skips the write and only
                    // confirms it.
                    if((!config.Crc.HasValue || config.Crc.Value == currentVersions.Settings) &&
                        (!config.FirmwareVersion.HasValue || config.FirmwareVersion.Value == currentVersions.Firmware))
                    {
                        await ConfirmWrite(config);
                        this.IsBusy = false;
                        return;
                    }
                }
                // One retry follows a disconnect; a second failure is mapped to a message by its
                // ConnectResult, and the return still runs the finally block.
                var result = await this.bleManager.Connect(device);
                if (result != ConnectResult.Success)
                {
                    this.BusyText = Strings.retry;
                    await this.bleManager.Disconnect();
                    result = await this.bleManager.Connect(device);
                    if (result != ConnectResult.Success)
                    {
                        this.BusyText = Strings.failed;
                        await this.bleManager.Disconnect();
                        switch (result)
                        {
                            case ConnectResult.Connect:
                                await ShowMessage(Strings.bleConnectionFailedTitle, Strings.bleConnectionFailedMessage, Strings.ok);
                                break;
                            case ConnectResult.DataTransferService:
                                await ShowMessage(Strings.bleConnectionFailedTitle, Strings.bleDeviceNotWritableMessage, Strings.ok);
                                break;
                            case ConnectResult.ReadWriteCharacteristics:
                                await ShowMessage(Strings.bleConnectionFailedTitle, Strings.bleDeviceNotWritableMessage, Strings.ok);
                                break;
                        }
                        return;
                    }
                }

                // The embedded programming settings file is written before the selected payload;
                // its fixed CRC is compared with the advertised settings to tell whether the tag
                // already runs it.
                var settingsPayload = ResourceHelper.ReadFileBytes("Enrollment.Resources.ble_programming_settings.tns", this);
                var programmingConfig = new BleConfig()
                {
                    FileName = "ble_programming_settings.tns",
                    Data = settingsPayload,
                    Crc = 10028,
                };
                this.BusyText = Strings.blePreparingTag;
                // When the tag already advertises the programming CRC, the write goes straight to
                // the selected payload over the open connection.
                if (currentVersions != null && programmingConfig.Crc.Value == currentVersions.Settings)
                {
                    // proceed with writing firmware if needed
                    await this.StartConfigWrite(config, device);
                    return;
                }
                else
                {
                    // first we need to write the programming settings
                    var programResult = await this.bleManager.WriteConfig(programmingConfig);
                    if (programResult == WriteResult.Success)
                    {
                        this.BusyText = Strings.nfcWaitingRestart;
                        await this.bleManager.Disconnect();
                        this.bleManager.Reset();
                        await Task.Delay(4000);
                        device = await bleManager.ScanForDeviceAsync(this.ConfigUpdateModel.ScanResult.Value, 15000, ScanMode.LowLatency);
                        // A failed rescan yields a null device, so newVersions is null and the
                        // flow ends with the verify-failed text.
                        var newVersions = this.parseCurrentConfig(device?.AdvertisementRecords);

                        // An advertised settings value of 0 is accepted as well as the exact
                        // programming CRC.
                        if (newVersions != null && (!programmingConfig.Crc.HasValue || newVersions.Settings == 0 || programmingConfig.Crc.Value == newVersions.Settings))
                        {
                            result = await this.bleManager.Connect(device);
                            if (result != ConnectResult.Success)
                            {
                                this.BusyText = Strings.retry;
                                await this.bleManager.Disconnect();
                                // Unlike the first connect, this retry waits 4000 ms after
                                // disconnecting, giving the restarted tag more time.
                                await Task.Delay(4000);
                                result = await this.bleManager.Connect(device);
                                if (result != ConnectResult.Success)
                                {
                                    this.BusyText = Strings.failed;
                                    await this.bleManager.Disconnect();
                                    switch (result)
                                    {
                                        case ConnectResult.Connect:
                                            await ShowMessage(Strings.bleConnectionFailedTitle, Strings.bleConnectionFailedMessage, Strings.ok);
                                            break;
                                        case ConnectResult.DataTransferService:
                                            await ShowMessage(Strings.bleConnectionFailedTitle, Strings.bleDeviceNotWritableMessage, Strings.ok);
                                            break;
                                        case ConnectResult.ReadWriteCharacteristics:
                                            await ShowMessage(Strings.bleConnectionFailedTitle, Strings.bleDeviceNotWritableMessage, Strings.ok);
                                            break;
                                    }
                                    return;
                                }
                            }
                            await StartConfigWrite(config, device);
                            return;
                        }
                        this.BusyText = Strings.nfcVerifyFailed;
                        this.IsBusy = false;
                        return;
                    }

                    // The programming write itself failed, so the selected payload is never sent.
                    this.BusyText = Strings.failed;
                    this.IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with its own event code, then the user gets a generic
                // write-failure alert.
                this.logService.LogError(ex, logService.DefaultProperties("BLEUPDATEVM0001", "BLE Write failed"));
                this.BusyText = Strings.failed;
                await ShowMessage(Strings.bleConfigPayloadErrorTitle, Strings.bleConfigWriteErrorMessage, Strings.ok);
                this.IsBusy = false;
            }
            finally
            {
                // Every path out of the try, including each early return, ends here with a
                // disconnect, a reset and IsBusy cleared.
                await this.bleManager.Disconnect();
                this.bleManager.Reset();
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Writes the selected payload over the connection the caller opened, then verifies it by
        /// rescanning; IsBusy is left for the caller's finally to clear.
        /// </summary>
        private async Task StartConfigWrite(BleConfig config, IDevice device)
        {
            try
            {
                this.BusyText = Strings.bleWritingConfig;
                // The write is started without awaiting, so the loop can sample progress while it
                // runs.
                var task = this.bleManager.WriteConfig(config);
                while (!task.IsCanceled && !task.IsCompleted && !task.IsFaulted)
                {
                    this.BusyText = Strings.bleWritingConfig;
                    // Polled every 100 ms; a PercentageDone of 45 sets Progress to 0.45.
                    this.Progress = (this.bleManager.PercentageDone/100.0);
                    await Task.Delay(100);
                }

                // Reading Result on a faulted or cancelled task throws, which lands in the catch
                // below.
                if (task.Result == WriteResult.Success)
                {
                    this.BusyText = Strings.nfcWaitingRestart;
                    await this.bleManager.Disconnect();
                    // The tag restarts after a successful write; the 4000 ms pause comes before
                    // rescanning to read its new advertisement.
                    await Task.Delay(4000);
                    device = await bleManager.ScanForDeviceAsync(this.ConfigUpdateModel.ScanResult.Value, 15000, ScanMode.LowLatency);
                    var newVersions = this.parseCurrentConfig(device?.AdvertisementRecords);
                    // Settings and firmware must each be unset on the config, reported as 0 by the
                    // tag, or equal to the written value for the write to count as verified.
                    if (newVersions != null && (!config.Crc.HasValue || newVersions.Settings == 0 || config.Crc.Value == newVersions.Settings))
                    {
                        if ((!config.FirmwareVersion.HasValue || newVersions.Firmware == 0 || config.FirmwareVersion.Value == newVersions.Firmware))
                        {
                            await this.ConfirmWrite(config);
                            return;
                        }
                    }
                    // A mismatch shows only the verify-failed text, with no alert and no backend
                    // confirmation.
                    this.BusyText = Strings.nfcVerifyFailed;
                    return;
                }

                this.BusyText = Strings.failed;
            }
            catch (Exception ex)
            {
                // Logged under a separate event code from the outer flow, so the two failure
                // points can be told apart.
                this.logService.LogError(ex, this.logService.DefaultProperties("BLEUPDATEVM0002", "BLE Write failed"));
                this.BusyText = Strings.failed;
                await ShowMessage(Strings.bleConfigPayloadErrorTitle, Strings.bleConfigWriteErrorMessage, Strings.ok);
            }
            finally
            {
                // The caller's finally disconnects and resets again after this one.
                await this.bleManager.Disconnect();
                this.bleManager.Reset();
            }
        }

        /// <summary>
        /// Reports each written part to the service; either failed call switches the outcome to the
        /// warning dialog, though the successful call is not undone.
        /// </summary>
        private async Task ConfirmWrite(BleConfig config)
        {
            bool confirmFailed = false;
            if(config.Crc.HasValue)
            {
                var result = await this.bralaVoService.PostDeviceConfiguration(
                    this.ConfigUpdateModel.ScanResult.TagInfoResponse.TagId.Value,
                    config.Crc.Value
                    );
                if(!result.Item1.Success)
                    confirmFailed = true;
            }
            if(config.FirmwareVersion.HasValue)
            {
                var (confirmResponse, guid) = await this.bralaVoService.PostFirmware(
                    this.ConfigUpdateModel.ScanResult.TagInfoResponse.TagId.Value,
                    config.FirmwareVersion.Value
                    );
                if(!confirmResponse.Success)
                    confirmFailed = true;
            }

            if(!confirmFailed)
            {
                this.BusyText = Strings.done;
                this.GridVisible = false;
                this.SuccessVisible = true;
                // The success dialog closes after 2000 ms, and its callback then runs the
                // broadcast and navigates back.
                await this.navigation.ShowPopupAsync<DialogViewModel>(new SuccessDialogConfigModel(Strings.alertSucces, async () =>
                {
                    // A settings or firmware change is broadcast on "ConfigUpdate", so the details
                    // page's copy of the tag keeps the firmware now on it.
                    if(config.Crc.HasValue || config.FirmwareVersion.HasValue)
                        MessagingCenter.Send(this, "ConfigUpdate", config);
                    await this.navigation.GoBack();
                }, closeDialogAfter: 2000));
            }
            else
            {
                // The warning is shown on the main thread because this can run on a background
                // continuation.
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await this.navigation.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Strings.errorMessage, null, Strings.alertError, closeOnYes: true, closeDialogAfter: 2000));
                });
            }
        }
        /// <summary>
        /// Marshals the alert to the main thread so it can be called from any continuation, and
        /// completes only when the user dismisses it.
        /// </summary>
        private static async Task ShowMessage(string title, string message, string buttonText)
        {
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await Application.Current.MainPage.DisplayAlert(title, message, buttonText);
            });

        }
        #endregion
        /// <summary>
        /// Joins the hex of every manufacturer-specific record and reads two little-endian 16-bit
        /// values from it; null records, or fewer than 12 hex characters (6 bytes), give null.
        /// </summary>
        public TagConfigInfo parseCurrentConfig(IList<AdvertisementRecord> records)
        {
            if(records != null)
            {
                var confData = "";
                foreach(var record in records)
                {
                    if(record != null && record.Data != null)
                    {
                        if(record.Type.Equals(AdvertisementRecordType.ManufacturerSpecificData))
                        {
                            confData += ByteHelper.BytesToHex(record.Data);
                        }
                    }
                }
                if(confData.Length >= 12)
                {
                    // Hex characters 8 to 11 are bytes 4 and 5, swapped into big-endian order:
                    // bytes 0x34 0x12 give "1234", which is 4660.
                    var settings = int.Parse(confData.Substring(10, 2) + confData.Substring(8, 2), System.Globalization.NumberStyles.HexNumber);
                    var result = new TagConfigInfo();
                    result.Settings = settings;
                    if(confData.Length >= 36)
                    {
                        // Bytes 16 and 17 are read the same way and kept only between 1001 and
                        // 1999: 0xE8 0x03 gives 1000 and is dropped, while 0xE9 0x03 gives 1001
                        // and is kept.
                        var firmware = int.Parse(confData.Substring(34, 2) + confData.Substring(32, 2), System.Globalization.NumberStyles.HexNumber);
                        if(firmware > 1000 && firmware < 2000)
                            result.Firmware = firmware;
                    }
                    return result;
                }
            }
            return null;
        }
}

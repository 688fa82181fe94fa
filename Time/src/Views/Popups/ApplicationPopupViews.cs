/*
 * Defines a set of popup classes, each a PopupBaseView subclass whose constructor only forwards
 * fixed localized strings, fixed string arguments and callbacks to the base constructor. The
 * popups themselves hold no logic of their own. Two static helpers, DataErrorView and
 * SaveFailedErrorView, choose a popup at run time. They ask the registered INoInternetService
 * whether a connection exists, then push either NoInternetView or a load or save failure popup
 * through PopupNavigation.Instance, passing the caller's callback on. Optional callbacks default
 * to null, so callers can show most popups without supplying one.
 */
using Rg.Plugins.Popup.Services;
using DorvoRix.Resources;
using System;
using System.Threading.Tasks;
using Time.Resources;
using Microsoft.Extensions.DependencyInjection;
using DorvoRix.Services.Internet;

namespace Time.Views.Popups
{
    #region SIMPLE POPUP

    public class LogoutView : PopupBaseView
    {
        /// <summary>
        /// This is the one class whose callback is an Action&lt;bool&gt;. It passes onCancel as an
        /// explicit null, then true, then onDelete into the base's later positional slots, so
        /// reordering the base parameters would silently remap these values.
        /// </summary>
        public LogoutView(Action<bool> onDelete = null) : base(AppLang.SC_LogoutQuestion, null, AppLang.SC_Logout, Strings.cancel, "\uF2F5", "BadText", null, onCancel: null, true, onDelete)
        {
        }
    }

    public class NoCameraPersmissionView : PopupBaseView
    {
        public NoCameraPersmissionView() : base(Strings.noCamera, Strings.noCameraSubText, AppLang.SC_OK, null, "\uF12A", "BadText")
        {
        }
    }

    public class FunctionNotSupportedView : PopupBaseView
    {
        public FunctionNotSupportedView() : base(Strings.notSupport, Strings.functionNotSupport, AppLang.SC_OK, null, "\uF12A", "BadText")
        {
        }
    }

    public class LoginFailedView : PopupBaseView
    {
        /// <summary>
        /// retry has no default here, so callers must pass a delegate or an explicit null.
        /// </summary>
        public LoginFailedView(Action retry) : base(Strings.loginFailed, Strings.loginFailedSub, AppLang.SC_TryAgain, null, "\uF12A", "BadText", retry)
        {
        }
    }

    public class NoInternetView : PopupBaseView
    {
        /// <summary>
        /// Both static helpers below also push this popup when the connectivity check fails,
        /// handing it their onConfirm; a null callback is forwarded unchanged.
        /// </summary>
        public NoInternetView(Action onConfirm = null) : base(AppLang.SC_NoConnection, AppLang.SC_NoConnectionSubText, AppLang.SC_TryAgain, null, "\uF1EB", "BadText", onConfirm)
        {
        }
    }


    public class InvalidScannedVehicleView : PopupBaseView
    {
        /// <summary>
        /// Unlike the camera and not-supported popups, these scan popups pass Strings.cancel in the
        /// fourth slot instead of null.
        /// </summary>
        public InvalidScannedVehicleView(Action onConfirm = null) : base(Strings.invalidScannedVehicle, Strings.invalidScannedVehicleSubText, AppLang.SC_TryAgain, Strings.cancel, "\uF12A", "BadText", onConfirm)
        {
        }
    }


    public class InvalidScannedSiteView : PopupBaseView
    {
        public InvalidScannedSiteView(Action onConfirm = null) : base(Strings.invalidScannedSite, Strings.invalidScannedSiteSubText, AppLang.SC_TryAgain, Strings.cancel, "\uF1EB", "BadText", onConfirm)
        {
        }
    }

    public class InvalidScannedCodeView : PopupBaseView
    {
        public InvalidScannedCodeView(Action onConfirm = null) : base(Strings.invalidScannedCode, Strings.invalidScannedCodeSubText, AppLang.SC_TryAgain, Strings.cancel, "\uF1EB", "BadText", onConfirm)
        {
        }
    }

    public class ErrorTimeInFutureView : PopupBaseView
    {
        public ErrorTimeInFutureView() : base(Strings.errorTimeInFuture, Strings.errorTimeInFutureSubText, AppLang.SC_OK, null, "\uF12A", "BadText")
        {
        }
    }

    public class NoCodeWhenRequiredView : PopupBaseView
    {
        public NoCodeWhenRequiredView(Action onConfirm = null) : base(Strings.requiredCode, Strings.requiredCodeSub, AppLang.SC_OK, null, "\uF05E", "BadText", onConfirm)
        {
        }
    }

    public class NFCScanPersonNotFound : PopupBaseView
    {
        public NFCScanPersonNotFound() : base(Strings.personNotFound, Strings.personNotFoundSub, AppLang.SC_OK, null, "\uF12A", "BadText")
        {
        }
    }

    public class NFCScanVehicleNotFound : PopupBaseView
    {
        public NFCScanVehicleNotFound() : base(Strings.vehicleNotFound, Strings.vehicleNotFoundSub, AppLang.SC_OK, null, "\uF12A", "BadText")
        {
        }
    }

    public class NoPersonLinked : PopupBaseView
    {
        /// <summary>
        /// Shares its title and sub-text with NoPersonLinkedWithoutRetry. This one adds
        /// Strings.cancel and forwards onRetry, while the other passes null and no callback.
        /// </summary>
        public NoPersonLinked(Action onRetry  = null) : base(Strings.accountNotLinked, Strings.accountNotLinkedSubText, AppLang.SC_TryAgain, Strings.cancel, "\uF12A", "BadText", onRetry)
        {
        }
    }

    public class AssociationChanged : PopupBaseView
    {
        /// <summary>
        /// Shares its title string with WrongUnitAssociation; only the sub-text differs, and only
        /// this one accepts a callback.
        /// </summary>
        public AssociationChanged(Action onRetry = null) : base(Strings.associatedChanged, Strings.associatedChangedSubText, AppLang.SC_OK, null, "\uF12A", "BadText", onRetry)
        {
        }
    }

    public class WrongUnitAssociation : PopupBaseView
    {
        public WrongUnitAssociation() : base(Strings.associatedChanged, Strings.associatedChangedUnitSubText, AppLang.SC_OK, null, "\uF12A", "BadText")
        {
        }
    }

    public class NoPersonLinkedWithoutRetry : PopupBaseView
    {
        public NoPersonLinkedWithoutRetry() : base(Strings.accountNotLinked, Strings.accountNotLinkedSubText, AppLang.SC_OK, null, "\uF12A", "BadText")
        {
        }
    }

    public class ForgotPin : PopupBaseView
    {
        public ForgotPin() : base(Strings.forgotPin, Strings.forgotPinSubText, AppLang.SC_OK, null, "\uF071", "InfoColor")
        {
        }
    }

    public static class DataErrorView
    {
        /// <summary>
        /// The connectivity check is awaited before choosing a popup. For example, if
        /// HasInternet(false) yields false, NoInternetView(onConfirm) is pushed; if it yields true,
        /// FailedToLoadData(onConfirm) is pushed. GetRequiredService throws if INoInternetService
        /// is not registered, so this must run after App.ServiceProvider is built.
        /// </summary>
        public static async Task Show(Action onConfirm = null)
        {
            if (!await App.ServiceProvider.GetRequiredService<INoInternetService>().HasInternet(false))
            {
                await PopupNavigation.Instance.PushAsync(new NoInternetView(onConfirm));
            }
            else
            {
                await PopupNavigation.Instance.PushAsync(new FailedToLoadData(onConfirm));
            }
        }
    }

    public class FailedToLoadData : PopupBaseView
    {
        /// <summary>
        /// onRetry is required, and the fourth slot is null, unlike FailedToSaveData, which passes
        /// Strings.cancel.
        /// </summary>
        public FailedToLoadData(Action onRetry) : base(AppLang.SC_FailedToLoadData, AppLang.SC_FailedToLoadDataSub, AppLang.SC_TryAgain, null, "\uF071", "BadColor", onRetry)
        {
        }
    }

    public class InvalidKeyView : PopupBaseView
    {
        public InvalidKeyView() : base(Strings.invalidKey, Strings.invalidKeySubText, AppLang.SC_OK, null, "\uF12A", "BadText")
        {
        }
    }

    public static class SaveFailedErrorView
    {
        /// <summary>
        /// Uses the same branching as DataErrorView.Show, but the connected branch pushes
        /// FailedToSaveData instead of FailedToLoadData.
        /// </summary>
        public static async Task Show(Action onConfirm = null)
        {
            if (!await App.ServiceProvider.GetRequiredService<INoInternetService>().HasInternet(false))
            {
                await PopupNavigation.Instance.PushAsync(new NoInternetView(onConfirm));
            }
            else
            {
                await PopupNavigation.Instance.PushAsync(new FailedToSaveData(onConfirm));
            }
        }
    }
    public class FailedToSaveData : PopupBaseView
    {
        public FailedToSaveData(Action onRetry) : base(AppLang.SC_FailedSaveData, AppLang.SC_FailedSaveDataSub, AppLang.SC_TryAgain, Strings.cancel, "\uF071", "BadColor", onRetry)
        {
        }
    }

    public class FailedLeaveVehicle : PopupBaseView
    {
        /// <summary>
        /// Reuses FailedToSaveData's four strings, then passes false and a null in the slot where
        /// LogoutView puts its Action&lt;bool&gt;. It ends with onDelete and Strings.removeDriver
        /// in the two trailing slots.
        /// </summary>
        public FailedLeaveVehicle(Action onRetry, Action onDelete) : base(AppLang.SC_FailedSaveData, AppLang.SC_FailedSaveDataSub, AppLang.SC_TryAgain, Strings.cancel, "\uF071", "BadColor", onRetry, onCancel: null, false, null, onDelete, Strings.removeDriver)
        {
        }
    }
    public class InvalidPerson : PopupBaseView
    {
        public InvalidPerson(Action onConfirm = null) : base(Strings.invalidScannedPerson, Strings.invalidScannedPersonSubText, AppLang.SC_OK, Strings.cancel, "\uF12A", "BadText", onConfirm)
        {
        }
    }

    public class TimeClockWithoutSite : PopupBaseView
    {
        /// <summary>
        /// Passes null where most popups here pass "BadText", and requires onRetry.
        /// </summary>
        public TimeClockWithoutSite(Action onRetry) : base(Strings.timeClockWihoutSite, Strings.timeClockWithoutSiteSubText, AppLang.SC_TryAgain, null, "\uF127", null, onRetry)
        {
        }
    }
    public class RegisterBadgeView : PopupBaseView
    {
        /// <summary>
        /// The last argument depends on onAdhoc. When a delegate is supplied, Strings.adhoc is
        /// passed with it; when onAdhoc is null, the base receives null for both trailing values.
        /// </summary>
        public RegisterBadgeView(Action onConfirm = null, Action onAdhoc = null) : base(
            Strings.registerBadgePopupText,
            Strings.registerBadgePopupSubText,
            Strings.yes,
            Strings.no,
            "\uF0EB",
            "InfoColor", onConfirm, onCancel: null, false, null, onAdhoc, onAdhoc != null ? Strings.adhoc : null)
        {

        }
    }

    public class DriverWithoutStatusPopup : PopupBaseView
    {
        public DriverWithoutStatusPopup() : base(Strings.driverWithoutStatus, Strings.driverWithoutStatusSubText, AppLang.SC_OK, null, "\uF12A", "BadText")
        {
        }
    }

    public class RemoveMemberConfirmationPopup : PopupBaseView
    {
        public RemoveMemberConfirmationPopup(Action onConfirm = null) : base(Strings.RemoveMemberConfirmation, Strings.RemoveMemberConfirmationSub, Strings.yes, Strings.no, "\uF12A", "BadText", onConfirm)
        {
        }
    }

    public class ErrorLogin : PopupBaseView
    {
        /// <summary>
        /// subTitle falls back through ??. new ErrorLogin() or ErrorLogin(null) uses
        /// AppLang.SC_errorLogin, while ErrorLogin("x") uses "x"; an empty string is not null and
        /// is kept as given.
        /// </summary>
        public ErrorLogin(string subTitle = null) : base(AppLang.SC_alertError, subTitle ?? AppLang.SC_errorLogin, AppLang.SC_OK, null, "\uF12A", "BadText")
        {
        }
    }
    public class NoPermission : PopupBaseView
    {
        /// <summary>
        /// NoPermission, EmptyProfile, NotFound and ErrorLogin all use AppLang.SC_alertError as
        /// their first string and differ only in the second.
        /// </summary>
        public NoPermission() : base(AppLang.SC_alertError, AppLang.SC_errorPermission, AppLang.SC_OK, null, "\uF12A", "BadText")
        {
        }
    }
    public class EmptyProfile : PopupBaseView
    {
        public EmptyProfile() : base(AppLang.SC_alertError, AppLang.SC_errorEmptyProfile, AppLang.SC_OK, null, "\uF12A", "BadText")
        {
        }
    }
    public class NotFound : PopupBaseView
    {
        public NotFound() : base(AppLang.SC_alertError, AppLang.SC_errorMessage, AppLang.SC_OK, null, "\uF12A", "BadText")
        {
        }
    }

    public class NoStatusSetDriver : PopupBaseView
    {
        public NoStatusSetDriver() : base(Strings.noStatusSetDriver, Strings.noStatusSetDriverSub, AppLang.SC_OK, null, "\uF12A", "BadText")
        {

        }
    }

    public class DeleteStatus : PopupBaseView
    {
        /// <summary>
        /// onConfirm is required here and in WarningMobilityStatusWithoutUnit, unlike the optional
        /// callbacks on most popups above, so callers must pass a delegate or an explicit null.
        /// </summary>
        public DeleteStatus(Action onConfirm) : base(Strings.DeleteStatus, Strings.DeleteStatusSub, Strings.yes, Strings.no, "\uF12A", "BadText", onConfirm)
        {
        }
    }

    public class WarningMobilityStatusWithoutUnit : PopupBaseView
    {
        public WarningMobilityStatusWithoutUnit(Action onConfirm) : base(Strings.warning, Strings.mobilityStatusWithoutUnit, Strings.continueAnyway, Strings.cancel, "\uF12A", "InfoColor", onConfirm)
        {
        }
    }

    #endregion
}

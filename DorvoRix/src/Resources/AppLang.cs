using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace DorvoRix.Resources
{
    /// <summary>
    /// Strongly typed access to the framework's strings in AppLang.resx (the accessor the resx code
    /// generator makes). The embedded resource takes its name, DorvoRix.Resources.AppLang, from this
    /// class, which shares the file name of the .resx.
    /// </summary>
    public class AppLang
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal AppLang()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("DorvoRix.Resources.AppLang", typeof(AppLang).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all resource lookups using
        /// this strongly typed resource class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Error.
        /// </summary>
        public static string SC_alertError
        {
            get
            {
                return ResourceManager.GetString("SC_alertError", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Continue.
        /// </summary>
        public static string SC_continue
        {
            get
            {
                return ResourceManager.GetString("SC_continue", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Please enter the one-time password..
        /// </summary>
        public static string SC_emptyOneTimePassword
        {
            get
            {
                return ResourceManager.GetString("SC_emptyOneTimePassword", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Please enter your password..
        /// </summary>
        public static string SC_emptyPassword
        {
            get
            {
                return ResourceManager.GetString("SC_emptyPassword", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Please enter your username..
        /// </summary>
        public static string SC_emptyUsername
        {
            get
            {
                return ResourceManager.GetString("SC_emptyUsername", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Your account has no profile for this app. Please contact your administrator..
        /// </summary>
        public static string SC_errorEmptyProfile
        {
            get
            {
                return ResourceManager.GetString("SC_errorEmptyProfile", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Login failed. Please check your username and password..
        /// </summary>
        public static string SC_errorLogin
        {
            get
            {
                return ResourceManager.GetString("SC_errorLogin", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to This account is inactive. Please contact your administrator..
        /// </summary>
        public static string SC_errorLoginInactive
        {
            get
            {
                return ResourceManager.GetString("SC_errorLoginInactive", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to No user was found for this account..
        /// </summary>
        public static string SC_errorLoginUser
        {
            get
            {
                return ResourceManager.GetString("SC_errorLoginUser", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Something went wrong. Please try again..
        /// </summary>
        public static string SC_errorMessage
        {
            get
            {
                return ResourceManager.GetString("SC_errorMessage", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to You do not have permission to use this app..
        /// </summary>
        public static string SC_errorPermission
        {
            get
            {
                return ResourceManager.GetString("SC_errorPermission", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Saving failed.
        /// </summary>
        public static string SC_FailedSaveData
        {
            get
            {
                return ResourceManager.GetString("SC_FailedSaveData", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to The data could not be saved. Please try again..
        /// </summary>
        public static string SC_FailedSaveDataSub
        {
            get
            {
                return ResourceManager.GetString("SC_FailedSaveDataSub", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Loading failed.
        /// </summary>
        public static string SC_FailedToLoadData
        {
            get
            {
                return ResourceManager.GetString("SC_FailedToLoadData", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to The data could not be loaded. Please try again..
        /// </summary>
        public static string SC_FailedToLoadDataSub
        {
            get
            {
                return ResourceManager.GetString("SC_FailedToLoadDataSub", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Log out.
        /// </summary>
        public static string SC_Logout
        {
            get
            {
                return ResourceManager.GetString("SC_Logout", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Do you want to log out?.
        /// </summary>
        public static string SC_LogoutQuestion
        {
            get
            {
                return ResourceManager.GetString("SC_LogoutQuestion", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to No connection.
        /// </summary>
        public static string SC_NoConnection
        {
            get
            {
                return ResourceManager.GetString("SC_NoConnection", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to There is no internet connection. Please check your connection and try again..
        /// </summary>
        public static string SC_NoConnectionSubText
        {
            get
            {
                return ResourceManager.GetString("SC_NoConnectionSubText", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to OK.
        /// </summary>
        public static string SC_OK
        {
            get
            {
                return ResourceManager.GetString("SC_OK", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Try again.
        /// </summary>
        public static string SC_TryAgain
        {
            get
            {
                return ResourceManager.GetString("SC_TryAgain", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Acceptance.
        /// </summary>
        public static string SC_Acceptance
        {
            get
            {
                return ResourceManager.GetString("SC_Acceptance", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Switch environment.
        /// </summary>
        public static string SC_EnvironmentSwitch
        {
            get
            {
                return ResourceManager.GetString("SC_EnvironmentSwitch", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to The environment has been switched. Please restart the app..
        /// </summary>
        public static string SC_EnvironmentSwitchDone
        {
            get
            {
                return ResourceManager.GetString("SC_EnvironmentSwitchDone", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Production.
        /// </summary>
        public static string SC_Production
        {
            get
            {
                return ResourceManager.GetString("SC_Production", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Test.
        /// </summary>
        public static string SC_Test
        {
            get
            {
                return ResourceManager.GetString("SC_Test", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Version.
        /// </summary>
        public static string SC_Version
        {
            get
            {
                return ResourceManager.GetString("SC_Version", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Hold the camera over a barcode to scan it..
        /// </summary>
        public static string SC_ViewFinder
        {
            get
            {
                return ResourceManager.GetString("SC_ViewFinder", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Scanning for readers....
        /// </summary>
        public static string SC_Scanning
        {
            get
            {
                return ResourceManager.GetString("SC_Scanning", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Connecting....
        /// </summary>
        public static string SC_Connecting
        {
            get
            {
                return ResourceManager.GetString("SC_Connecting", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Detecting reader....
        /// </summary>
        public static string SC_Detecting
        {
            get
            {
                return ResourceManager.GetString("SC_Detecting", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Disconnecting....
        /// </summary>
        public static string SC_Disconnecting
        {
            get
            {
                return ResourceManager.GetString("SC_Disconnecting", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Authenticating....
        /// </summary>
        public static string SC_Authenticating
        {
            get
            {
                return ResourceManager.GetString("SC_Authenticating", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Starting polling....
        /// </summary>
        public static string SC_StartingPolling
        {
            get
            {
                return ResourceManager.GetString("SC_StartingPolling", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Connection failed.
        /// </summary>
        public static string SC_ConnectionFailed
        {
            get
            {
                return ResourceManager.GetString("SC_ConnectionFailed", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to External reader.
        /// </summary>
        public static string SC_ExternalReader
        {
            get
            {
                return ResourceManager.GetString("SC_ExternalReader", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Connected to reader.
        /// </summary>
        public static string SC_ConnectedToReader
        {
            get
            {
                return ResourceManager.GetString("SC_ConnectedToReader", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Model.
        /// </summary>
        public static string SC_Model
        {
            get
            {
                return ResourceManager.GetString("SC_Model", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Serial number.
        /// </summary>
        public static string SC_SerialNumber
        {
            get
            {
                return ResourceManager.GetString("SC_SerialNumber", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Firmware.
        /// </summary>
        public static string SC_Firmware
        {
            get
            {
                return ResourceManager.GetString("SC_Firmware", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Disconnect.
        /// </summary>
        public static string SC_Disconnect
        {
            get
            {
                return ResourceManager.GetString("SC_Disconnect", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to No reader connected.
        /// </summary>
        public static string SC_NoReaderConnected
        {
            get
            {
                return ResourceManager.GetString("SC_NoReaderConnected", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Scan for readers.
        /// </summary>
        public static string SC_BLEScan
        {
            get
            {
                return ResourceManager.GetString("SC_BLEScan", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to No internet connection.
        /// </summary>
        public static string SC_NoInternet
        {
            get
            {
                return ResourceManager.GetString("SC_NoInternet", resourceCulture);
            }
        }
    }
}

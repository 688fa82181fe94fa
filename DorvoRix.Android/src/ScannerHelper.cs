/*
 * Initializes the activity's third-party plugins for image caching, barcode scanning, NFC and
 * popups. On devices that have the DataWedge autoimport folder, it then installs a profile shipped
 * in the app assets. The asset is copied under a .tmp name and its permissions are set. Only then
 * is it renamed to .db, so the final file name appears only once the copy is complete.
 */
using System;
using System.IO;
using Android.App;
using Android.OS;
using Android.Systems;
using FFImageLoading.Forms.Platform;
using Plugin.NFC;
using Rg.Plugins.Popup;
using DorvoRix.Android.CustomRenders;
using Xamarin.Forms.Platform.Android;
using ZXing.Mobile;

namespace DorvoRix.Android
{

    public static class ScannerHelper
    {

        public static void Init(Activity activity, Bundle savedInstanceState)
        {
            //Image Caching
            CachedImageRenderer.Init(true);

            ZXing.Net.Mobile.Forms.Android.Platform.Init();
            MobileBarcodeScanner.Initialize(activity.Application);
            CrossNFC.Init(activity);
            Popup.Init(activity);

            // Any failure here, such as a missing asset or no write access, is swallowed, so Init
            // still returns normally.
            try
            {
                string autoImportFolder = "/enterprise/device/settings/datawedge/autoimport/";
                if (Directory.Exists(autoImportFolder))
                {
                    string profileName = "dwprofile_Profile0 (default)";
                    string tempFileName = profileName + ".tmp";
                    string profileFileName = profileName + ".db";
                    Stream input = Application.Context.Assets.Open(profileFileName);
                    FileStream output = new FileStream(autoImportFolder + tempFileName, FileMode.Create);
                    byte[] buffer = new byte[1024];
                    int bytesRead;
                    // Copies in 1024-byte chunks until Read returns 0 at the end of the stream.
                    while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, bytesRead);
                    }
                    output.Flush();
                    output.Close();
                    Os.Chmod(autoImportFolder + tempFileName, 0x777);
                    File.Move(autoImportFolder + tempFileName, autoImportFolder + profileFileName);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}

// Stands in for the apps' platform heads: which App the phone starts, and where the phone's NFC reader and
// camera hand their input.
using System;
using Xamarin.Forms;

namespace PhoneHost
{
    internal static class Heads
    {
        public static readonly string[] Known = { "Time", "Eco", "Enrollment" };

        public static Application CreateApp(string name)
        {
            Xamarin.Essentials.AppInfo.Name = name;
            PlatformHead.Register();
            switch (name)
            {
                case "Time":
                    TimeHead.Register();
                    return new Time.App();
                case "Eco":
                    return new Eco.App();
                case "Enrollment":
                    EnrollmentHead.Register();
                    return new Enrollment.App();
                default:
                    throw new ArgumentException($"unknown app {name}");
            }
        }

        public static void Nfc(string uid) => Plugin.NFC.CrossNFC.HoldTag(uid);

        public static void Scan(string code) => ZXing.Mobile.MobileBarcodeScanner.GiveCode(code);
    }
}

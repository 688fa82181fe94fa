// Stand-in for the Plugin.NFC package: there is no NFC reader here; the phone host holds a tag
// to the phone with CrossNFC.HoldTag.
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Plugin.NFC
{
    public delegate void NdefMessageReceivedEventHandler(ITagInfo tagInfo);

    public interface ITagInfo
    {
        byte[] Identifier { get; }

        string SerialNumber { get; }
    }

    public interface INFC
    {
        bool IsAvailable { get; }

        bool IsEnabled { get; }

        event NdefMessageReceivedEventHandler OnMessageReceived;

        void StartListening();

        void StopListening();
    }

    public static class CrossNFC
    {
        private static readonly NfcReader reader = new NfcReader();

        public static bool IsSupported => true;

        public static INFC Current => reader;

        /// <summary>
        /// Host hook: a tag with this id is held to the phone. Listeners get it only while the
        /// reader is listening, as on a phone. The id is the serial number; its bytes are the
        /// hex digits when it is hex, else its UTF-8 bytes.
        /// </summary>
        public static void HoldTag(string id)
        {
            reader.Read(new TagInfo(id));
        }

        private class NfcReader : INFC
        {
            private bool listening;

            public bool IsAvailable => true;

            public bool IsEnabled => true;

            public event NdefMessageReceivedEventHandler OnMessageReceived;

            public void StartListening()
            {
                listening = true;
            }

            public void StopListening()
            {
                listening = false;
            }

            public void Read(ITagInfo tag)
            {
                if (listening)
                {
                    OnMessageReceived?.Invoke(tag);
                }
            }
        }

        private class TagInfo : ITagInfo
        {
            public TagInfo(string id)
            {
                SerialNumber = id;
                var hex = id.Replace(":", "").Replace("-", "");
                Identifier = hex.Length > 0 && hex.Length % 2 == 0 && hex.All(Uri.IsHexDigit)
                    ? Enumerable.Range(0, hex.Length / 2).Select(i => byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber)).ToArray()
                    : Encoding.UTF8.GetBytes(id);
            }

            public byte[] Identifier { get; }

            public string SerialNumber { get; }
        }
    }
}

/*
 * Maps a sound type to an embedded resource name and returns a new audio player, loaded from that
 * resource when the assembly holds it.
 */
using Plugin.SimpleAudioPlayer;
using DorvoRix.Enums;

namespace DorvoRix.Utils
{
    public static class SoundHelper
    {
        /// <summary>
        ///     Generate a SoundPlayer to play specific sounds, from Resources/Sounds/
        /// </summary>
        public static ISimpleAudioPlayer GetAudioPlayer(SoundType soundType)
        {
            // A new player is created on every call, even when no matching stream is found.
            var player = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
            var stream = typeof(SoundHelper).Assembly.GetManifestResourceStream(GetStreamFileName(soundType));
            // A null stream, as for a name the assembly does not contain, leaves the returned
            // player with nothing loaded.
            if (stream != null)
                player.Load(stream);
            return player;
        }

        /// <summary>
        /// Names are the namespace plus the Resources.Sounds folder joined with dots; BadScan alone
        /// points to a WAV file rather than an MP3.
        /// </summary>
        private static string GetStreamFileName(SoundType soundType)
        {
            switch (soundType)
            {
                case SoundType.Scan:
                    return "DorvoRix.Resources.Sounds.scan.mp3";
                case SoundType.GoodScan:
                    return "DorvoRix.Resources.Sounds.good_scan.mp3";
                case SoundType.BadScan:
                    return "DorvoRix.Resources.Sounds.bad_scan.wav";
                case SoundType.Error:
                    return "DorvoRix.Resources.Sounds.error.mp3";
                // Any sound type not listed above falls through to this branch.
                default:
                    return "";
            }
        }
    }
}

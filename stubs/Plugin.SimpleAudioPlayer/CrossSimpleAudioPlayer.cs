// Stand-in for the Xam.Plugin.SimpleAudioPlayer package: there is no speaker here; a player
// holds the sound it loaded and playing it makes no sound.
using System.IO;

namespace Plugin.SimpleAudioPlayer
{
    public interface ISimpleAudioPlayer
    {
        bool Load(Stream audioStream);

        void Play();
    }

    public static class CrossSimpleAudioPlayer
    {
        public static ISimpleAudioPlayer CreateSimpleAudioPlayer()
        {
            return new SilentPlayer();
        }

        private class SilentPlayer : ISimpleAudioPlayer
        {
            private byte[] sound;

            public bool Load(Stream audioStream)
            {
                using (var copy = new MemoryStream())
                {
                    audioStream.CopyTo(copy);
                    sound = copy.ToArray();
                }
                return sound.Length > 0;
            }

            public void Play()
            {
            }
        }
    }
}

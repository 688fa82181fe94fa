// Stand-in for the Xam.Plugin.Media package: there is no camera or gallery here; taking or
// picking a photo returns the next file the phone host gives with CrossMedia.GiveFile.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        private static readonly MediaImplementation current = new MediaImplementation();

        public static IMedia Current => current;

        /// <summary>
        /// Host hook: the photo taken or picked in the request that is waiting, or in the next
        /// one. A null path is the user cancelling: the request gives null.
        /// </summary>
        public static void GiveFile(string path)
        {
            current.Give(path == null ? null : new MediaFile(Path.GetFullPath(path)));
        }

        private class MediaImplementation : IMedia
        {
            private readonly object gate = new object();
            private readonly Queue<MediaFile> given = new Queue<MediaFile>();
            private TaskCompletionSource<MediaFile> waiting;

            public bool IsCameraAvailable => true;

            public bool IsTakePhotoSupported => true;

            public bool IsPickPhotoSupported => true;

            public Task<bool> Initialize()
            {
                return Task.FromResult(true);
            }

            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
            {
                return Next("[camera] take a photo");
            }

            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
            {
                return Next("[gallery] choose a photo");
            }

            public void Give(MediaFile file)
            {
                TaskCompletionSource<MediaFile> request;
                lock (gate)
                {
                    request = waiting;
                    waiting = null;
                    if (request == null)
                    {
                        given.Enqueue(file);
                        return;
                    }
                }
                request.TrySetResult(file);
            }

            private Task<MediaFile> Next(string prompt)
            {
                lock (gate)
                {
                    if (given.Count > 0)
                    {
                        return Task.FromResult(given.Dequeue());
                    }
                    waiting?.TrySetResult(null);
                    waiting = new TaskCompletionSource<MediaFile>(TaskCreationOptions.RunContinuationsAsynchronously);
                    Console.WriteLine(prompt);
                    return waiting.Task;
                }
            }
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        bool IsCameraAvailable { get; }

        bool IsTakePhotoSupported { get; }

        bool IsPickPhotoSupported { get; }

        Task<bool> Initialize();

        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);

        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }

    public enum PhotoSize
    {
        Small,
        Medium,
        Large,
        Full
    }

    /// <summary>
    /// The photo is the host's file as given: size and quality are not applied.
    /// </summary>
    public class StoreCameraMediaOptions
    {
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;

        public int CompressionQuality { get; set; } = 100;
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;

        public int CompressionQuality { get; set; } = 100;
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream()
        {
            return File.OpenRead(Path);
        }

        public void Dispose()
        {
        }
    }
}

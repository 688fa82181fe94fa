// Stand-in for the Xamarin.Plugin.FilePicker package: there is no file browser here; a pick
// returns the next file the phone host gives with CrossFilePicker.GiveFile.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Plugin.FilePicker.Abstractions;

namespace Plugin.FilePicker
{
    public static class CrossFilePicker
    {
        private static readonly FilePickerImplementation current = new FilePickerImplementation();

        public static IFilePicker Current => current;

        /// <summary>
        /// Host hook: the user picks this file in the pick that is waiting, or in the next one.
        /// A null path is the user cancelling: the pick gives null.
        /// </summary>
        public static void GiveFile(string path)
        {
            current.Give(path == null ? null : new FileData(Path.GetFullPath(path), Path.GetFileName(path), File.ReadAllBytes(path)));
        }

        private class FilePickerImplementation : IFilePicker
        {
            private readonly object gate = new object();
            private readonly Queue<FileData> given = new Queue<FileData>();
            private TaskCompletionSource<FileData> waiting;

            public void Give(FileData file)
            {
                TaskCompletionSource<FileData> pick;
                lock (gate)
                {
                    pick = waiting;
                    waiting = null;
                    if (pick == null)
                    {
                        given.Enqueue(file);
                        return;
                    }
                }
                pick.TrySetResult(file);
            }

            public Task<FileData> PickFile(string[] allowedTypes = null)
            {
                lock (gate)
                {
                    if (given.Count > 0)
                    {
                        return Task.FromResult(given.Dequeue());
                    }
                    waiting?.TrySetResult(null);
                    waiting = new TaskCompletionSource<FileData>(TaskCreationOptions.RunContinuationsAsynchronously);
                    Console.WriteLine("[file picker] choose a file");
                    return waiting.Task;
                }
            }
        }
    }
}

namespace Plugin.FilePicker.Abstractions
{
    public interface IFilePicker
    {
        Task<FileData> PickFile(string[] allowedTypes = null);
    }

    public class FileData
    {
        public FileData(string filePath, string fileName, byte[] dataArray)
        {
            FilePath = filePath;
            FileName = fileName;
            DataArray = dataArray;
        }

        public string FilePath { get; }

        public string FileName { get; }

        public byte[] DataArray { get; }

        public Stream GetStream()
        {
            return new MemoryStream(DataArray, false);
        }
    }
}

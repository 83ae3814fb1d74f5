// Stand-in for the Plugin.DownloadManager package: downloads a file over HTTP into a local folder,
// keeping its status and byte counts up to date while it runs.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Plugin.DownloadManager.Abstractions;

namespace Plugin.DownloadManager.Abstractions
{
    public enum DownloadFileStatus
    {
        PENDING,
        RUNNING,
        COMPLETED,
        FAILED,
        CANCELED
    }

    public interface IDownloadFile
    {
        DownloadFileStatus Status { get; }
        long TotalBytesExpected { get; }
        long TotalBytesWritten { get; }
        string DestinationPathName { get; }
    }

    public interface IDownloadManager
    {
        IDownloadFile CreateDownloadFile(string url);
        void Start(IDownloadFile file, bool mobileNetworkAllowed);
        void Abort(IDownloadFile file);
    }
}

namespace Plugin.DownloadManager
{
    public class DownloadFile : IDownloadFile
    {
        internal readonly string Url;
        internal readonly CancellationTokenSource Abort = new CancellationTokenSource();

        internal DownloadFile(string url)
        {
            Url = url;
        }

        public DownloadFileStatus Status { get; internal set; }
        public long TotalBytesExpected { get; internal set; }
        public long TotalBytesWritten { get; internal set; }
        public string DestinationPathName { get; internal set; }
    }

    public class DownloadManager : IDownloadManager
    {
        static readonly HttpClient client = new HttpClient();

        // Where the files are written.
        static readonly string folder = Path.Combine(Path.GetTempPath(), "Downloads");

        public IDownloadFile CreateDownloadFile(string url) => new DownloadFile(url);

        public void Start(IDownloadFile file, bool mobileNetworkAllowed) => Task.Run(() => Download((DownloadFile)file));

        public void Abort(IDownloadFile file) => ((DownloadFile)file).Abort.Cancel();

        async Task Download(DownloadFile file)
        {
            try
            {
                var token = file.Abort.Token;
                using (var response = await client.GetAsync(file.Url, HttpCompletionOption.ResponseHeadersRead, token))
                {
                    response.EnsureSuccessStatusCode();
                    file.TotalBytesExpected = response.Content.Headers.ContentLength ?? 0;
                    file.Status = DownloadFileStatus.RUNNING;
                    Directory.CreateDirectory(folder);
                    var path = Path.Combine(folder, Path.GetFileName(new Uri(file.Url).LocalPath));
                    using (var source = await response.Content.ReadAsStreamAsync())
                    using (var target = File.Create(path))
                    {
                        var buffer = new byte[8192];
                        int read;
                        while ((read = await source.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
                        {
                            await target.WriteAsync(buffer, 0, read, token);
                            file.TotalBytesWritten += read;
                        }
                    }
                    file.DestinationPathName = path;
                    file.Status = DownloadFileStatus.COMPLETED;
                }
            }
            catch (Exception)
            {
                file.Status = file.Abort.IsCancellationRequested ? DownloadFileStatus.CANCELED : DownloadFileStatus.FAILED;
            }
        }
    }

    public static class CrossDownloadManager
    {
        public static IDownloadManager Current { get; } = new DownloadManager();
    }
}

/*
 * Drives the report download button through the host and checks what the app prints. On iOS the
 * file is fetched behind a progress hud and then opened with a view intent. A missing file raises
 * an alert, and a cancelled request raises none. On Android the link is opened directly, and the
 * document service picks each intent type by file extension. Each test starts the app through
 * HostTest's Open or Start and reads the captured Output.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Android.Content;
using FormsPlatform;
using Evtavio.Droid.Dependencies;
using Evtavio.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace Evtavio.Tests
{
    public class DownloadTests : HostTest
    {
        /// <summary>
        /// The report path is relative to the site root and serves two uses: appended to Site.Url
        /// as the first post's link, and as the path under data in the test's output directory
        /// holding the expected bytes.
        /// </summary>
        const string Report = "wp-content/uploads/2026/03/northern-star-report.pdf";

        // Presses Download report on iOS, for the first post with its link set to url.
        void Download(string url)
        {
            ((ItemDetailViewModel)Open(0, "iOS").BindingContext).Post.DownloadAll = url;
            Program.Do("press Download report");
        }

        [Fact]
        public void IosDownloadOpensTheDownloadedFile()
        {
            // Deleting any earlier copy makes the byte comparison below depend on this run's
            // download only.
            var path = Path.Combine(Path.GetTempPath(), "Downloads", Path.GetFileName(Report));
            if (File.Exists(path))
                File.Delete(path);
            Open(0, "iOS");
            Program.Do("press Download report");
            // The download runs in the background, so the test polls until the intent line appears
            // before it asserts.
            Wait(() => Output.Contains("intent:"));
            // The expected order is the hud with progress -1, then its dismissal, then a view
            // intent for the local file URI with the pdf type and NewTask.
            Assert.Matches($"hud: Downloading... -1 Cancel\\s+hud: dismissed\\s+intent: {Intent.ActionView} file://{path} application/pdf NewTask", Output);
            Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "data", Report)), File.ReadAllBytes(path));
        }

        [Fact]
        public void MissingFileShowsDownloadFailed()
        {
            // The site is expected to have nothing at this path, so the request fails.
            Download(Site.Url + "/wp-content/uploads/missing.pdf");
            Wait(() => Output.Contains("alert: Download failed"));
        }

        [Fact]
        public void CancelStopsTheDownload()
        {
            // Port 0 lets the system pick a free port. The listener never accepts or answers, so
            // the download stays pending until it is cancelled.
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            Download("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/report.pdf");
            Program.Do("cancel");
            // The hud is dismissed as soon as cancel is given, so its dismissal is the last line
            // printed.
            Assert.EndsWith("hud: dismissed" + Environment.NewLine, Output);
            Thread.Sleep(1000);
            // Once aborted, the download is not failed when the server goes away.
            silent.Stop();
            Thread.Sleep(1000);
            // After both pauses, cancelling must still have produced no alert of any kind.
            Assert.DoesNotContain("alert", Output);
        }

        [Fact]
        public void AndroidOpensTheLinkAndAnEmptyLinkIsUnavailable()
        {
            // With the default Android platform, pressing the button opens the post's link instead
            // of downloading it.
            Open(0);
            Program.Do("press Download report");
            Assert.Contains("open: " + Site.Url + "/" + Report, Output);
            // The second post is the one the test expects to have an empty link, so clicking its
            // button shows an alert.
            Open(1).FindByName<Button>("DownloadButton").SendClicked();
            Wait(() => Output.Contains("alert: Unavailable"));
        }

        [Theory]
        [InlineData("crew-list.docx", "application/msword")]
        [InlineData("deck.jpeg", "image/jpeg")]
        [InlineData("logbook", "*/*")]
        public void IntentTypeIsSetByTheFirstMatchingRule(string name, string type)
        {
            new DocumentService().OpenFileFromUrl("file:///tmp/" + name);
            var intent = Android.App.Application.Context.StartedActivities.Last();
            Assert.Equal((Intent.ActionView, "file:///tmp/" + name, type, ActivityFlags.NewTask), (intent.Action, intent.Data.ToString(), intent.Type, intent.Flags));
        }

        [Fact]
        public void TypeWithNoAppIsReported()
        {
            Start(Site.Url);
            // Start comes first so that the alert reaches Output. Listing rtf as having no app
            // makes the service report it as unavailable.
            Android.App.Application.Context.TypesWithNoApp.Add("application/rtf");
            new DocumentService().OpenFileFromUrl("file:///tmp/crew-list.rtf");
            Assert.Contains("alert: Unavailable", Output);
        }
    }
}

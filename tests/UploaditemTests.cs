/*
 * Runs Uploaditem rows against an AliDriveServer on a free loopback port and checks three things:
 * the row's final status text, the part PUTs the server logged, and the bytes the server stored.
 * Each test gets its own temporary local and drive folders, deleted in Dispose. The constructor
 * points ConfigData at the server, which also undoes a previous test's changes to the static token
 * and drive id. Parts are 2000 bytes, so a 5000-byte file makes the three PUTs that a full upload
 * is expected to send.
 */
using AliDrive;
using BaiDuDiskTrans.Common;
using BaiDuDiskTrans.Controlls;
using BaiDuDiskTrans.Model;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace BaiDuDiskTrans.Tests
{
    /// <summary>
    /// Uploads through Uploaditem against the Aliyun Drive stand-in on a free loopback port.
    /// </summary>
    public class UploaditemTests : IDisposable
    {
        readonly string localFolder = Path.Combine(Path.GetTempPath(), "upload-local-" + Guid.NewGuid().ToString("N"));
        readonly string driveFolder = Path.Combine(Path.GetTempPath(), "upload-drive-" + Guid.NewGuid().ToString("N"));
        readonly StringWriter requests = new StringWriter();
        readonly AliDriveServer server;

        public UploaditemTests()
        {
            // With no message loop here, the rows' awaits must not come back through a Windows
            // Forms context.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            Directory.CreateDirectory(localFolder);
            // Binding port 0 lets the system pick a free loopback port; the listener is stopped at
            // once so the server can bind that port itself.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = new AliDriveServer(port, "token", "drive", driveFolder, TimeSpan.FromHours(1), requests);
            server.Start();
            ConfigData.aliApiUrl = "http://127.0.0.1:" + port;
            ConfigData.aliAccessKey = "token";
            ConfigData.aliDriveId = "drive";
        }

        public void Dispose()
        {
            server.Stop();
            Directory.Delete(localFolder, true);
            Directory.Delete(driveFolder, true);
        }

        byte[] RandomBytes(int count, int seed)
        {
            var bytes = new byte[count];
            new Random(seed).NextBytes(bytes);
            return bytes;
        }

        /// <summary>A row for a new local file, with parts of 2000 bytes.</summary>
        Uploaditem Row(string name, byte[] content)
        {
            string path = Path.Combine(localFolder, name);
            File.WriteAllBytes(path, content);
            return new Uploaditem(new BaiduFile { server_filename = name, sizeMB = "0.01MB", path = path }) { aliBlockSize = 2000 };
        }

        string[] PartsSent()
        {
            // The server logs one "METHOD PATH STATUS" line per request, refused ones included, so
            // this counts every part PUT since the log was last cleared.
            return requests.ToString().Split('\n').Where(line => line.StartsWith("PUT ")).ToArray();
        }

        /// <summary>Clicks one of the row's buttons as a user would.</summary>
        void Click(Control button)
        {
            // Control.OnClick is protected and Control has no PerformClick, so reflection raises
            // the Click handlers directly, with no message loop needed.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(button, new object[] { EventArgs.Empty });
        }

        /// <summary>The row ended on success, with this many parts sent and the bytes stored.</summary>
        void AssertUploaded(Uploaditem row, int parts, byte[] content)
        {
            Assert.Equal("上传成功", row.ProcessBox.Text);
            Assert.Equal(parts, PartsSent().Length);
            Assert.Equal(content, File.ReadAllBytes(Path.Combine(driveFolder, row.file.server_filename)));
        }

        [Fact]
        public async Task NewFileGoesUpInThreeParts()
        {
            var content = RandomBytes(5000, 1);
            var row = Row("new.bin", content);

            await row.StartUpload();

            AssertUploaded(row, 3, content);
        }

        [Fact]
        public async Task SameContentUnderAnotherNameIsRapidUpload()
        {
            var content = RandomBytes(5000, 2);
            File.WriteAllBytes(Path.Combine(driveFolder, "held.bin"), content);
            var row = Row("again.bin", content);

            await row.StartUpload();

            // The content has the same size and SHA-1 as held.bin, so the stub copies that file
            // under the new name and no part is PUT.
            AssertUploaded(row, 0, content);
        }

        [Fact]
        public async Task MatchingPreHashWithOtherContentSendsTheParts()
        {
            var held = RandomBytes(5000, 3);
            File.WriteAllBytes(Path.Combine(driveFolder, "held.bin"), held);
            // The first 1024 bytes equal held.bin's, so the pre-hash matches, but no held file has
            // this whole content, so all three parts must still go up.
            var content = held.Take(1024).Concat(RandomBytes(3976, 4)).ToArray();
            var row = Row("other.bin", content);

            await row.StartUpload();

            AssertUploaded(row, 3, content);
        }

        [Fact]
        public async Task RefusedCreationIsShownAndStoresNothing()
        {
            // The stub checks the bearer token before the drive id: the stale token is refused
            // with 401, and the unknown drive, tried next, with 404 and the message the row shows.
            ConfigData.aliAccessKey = "stale";
            var row = Row("new.bin", RandomBytes(5000, 5));

            await row.StartUpload();

            Assert.Equal("请重新登陆", row.ProcessBox.Text);

            ConfigData.aliAccessKey = "token";
            ConfigData.aliDriveId = "unknown";
            row = Row("new.bin", RandomBytes(5000, 5));

            await row.StartUpload();

            Assert.Equal("上传失败:The resource drive cannot be found.", row.ProcessBox.Text);
            Assert.Empty(Directory.GetFiles(driveFolder));
        }

        [Fact]
        public async Task ExpiredPartUrlsAreRequestedAgainOnRetry()
        {
            // With zero lifetime each part URL expires the moment it is handed out, so the stub
            // answers every part with 403.
            server.UrlLifetime = TimeSpan.Zero;
            var content = RandomBytes(5000, 6);
            var row = Row("late.bin", content);

            await row.StartUpload();

            Assert.Contains("Request has expired.", row.ProcessBox.Text);
            Assert.Empty(row.partEtags);

            server.UrlLifetime = TimeSpan.FromHours(1);
            // Cleared so that AssertUploaded counts only the retry's PUTs, not the refused ones.
            requests.GetStringBuilder().Clear();
            await row.StartUpload();

            AssertUploaded(row, 3, content);
        }

        [Fact]
        public async Task ClosedRunStopsAndRetrySendsOnlyTheRemainingParts()
        {
            var content = RandomBytes(5000, 7);
            var row = Row("closed.bin", content);
            bool closed = false;
            row.ProcessBox.TextChanged += (sender, e) =>
            {
                if (!closed && row.ProcessBox.Text.StartsWith("上传中:"))
                {
                    closed = true;
                    Click(row.Controls.OfType<GYControls.Controls.CloseButton>().Single());
                }
            };

            await row.StartUpload();

            Assert.StartsWith("上传异常", row.ProcessBox.Text);

            requests.GetStringBuilder().Clear();
            // The row's only Label starts the retry; the click is not awaited, so the loop polls
            // the status up to 100 times, 100 ms apart.
            Click(row.Controls.OfType<Label>().Single());
            for (int i = 0; i < 100 && row.ProcessBox.Text != "上传成功"; i++)
            {
                await Task.Delay(100);
            }

            AssertUploaded(row, 2, content);
            // Takes two characters from each log line's last slash, e.g. "PUT /upload/ID/3 200"
            // gives "/3", so part 1, stored before the close, must not be sent again.
            Assert.Equal(new[] { "/2", "/3" }, PartsSent().Select(line => line.Substring(line.LastIndexOf('/'), 2)));
        }
    }
}

/*
 * Reads an optional --api URL, an access token, a drive id and file paths from the command line,
 * and puts the first three into ConfigData. It builds one Uploaditem row per file in a top-down
 * panel on an auto-sized form. Once the form is shown, the rows upload in order, each awaited
 * before the next starts.
 */
using BaiDuDiskTrans.Common;
using BaiDuDiskTrans.Controlls;
using BaiDuDiskTrans.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BaiDuDiskTrans
{
    static class Program
    {
        /// <summary>
        /// Opens a window with one upload row per file and starts the uploads one after another.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            var rest = new List<string>(args);
            if (rest.Count >= 2 && rest[0] == "--api")
            {
                ConfigData.aliApiUrl = rest[1];
                rest.RemoveRange(0, 2);
            }
            // Three arguments must remain after an optional --api pair: token, drive id and at
            // least one file; e.g. "--api URL TOKEN DRIVE" leaves two and only prints the usage.
            if (rest.Count < 3)
            {
                Console.WriteLine("usage: BaiDuDiskTrans.exe [--api URL] ACCESS_TOKEN DRIVE_ID FILE...");
                return;
            }
            ConfigData.aliAccessKey = rest[0];
            ConfigData.aliDriveId = rest[1];

            // sizeMB is bytes / 1024 / 1024 with two decimals in the current culture, e.g. 1572864
            // bytes gives 1.50MB; a path with no file behind it gives 0.00MB.
            var rows = rest.Skip(2).Select(path => new Uploaditem(new BaiduFile
            {
                server_filename = Path.GetFileName(path),
                sizeMB = (File.Exists(path) ? new FileInfo(path).Length / 1024.0 / 1024.0 : 0).ToString("0.00") + "MB",
                path = Path.GetFullPath(path),
            })).ToArray();
            var list = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            list.Controls.AddRange(rows);
            var form = new Form { Text = "上传", AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            form.Controls.Add(list);
            form.Shown += async (sender, e) =>
            {
                // A row closed while it waited for its turn is not uploaded.
                foreach (var row in rows.Where(row => !row.IsDisposed))
                {
                    await row.StartUpload();
                }
            };
            Application.Run(form);
        }
    }
}

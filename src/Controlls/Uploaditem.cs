/*
 * A WinForms row control that uploads one local file to the drive API in fixed-size parts and
 * shows the file's name, size and status. StartUpload drives the flow: it hashes the start of the
 * file, asks PreCreateFile for part URLs, and when that yields an empty map it hashes the whole
 * file and calls CreateFile, which either reports a rapid upload or returns fresh part URLs. Parts
 * are then PUT one by one through UploadPartData, and CompleteUpload finishes with the stored
 * file_id and upload_id. The ids, hashes, partEtags and uploadedPart stay on the instance between
 * runs, so the retry button resumes and skips parts already sent. Every request goes through one
 * shared HttpHelp, so each method resets its headers before sending.
 */
using BaiDuDiskTrans.Common;
using Newtonsoft.Json.Linq;
using SpiderBase;
using SpiderBase.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BaiDuDiskTrans.Controlls
{
    public class Uploaditem : UserControl
    {
        public Model.BaiduFile file { get; set; }
        /// <summary>
        /// Filled only by GetuploadUrl, from the first entry of the reply's "urls" array.
        /// </summary>
        public string downloadUrl = "";
        /// <summary>
        /// Shared by every request in this control; content type, headers and statusCode live on
        /// this object, so each method overwrites them before its call.
        /// </summary>
        public HttpHelp httpHelpAli;
        /// <summary>
        /// Only the part-reading loop in StartUpload observes this token; close and Dispose cancel
        /// it, and the retry click replaces it because a cancelled source stays cancelled.
        /// </summary>
        CancellationTokenSource tokenSource = new CancellationTokenSource();
        /// <summary>
        /// Blocks a second StartUpload while one runs; the finally block in StartUpload clears it
        /// on every exit.
        /// </summary>
        private bool isUploading = false;

        /// <summary>
        /// 自动重试次数
        /// </summary>
        public int AutoRetrytimes = 3;
        /// <summary>
        /// 10 MiB, i.e. 10,485,760 bytes. StartUpload lowers it to the file length for smaller
        /// files, and the lowered value stays for later retries of the same file.
        /// </summary>
        public long aliBlockSize = 10 * 1024 * 1024;//此大小为固定快大小

        // 文件唯一id
        public string file_id = "";
        //upload_id
        public string upload_id = "";
        //文件md5
        public string fileMd5 = "";
        //文件预检hash值
        public string preFilesha1 = "";
        //文件sha1
        public string filesha1 = "";
        //分块对应的阿里上传地址
        public Dictionary<int, string> partEtags = new Dictionary<int, string>();
        //已经分片上传数据的分块
        public List<int> uploadedPart = new List<int>();
        /// <summary>
        /// Raised with the file path when the row is closed while idle; without a handler the
        /// control disposes itself.
        /// </summary>
        public EventHandler<string> OnClose;

        /// <summary>
        /// Copies the file's name and size text into the row; the helper shares the cookie
        /// container held in ConfigData.
        /// </summary>
        public Uploaditem(Model.BaiduFile baiduFile)
        {
            file = baiduFile;
            InitializeComponent();
            httpHelpAli = new HttpHelp();
            httpHelpAli.httpClient = null;
            httpHelpAli.cookieContainer = ConfigData.cookieContainer;
            httpHelpAli.ContentType = null;
            titleBox.Text = file.server_filename;
            sizeBox.Text = file.sizeMB;
            this.DoubleBuffered = true;
        }

        //获取上传地址
        async Task<bool> GetuploadUrl(string filePath)
        {
            // Returns false for a null file, on an exception or when the reply has no "urls"
            // entries; in the last two cases the reason goes to the status box.
            if (file != null)
            {
                try
                {
                    string url = "https://.api.aliyunpds.com/v2/file/get_upload_url";

                    httpHelpAli.ContentType = "application/json";
                    JObject aliShardLists = new JObject();
                    aliShardLists["content_md5"] = "";
                    var replyText = await httpHelpAli.GetAsync(url);
                    var reply = JObject.Parse(replyText);
                    JArray get_upload_urlArray = reply?["urls"] as JArray;
                    if (get_upload_urlArray?.Count > 0)
                    {
                        downloadUrl = get_upload_urlArray[0]["url"]?.ToString();
                        return true;
                    }

                    SetProcess("获取下载地址失败");
                    return false;

                }
                catch (Exception ex)
                {
                    SetProcess(ex.Message);
                    return false;
                }


            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// On success the new drive id is also stored in ConfigData.aliDriveId, which later create
        /// and complete calls read.
        /// </summary>
        async Task<string> CreateDefaultDrive()
        {
            if (file != null)
            {
                try
                {
                    string url = "https://.api.aliyunpds.com/v2/drive/create";

                    httpHelpAli.ContentType = "application/json";
                    JObject jo = new JObject();
                    jo["drive_name"] = "default";
                    jo["default"] = true;
                    jo["owner"] = ConfigData.aliUserName;
                    var replyText = await httpHelpAli.PostAsync(url, jo.ToString());
                    var reply = JObject.Parse(replyText);

                    // The reply counts as success only when drive_id is non-blank; the result is
                    // "domain_id|drive_id", and an empty string means failure.
                    if (!string.IsNullOrWhiteSpace(reply?["drive_id"]?.ToString()))
                    {
                        ConfigData.aliDriveId = reply?["drive_id"]?.ToString();
                        return reply?["domain_id"]?.ToString() + "|" + reply?["drive_id"]?.ToString();
                    }


                }
                catch (Exception ex)
                {
                    SetProcess(ex.Message);
                }

                return "";

            }
            else
            {
                return "";
            }

        }

        /// <summary>
        /// Same "domain_id|drive_id" result as CreateDefaultDrive, but ConfigData is left
        /// unchanged.
        /// </summary>
        async Task<string> GetDefaultDrive()
        {
            if (file != null)
            {
                try
                {
                    string url = "https://.api.aliyunpds.com/v2/drive/get_default_drive";

                    httpHelpAli.ContentType = "application/json";
                    JObject jo = new JObject();
                    jo["user_id"] = ConfigData.aliUserId;

                    var replyText = await httpHelpAli.PostAsync(url, jo.ToString());
                    var reply = JObject.Parse(replyText);

                    if (!string.IsNullOrWhiteSpace(reply?["drive_id"]?.ToString()))
                    {
                        return reply?["domain_id"]?.ToString() + "|" + reply?["drive_id"]?.ToString();
                    }


                }
                catch (Exception ex)
                {
                    SetProcess(ex.Message);
                }

                return "";

            }
            else
            {
                return "";
            }

        }

        /// <summary>
        /// Sends only the size and a prehash, so the server can decide whether a full-hash check is
        /// needed. The result is null on an expired token, an exception or a null file. It is an
        /// empty map when the message contains "matched." or no part list comes back. Otherwise it
        /// maps each part number to its upload URL.
        /// </summary>
        async Task<Dictionary<int, string>> PreCreateFile(string preHash, string name, string drive_id, int partNums, string parent_file_id = "root", long size = 0, string type = "file")
        {

            Dictionary<int, string> re = new Dictionary<int, string>();
            if (file != null)
            {
                try
                {
                    string url = ConfigData.aliApiUrl + "/adrive/v2/file/createWithFolders";
                    // Clearing first drops headers left by an earlier request on the shared
                    // helper.
                    httpHelpAli.RequestHeaders.Clear();
                    httpHelpAli.ContentType = "application/json";
                    httpHelpAli.ContentTypeCharSet = "UTF-8";
                    httpHelpAli.Referer = "https://www.aliyundrive.com/";
                    httpHelpAli.RequestHeaders.Add("Origin", "https://www.aliyundrive.com");
                    httpHelpAli.RequestHeaders.Add("Authorization", "Bearer " + ConfigData.aliAccessKey);


                    JObject jo = new JObject();
                    jo["check_name_mode"] = "auto_rename";
                    jo["drive_id"] = drive_id;
                    jo["name"] = name;
                    jo["parent_file_id"] = parent_file_id;
                    jo["pre_hash"] = preHash;
                    jo["size"] = size;
                    jo["type"] = type;

                    var part_info_list = new JArray();
                    // Part numbers start at 1; for partNums = 3 the list is
                    // [{part_number:1},{part_number:2},{part_number:3}].
                    for (int i = 1; i <= partNums; i++)
                    {
                        var item = new JObject();
                        item["part_number"] = i;
                        part_info_list.Add(item);
                    }
                    jo["part_info_list"] = part_info_list;
                    var replyText = await httpHelpAli.PostAsync(url, jo.ToString());

                    var reply = JObject.Parse(replyText);
                    if ((reply?["message"]?.ToString() ?? "").Contains("AccessTokenExpired"))
                    {
                        SetProcess("请重新登陆");
                        return null;
                    }

                    // Both ids are saved even when the prehash matched; CreateFile replaces them
                    // when it returns part URLs.
                    upload_id = reply?["upload_id"]?.ToString();
                    file_id = reply["file_id"]?.ToString();
                    // The message is lowercased before the test, so any letter case of "matched."
                    // gives the empty map.
                    if ((reply?["message"]?.ToString()?.ToLower() ?? "").Contains("matched."))
                    {
                        return re;
                    }

                    JArray get_upload_urlArray = reply?["part_info_list"] as JArray;
                    if (get_upload_urlArray?.Count > 0)
                    {
                        foreach (var item in get_upload_urlArray)
                        {
                            int k = Convert.ToInt32(item?["part_number"]?.ToString());
                            string v = item?["upload_url"]?.ToString();
                            // A repeated part number keeps the URL that appears last in the reply.
                            if (re.ContainsKey(k))
                            {
                                re[k] = v;
                            }
                            else
                            {
                                re.Add(k, v);
                            }
                        }
                        // Caching the map in partEtags lets a retry reuse these URLs instead of
                        // creating the file again.
                        partEtags = re;
                        return re;
                    }

                    return re;

                }
                catch (Exception ex)
                {
                    SetProcess(ex.Message);
                    return null;
                }


            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Sends the full SHA-1 (uppercased) and MD5 so the server can accept the file by content
        /// alone.
        /// </summary>
        async Task<Dictionary<int, string>> CreateFile(string name, string drive_id, string content_hash, int partNums, long size = 0, string md5 = "", string content_hash_name = "sha1", string parent_file_id = "root", string type = "file")
        {

            Dictionary<int, string> re = new Dictionary<int, string>();
            if (file != null)
            {
                try
                {
                    string url = ConfigData.aliApiUrl + "/adrive/v2/file/createWithFolders";
                    httpHelpAli.RequestHeaders.Clear();
                    httpHelpAli.ContentType = "application/json";
                    httpHelpAli.ContentTypeCharSet = "UTF-8";
                    httpHelpAli.Referer = "https://www.aliyundrive.com/";
                    httpHelpAli.RequestHeaders.Add("Origin", "https://www.aliyundrive.com");
                    httpHelpAli.RequestHeaders.Add("Authorization", "Bearer " + ConfigData.aliAccessKey);

                    JObject jo = new JObject();
                    jo["check_name_mode"] = "auto_rename";
                    jo["drive_id"] = drive_id;
                    jo["name"] = name;
                    jo["content_hash"] = content_hash.ToUpper();
                    jo["content_hash_name"] = content_hash_name;
                    jo["content_md5"] = md5;
                    jo["parent_file_id"] = parent_file_id;
                    jo["size"] = size;
                    jo["type"] = type;

                    var part_info_list = new JArray();
                    for (int i = 1; i <= partNums; i++)
                    {
                        var item = new JObject();
                        item["part_number"] = i;
                        part_info_list.Add(item);
                    }
                    jo["part_info_list"] = part_info_list;
                    var replyText = await httpHelpAli.PostAsync(url, jo.ToString());

                    var reply = JObject.Parse(replyText);
                    if ((reply?["message"]?.ToString() ?? "").Contains("AccessTokenExpired"))
                    {

                        SetProcess("请重新登陆");
                        return null;
                    }

                    // A rapid upload returns the empty map before upload_id and file_id are read,
                    // so those fields keep the values from PreCreateFile.
                    if ((reply?["rapid_upload"]?.ToString()?.ToLower() ?? "") == "true")
                    {
                        return re;
                    }

                    upload_id = reply?["upload_id"]?.ToString();
                    file_id = reply["file_id"]?.ToString();

                    JArray get_upload_urlArray = reply?["part_info_list"] as JArray;
                    if (get_upload_urlArray?.Count > 0)
                    {
                        foreach (var item in get_upload_urlArray)
                        {
                            int k = Convert.ToInt32(item?["part_number"]?.ToString());
                            string v = item?["upload_url"]?.ToString();
                            if (re.ContainsKey(k))
                            {
                                re[k] = v;
                            }
                            else
                            {
                                re.Add(k, v);
                            }
                        }
                        partEtags = re;
                        return re;
                    }

                    // Neither a rapid upload nor part URLs: the server refused the file.
                    SetProcess("上传失败:" + reply["message"]?.ToString());
                    return null;

                }
                catch (Exception ex)
                {
                    SetProcess(ex.Message);
                    return null;
                }


            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// PUTs raw bytes to a part URL with no Authorization header. It returns "true" only for
        /// HTTP 200; any other string is the failure text the caller displays.
        /// </summary>
        async Task<string> UploadPartData(byte[] partBytes, string url)
        {
            if (file != null)
            {
                try
                {
                    // Reset so that a 200 left over from an earlier part cannot be read as success
                    // for this one.
                    httpHelpAli.statusCode = null;
                    httpHelpAli.ContentType = " ";
                    httpHelpAli.ContentTypeCharSet = null;
                    httpHelpAli.RequestHeaders.Clear();
                    httpHelpAli.Referer = "https://www.aliyundrive.com/";
                    httpHelpAli.RequestHeaders.Add("Origin", "https://www.aliyundrive.com");

                    string uploadResult = await httpHelpAli.UploadBytesAsync(url, partBytes, "PUT");

                    if (httpHelpAli.statusCode == System.Net.HttpStatusCode.OK)
                    {
                        return "true";
                    }
                    else
                    {
                        // Pulls the <Message> element out of the XML error body; for
                        // "<Message>Request has expired</Message>" the split below yields "Request
                        // has expired".
                        string message = Regex.Match(uploadResult, "<Message>.*</Message>").Value;
                        if (!string.IsNullOrWhiteSpace(message) && message.Contains("Request has expired"))
                        {
                            // Expired part URLs empty both caches, so the next StartUpload asks
                            // PreCreateFile for new URLs and sends every part again.
                            partEtags = new Dictionary<int, string>();
                            uploadedPart = new List<int>();
                        }
                        if (!string.IsNullOrWhiteSpace(message) && message.Contains("AccessTokenExpired"))
                        {
                            SetProcess("请重新登录");
                        }

                        return "上传失败:" + httpHelpAli.statusCode.ToString() + " " + (string.IsNullOrWhiteSpace(message) ? "" : message.Split('>')[1]?.Split('<')[0]);
                    }


                }
                catch (Exception ex)
                {
                    SetProcess(ex.Message);
                    return "上传失败:" + ex.Message;

                }
            }
            else
            {
                // A null file gives an empty string, which StartUpload also treats as a failure
                // because it is not "true".
                return "";
            }


        }


        /// <summary>
        /// Returns an empty string on success and error text otherwise, which is why StartUpload
        /// tests for whitespace.
        /// </summary>
        async Task<string> CompleteUpload()
        {
            if (file != null)
            {
                try
                {
                    // Uses the file_id and upload_id saved by the create calls, so it has to run
                    // after them.
                    string url = ConfigData.aliApiUrl + "/v2/file/complete";


                    httpHelpAli.RequestHeaders.Clear();
                    httpHelpAli.ContentType = "application/json";
                    httpHelpAli.ContentTypeCharSet = "UTF-8";
                    httpHelpAli.Referer = "https://www.aliyundrive.com/";
                    httpHelpAli.RequestHeaders.Add("Origin", "https://www.aliyundrive.com");
                    httpHelpAli.RequestHeaders.Add("Authorization", "Bearer " + ConfigData.aliAccessKey);

                    JObject jo = new JObject();
                    jo["file_id"] = file_id;
                    jo["drive_id"] = ConfigData.aliDriveId;
                    jo["upload_id"] = upload_id;
                    var replyText = await httpHelpAli.PostAsync(url, jo.ToString());


                    var reply = JObject.Parse(replyText);

                    // A non-blank "category" in the reply is the only sign of success taken here.
                    if (!string.IsNullOrWhiteSpace(reply?["category"]?.ToString()?.ToLower()))
                    {

                        return "";
                    }
                    else
                    {
                        return "上传失败:" + reply["message"]?.ToString();
                    }

                }
                catch (Exception ex)
                {
                    SetProcess(ex.Message);
                    return ex.Message;

                }
            }
            else
            {
                return "上传失败";
            }


        }

        /// <summary>
        /// Upload code runs off the UI thread after awaits, so the text update is marshalled
        /// through Invoke when needed.
        /// </summary>
        void SetProcess(string text)
        {
            if (ProcessBox.InvokeRequired)
            {
                this.ProcessBox.Invoke(new Action(() =>
                {
                    ProcessBox.Text = text;
                    // Only the exact text "完成" turns the box green; any other text leaves the
                    // color as it is.
                    if (text == "完成")
                    {
                        ProcessBox.ForeColor = Color.Green;
                    }
                }));
            }
            else
            {
                ProcessBox.Text = text;
                if (text == "完成")
                {
                    ProcessBox.ForeColor = Color.Green;
                }
            }

            ProcessBox.Invalidate();
        }

        public async Task StartUpload()
        {
            // A second call while one runs returns at once without touching the shared state.
            if (isUploading)
            {
                return;
            }
            try
            {
                isUploading = true;
                string filePath = file.path;
                // Read-only stream; the using block closes it on every return path, including
                // errors.
                using (FileStream fileStream = System.IO.File.OpenRead(filePath))
                {
                    if (string.IsNullOrWhiteSpace(preFilesha1))
                    {
                        // Hashes a 1024-byte buffer filled from the file's start; the position is
                        // then reset so later reads begin at byte 0.
                        byte[] preBytes = new byte[1024];
                        await fileStream.ReadAsync(preBytes, 0, preBytes.Length);
                        fileStream.Position = 0;
                        preFilesha1 = HashHelp.GetSha1(preBytes);
                    }

                    long fileLength = fileStream.Length;
                    int partNums = 0;
                    // Example: a 25 MiB file (26,214,400 bytes) gives 26,214,400 / 10,485,760 =
                    // 2.5, rounded up to 3 parts; a 4 MiB file lowers the block size to 4,194,304
                    // and gives 1 part.
                    if (aliBlockSize > fileLength)
                    {
                        aliBlockSize = fileLength;
                    }
                    partNums = (int)Math.Ceiling((double)fileLength / aliBlockSize);
                    bool needCheck = false;
                    // Cached URLs from an earlier run skip this call, so needCheck stays false and
                    // the hashing and CreateFile steps are skipped as well.
                    if (partEtags.Count == 0)
                    {
                        var precreatRe = await PreCreateFile(preFilesha1.ToLower(), Path.GetFileName(filePath), ConfigData.aliDriveId, partNums, "root", fileLength, "file");
                        // An empty map from PreCreateFile is the cue to send full hashes; null
                        // means the error is already shown.
                        if (precreatRe != null && precreatRe.Count == 0)
                        {
                            needCheck = true;
                        }
                        if (precreatRe == null)
                        {
                            return;
                        }
                    }



                    // The full-file hashes are computed only when needed and cached for later
                    // retries. Each hash reads to the end, so the stream is rewound after it.
                    if (string.IsNullOrWhiteSpace(fileMd5) && needCheck)
                    {
                        fileMd5 = HashHelp.GetMD5(fileStream).ToUpper();
                        fileStream.Position = 0;
                    }

                    if (string.IsNullOrWhiteSpace(filesha1) && needCheck)
                    {
                        filesha1 = HashHelp.GetSha1(fileStream);
                        fileStream.Position = 0;
                    }


                    if (needCheck)
                    {
                        var creatReturn = await CreateFile(Path.GetFileName(filePath), ConfigData.aliDriveId, filesha1, partNums, fileLength, fileMd5, "sha1");
                        // An empty dictionary from CreateFile means the server accepted a rapid
                        // upload, so no part data is sent. A non-empty result has filled partEtags
                        // with fresh URLs. Null means the failure has already been shown.
                        if (creatReturn != null && creatReturn.Count == 0)
                        {
                            SetProcess("上传成功");
                            return;
                        }
                        if (creatReturn == null)
                        {
                            return;
                        }
                    }

                    // The first buffer holds a full block; later buffers are resized so the last
                    // PUT carries only the file's remaining bytes.
                    byte[] partData = new byte[aliBlockSize];
                    long readedNum = 0;
                    var readCount = 0L;
                    int partNum = 0;
                    SetProcess("视频上传中...");
                    // The token reaches only this read; a cancellation ends in the catch below
                    // with the 上传异常 prefix.
                    while ((readCount = await fileStream.ReadAsync(partData, 0, partData.Length, tokenSource.Token)) > 0)
                    {
                        partNum++;
                        readedNum += readCount;

                        // A part sent in an earlier run is skipped, but the buffer is still
                        // resized so the next read and part number stay aligned.
                        if (uploadedPart.Contains(partNum))
                        {
                            if (readedNum + aliBlockSize > fileLength)
                            {
                                partData = new byte[fileLength - readedNum];
                            }
                            continue;
                        }

                        // A part number missing from partEtags throws here and is reported by the
                        // catch below.
                        var result = await UploadPartData(partData, partEtags[partNum]);
                        if (result != "true")
                        {
                            SetProcess(result);
                            return;
                        }
                        uploadedPart.Add(partNum);

                        // Stops as soon as all bytes are read or the last part number is reached.
                        if (readedNum == fileLength || partNum == partNums)
                        {
                            break;
                        }
                        // Example with 25 MiB: after part 2 readedNum is 20,971,520, and adding a
                        // full block passes 26,214,400, so part 3 gets a 5,242,880-byte buffer.
                        if (readedNum + aliBlockSize > fileLength)
                        {
                            partData = new byte[fileLength - readedNum];
                        }
                        else
                        {
                            partData = new byte[aliBlockSize];
                        }
                        // Example: 20,971,520 / 26,214,400 × 100 shows "上传中:80.00%".
                        SetProcess("上传中:" + ((double)readedNum / fileLength * 100).ToString("0.00") + "%");

                    }
                    SetProcess("上传中:100%");
                    // Runs only after every part has been sent or skipped.
                    var completeUploadReturn = await CompleteUpload();
                    if (!string.IsNullOrWhiteSpace(completeUploadReturn))
                    {
                        SetProcess("上传失败 " + completeUploadReturn);
                        return;
                    }
                    SetProcess("上传成功");
                    return;

                }
            }
            catch (Exception ex)
            {
                SetProcess("上传异常:" + ex.Message);
                return;
            }
            finally
            {
                // Clears the flag even after an exception, so the retry button works again.
                isUploading = false;
            }
        }

        /// <summary>
        /// Ignored while uploading or once the status reads 上传成功. The task is not awaited;
        /// StartUpload reports its own errors through its catch.
        /// </summary>
        private void retryButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (isUploading || ProcessBox.Text == "上传成功")
                {
                    return;
                }
                // A new source is needed because a close during the last run may have cancelled
                // the old one.
                tokenSource = new CancellationTokenSource();
                this.StartUpload();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// While uploading, a click only cancels the read; the row stays until a click made while
        /// idle.
        /// </summary>
        private void closeButton1_Click(object sender, EventArgs e)
        {
            if (isUploading)
            {
                tokenSource.Cancel();
                return;
            }
            if (OnClose != null)
            {
                OnClose(this, file.path);
            }
            else
            {
                this.Dispose();
            }

        }


        /// <summary>
        /// Cancels a running upload before the components are released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (isUploading)
            {
                tokenSource.Cancel();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBox = new System.Windows.Forms.TextBox();
            this.sizeBox = new System.Windows.Forms.TextBox();
            this.ProcessBox = new System.Windows.Forms.TextBox();
            this.retryButton = new Label();
            this.closeButton1 = new GYControls.Controls.CloseButton();
            this.SuspendLayout();
            // 
            // titleBox
            // 
            titleBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            titleBox.Location = new System.Drawing.Point(3, 3);
            titleBox.Name = "titleBox";
            titleBox.ReadOnly = true;
            titleBox.Size = new System.Drawing.Size(496, 14);
            titleBox.TabIndex = 0;
            // 
            // sizeBox
            // 
            sizeBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            sizeBox.Location = new System.Drawing.Point(505, 3);
            sizeBox.Name = "sizeBox";
            sizeBox.ReadOnly = true;
            sizeBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            sizeBox.Size = new System.Drawing.Size(66, 14);
            sizeBox.TabIndex = 1;
            sizeBox.Text = "0MB";
            // 
            // ProcessBox
            // 
            ProcessBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            ProcessBox.Location = new System.Drawing.Point(577, 3);
            ProcessBox.Name = "ProcessBox";
            ProcessBox.ReadOnly = true;
            ProcessBox.Size = new System.Drawing.Size(97, 14);
            ProcessBox.TabIndex = 2;
            ProcessBox.Text = "等待中";
            // 
            // retryButton
            // 
            retryButton.AutoSize = true;
            retryButton.Location = new System.Drawing.Point(680, 3);
            retryButton.Name = "retryButton";
            retryButton.Size = new System.Drawing.Size(29, 12);
            retryButton.TabIndex = 3;
            retryButton.Text = "重试";
            retryButton.Click += retryButton_Click;
            // 
            // closeButton1
            // 
            closeButton1.BackColor = System.Drawing.Color.White;
            closeButton1.Enable = false;
            closeButton1.Location = new System.Drawing.Point(715, 0);
            closeButton1.Name = "closeButton1";
            closeButton1.Size = new System.Drawing.Size(18, 18);
            closeButton1.TabIndex = 4;
            closeButton1.Click += closeButton1_Click;
            // 
            // Uploaditem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(closeButton1);
            this.Controls.Add(this.retryButton);
            this.Controls.Add(this.ProcessBox);
            this.Controls.Add(this.sizeBox);
            this.Controls.Add(this.titleBox);
            this.Name = "Uploaditem";
            this.Size = new System.Drawing.Size(738, 20);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.TextBox titleBox;
        private System.Windows.Forms.TextBox sizeBox;
        /// <summary>
        /// Public, and the retry click reads its text to tell whether the upload already succeeded.
        /// </summary>
        public System.Windows.Forms.TextBox ProcessBox;
        private Label retryButton;
        private GYControls.Controls.CloseButton closeButton1;
    }
}

/*
 * Holds process-wide static settings and session state: Baidu cookies in a container and a map,
 * tokens and user info, a thread cap, Aliyun Drive API settings and keys, and the local download
 * folder. The static constructor runs before first access and fixes cookie limits and the save
 * path.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net;

namespace BaiDuDiskTrans.Common
{
    public class ConfigData
    {
        public static CookieContainer cookieContainer { get; private set; } = new CookieContainer();
        public static Dictionary<string, Cookie> cookieMap { get; private set; } = new Dictionary<string, Cookie>();
        public static String bdsToken = "";
        public static String logId = "";
        public static JObject baiduUserInfo { get; set; } = new JObject();
        public static int MaxThreadNum = 5;
        //阿里云盘
        public static String aliApiUrl = "https://api.aliyundrive.com";
        public static String aliAccessKey = "";
        public static String aliRefreshKey = "";
        public static String aliUserName = "";
        public static String aliUserId = "";
        public static String aliDriveId = "";
        public static JObject aliUserInfo { get; set; } = new JObject();
        public static String saveBasePath = "";
        static ConfigData()
        {
            // Each cookie is capped at 2048 bytes, each domain at 128 cookies, and the container
            // at 4096 cookies.
            cookieContainer.MaxCookieSize = 2 * 1024;
            cookieContainer.PerDomainCapacity = 128;
            cookieContainer.Capacity = 4 * 1024;
            // Downloads default to a "download" folder beside the WinForms executable.
            saveBasePath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "download");
        }
    }
}

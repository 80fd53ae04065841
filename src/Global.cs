using System;
using System.Collections.Generic;
using QuaviTix.Models;
using RestSharp;
using SQLite;

namespace QuaviTix
{
    /// <summary>
    /// App-wide state: the web API address, the signed-in account and its project, the local
    /// database, and what the home page hands on to the channel tab page.
    /// </summary>
    public static class Global
    {
        public static string HOST = Environment.GetEnvironmentVariable("QUAVITIX_HOST") ?? "http://127.0.0.1:5080/api/";

        public static string Version_Update_Url => HOST + "Version";
        public static string Version_Download_Url => HOST + "Download";

        public static SiteAccount SelectedAccount;
        public static string SelectedProject;
        public static SQLiteConnection db;
        public static List<RestResponseCookie> Cookies = new List<RestResponseCookie>();
        public static object ObjectSender = new object();

        public static string[] CurrentChannelIds;
        public static string[] CurrentChannelNames;
        public static bool CurrentCheck;
        public static int VisibleHeaderCount;

        // 征收公告, 评估公告, 补偿公告
        public static string Channel_Notice1 = "5b07bc4a7f8b9a730eecc401";
        public static string Channel_Notice2 = "5b07bc577f8b9a820e985177";
        public static string Channel_Notice3 = "5b07bc647f8b9a790e985177";
        // 社会租赁出售房源信息, 规划与计划
        public static string Channel_SHZLFYXX = "5b3202a17f8b9a0a47845d01";
        public static string Channel_Schedual = "5b3202b37f8b9a0a47845d02";
    }
}

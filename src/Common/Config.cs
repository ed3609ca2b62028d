using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace WelleTia.Common
{
    public static class Config
    {
        public static bool isOpenMouse = false;
        public static bool isOpenDongle = false;
        public static bool isTypeMax = true;
        public static bool isWirelessConnect = false;
        public static bool isReadFwVer = false;
        public static bool isStartup = false;
        /// <summary>
        /// 电量百分比
        /// </summary>
        public static int batteryLevel = 0;
        /// <summary>
        /// A field, so it can be filled through out.
        /// </summary>
        public static string sDongleVer = "";

        /// <summary>
        /// The settings (a JObject): Configs.Param holds the button slots and the performance
        /// values.
        /// </summary>
        public static dynamic Configs;

        private static string configPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory + "config.json"; }
        }

        /// <summary>
        /// Reads config.json beside the exe, first copying default.json there when it is missing.
        /// </summary>
        public static void Load()
        {
            if (!File.Exists(configPath))
            {
                File.Copy(AppDomain.CurrentDomain.BaseDirectory + "default.json", configPath);
            }
            Configs = JObject.Parse(File.ReadAllText(configPath));
        }

        public static void Save()
        {
            File.WriteAllText(configPath, ((JObject)Configs).ToString());
        }

        /// <summary>
        /// The Param of default.json.
        /// </summary>
        public static JObject DefaultParam()
        {
            return (JObject)JObject.Parse(File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "default.json"))["Param"];
        }
    }
}

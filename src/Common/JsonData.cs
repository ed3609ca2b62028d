using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WelleTia.Common
{
    public static class JsonData
    {
        /// <summary>
        /// 固件版本, as the mouse's status report gives it ("" until then).
        /// </summary>
        public static string firmware = "";
        /// <summary>
        /// 左侧菜单: Button, Performance, Macro, Preset Text, Profile, About, in that order.
        /// </summary>
        public static List<MenuInfo> menuInfos;
        /// <summary>
        /// The seven DPI levels, kept in Param.dpis of the config.
        /// </summary>
        public static List<MouseSensity> mouseSensities;
        /// <summary>
        /// 鼠标宏, kept in macro.json beside the exe.
        /// </summary>
        public static ObservableCollection<Macro> mouseMacro;

        /// <summary>
        /// The button slots of Param in the mouse's numbering: slot 1 is left, 6 key_5, 7 key_4 and
        /// 8 dpi_key, as callback_Msg gets them back.
        /// </summary>
        public static readonly string[] buttonSlots = { "left", "right", "wheel_click", "wheel_up", "wheel_down", "key_5", "key_4", "dpi_key" };

        private static readonly string[] performanceKeys = { "dpis", "levelIndex", "dpiIndex", "grades", "rateValue", "debounce", "debounceIndex", "lod", "lodIndex", "wakeUp" };

        private static string macroPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory + "macro.json"; }
        }

        private static JObject param
        {
            get { return Config.Configs.Param; }
        }

        public static void Init()
        {
            Config.Load();

            menuInfos = new List<MenuInfo>();
            foreach (string title in new string[] { "Button", "Performance", "Macro", "Preset Text", "Profile", "About" })
            {
                menuInfos.Add(new MenuInfo { title = title });
            }

            // The last character of a title is its level number (PagePerformance reads it).
            mouseSensities = new List<MouseSensity>();
            for (int i = 1; i <= 7; i++)
            {
                mouseSensities.Add(new MouseSensity { title = "DPI " + i });
            }
            Load_Performance();

            mouseMacro = new ObservableCollection<Macro>();
            if (File.Exists(macroPath))
            {
                mouseMacro = JsonConvert.DeserializeObject<ObservableCollection<Macro>>(File.ReadAllText(macroPath));
            }
        }

        /// <summary>
        /// Puts the config's levels into mouseSensities, keeping the objects the pages hold.
        /// </summary>
        public static void Load_Performance()
        {
            for (int i = 0; i < mouseSensities.Count; i++)
            {
                mouseSensities[i].value = (int)param["dpis"][i]["value"];
                mouseSensities[i].color = (string)param["dpis"][i]["color"];
            }
        }

        public static void SaveMacro()
        {
            File.WriteAllText(macroPath, JsonConvert.SerializeObject(mouseMacro, Formatting.Indented));
        }

        /// <summary>
        /// Saves the config with the levels of mouseSensities and sends the performance report:
        /// 01, level count, current level (1-based), rate (2 bytes LE), debounce, LOD, wake-up,
        /// then for each level its DPI (2 bytes LE) and R, G, B.
        /// </summary>
        public static string Set_Performance()
        {
            for (int i = 0; i < mouseSensities.Count; i++)
            {
                param["dpis"][i]["value"] = mouseSensities[i].value;
                param["dpis"][i]["color"] = mouseSensities[i].color;
            }
            Config.Save();

            int count = (int)param["levelIndex"] + 2;
            int rate = (int)param["rateValue"];
            List<byte> report = new List<byte> { 1, (byte)count, (byte)((int)param["dpiIndex"] + 1), (byte)rate, (byte)(rate >> 8) };
            report.Add((byte)param["debounce"][(int)param["debounceIndex"]]);
            report.Add((byte)param["lod"][(int)param["lodIndex"]]);
            report.Add((byte)param["wakeUp"]);
            for (int i = 0; i < count; i++)
            {
                MouseSensity level = mouseSensities[i];
                report.AddRange(new byte[] { (byte)level.value, (byte)(level.value >> 8), Hex(level.color, 1), Hex(level.color, 3), Hex(level.color, 5) });
            }
            return Send(report) ? "success" : "failed";
        }

        /// <summary>
        /// Saves the config and sends one report a slot: 02, slot number, function, and for a
        /// macro its step count and steps.
        /// </summary>
        public static string Set_MouseButton()
        {
            Config.Save();
            bool ok = true;
            for (int i = 0; i < buttonSlots.Length; i++)
            {
                JToken slot = param[buttonSlots[i]];
                int function = (int)slot["function"];
                List<byte> report = new List<byte> { 2, (byte)(i + 1), (byte)function };
                if (function == 4)
                {
                    Macro macro = mouseMacro.FirstOrDefault(m => m.id == (string)slot["macro_id"]);
                    string[] steps = macro == null ? new string[0] : macro.MacroInfos;
                    report.Add((byte)steps.Length);
                    foreach (string step in steps)
                    {
                        report.AddRange(StepBytes(step));
                    }
                }
                ok &= Send(report);
            }
            return ok ? "success" : "failed";
        }

        /// <summary>
        /// A step as the macro page keeps it, "id interval device flag key key_message", becomes
        /// 1 (↓) or 0 (↑), the key code (a mouse code such as "040100" as three bytes, a keyboard
        /// key as 00 00 and its virtual-key number) and the interval in ms (2 bytes LE).
        /// </summary>
        private static byte[] StepBytes(string step)
        {
            string[] info = step.Split(' ');
            string code = info[5];
            int interval = int.Parse(info[1].Replace("ms", ""));
            byte[] key = code.Length == 6 ? new byte[] { Hex(code, 0), Hex(code, 2), Hex(code, 4) } : new byte[] { 0, 0, byte.Parse(code) };
            return new byte[] { (byte)(info[3] == "↓" ? 1 : 0), key[0], key[1], key[2], (byte)interval, (byte)(interval >> 8) };
        }

        private static byte Hex(string text, int index)
        {
            return Convert.ToByte(text.Substring(index, 2), 16);
        }

        private static bool Send(List<byte> report)
        {
            byte[] data = report.ToArray();
            return HidDrive.settlv(data, data.Length);
        }

        /// <summary>
        /// Puts the button slots of default.json back into the config.
        /// </summary>
        public static void Default_MouseButton()
        {
            Restore(buttonSlots);
        }

        /// <summary>
        /// Puts the performance values of default.json back into the config and mouseSensities.
        /// </summary>
        public static void Default_Performance()
        {
            Restore(performanceKeys);
            Load_Performance();
        }

        private static void Restore(string[] keys)
        {
            JObject defaults = Config.DefaultParam();
            foreach (string key in keys)
            {
                param[key] = defaults[key];
            }
        }
    }
}

using System;
using System.IO;
using System.Linq;
using WelleTia.Common;
using Xunit;

namespace WelleTia.Tests
{
    /// <summary>
    /// Through JsonData and HidDrive against the stand-in library, which logs each report it
    /// takes as a line of hex.
    /// </summary>
    public class DeviceTests
    {
        private static readonly string logPath = Path.Combine(Directory.GetCurrentDirectory(), "hiddrive.log");
        /// <summary>
        /// Static, as in MainWindow, so the delegate lives while the library holds it.
        /// </summary>
        private static HidDrive.callback_status statusCallBack;
        private static byte[] status;

        private static string[] SendAndRead(Func<string> set)
        {
            // The log keeps growing across tests, so only lines written by this set call are
            // returned; a missing log counts as zero lines.
            int before = File.Exists(logPath) ? File.ReadAllLines(logPath).Length : 0;
            Assert.Equal("success", set());
            return File.ReadAllLines(logPath).Skip(before).ToArray();
        }

        [Fact]
        public void Set_Performance_SendsLevelsRateAndDpi_AndStatusShowsTheLevel()
        {
            JsonDataTests.FreshInit();
            Assert.True(HidDrive.OpenMouse(true));
            Config.Configs.Param.levelIndex = 3;
            Config.Configs.Param.dpiIndex = 2;
            Config.Configs.Param.rateValue = 2000;
            JsonData.mouseSensities[2].value = 3200;

            string report = Assert.Single(SendAndRead(JsonData.Set_Performance));

            // 01, five levels, the third, 2000 Hz (d0 07), debounce 4 ms, LOD 1, no wake-up.
            Assert.StartsWith("010503d007040100", report);
            // 8 header bytes plus 5 bytes for each of five levels is 33 bytes, 66 hex chars; the
            // third level starts at char 16 + 20 = 36.
            Assert.Equal(2 * (8 + 5 * 5), report.Length);
            // The third level: 3200 DPI (80 0c) and #0000FF.
            Assert.Equal("800c0000ff", report.Substring(16 + 2 * 10, 10));

            // status is read straight after gettlv, so the report must reach the callback before
            // gettlv returns; byte 10 holds the level index.
            statusCallBack = data => status = data;
            HidDrive.SetStatusCallBack(statusCallBack);
            HidDrive.gettlv();
            Assert.Equal(3, status[10]);

            // Reading the config again shows that Set_Performance also saved the changed DPI
            // value.
            JsonData.Init();
            Assert.Equal(3200, JsonData.mouseSensities[2].value);
        }

        [Fact]
        public void Set_Performance_WithoutMouse_SaysFailed()
        {
            JsonDataTests.FreshInit();
            // With no mouse opened the set must report failed, not success.
            HidDrive.OpenMouse(false);

            Assert.Equal("failed", JsonData.Set_Performance());
        }

        [Fact]
        public void Set_MouseButton_SendsMacroStepsAndUrlSlot()
        {
            JsonDataTests.FreshInit();
            Assert.True(HidDrive.OpenMouse(true));
            // A step holds index, delay, down or up arrow, key name and code; the code 65 goes out
            // as 41.
            JsonData.mouseMacro.Add(new Macro { id = "7", title = "Type A", MacroInfos = new[] { "1 10ms  ↓ A 65", "2 300ms  ↑ A 65" } });
            Config.Configs.Param.left.function = 4;
            Config.Configs.Param.left.macro_id = "7";
            Config.Configs.Param.right.function = 3;
            Config.Configs.Param.right.message = "https://example.com";
            Config.Configs.Param.key_4.function = 1;

            string[] reports = SendAndRead(JsonData.Set_MouseButton);

            // One report per button slot, 1 to 8, including slots left at their defaults.
            Assert.Equal(8, reports.Length);
            // Slot 1, macro, two steps: A (00 00 41) down after 10 ms, up after 300 ms (2c 01).
            Assert.Equal("0201040201000041" + "0a00" + "000000412c01", reports[0]);
            // A URL slot sends only its function, 03; the address is not part of the report.
            Assert.Equal("020203", reports[1]);
            // key_4 is slot 7, as callback_Msg numbers it.
            Assert.Equal("020701", reports[6]);
            // Slot 8 was not changed, so it sends the default function 00.
            Assert.Equal("020800", reports[7]);
        }

        [Fact]
        public void Set_MouseButton_SendsMouseCodes_AndNoStepsForAMissingMacro()
        {
            JsonDataTests.FreshInit();
            Assert.True(HidDrive.OpenMouse(true));
            JsonData.mouseMacro.Add(new Macro { id = "8", title = "Click", MacroInfos = new[] { "1 0ms  ↓ Left 040100", "2 5ms  ↑ Left 040000" } });
            Config.Configs.Param.wheel_click.function = 4;
            Config.Configs.Param.wheel_click.macro_id = "8";
            Config.Configs.Param.dpi_key.function = 4;
            Config.Configs.Param.dpi_key.macro_id = "deleted";

            string[] reports = SendAndRead(JsonData.Set_MouseButton);

            // Mouse steps carry their code, 040100 or 040000, as written; the 0 ms and 5 ms delays
            // go out as 0000 and 0500.
            Assert.Equal("02030402" + "010401000000" + "000400000500", reports[2]);
            // A macro id not found in mouseMacro still sends function 04, but with zero steps.
            Assert.Equal("02080400", reports[7]);
        }
    }
}

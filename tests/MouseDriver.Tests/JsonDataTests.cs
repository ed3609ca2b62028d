using System;
using System.IO;
using System.Linq;
using WelleTia.Common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WelleTia.Tests
{
    public class JsonDataTests
    {
        /// <summary>
        /// A first start: no config.json and no macro.json beside the exe.
        /// </summary>
        internal static void FreshInit()
        {
            // File.Delete does not throw when the file is already gone, so this also works on the
            // first run.
            File.Delete(AppDomain.CurrentDomain.BaseDirectory + "config.json");
            File.Delete(AppDomain.CurrentDomain.BaseDirectory + "macro.json");
            // With neither file present, Init builds the defaults and writes config.json.
            JsonData.Init();
        }

        [Fact]
        public void Init_WithoutFiles_GivesMenusLevelsNoMacro_AndWritesConfig()
        {
            FreshInit();

            Assert.Equal(new[] { "Button", "Performance", "Macro", "Preset Text", "Profile", "About" }, JsonData.menuInfos.Select(m => m.title));
            Assert.Equal(7, JsonData.mouseSensities.Count);
            // Each level title ends in its number, 1 to 7.
            Assert.Equal(Enumerable.Range(1, 7).Select(i => i.ToString()), JsonData.mouseSensities.Select(s => s.title.Substring(s.title.Length - 1)));
            Assert.Empty(JsonData.mouseMacro);
            Assert.True(File.Exists(AppDomain.CurrentDomain.BaseDirectory + "config.json"));
        }

        [Fact]
        public void SaveMacro_KeepsStepsAcrossInit()
        {
            FreshInit();
            JsonData.mouseMacro.Add(new Macro { id = "42", title = "Copy", MacroInfos = new[] { "1 10ms  ↓ A 65", "2 20ms  ↑ A 65" }, status = "0" });
            JsonData.SaveMacro();

            JsonData.Init();

            Macro macro = Assert.Single(JsonData.mouseMacro);
            Assert.Equal("Copy", macro.title);
            Assert.Equal(new[] { "1 10ms  ↓ A 65", "2 20ms  ↑ A 65" }, macro.MacroInfos);
        }

        [Fact]
        public void ChangedSetting_SurvivesSaveAndInit()
        {
            FreshInit();
            Config.Configs.Param.left.preset_txt = "hello";
            // Saved before Init, because Init reloads from config.json and would otherwise drop
            // the change.
            Config.Save();

            JsonData.Init();

            Assert.Equal("hello", (string)Config.Configs.Param.left.preset_txt);
        }

        [Fact]
        public void Default_Performance_RestoresLevelsAndRate_KeepsButtons()
        {
            FreshInit();
            // Both the level list and the config entry are changed, since Default_Performance has
            // to reset both.
            JsonData.mouseSensities[0].value = 5000;
            Config.Configs.Param.dpis[0].value = 5000;
            Config.Configs.Param.rateValue = 4000;
            Config.Configs.Param.left.function = 3;

            JsonData.Default_Performance();

            // 400 is the default DPI of the first level.
            Assert.Equal(400, JsonData.mouseSensities[0].value);
            Assert.Equal(400, (int)Config.Configs.Param.dpis[0].value);
            Assert.Equal(1000, (int)Config.Configs.Param.rateValue);
            // Button settings stay as they were, which shows the reset is limited to performance.
            Assert.Equal(3, (int)Config.Configs.Param.left.function);
        }

        [Fact]
        public void Default_MouseButton_RestoresButtons_KeepsPerformance()
        {
            FreshInit();
            Config.Configs.Param.rateValue = 4000;
            Config.Configs.Param.left.function = 3;
            Config.Configs.Param.dpi_key.message = "notepad.exe";

            JsonData.Default_MouseButton();

            // Function 0 and an empty message are the button defaults, while the rate stays at
            // 4000.
            Assert.Equal(0, (int)Config.Configs.Param.left.function);
            Assert.Equal("", (string)Config.Configs.Param.dpi_key.message);
            Assert.Equal(4000, (int)Config.Configs.Param.rateValue);
        }
    }
}

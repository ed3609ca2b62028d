using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xunit;

namespace WelleTia.Tests
{
    public class MacroButtonStatusTests
    {
        /// <summary>
        /// Steps get ids 0 to count - 1; a count of zero gives an empty list.
        /// </summary>
        private static ObservableCollection<MacroInfo> Steps(int count)
        {
            ObservableCollection<MacroInfo> steps = new ObservableCollection<MacroInfo>();
            for (int i = 0; i < count; i++)
            {
                steps.Add(new MacroInfo { id = i });
            }
            return steps;
        }

        [Fact]
        public void StepButtons_FollowSelectionAndSteps()
        {
            MacroButtonStatus status = new MacroButtonStatus();
            List<string> changed = new List<string>();
            status.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            // Two steps with a selection turn on the step buttons and the list, and raise
            // PropertyChanged for each.
            status.check_selmacro(Steps(2), true);
            Assert.True(status.enable3 && status.enable4 && status.enablelist);
            Assert.Contains("enable3", changed);

            // With no steps, the step buttons stay off even though a macro is selected.
            status.check_selmacro(Steps(0), true);
            Assert.False(status.enable3 || status.enable4);

            // enable6 needs both a selected step and edit mode.
            status.selInfo = new MacroInfo();
            status.IsEdit = true;
            Assert.True(status.enable6);

            // The page turns the interval-mode radios on when a macro's steps are loaded.
            status.enable21 = true;
            // nomacro_style turns everything off, including edit mode, but leaves the list on so a
            // macro can still be chosen.
            status.nomacro_style();
            Assert.False(status.enable3 || status.enable4 || status.enable6 || status.enable7 || status.enable21 || status.IsEdit);
            Assert.True(status.enablelist);
        }

        [Fact]
        public void RecordingInsertingOrNaming_DisablesTheList()
        {
            MacroButtonStatus status = new MacroButtonStatus();
            status.selInfo = new MacroInfo();

            // Mode 1 starts recording and locks the list; mode 3 ends it and turns the buttons
            // back on.
            status.record_style(1, Steps(2));
            Assert.False(status.enablelist || status.enable3 || status.enable7);
            status.record_style(3, Steps(2));
            Assert.True(status.enablelist && status.enable3 && status.enable7);

            // Insert stays on while inserting, so that it can stop.
            status.insert_style(2, Steps(2));
            Assert.False(status.enablelist || status.enable7);
            Assert.True(status.enable3);

            // While a macro is being named the list is locked, and it is unlocked when naming
            // ends.
            status.create_style(true, null);
            Assert.False(status.enablelist);
            status.create_style(false, null);
            Assert.True(status.enablelist);
        }
    }
}

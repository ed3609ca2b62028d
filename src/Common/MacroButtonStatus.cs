using System.Collections.ObjectModel;

namespace WelleTia
{
    /// <summary>
    /// What the macro page may do now. The numbers follow the pagemacro.xaml button Tags: 3
    /// insert, 4 undo, 6 save, 7 the step editor's OK; enable21 the interval-mode radios;
    /// enablelist is the macro list.
    /// </summary>
    public class MacroButtonStatus : Notifier
    {
        private bool _IsEdit;
        private bool _enablelist = true;
        private bool _enable3;
        private bool _enable4;
        private bool _enable6;
        private bool _enable7;
        private bool _enable21;
        private bool _enable22;

        /// <summary>
        /// 选中的宏步骤
        /// </summary>
        public MacroInfo selInfo { get; set; }

        /// <summary>
        /// The steps were changed; setting it turns Save on.
        /// </summary>
        public bool IsEdit
        {
            get { return _IsEdit; }
            set
            {
                _IsEdit = value;
                if (value)
                {
                    enable6 = true;
                }
            }
        }

        public bool enablelist { get { return _enablelist; } set { Set(ref _enablelist, value); } }

        public bool enable3 { get { return _enable3; } set { Set(ref _enable3, value); } }

        public bool enable4 { get { return _enable4; } set { Set(ref _enable4, value); } }

        public bool enable6 { get { return _enable6; } set { Set(ref _enable6, value); } }

        public bool enable7 { get { return _enable7; } set { Set(ref _enable7, value); } }

        public bool enable21 { get { return _enable21; } set { Set(ref _enable21, value); } }

        public bool enable22 { get { return _enable22; } set { Set(ref _enable22, value); } }

        /// <summary>
        /// No macro selected: the list is free and every step button is off.
        /// </summary>
        public void nomacro_style()
        {
            _IsEdit = false;
            enablelist = true;
            enable3 = false;
            enable4 = false;
            enable6 = false;
            enable7 = false;
            enable21 = false;
            enable22 = false;
        }

        /// <summary>
        /// A macro with these steps is (or is not) selected.
        /// </summary>
        public void check_selmacro(ObservableCollection<MacroInfo> list, bool selected)
        {
            if (selected)
            {
                apply(false, false, list);
                enable6 = IsEdit;
            }
            else
            {
                nomacro_style();
            }
        }

        /// <summary>
        /// mode 1 is recording; 3 and -1 are stopped.
        /// </summary>
        public void record_style(int mode, ObservableCollection<MacroInfo> list)
        {
            apply(mode == 1, false, list);
        }

        /// <summary>
        /// mode 2 is inserting, 1 recording; 3 and -1 are stopped.
        /// </summary>
        public void insert_style(int mode, ObservableCollection<MacroInfo> list)
        {
            apply(mode == 1 || mode == 2, mode == 2, list);
        }

        /// <summary>
        /// naming is true while a macro is being named (new or rename).
        /// </summary>
        public void create_style(bool naming, ObservableCollection<MacroInfo> list)
        {
            apply(naming, false, list);
        }

        /// <summary>
        /// While busy (recording, inserting or naming) the macro list is off and so is the step
        /// editor; insert stays on while inserting so that it can stop. Insert and undo need steps.
        /// Save (enable6) is left as the edits and the interval mode set it.
        /// </summary>
        private void apply(bool busy, bool inserting, ObservableCollection<MacroInfo> list)
        {
            bool hasSteps = list != null && list.Count > 0;
            enablelist = !busy;
            enable3 = inserting || (!busy && hasSteps);
            enable4 = hasSteps;
            enable7 = !busy && selInfo != null;
        }
    }
}

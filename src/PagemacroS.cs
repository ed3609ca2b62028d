/*
 * Lets the user create, rename, delete, import and export the mouse macros held in
 * Common.JsonData.mouseMacro, and record keyboard steps into the selected one. Picking a macro in
 * list_box parses its stored step strings into MacroInfo objects in macroInfos, which list_info
 * shows; recording, editing and the interval-mode radios change those objects, and SaveCurMacro
 * checks that every press has a release, writes them back as strings and calls JsonData.SaveMacro.
 * The record_mode field is shared by all handlers: only in modes 1 (append) and 2 (insert at
 * insert_index) do the page's preview key handlers pass keys to RecordKeyEvent. buttonStatus is
 * the page's DataContext, and its enable flags and style methods decide which toolbar buttons are
 * usable. Insert recording switches the input language to en-US and, if it was zh-CN before,
 * switches it back when insert recording stops.
 */
using HandyControl.Controls;
using MessageBoxDemo.Components;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using ListBox = System.Windows.Controls.ListBox;
using RadioButton = System.Windows.Controls.RadioButton;
using TextBox = System.Windows.Controls.TextBox;
using Application = System.Windows.Application;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using SaveFileDialog = Microsoft.Win32.SaveFileDialog;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;

namespace WelleTia
{
    /// <summary>
    /// pagemacro.xaml 的交互逻辑
    /// </summary>
    public partial class PageMacro : Page
    {
        
        /// <summary>
        /// Backing field for the instance property; it stays null until that property is first
        /// read.
        /// </summary>
        private static PageMacro _instance;
        #region 获取按键窗口
        /// <summary>
        /// Used with HWND_BROADCAST and WM_INPUTLANGCHANGEREQUEST to ask the top-level windows to
        /// change input language; the lParam is the layout handle returned by LoadKeyboardLayout.
        /// </summary>
        [DllImport("user32.dll")]
        static extern bool PostMessage(int hwnd, uint msg, IntPtr wparam, IntPtr lparam);

        /// <summary>
        /// 加载键盘区域
        /// </summary>
        /// <param name="pwszKLID"></param>
        /// <param name="flags"></param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        static extern IntPtr LoadKeyboardLayout(string pwszKLID, uint flags);

        /// <summary>
        /// Message that requests an input-language change; the layout to switch to travels in
        /// lParam.
        /// </summary>
        static uint WM_INPUTLANGCHANGEREQUEST = 0x0050;
        //n 指定 HWND_BROADCAST, wParam = 0
        static int HWND_BROADCAST = 0xFFFF;
        //0000 0409 键盘区域，设备1033，表示en-US 英文-美国
        static string layoutEnUS = "00000409";
        //0000 0804 键盘区域，设备2052，表示zh-CN 中文-中国
        static string layoutZhCN = "00000804";
        //0x00000001 代表有影响的区域
        static uint KLF_ACTIVATE = 0x00000001;
        #endregion

        /// <summary>
        /// The editable steps of selMacro. The list is rebuilt from the macro's strings on each
        /// selection in list_box_SelectionChanged and stays null until a macro has been selected.
        /// </summary>
        private ObservableCollection<MacroInfo> macroInfos;
        /// <summary>
        /// The Macro object from mouseMacro that is currently selected. It is reset to null when
        /// the page is hidden, on MODULECHANGE, and when the selected macro is found deleted.
        /// </summary>
        private Macro selMacro;
        /// <summary>
        /// Position in macroInfos where insert-mode recording puts its next step.
        /// list_info_SelectionChanged sets it, and RecordKeyEvent increments it after each insert
        /// so that consecutive inserted keys keep their order.
        /// </summary>
        private int insert_index;
        /// <summary>
        /// Button-state model bound as the page's DataContext; a fresh instance is made whenever
        /// the page becomes visible with no macro selected.
        /// </summary>
        public MacroButtonStatus buttonStatus { get; set; }
        /// <summary>
        /// 操作结束回调函数
        /// </summary>
        public Action<bool> tip_action;

        /// <summary>
        /// Lazily created shared page; the constructor is public, so other instances can also
        /// exist.
        /// </summary>
        public static PageMacro instance
        {
            get
            {
                // The page is built only on the first read; later reads return the same object.
                if (_instance == null)
                {
                    _instance = new PageMacro();
                }
                return _instance;
            }
        }
        /// <summary>
        /// Only loads the XAML; notification handlers and combo contents are set up in Page_Loaded.
        /// </summary>
        public PageMacro()
        {
            InitializeComponent();

        }
        /// <summary>
        /// Registers the notification handlers and fills both combo boxes with localized captions.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // The ENABLE payload is cast to bool, so a non-bool payload throws here.
            CZNotification.Add("ENABLE", obj =>
            {
                this.IsEnabled = (bool)obj;
            });
            // MODULECHANGE drops the selected macro; the detail list is cleared through
            // Dispatcher.Invoke so the change runs on the page's UI thread.
            CZNotification.Add("MODULECHANGE", obj =>
            {
                selMacro = null;
                Dispatcher.Invoke(() =>
                {
                    list_info.DataContext = null;
                });
            });
            // Items are cleared first so that a repeated Loaded event does not add the captions
            // twice. Index 0 is the mouse option and index 1 the keyboard option, as case "8"
            // relies on.
            cb_operation.Items.Clear();
            cb_operation.Items.Add(Common.Universal.LanguageString("macro_mouse_buttons"));
            cb_operation.Items.Add(Common.Universal.LanguageString("macro_keyboard_keys"));
            cb_operation.SelectedIndex = 0;

            // The order Left, Right, Middle, Forward, Backward must match the order of the first
            // five values in dictMouseButton, because case "8" turns a step's key into a combo
            // index with IndexOf on those values.
            cb_button.Items.Clear();
            cb_button.Items.Add(Common.Universal.LanguageString("button_left"));
            cb_button.Items.Add(Common.Universal.LanguageString("button_right"));
            cb_button.Items.Add(Common.Universal.LanguageString("button_middle"));
            cb_button.Items.Add(Common.Universal.LanguageString("button_forward"));
            cb_button.Items.Add(Common.Universal.LanguageString("button_backward"));
            cb_button.SelectedIndex = 0;
        }

        /// <summary>
        /// Returns the culture name of the current input language, for example "zh-CN", which
        /// insert recording uses to decide whether to switch back afterwards.
        /// </summary>
        private static string GetCultureType()
        {
            InputLanguage il = InputLanguage.CurrentInputLanguage;
            CultureInfo ci = il.Culture;
            return ci.Name;
        }
        /// <summary>
        /// True when zh-CN was the input language at the start of insert recording; ending insert
        /// recording then requests the zh-CN layout again.
        /// </summary>
        bool languageBack = false;
        private void Page_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // On show, the list and details are re-enabled and the button state is rebuilt or
            // rechecked before the bindings are set.
            if ((bool)e.NewValue)
            {
                InitUI();
                // With no macro selected, a new MacroButtonStatus in its no-macro style replaces
                // the old one; otherwise the existing one is rechecked against the current steps.
                if (selMacro == null)
                {
                    buttonStatus = new MacroButtonStatus();
                    buttonStatus.nomacro_style();
                }
                else
                {
                    buttonStatus.check_selmacro(macroInfos, true);
                }
                // list_box is bound directly to the shared mouseMacro collection, so additions and
                // removals there show up in the list.
                list_box.DataContext = Common.JsonData.mouseMacro;
                this.DataContext = this.buttonStatus;
            }
            else
            {
                // On hide, the selection and both dialogs are cleared.
                selMacro = null;
                list_box.SelectedIndex = -1;
                Grid_Rename.Visibility = Visibility.Collapsed;
                Grid_Edit.Visibility = Visibility.Hidden;
                // A running append recording is stopped by calling the record button's handler,
                // which turns mode 1 into 3 and resets its caption and colour.
                if (record_mode == 1)
                {
                    Button_Click(btn_record, null);
                }
            }
        }
        /// <summary>
        /// Millisecond id of the last recorded step; 0 means the next recorded step is the first
        /// and gets a "0ms" gap.
        /// </summary>
        long previous = 0;
        /// <summary>
        /// -1 after clear or save, 1 while recording by appending, 2 while recording by inserting,
        /// and 3 after either recording is toggled off. Keys are captured only in modes 1 and 2.
        /// </summary>
        int record_mode = -1;
        /// <summary>
        /// Maps the Chinese and English button captions to English names; the English names also
        /// map to themselves, so text that has already been converted can be looked up again.
        /// </summary>
        Dictionary<string, string> dictMouseButton = new Dictionary<string, string>() { { "鼠标左键", "Left" }, { "鼠标右键", "Right" }, { "鼠标中键", "Middle" }, { "前进键", "Forward" }, { "后退键", "Backward" }, { "Left", "Left" }, { "Right", "Right" }, { "Middle", "Middle" }, { "Forward", "Forward" }, { "Backward", "Backward" } };
        /// <summary>
        /// Code stored as key_message for a mouse-button press. A release uses the first two
        /// characters plus "0000"; for example Forward "040800" gives "040000".
        /// </summary>
        Dictionary<string, string> dictMouseButtonValue = new Dictionary<string, string>() { { "Left", "040100" }, { "Right", "040200" }, { "Middle", "040400" }, { "Forward", "040800" }, { "Backward", "041000" } };
        /// <summary>
        /// Shared handler for every toolbar button; the button's Tag picks the action. Focus moves
        /// to the page before the action runs.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var button = (System.Windows.Controls.Button)sender;
            this.Focus();

            switch (button.Tag.ToString())
            {
                case "1"://开始录制
                    // Toggles between 1 and 3; from -1 or 3 it starts recording. Example: -1 → 1
                    // (recording), 1 → 3 (stopped), 3 → 1.
                    record_mode = record_mode == 1 ? 3 : 1;
                    Txt_StartRecord.Text = record_mode == 1 ? Common.Universal.LanguageString("macro_record_stop") : Common.Universal.LanguageString("macro_record_start");
                    if (record_mode == 1)
                    {
                        // While recording, enable21 is off and the record button is red; stopping
                        // reverses both.
                        buttonStatus.enable21 = false;
                        btn_record.Background = Brushes.Red;
                    }
                    else
                    {
                        buttonStatus.enable21 = true;
                        btn_record.Background = Brushes.Transparent;
                    }
                    buttonStatus.record_style(record_mode, macroInfos);
                    list_box.IsEnabled = buttonStatus.enablelist;
                    // Resetting previous makes the first step of the new recording get a "0ms"
                    // gap.
                    previous = 0;
                    break;
                case "3"://插入录制 
                    // Toggles between 2 and 3, so clicking insert while in mode 1 also switches to
                    // insert mode.
                    record_mode = record_mode == 2 ? 3 : 2;
                    Txt_Insert.Text = record_mode == 2 ? Common.Universal.LanguageString( "macro_insert_stop") : Common.Universal.LanguageString( "macro_insert_key");
                    buttonStatus.insert_style(record_mode, macroInfos);
                    list_box.IsEnabled = buttonStatus.enablelist;
                    if (record_mode == 2)
                    {
                        btn_insert.Background = Brushes.Red;
                    }
                    else
                    {
                        btn_insert.Background = Brushes.Transparent;
                    }
                    // At the start of insert mode the current language is remembered, then every
                    // top-level window is asked to switch to the en-US layout.
                    if (record_mode == 2)
                    {
                        Console.WriteLine(GetCultureType());
                        if (GetCultureType() == "zh-CN")
                        {
                            languageBack = true;
                        }
                        else
                        {
                            languageBack = false;
                        }
                        PostMessage(HWND_BROADCAST, WM_INPUTLANGCHANGEREQUEST, IntPtr.Zero, LoadKeyboardLayout(layoutEnUS, KLF_ACTIVATE));
                        Console.WriteLine(GetCultureType());
                        // Selecting the first step normally sets insert_index to 0 through
                        // list_info_SelectionChanged, so inserting starts at the top until another
                        // row is picked.
                        list_info.SelectedIndex = 0;
                    }
                    else
                    {
                        // The zh-CN layout is requested again only if it was the language when
                        // insert mode started.
                        if (languageBack)
                        {
                            PostMessage(HWND_BROADCAST, WM_INPUTLANGCHANGEREQUEST, IntPtr.Zero, LoadKeyboardLayout(layoutZhCN, KLF_ACTIVATE));
                        }
                    }
                    break;
                // Undo removes the step with the largest id, which is its record time in
                // milliseconds, so in insert mode this can be a step in the middle of the list.
                // Because of <=, the later of two equal ids wins. On an empty list max_info stays
                // null and removing null changes nothing.
                case "4"://撤销上一步
                    MacroInfo max_info = null;
                    foreach (MacroInfo info in macroInfos)
                    {
                        if (max_info == null)
                        {
                            max_info = info;
                        }
                        else
                        {
                            if (max_info.id <= info.id)
                            {
                                max_info = info;
                            }
                        }
                    }
                    // Marks the macro as edited and refreshes the insert-related button state.
                    buttonStatus.IsEdit = true;
                    buttonStatus.insert_style(record_mode, macroInfos);
                    macroInfos.Remove(max_info);
                    break;
                case "5"://清空列表
                    // Clearing also ends any recording state by setting the mode to -1.
                    record_mode = -1;
                    macroInfos.Clear();
                    buttonStatus.IsEdit = true;
                    buttonStatus.insert_style(record_mode, macroInfos);
                    break;
                case "6"://信息修改
                    // Leaves recording mode, then checks and stores the steps into the selected
                    // macro.
                    record_mode = -1;
                    SaveCurMacro();
                    break;
                case "7"://编辑按键
                    {
                        // Applies the edit dialog to the selected step: an empty interval becomes
                        // "0", the interval is stored with an "ms" suffix, and FindKeyPair renames
                        // both this step and its matching press or release.
                        if (buttonStatus.selInfo != null)
                        {
                            if (text_interval.Text.Length == 0)
                            {
                                text_interval.Text = "0";
                            }
                            buttonStatus.selInfo.interval = text_interval.Text + "ms";

                            FindKeyPair();
                            Grid_Edit.Visibility = Visibility.Hidden;
                        }
                    }
                    break;
                case "8"://编辑按键(右键菜单使用)
                    {
                        // Opens the edit dialog for the selected step. newKeyMessage starts as the
                        // step's current code, so if the key is left unchanged the step keeps its
                        // code.
                        if (buttonStatus.selInfo != null)
                        {
                            if (text_interval.Text.Equals(""))
                            {
                                text_interval.Text = "0";
                            }
                            buttonStatus.selInfo.interval = text_interval.Text + "ms";
                            newKeyMessage = buttonStatus.selInfo.key_message;
                            bool isMouse = false;
                            // The step counts as a mouse step when its key is one of the
                            // dictMouseButton keys, in either language.
                            foreach (string key in this.dictMouseButton.Keys)
                            {
                                if (key == buttonStatus.selInfo.key)
                                {
                                    isMouse = true;
                                    break;
                                }
                            }
                            if (isMouse)
                            {
                                cb_operation.SelectedIndex = 0;
                                // Example: a step with key "Middle" is found at value index 2,
                                // which selects the third caption in cb_button.
                                int index = dictMouseButton.Values.ToList().IndexOf(this.buttonStatus.selInfo.key);
                                cb_button.SelectedIndex = index;
                                cb_button.Visibility = Visibility.Visible;
                                text_button.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                cb_operation.SelectedIndex = 1;
                                text_button.Text = buttonStatus.selInfo.key;
                                cb_button.Visibility = Visibility.Collapsed;
                                text_button.Visibility = Visibility.Visible;
                            }
                            buttonStatus.enable6 = true;
                            buttonStatus.IsEdit = true;
                            Grid_Edit.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            // Without a selected step only a tip is shown.
                            MessageBoxHelper.Info(Common.Universal.LanguageString("macro_record_tips5"), Common.Universal.LanguageString("tips"), callback => { }, MessageBoxWindow.ButtonType.OK);
                        }
                    }
                    break;
                case "10"://创建宏
                    // Tag "0" tells SaveMacroName to add a new macro; the name box is cleared and
                    // focused.
                    Grid_Rename.Visibility = Visibility.Visible;
                    Grid_Rename.Tag = "0";
                    this.CreateMacro();
                    Txt_NewName.Focus();
                    buttonStatus.create_style(true, macroInfos);
                    break;
                case "11"://重命名宏
                    // Tag "1" tells SaveMacroName to rename; RenameMacro reads selMacro.title, so
                    // a macro must be selected.
                    Grid_Rename.Visibility = Visibility.Visible;
                    Grid_Rename.Tag = "1";
                    this.RenameMacro();
                    buttonStatus.create_style(true, macroInfos);
                    break;
                case "12"://删除宏
                    // Deletion happens only after confirmation in DeleteSelectMacro.
                    if (selMacro != null)
                    {
                        DeleteSelectMacro();
                    }
                    break;
                case "13"://导入宏
                    // The imported macro is saved right away.
                    ImportMacroFile();
                    Common.JsonData.SaveMacro();
                    break;
                case "14"://导出宏
                    ExportMacroFile();
                    break;
                case "20"://保存修改
                    // Stores the new or changed name, then restores the normal button layout.
                    this.SaveMacroName();
                    buttonStatus.create_style(false, macroInfos);
                    list_box.IsEnabled = true;
                    break;
                case "21"://取消修改
                    // Cancel hides the name dialog without saving and re-enables the lists.
                    InitUI();
                    list_box.IsEnabled = true;
                    Grid_Rename.Visibility = Visibility.Collapsed;
                    buttonStatus.create_style(false, macroInfos);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 重命名
        /// </summary>
        private void SaveMacroName()
        {
            // A name made only of spaces is rejected; spaces are the only character removed before
            // the check.
            if (this.Txt_NewName.Text.Replace(" ", "").Equals(""))
            {
                MessageBoxHelper.Info(Common.Universal.LanguageString("macro_enter_name_tips"), Common.Universal.LanguageString("tips"), callback => { }, MessageBoxWindow.ButtonType.OK);
                InitUI();
                return;
            }
            //宏名称不允许相同
            // Names are compared trimmed, as they are stored. Renaming a macro to its own name is
            // allowed.
            Macro sameName = Common.JsonData.mouseMacro.FirstOrDefault(ma => ma.title.Equals(Txt_NewName.Text.Trim()) && !(ma == selMacro && Grid_Rename.Tag.ToString() == "1"));
            // On a duplicate the tip repeats the name as typed, untrimmed, and the dialog stays
            // open.
            if (sameName != null)
            {
                MessageBoxHelper.Info(string.Format(Application.Current.Resources["macro_enter_name_tips2"].ToString(), Txt_NewName.Text), Common.Universal.LanguageString("tips"), callback => { }, MessageBoxWindow.ButtonType.OK);
                InitUI();
                return;
            }

            // Tag "0" adds a macro whose id is the current tick count and whose step list is
            // empty. Selecting the new last row runs list_box_SelectionChanged, which makes
            // selMacro the new macro before the title sync below reads selMacro.id.
            switch (Grid_Rename.Tag.ToString())
            {
                case "0"://新增
                    Macro macro = new Macro();
                    macro.id = DateTime.Now.Ticks.ToString();
                    macro.title = Txt_NewName.Text.Trim();
                    macro.MacroInfos = new string[] { };
                    Common.JsonData.mouseMacro.Add(macro);
                    list_box.SelectedIndex = Common.JsonData.mouseMacro.Count - 1;
                    break;
                case "1"://修改
                    //修改宏
                    selMacro.title = Txt_NewName.Text.Trim();
                    break;
            }
            // After saving, any of the eight button assignments in Configs that points at this
            // macro's id gets the new title, so the button settings show the current name.
            Common.JsonData.SaveMacro();
            if (Common.Config.Configs.Param.left.macro_id == selMacro.id)
            {
                Common.Config.Configs.Param.left.title = this.selMacro.title;
            }
            if (Common.Config.Configs.Param.right.macro_id == selMacro.id)
            {
                Common.Config.Configs.Param.right.title = this.selMacro.title;
            }
            if (Common.Config.Configs.Param.wheel_click.macro_id == selMacro.id)
            {
                Common.Config.Configs.Param.wheel_click.title = this.selMacro.title;
            }
            if (Common.Config.Configs.Param.wheel_down.macro_id == selMacro.id)
            {
                Common.Config.Configs.Param.wheel_down.title = this.selMacro.title;
            }
            if (Common.Config.Configs.Param.wheel_up.macro_id == selMacro.id)
            {
                Common.Config.Configs.Param.wheel_up.title = this.selMacro.title;
            }
            if (Common.Config.Configs.Param.key_4.macro_id == selMacro.id)
            {
                Common.Config.Configs.Param.key_4.title = this.selMacro.title;
            }
            if (Common.Config.Configs.Param.key_5.macro_id == selMacro.id)
            {
                Common.Config.Configs.Param.key_5.title = this.selMacro.title;
            }
            if (Common.Config.Configs.Param.dpi_key.macro_id == selMacro.id)
            {
                Common.Config.Configs.Param.dpi_key.title = this.selMacro.title;
            }

            // Closes the dialog and re-enables the list and details.
            Grid_Rename.Visibility = Visibility.Collapsed;
            InitUI();
        }
        /// <summary>
        /// 新建，初始化页面
        /// </summary>
        private void CreateMacro()
        {
            // While a name is being entered, the macro list and details are disabled so the
            // selection cannot change underneath the dialog.
            Stack_MacroList.IsEnabled = false;
            Grid_MacroDetails.IsEnabled = false;
            Grid_Rename.Visibility = Visibility.Visible;
            this.Txt_NewName.Text = "";
            list_box.IsEnabled = false;
        }
        //重命名
        private void RenameMacro()
        {
            // Same locking as creation, but the box starts with the current title.
            Stack_MacroList.IsEnabled = false;
            Grid_MacroDetails.IsEnabled = false;
            Grid_Rename.Visibility = Visibility.Visible;
            this.Txt_NewName.Text = selMacro.title;
            list_box.IsEnabled = false;
        }

        /// <summary>
        /// 删除宏
        /// </summary>
        private void DeleteSelectMacro()
        {
            // After the user confirms, the first macro with the selected id is removed from
            // mouseMacro.
            MessageBoxHelper.Ask(string.Format(Application.Current.Resources["macro_delete_tips"].ToString(), selMacro.title), Common.Universal.LanguageString("tips"), callback =>
            {
                if (callback == MessageBoxResult.OK)
                {
                    foreach (Macro macro in Common.JsonData.mouseMacro)
                    {
                        if (macro.id == selMacro.id)
                        {
                            // The loop breaks right after Remove because changing the collection
                            // invalidates the foreach enumerator.
                            Common.JsonData.mouseMacro.Remove(macro);
                            // With the macro gone from mouseMacro, the selection handler's lookup
                            // finds nothing and resets selMacro, the detail list and the button
                            // state.
                            list_box.SelectedIndex = -1;
                            this.list_box_SelectionChanged(null, null);
                            break;
                        }
                    }
                    // The removal is persisted, then the lists are re-enabled.
                    Common.JsonData.SaveMacro();
                    InitUI();
                }
            }, MessageBoxWindow.ButtonType.OKCancel);
        }
        /// <summary>
        /// 导出宏文件
        /// </summary>
        private void ExportMacroFile()
        {
            // Export works only with a macro selected; the format is described below.
            if (this.selMacro != null)
            {
                SaveFileDialog sfd = new SaveFileDialog()
                {
                    Title = Common.Universal.LanguageString("macro_save_other"),
                    DefaultExt = "macro",
                    Filter = "macro files (*.macro)|*.macro"
                };
                bool? result = sfd.ShowDialog();
                if (result == true)
                {
                    // File format: the title, then each step string, all joined with '↖'.
                    // ImportMacroFile splits on the same character and treats part 0 as the title.
                    // The separator is not ASCII, so the file relies on the UTF-8 default of
                    // File.WriteAllText and File.ReadAllText.
                    string value = string.Join("↖", this.selMacro.MacroInfos);
                    value = this.selMacro.title + "↖" + value;
                    File.WriteAllText(sfd.FileName, value);
                }
            }
        }
        /// <summary>
        /// 导入宏文件(只支持一个)
        /// </summary>
        private void ImportMacroFile()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            // Several files can be picked, but only FileName, the first chosen file, is read.
            ofd.Multiselect = true;//该值确定是否可以选择多个文件
            ofd.Title = Common.Universal.LanguageString("macro_select_file");
            ofd.Filter = "macro files (*.macro)|*.macro";
            bool? result = ofd.ShowDialog();
            if (result == true)
            {
                string content = File.ReadAllText(ofd.FileName);
                // An empty file is ignored.
                if (!string.IsNullOrEmpty(content))
                {
                    string[] contents = content.Split('↖');
                    // Split always returns at least one part, so any non-empty content passes this
                    // check and part 0 becomes the title.
                    if (contents.Length > 0)
                    {
                        string title = contents[0];
                        // A clashing title gets the first free numeric suffix: if "Jump" and
                        // "Jump(1)" exist, the import becomes "Jump(2)". If suffixes 1 to 9999 are
                        // all taken, the title stays as read.
                        Macro m = Common.JsonData.mouseMacro.FirstOrDefault(ma => ma.title.Equals(title));
                        if (m != null)
                        {
                            for (int i = 1; i < 10000; i++)
                            {
                                m = Common.JsonData.mouseMacro.FirstOrDefault(ma => ma.title.Equals(string.Format("{0}({1})", title, i)));
                                if (m == null)
                                {
                                    title = string.Format("{0}({1})", title, i);
                                    break;
                                }
                            }
                        }

                        // Parts after the title are copied as step strings without checks;
                        // malformed ones are skipped later when list_box_SelectionChanged parses
                        // them. Example: "A↖s1↖s2" gives title "A" and two steps.
                        Macro macro = new Macro();
                        macro.id = DateTime.Now.Ticks.ToString();
                        macro.title = title;
                        macro.MacroInfos = new string[contents.Length - 1];
                        Array.Copy(contents, 1, macro.MacroInfos, 0, macro.MacroInfos.Length);
                        Common.JsonData.mouseMacro.Add(macro);
                        // Selecting the new last row loads it; the caller saves mouseMacro.
                        list_box.SelectedIndex = Common.JsonData.mouseMacro.Count - 1;
                    }
                }
            }
        }
        /// <summary>
        /// 设置鼠标宏
        /// </summary>
        private void SaveCurMacro()
        {
            try
            {
                // selMacro is the object held in mouseMacro. The steps are built in infos and
                // given to it, with the new status, only once the checks below pass. Only
                // SaveMacro writes to disk.
                string[] infos = new string[macroInfos.Count];
                // key_checks holds keys that are pressed and not yet released while the steps are
                // walked in order.
                key_checks = new List<string>();
                for (int i = 0; i < macroInfos.Count; i++)
                {
                    MacroInfo macroInfo = macroInfos[i];

                    // A "↓" step pushes its key. Any other step must release a key pressed
                    // earlier, removing one occurrence; otherwise a tip names the key and nothing
                    // is saved. Example: A↓ B↓ A↑ B↑ passes, while A↑ as the first step fails.
                    if (macroInfo.flag.Equals("↓"))
                    {
                        key_checks.Add(macroInfo.key);
                    }
                    else
                    {
                        if (key_checks.Contains(macroInfo.key))
                        {
                            key_checks.Remove(macroInfo.key);
                        }
                        else
                        {
                            MessageBoxHelper.Info(string.Format(Application.Current.Resources["macro_record_tips2"].ToString(), macroInfo.key), Common.Universal.LanguageString("tips"), callback => { }, MessageBoxWindow.ButtonType.OK);
                            return;
                        }
                    }
                    // After a save, interval_original equals the saved interval. Switching back to
                    // normal mode then restores this value, not the gap that was recorded.
                    macroInfo.interval_original = macroInfo.interval;
                    // A step without a key code stops the save with a tip naming its key.
                    if (macroInfo.key_message == "")
                    {
                        MessageBoxHelper.Info(string.Format(Application.Current.Resources["macro_record_tips3"].ToString(), macroInfo.key), Common.Universal.LanguageString("tips"), callback => { }, MessageBoxWindow.ButtonType.OK);
                        return;
                    }
                    // Each step becomes six space-separated fields: id interval device flag key
                    // key_message. Recorded steps have an empty device, giving two spaces in a
                    // row; for example "5 0ms  ↓ A 65" splits back into six fields with an empty
                    // third field.
                    infos[i] = string.Format("{0} {1} {2} {3} {4} {5}", macroInfo.id, macroInfo.interval, macroInfo.device, macroInfo.flag, macroInfo.key, macroInfo.key_message);
                }
                // Keys still pressed at the end are listed, comma-separated, and the save is
                // cancelled.
                if (key_checks.Count > 0)
                {
                    MessageBoxHelper.Info(string.Format(Application.Current.Resources["macro_record_tips1"].ToString(), string.Join(",", key_checks)), Common.Universal.LanguageString("tips"), callback => { }, MessageBoxWindow.ButtonType.OK);
                    return;
                }
                selMacro.status = curStatus;
                selMacro.MacroInfos = infos;
                bool isMacroFound = false;
                // The macro is put back in place by id, or appended if no macro in mouseMacro has
                // that id.
                for (int i = 0; i < Common.JsonData.mouseMacro.Count; i++)
                {
                    Macro macro = Common.JsonData.mouseMacro[i];
                    if (macro.id == selMacro.id)
                    {
                        Common.JsonData.mouseMacro[i] = selMacro;
                        isMacroFound = true;
                        break;
                    }
                }
                if (!isMacroFound)
                {
                    Common.JsonData.mouseMacro.Add(selMacro);
                }
                // tip_action, when set, is told that the save succeeded before the data is
                // written.
                if (this.tip_action != null)
                {
                    this.tip_action(true);
                }
                Common.JsonData.SaveMacro();
                InitUI();
            }
            catch (Exception e)
            {
                // Any exception during the save is shown as a tip instead of propagating.
                MessageBoxHelper.Info(e.Message, Common.Universal.LanguageString("tips"), callback => { }, MessageBoxWindow.ButtonType.OK);
            }
        }
        /// <summary>
        /// 初始化页面
        /// </summary>
        private void InitUI()
        {
            // Re-enables the list and details and reselects selMacro when there is one.
            Stack_MacroList.IsEnabled = true;
            list_box.IsEnabled = true;
            if (selMacro != null)
            {
                list_box.SelectedItem = selMacro;
            }
            Grid_MacroDetails.IsEnabled = true;
        }

        /// <summary>
        /// 获取宏
        /// </summary>
        /// <param name="keyEvent"></param>
        private void RecordKeyEvent(System.Windows.Input.KeyEventArgs keyEvent)
        {
            // With Alt held WPF reports Key.System, and the real key is in SystemKey. new_event
            // looks like "A True" for a press.
            Key key = keyEvent.Key == Key.System ? keyEvent.SystemKey : keyEvent.Key;
            string new_event = string.Format("{0} {1}", key, keyEvent.IsDown);

            buttonStatus.IsEdit = true;
            //过滤系统自动长按后，不停产生的事件(关于释放鼠标产生多余的KeyUp)
            if (lastKeyEvent == null)
            {
                lastKeyEvent = new_event;
            }
            else
            {
                if (!lastKeyEvent.Equals(new_event))
                {
                    lastKeyEvent = new_event;
                }
                else
                {
                    return;
                }
            }
            //宏内容不超过50个指令
            if (macroInfos.Count >= 50)
            {
                MessageBoxHelper.Info(Common.Universal.LanguageString("macro_record_tips4"), Common.Universal.LanguageString("tips"), callback => { }, MessageBoxWindow.ButtonType.OK);
                return;
            }
            MacroInfo macroInfo = new MacroInfo();
            // The id is the current time in milliseconds (ticks divided by 10000); it drives the
            // recorded gaps and undo order.
            macroInfo.id = DateTime.Now.Ticks / 10000;
            macroInfo.key = key.ToString();
            // Main-row digits lose their D and keypad digits lose NumPad: D7 becomes "7" and
            // NumPad3 becomes "3".
            if (macroInfo.key.Length == 2 && macroInfo.key.StartsWith("D"))
            {
                macroInfo.key = macroInfo.key.Replace("D", "");
            }
            macroInfo.key = macroInfo.key.Replace("NumPad", "");
            // key_message is the Win32 virtual-key code as a decimal string, for example "65" for
            // A.
            macroInfo.key_message = KeyInterop.VirtualKeyFromKey(key).ToString();
            macroInfo.flag = keyEvent.IsDown ? "↓" : "↑";
            //以宏记录的间隔时间计算
            if (previous == 0)
            {
                macroInfo.interval_original = "0ms";
            }
            else
            {
                macroInfo.interval_original = string.Format("{0}ms", (macroInfo.id - previous));
            }
            // The interval actually used depends on the mode radio: normal keeps the recorded gap,
            // lock uses text_lock (empty counts as 0), and zero uses "0ms".
            if (radio_normal.IsChecked.Value)
            {
                macroInfo.interval = macroInfo.interval_original;
            }
            else if (radio_lock.IsChecked.Value)
            {
                macroInfo.interval = (text_lock.Text.Length == 0 ? "0" : text_lock.Text) + "ms";
            }
            else
            {
                macroInfo.interval = "0ms";
            }
            previous = macroInfo.id;
            macroInfo.device = "";
            // In insert mode the step goes in at insert_index, before the row that was there, and
            // the index moves past it; otherwise it is appended.
            if (record_mode == 2)
            {
                macroInfos.Insert(insert_index, macroInfo);
                insert_index++;
            }
            else
            {
                macroInfos.Add(macroInfo);
            }
        }

        /// <summary>
        /// 选取宏变更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void list_box_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a selection that adds an item loads a macro; deselection and the direct call
            // from DeleteSelectMacro take the else branch.
            if (e != null && e.AddedItems.Count > 0)
            {
                // Ends up holding the interval of the last parsed step, which refills text_lock
                // when the macro is in lock mode.
                string interval = "";
                selMacro = (Macro)e.AddedItems[0];

                list_info.DataContext = null;

                buttonStatus.IsEdit = false;
                buttonStatus.enable22 = false;

                // Steps are rebuilt from the stored strings each time, so unsaved edits to the
                // previously shown macro are dropped.
                this.macroInfos = new ObservableCollection<MacroInfo>();
                for (int i = 0; i < selMacro.MacroInfos.Length; i++)
                {
                    string macroInfo = selMacro.MacroInfos[i];
                    string[] fields = macroInfo.Split(' ');
                    // A step with fewer than six fields, or whose id is not a number, is skipped.
                    if (fields.Length < 6 || !long.TryParse(fields[0], out long id))
                    {
                        continue;
                    }
                    MacroInfo minfo = new MacroInfo();
                    minfo.id = id;
                    minfo.interval = fields[1];
                    minfo.interval_original = fields[1];
                    minfo.device = fields[2];
                    minfo.flag = fields[3];
                    minfo.key = fields[4];
                    minfo.key_message = fields[5];
                    macroInfos.Add(minfo);
                    interval = minfo.interval;
                }
                buttonStatus.enable21 = true;

                // A macro with no status is treated as "0", normal. curStatus is set before the
                // radios change, so the MarkStatus call in radio_Checked sees no change and leaves
                // enable6 off.
                if (selMacro.status == null)
                {
                    selMacro.status = "0";
                }
                curStatus = selMacro.status;
                switch (curStatus)
                {
                    case "1":
                        //lock
                        radio_lock.IsChecked = true;
                        // Lock mode puts the stored interval back in the box without its suffix,
                        // for example "120ms" → "120"; text_lock_TextChanged then applies it to
                        // every step.
                        text_lock.Text = interval.Replace("ms", "");
                        break;
                    case "2":
                        //zero
                        radio_zero.IsChecked = true;
                        // Zero and normal modes put the default 50 back in the lock box.
                        text_lock.Text = "50";
                        break;

                    default:
                        //normal
                        radio_normal.IsChecked = true;
                        text_lock.Text = "50";
                        break;
                }
                list_info.DataContext = macroInfos;
                this.buttonStatus.check_selmacro(macroInfos, true);
            }
            else
            {
                // Without an added item, selMacro is cleared only if it no longer exists in
                // mouseMacro, so a plain deselection keeps the loaded macro.
                Macro stored;
                if (this.selMacro != null)
                {
                    stored = Common.JsonData.mouseMacro.FirstOrDefault(m => m.id.Equals(this.selMacro.id));
                }
                else
                {
                    stored = null;
                }
                //图标被删除选中了会报错，需要按钮状态恢复初始
                if (stored == null)
                {
                    selMacro = null;
                    list_info.DataContext = null;
                    this.buttonStatus.selInfo = null;
                    this.buttonStatus.nomacro_style();
                }
            }
        }

        /// <summary>
        /// 宏详情列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void list_info_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selecting a step fills the interval box without "ms" and moves insert_index to that
            // row, so insert recording places new steps before it.
            if (e.AddedItems.Count > 0)
            {
                buttonStatus.selInfo = (MacroInfo)e.AddedItems[0];
                text_interval.Text = buttonStatus.selInfo.interval.Replace("ms", "");
                insert_index = macroInfos.IndexOf(buttonStatus.selInfo);
                // Step editing buttons turn on only when no recording is running.
                if (record_mode != 1 && record_mode != 2)
                {
                    buttonStatus.enable7 = true;
                    buttonStatus.enable22 = true;
                }
            }
            else
            {
                buttonStatus.selInfo = null;
                buttonStatus.enable7 = false;
            }
        }

        /// <summary>
        /// 宏详情列表高度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void list_info_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The list grows as steps are recorded; the newest step is selected and scrolled into
            // view, which is the last row when appending and insert_index when inserting.
            if (record_mode == 1)
            {
                list_info.SelectedIndex = list_info.Items.Count - 1;
                list_info.ScrollIntoView(list_info.SelectedItem);
            }
            else if (record_mode == 2)
            {
                list_info.SelectedIndex = insert_index;
                list_info.ScrollIntoView(list_info.SelectedItem);
            }
            else
            {
                // When the list is empty and not recording, enable3 and enable4 are turned off.
                // buttonStatus can still be null if a size change comes before the page has been
                // shown.
                if (list_info.Items.Count == 0)
                {
                    if (buttonStatus != null)
                    {
                        buttonStatus.enable3 = false;
                        buttonStatus.enable4 = false;
                    }
                }
            }
        }
        /// <summary>
        /// The last key event as "Key IsDown", used by RecordKeyEvent to drop repeats.
        /// </summary>
        string lastKeyEvent = null;
        /// <summary>
        /// Preview events reach the page before the focused control; marking them handled while
        /// recording keeps the keys from reaching that control.
        /// </summary>
        private void Page_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (record_mode == 1 || record_mode == 2)
            {
                RecordKeyEvent(e);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Releases are recorded the same way as presses, so each key gives a "↓" step and a "↑"
        /// step.
        /// </summary>
        private void Page_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (record_mode == 1 || record_mode == 2)
            {
                RecordKeyEvent(e);
                e.Handled = true;
            }
        }
        /// <summary>
        /// 间隔数值，只允许输入正整数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void text_interval_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Each piece of typed text must parse as a short, so "7" passes while "a" or "-" are
            // rejected.
            if (!short.TryParse(e.Text, out _)) e.Handled = true;
        }
        /// <summary>
        /// Only Backspace, Delete and the digit keys get through; arrows, Tab and letters are
        /// blocked. Shift+7 passes here as D7, but its "&amp;" text is then rejected by the
        /// text-input handler.
        /// </summary>
        private void text_interval_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            //数字键盘0~9为NumPad0~9，D0~D9为主键盘数字
            if (e.Key == Key.Back || e.Key == Key.Delete)
            {
                e.Handled = false;
            }
            else if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }
        #region 按钮设置

        private void cb_operation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                // The mouse option is recognised by its Chinese or English caption; any other
                // caption is treated as the keyboard option.
                if (e.AddedItems[0].ToString() == "鼠标按键" || e.AddedItems[0].ToString() == "Mouse Buttons")
                {
                    //切换至鼠标按键
                    text_button.Visibility = Visibility.Collapsed;
                    if (cb_button.SelectedItem != null)
                    {
                        // The text box takes the English name of the current button, then the
                        // combo resets to its first entry.
                        text_button.Text = dictMouseButton[cb_button.SelectedItem.ToString()];
                    }
                    cb_button.SelectedIndex = 0;
                    cb_button.Visibility = Visibility.Visible;
                }
                else
                {
                    //切换至没有鼠标按键
                    cb_button.Visibility = Visibility.Collapsed;
                    text_button.Visibility = Visibility.Visible;
                }
            }
        }

        private void cb_button_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                // Shows the English name of the picked button; FindKeyPair later uses this text as
                // the key into dictMouseButtonValue.
                text_button.Text = dictMouseButton[e.AddedItems[0].ToString()];
                Console.WriteLine(text_button.Text);
            }
        }
        /// <summary>
        /// 记录当前按键转义
        /// </summary>
        Dictionary<string, string> dic_escapes;
        /// <summary>
        /// 记录需要转义的按键
        /// </summary>
        string[] escapes = new string[] { "LeftCtrl Ctrl", "RightCtrl Ctrl", "LeftShift Shift", "RightShift Shift", "LeftAlt Alt", "RightAlt Alt", "LWin Win", "RWin Win", "Oem3 `", "OemMinus -", "OemPlus =", "Subtract -", "Add +", "Decimal .", "OemQuestion /", "OemPeriod .", "OemComma ,", "OemQuotes '", "Oem1 ;", "Oem5 \\", "Oem6 ]", "OemOpenBrackets [", "Divide /", "Multiply *" };
        /// <summary>
        /// Modifier keys currently held while a key is being entered in text_button; created on
        /// first use.
        /// </summary>
        List<Key> listSystemKey;
        /// <summary>
        /// The eight modifier keys, which are handled apart from other keys.
        /// </summary>
        Key[] systemKeys = new Key[] { Key.LeftAlt, Key.RightAlt, Key.LeftCtrl, Key.RightCtrl, Key.LeftShift, Key.RightShift, Key.LWin, Key.RWin };
        /// <summary>
        /// Virtual-key code of the key last entered in text_button, or the current step's code set
        /// by case "8"; FindKeyPair writes it into keyboard steps.
        /// </summary>
        string newKeyMessage = "";
        private void text_button_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The escape table is built once from "Name symbol" pairs; for example "OemMinus -"
            // maps OemMinus to "-". Entries that do not split into two parts are skipped.
            if (dic_escapes == null)
            {
                dic_escapes = new Dictionary<string, string>();
                foreach (string esc in escapes)
                {
                    string[] escs = esc.Split(' ');
                    if (escs.Length == 2)
                    {
                        dic_escapes.Add(escs[0], escs[1]);
                    }
                }
            }
            var key = (e.Key == Key.System ? e.SystemKey : e.Key);
            if (listSystemKey == null)
            {
                listSystemKey = new List<Key>();
            }
            // A modifier press is added unless a key with the same last three letters is already
            // held: "LeftCtrl" and "RightCtrl" both end in "trl", so only one Ctrl side is kept.
            if (systemKeys.Contains(key))
            {
                if (e.IsDown)
                {
                    bool isHeld = false;
                    foreach (Key sk in listSystemKey)
                    {
                        var suffix = key.ToString().ToLower().Substring(key.ToString().Length - 3, 3);
                        if (sk.ToString().ToLower().Contains(suffix))
                        {
                            isHeld = true;
                            break;
                        }
                    }
                    if (!isHeld)
                    {
                        listSystemKey.Add(key);
                    }
                }
                else
                {
                    if (listSystemKey.Contains(key))
                    {
                        listSystemKey.Remove(key);
                    }
                }
                // A modifier is shown by its key name, such as "LeftCtrl", and its code is kept
                // for saving.
                text_button.Text = key.ToString();
                newKeyMessage = KeyInterop.VirtualKeyFromKey(key).ToString();
            }
            else
            {
                // Other keys are shown as their escape symbol, their digit, or their name without
                // NumPad; for example OemComma → "," and NumPad3 → "3". Marking the event handled
                // keeps the typed character out of the box.
                TextBox tb = (TextBox)sender;
                string str_key = "";
                if (dic_escapes.ContainsKey(key.ToString()))
                {
                    str_key = dic_escapes[key.ToString()];
                }
                else
                {
                    // D0 to D9 give their digit. For example, D7 minus D0 gives "7".
                    if (key >= Key.D0 && key <= Key.D9)
                    {
                        str_key = (key - Key.D0).ToString();
                    }
                    else
                    {
                        str_key = key.ToString();
                    }
                    str_key = str_key.Replace("NumPad", "");
                }
                tb.Text = str_key;
                newKeyMessage = KeyInterop.VirtualKeyFromKey(key).ToString();
                e.Handled = true;
            }
        }
        /// <summary>
        /// 设置按键后，找到前后和之相配置的按键(组合键的弹起对应)
        /// </summary>
        private void FindKeyPair()
        {
            Console.WriteLine(buttonStatus.selInfo.key);
            // Finds the selected step's position and flag by matching its id.
            int index = -1;
            string trigger = "";
            //获取选中的下标和按压状态↓↑
            for (int i = 0; i < macroInfos.Count; i++)
            {
                MacroInfo info = macroInfos[i];
                if (info.id == buttonStatus.selInfo.id)
                {
                    index = i;
                    trigger = info.flag;
                    break;
                }
            }
            // For a release, the nearest earlier press of the same old key is the partner; for a
            // press, the nearest later release. The partner gets the new key text and code.
            if (trigger == "↑")
            {
                //组合键的弹起对应，需要找到前一个按压的key
                for (int i = index - 1; i >= 0; i--)
                {
                    MacroInfo mi = macroInfos[i];
                    if (mi.key == buttonStatus.selInfo.key && mi.flag != trigger)
                    {
                        macroInfos[i].key = text_button.Text;
                        if (cb_button.Visibility == Visibility.Visible)
                        {
                            // A mouse press keeps the full code, such as "040400" for Middle.
                            macroInfos[i].key_message = dictMouseButtonValue[text_button.Text];
                        }
                        else
                        {
                            macroInfos[i].key_message = newKeyMessage;
                        }
                        break;
                    }
                }
            }
            else
            {
                //组合键的按压状态，需要找到后一个弹起的key
                for (int i = index + 1; i < macroInfos.Count; i++)
                {
                    MacroInfo mi = macroInfos[i];
                    if (mi.key == buttonStatus.selInfo.key && mi.flag != trigger)
                    {
                        macroInfos[i].key = text_button.Text;
                        if (cb_button.Visibility == Visibility.Visible)
                        {
                            // A mouse release takes the first two characters plus "0000". Example:
                            // changing "A↓" to Middle gives the following "A↑" the key Middle and
                            // code "040000".
                            macroInfos[i].key_message = dictMouseButtonValue[text_button.Text].Substring(0, 2) + "0000";
                        }
                        else
                        {
                            macroInfos[i].key_message = newKeyMessage;
                        }
                        break;
                    }
                }
            }
            //设置新的key
            buttonStatus.selInfo.key = text_button.Text.Split(' ')[0];
            if (cb_button.Visibility == Visibility.Visible)
            {
                if (buttonStatus.selInfo.flag == "↑")
                {
                    buttonStatus.selInfo.key_message = dictMouseButtonValue[text_button.Text].Substring(0, 2) + "0000";
                }
                else
                {
                    buttonStatus.selInfo.key_message = dictMouseButtonValue[text_button.Text];
                }
            }
            else
            {
                buttonStatus.selInfo.key_message = newKeyMessage;
            }
        }
        #endregion

        #region 状态设置
        /// <summary>
        /// Filled and emptied by SaveCurMacro while it checks press and release pairing.
        /// </summary>
        List<string> key_checks;
        /// <summary>
        /// Interval mode picked on the page, "0" normal, "1" lock or "2" zero; it is stored in the
        /// macro's status only when SaveCurMacro succeeds.
        /// </summary>
        string curStatus = "";
        /// <summary>
        /// The three radios carry tags 0 to 2. Each one unchecks the other two and rewrites every
        /// step's interval: normal restores interval_original, lock uses text_lock (defaulting to
        /// 50), and zero sets "0ms".
        /// </summary>
        private void radio_Checked(object sender, RoutedEventArgs e)
        {
            var radio = (RadioButton)sender;
            switch (radio.Tag)
            {
                case "0":
                    radio_lock.IsChecked = false;
                    radio_zero.IsChecked = false;
                    foreach (MacroInfo mi in macroInfos)
                    {
                        mi.interval = mi.interval_original;
                    }
                    break;
                case "1":
                    radio_normal.IsChecked = false;
                    radio_zero.IsChecked = false;
                    if (text_lock.Text.Length == 0)
                    {
                        text_lock.Text = "50";
                    }
                    foreach (MacroInfo mi in macroInfos)
                    {
                        mi.interval = text_lock.Text + "ms";
                    }
                    break;
                case "2":
                    radio_normal.IsChecked = false;
                    radio_lock.IsChecked = false;
                    foreach (MacroInfo mi in macroInfos)
                    {
                        mi.interval = "0ms";
                    }
                    break;
            }
            // The mode is compared with the saved one only when there are steps.
            if (macroInfos.Count != 0)
            {
                this.MarkStatus(radio.Tag.ToString());
            }
        }
        /// <summary>
        /// //标记状态是否变化
        /// </summary>
        /// <param name="tag"></param>
        private void MarkStatus(string tag)
        {
            // Turns on enable6 when the chosen mode differs from the macro's stored status, and
            // off when it matches.
            if (selMacro == null)
            {
                return;
            }
            curStatus = tag;
            if (curStatus != selMacro.status)
            {
                this.buttonStatus.enable6 = true;
            }
            else
            {
                this.buttonStatus.enable6 = false;
            }
        }
        /// <summary>
        /// Spaces are stripped from the lock box; the steps are changed only while lock mode is
        /// checked and a macro has been loaded.
        /// </summary>
        private void text_lock_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textbox = (TextBox)sender;
            textbox.Text = textbox.Text.Replace(" ", "");
            if (macroInfos == null || !radio_lock.IsChecked.Value)
            {
                return;
            }
            else
            {
                foreach (MacroInfo mi in macroInfos)
                {
                    // An empty box locks the steps at "0ms" rather than "ms".
                    mi.interval = (textbox.Text.Length == 0 ? "0" : textbox.Text) + "ms";
                }

                if (macroInfos.Count != 0)
                {
                    // Any change of the lock value turns on enable6 when there are steps, even if
                    // it matches the saved value.
                    this.buttonStatus.enable6 = true;
                }
            }
        }
        /// <summary>
        /// 用来切换键盘输入法
        /// </summary>
        /// <param name="cultureType"></param>
        private static void SwitchToLanguageMode(string cultureType)
        {
            // Switches the current input language only when an installed language has that culture
            // name, for example "en-US".
            InputLanguageCollection lc = InputLanguage.InstalledInputLanguages;
            if (lc.Cast<InputLanguage>().Any(i => i.Culture.Name == cultureType))
                InputLanguage.CurrentInputLanguage = InputLanguage.FromCulture(CultureInfo.GetCultureInfo(cultureType));
        }
        #endregion
    }
}

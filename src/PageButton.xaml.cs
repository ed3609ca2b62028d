using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WelleTia.Common;
using static WelleTia.Common.Config;

namespace WelleTia
{
    /// <summary>
    /// PageButton.xaml 的交互逻辑: one row a button slot, with its function and its program or URL.
    /// </summary>
    public partial class PageButton : Page
    {
        /// <summary>
        /// One page object is reused, so Page_Loaded can run many times. CZNotification keeps its
        /// handler once.
        /// </summary>
        private static PageButton _instance;
        public static PageButton instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PageButton();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Opens another page: (true, true) the Macro page, (true, false) the Preset Text page.
        /// </summary>
        public Action<bool, bool> jump_action;

        /// <summary>
        /// The function items before the macros; their index is the slot's function (0 its own
        /// action, 1 launch program, 2 preset text, 3 open URL). Index 4 on is a macro.
        /// </summary>
        private readonly string[] functions = { "button_function_default", "button_function_program", "button_function_text", "button_function_url" };

        public PageButton()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // ENABLE true follows OK and Default, so the rows show the values just set.
            CZNotification.Add("ENABLE", obj =>
            {
                // Post may run off the UI thread, so the page is updated through the dispatcher.
                Dispatcher.Invoke(() =>
                {
                    // The ENABLE value must be a bool.
                    IsEnabled = (bool)obj;
                    InitData();
                });
            });
        }

        private void Page_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                InitData();
            }
        }

        private void InitData()
        {
            // The rows are rebuilt on each call, so added, renamed or deleted macros show up.
            panel_slots.Children.Clear();
            foreach (string slot in JsonData.buttonSlots)
            {
                ComboBox cb_function = new ComboBox { Width = 160, Tag = slot };
                foreach (string function in functions)
                {
                    cb_function.Items.Add(Universal.LanguageString(function));
                }
                // With no macro the item only leads to the Macro page.
                if (JsonData.mouseMacro.Count == 0)
                {
                    cb_function.Items.Add(Universal.LanguageString("button_function_macro"));
                }
                foreach (Macro macro in JsonData.mouseMacro)
                {
                    cb_function.Items.Add(macro.title);
                }

                int index = Configs.Param[slot].function;
                if (index == 4)
                {
                    string macro_id = Configs.Param[slot].macro_id;
                    Macro macro = JsonData.mouseMacro.FirstOrDefault(m => m.id == macro_id);
                    // Macro items start at index 4: the third macro is item 6. A macro_id that is
                    // no longer found leaves the box with no selection (-1).
                    index = macro == null ? -1 : 4 + JsonData.mouseMacro.IndexOf(macro);
                }
                cb_function.SelectedIndex = index;
                // Attached after SelectedIndex is set, so the initial selection does not rewrite
                // the slot.
                cb_function.SelectionChanged += cb_function_SelectionChanged;

                TextBox text_message = new TextBox { Width = 240, Margin = new Thickness(10, 0, 0, 0), Tag = slot };
                text_message.Text = Configs.Param[slot].message;
                // Attached after Text is set, for the same reason.
                text_message.TextChanged += text_message_TextChanged;

                StackPanel row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 0, 0, 8) };
                row.Children.Add(new TextBlock { Text = Universal.LanguageString("button_slot_" + slot), Width = 100, VerticalAlignment = VerticalAlignment.Center });
                row.Children.Add(cb_function);
                row.Children.Add(text_message);
                panel_slots.Children.Add(row);
            }
        }

        private void cb_function_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
            dynamic param = Configs.Param[(string)cb.Tag];
            // Every macro item maps to function 4. With no macros, item 4 is the placeholder.
            int function = Math.Min(cb.SelectedIndex, 4);
            if (function == 4 && JsonData.mouseMacro.Count == 0)
            {
                // Returns before writing, so the slot keeps its earlier function.
                jump_action?.Invoke(true, true);
                return;
            }

            param.function = function;
            param.title = cb.SelectedItem.ToString();
            // The item index minus 4 is the macro's position in mouseMacro: item 6 is
            // mouseMacro[2].
            param.macro_id = function == 4 ? JsonData.mouseMacro[cb.SelectedIndex - 4].id : "";
            // Choosing preset text for a slot with no text yet opens the Preset Text page.
            if (function == 2 && param.preset_txt.ToString().Length == 0)
            {
                jump_action?.Invoke(true, false);
            }
        }

        private void text_message_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            // This changes only the config in memory. It reaches config.json on the next
            // Config.Save.
            Configs.Param[(string)tb.Tag].message = tb.Text;
        }
    }
}

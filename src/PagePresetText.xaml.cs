using System;
using System.Windows;
using System.Windows.Controls;
using WelleTia.Common;
using static WelleTia.Common.Config;

namespace WelleTia
{
    /// <summary>
    /// PagePresetText.xaml 的交互逻辑: the text that each button slot pastes.
    /// </summary>
    public partial class PagePresetText : Page
    {
        private static PagePresetText _instance;
        public static PagePresetText instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PagePresetText();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 保存结束回调函数
        /// </summary>
        public Action<bool> tip_action;

        public PagePresetText()
        {
            InitializeComponent();
        }

        private void Page_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // The rows are rebuilt from the config each time the page is shown, so text that
                // was not saved is lost when the page is hidden.
                panel_texts.Children.Clear();
                foreach (string slot in JsonData.buttonSlots)
                {
                    StackPanel row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 0, 0, 8) };
                    row.Children.Add(new TextBlock { Text = Universal.LanguageString("button_slot_" + slot), Width = 100, VerticalAlignment = VerticalAlignment.Center });
                    // The Tag holds the slot name that Btn_Save_Click writes back to.
                    row.Children.Add(new TextBox { Width = 320, Tag = slot, Text = Configs.Param[slot].preset_txt });
                    panel_texts.Children.Add(row);
                }
            }
        }

        private void Btn_Save_Click(object sender, RoutedEventArgs e)
        {
            // Relies on the layout built above: each child is a row with its TextBox at index 1.
            foreach (StackPanel row in panel_texts.Children)
            {
                TextBox tb = (TextBox)row.Children[1];
                Configs.Param[(string)tb.Tag].preset_txt = tb.Text;
            }
            Config.Save();
            // Called with true only after the file is written.
            tip_action?.Invoke(true);
        }
    }
}

using System.Windows;
using System.Windows.Controls;
using MessageBoxDemo.Components;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WelleTia.Common;
using static WelleTia.Common.Config;

namespace WelleTia
{
    /// <summary>
    /// PageSetText.xaml 的交互逻辑: the current profile (the config's Param) as JSON text.
    /// </summary>
    public partial class PageSetText : Page
    {
        private static PageSetText _instance;
        public static PageSetText instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PageSetText();
                }
                return _instance;
            }
        }

        public PageSetText()
        {
            InitializeComponent();
        }

        private void Page_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                text_profile.Text = Configs.Param.ToString();
            }
        }

        /// <summary>
        /// Edited text becomes the current profile and is written; text that is not a JSON object
        /// only shows a tip.
        /// </summary>
        private void Btn_Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Configs.Param = JObject.Parse(text_profile.Text);
            }
            catch (JsonException)
            {
                MessageBoxHelper.Info(Universal.LanguageString("profile_invalid"), Universal.LanguageString("tips"), callback => { }, MessageBoxWindow.ButtonType.OK);
                return;
            }
            Config.Save();
            JsonData.Load_Performance();
        }
    }
}

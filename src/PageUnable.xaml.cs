using System.Windows.Controls;

namespace WelleTia
{
    /// <summary>
    /// PageUnable.xaml 的交互逻辑: shown while no mouse is connected.
    /// </summary>
    public partial class PageUnable : Page
    {
        private static PageUnable _instance;
        public static PageUnable instance
        {
            get
            {
                // Created on first use and reused afterwards, so every navigation to this page
                // shows the same instance.
                if (_instance == null)
                {
                    _instance = new PageUnable();
                }
                return _instance;
            }
        }

        public PageUnable()
        {
            InitializeComponent();
        }
    }
}

using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace WelleTia
{
    /// <summary>
    /// Base of the models that pages bind to: a setter through Set tells the bindings.
    /// </summary>
    public class Notifier : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// 左侧菜单项
    /// </summary>
    public class MenuInfo
    {
        public string title { get; set; }
    }

    /// <summary>
    /// One DPI level: its DPI value and its "#RRGGBB" colour.
    /// </summary>
    public class MouseSensity : Notifier
    {
        private int _value;
        private string _color;

        public string title { get; set; }

        public int value { get { return _value; } set { Set(ref _value, value); } }

        public string color { get { return _color; } set { Set(ref _color, value); } }
    }

    /// <summary>
    /// A macro: MacroInfos holds one "id interval device flag key key_message" string a step.
    /// </summary>
    public class Macro : Notifier
    {
        private string _title;

        public string id { get; set; }

        public string title { get { return _title; } set { Set(ref _title, value); } }

        public string[] MacroInfos { get; set; }

        public string status { get; set; }
    }

    /// <summary>
    /// One step of a macro as the macro page shows it.
    /// </summary>
    public class MacroInfo : Notifier
    {
        private string _interval;
        private string _flag;
        private string _key;

        public long id { get; set; }

        public string interval { get { return _interval; } set { Set(ref _interval, value); } }

        public string interval_original { get; set; }

        public string device { get; set; }

        public string flag { get { return _flag; } set { Set(ref _flag, value); } }

        public string key { get { return _key; } set { Set(ref _key, value); } }

        public string key_message { get; set; }
    }
}

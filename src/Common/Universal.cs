using System;
using System.Windows;

namespace WelleTia.Common
{
    public static class Universal
    {
        /// <summary>
        /// The string resource of that key (Lang/en-US.xaml), or null when there is none.
        /// </summary>
        public static string LanguageString(string key)
        {
            return Application.Current.Resources[key] as string;
        }

        /// <summary>
        /// Rounds to the nearest multiple of step; halves round up, so 150 with step 100 gives 200.
        /// </summary>
        public static int Round(int number, int step)
        {
            return (int)Math.Round((double)number / step, MidpointRounding.AwayFromZero) * step;
        }
    }
}

using System;
using System.Globalization;

namespace RaldaNo.TelreVio.Tests
{
    public static class TestCulture
    {
        /// <summary>
        /// Runs the action with a culture that writes decimals with a comma and groups with a dot.
        /// </summary>
        public static void CommaDecimals(Action action)
        {
            var saved = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                action();
            }
            finally
            {
                CultureInfo.CurrentCulture = saved;
            }
        }
    }
}

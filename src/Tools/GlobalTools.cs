using System.Linq;

namespace RaldaNo.TelreVio.Tools
{
    public static class GlobalTools
    {
        /// <summary>
        /// Joins the parts that hold text; null and white-space parts are left out, so no
        /// separator is doubled or leads.
        /// </summary>
        public static string Join(string separator, params string[] parts)
        {
            return string.Join(separator, parts.Where(part => !string.IsNullOrWhiteSpace(part)));
        }
    }
}

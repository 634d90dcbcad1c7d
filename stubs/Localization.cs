// Stand-in for Unity Localization: a LocalizedString names a table and an entry, looked up in the string
// tables that the host fills.
using System.Collections.Generic;

namespace UnityEngine.Localization
{
    [System.Serializable]
    public class LocalizedString
    {
        private readonly string _table;
        private readonly string _entry;

        public LocalizedString(string p_table, string p_entry)
        {
            _table = p_table;
            _entry = p_entry;
        }

        public string GetLocalizedString() =>
            LocalizationSettings.StringTables.TryGetValue(_table, out Dictionary<string, string> table) && table.TryGetValue(_entry, out string text)
                ? text
                : $"No translation found for '{_entry}' in {_table}";
    }

    public static class LocalizationSettings
    {
        /// <summary>The string tables of the selected locale: table name, then entry key.</summary>
        public static readonly Dictionary<string, Dictionary<string, string>> StringTables = new Dictionary<string, Dictionary<string, string>>();
    }
}

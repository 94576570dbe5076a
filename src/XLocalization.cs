using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts of the current language. The table is the Resources text "Localization" read through
/// CSVReader: one row a key, then one tab-separated cell a language in Languages' order. A key
/// with no text for the language is returned as it is, so already translated text passes through.
/// </summary>
public static class XLocalization
{
    private const string TableAssetName = "Localization";

    public static int langIndex;
    public static string language = "English";

    private static Dictionary<string, List<string>> table;

    public static string Get(string key)
    {
        if (string.IsNullOrEmpty(key)) return key;
        if (table == null) LoadTable();
        List<string> row;
        int cell = langIndex + 1;
        if (table.TryGetValue(key, out row) && cell > 0 && cell < row.Count && row[cell].Length > 0)
            return row[cell];
        return key;
    }

    private static void LoadTable()
    {
        table = new Dictionary<string, List<string>>();
        CSVReader reader = new CSVReader(TableAssetName);
        if (reader.data == null) return;
        foreach (List<string> row in reader.data)
            if (row.Count > 0 && row[0].Length > 0) table[row[0]] = row;
    }
}

// Stand-in for GSSA, the spreadsheet library, and its server: each sheet is a JSON file of rows,
// named after the sheet, in the folder that GSSA_SHEETS names (else "Sheets" in the working folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GSSA
{
    public class SpreadSheetObject
    {
        private readonly string sheetName;
        private int id;
        internal Dictionary<string, object> fields = new Dictionary<string, object>();

        // id -1 is a new row.
        public SpreadSheetObject(string sheetName, int id)
        {
            this.sheetName = sheetName;
            this.id = id;
        }

        public object this[string key]
        {
            get => fields[key];
            set => fields[key] = value;
        }

        // Appends the row to the sheet, then calls back with the row's number.
        public void SaveAsync(Action<int> callback)
        {
            List<Dictionary<string, object>> rows = Sheet.Read(sheetName);
            id = rows.Count;
            rows.Add(fields);
            Directory.CreateDirectory(Sheet.Folder);
            File.WriteAllText(Sheet.PathOf(sheetName), JsonSerializer.Serialize(rows));
            callback?.Invoke(id);
        }
    }

    public class SpreadSheetQuery
    {
        private readonly string sheetName;

        public SpreadSheetQuery(string sheetName) => this.sheetName = sheetName;

        public void FindAsync(Action<List<SpreadSheetObject>> callback) =>
            callback(Sheet.Read(sheetName).Select((row, i) => new SpreadSheetObject(sheetName, i) { fields = row }).ToList());
    }

    internal static class Sheet
    {
        internal static string Folder => Environment.GetEnvironmentVariable("GSSA_SHEETS") ?? "Sheets";
        internal static string PathOf(string sheetName) => Path.Combine(Folder, sheetName + ".json");

        internal static List<Dictionary<string, object>> Read(string sheetName) =>
            File.Exists(PathOf(sheetName))
                ? ((List<object>)MiniJSON.Json.Deserialize(File.ReadAllText(PathOf(sheetName)))).Cast<Dictionary<string, object>>().ToList()
                : new List<Dictionary<string, object>>();
    }
}

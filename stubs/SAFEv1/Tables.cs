// Stand-in for the analysis program's API: the database tables edited as flat string arrays
// (one record after another, each as wide as the field keys included). A Set call stages an
// edited table; ApplyEditedTables commits the staged tables to the model.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAFEv1
{
    public partial class cSapModel
    {
        public cDatabaseTables DatabaseTables => new cDatabaseTables(this);

        /// <summary>Committed records per table key, kept flat: one record after another, each as wide as the table's field keys.</summary>
        public Dictionary<string, string[]> Tables { get; } = new Dictionary<string, string[]>();
        /// <summary>Tables set for editing and not applied yet, kept the same way.</summary>
        internal Dictionary<string, string[]> EditedTables { get; } = new Dictionary<string, string[]>();
    }

    public class cDatabaseTables : cPart
    {
        internal cDatabaseTables(cSapModel model) : base(model) { }

        internal const int Version = 1;

        /// <summary>The editable tables: their field keys in record order.</summary>
        internal static readonly Dictionary<string, string[]> Fields = new Dictionary<string, string[]>
        {
            ["Grid Definitions - Grid Lines"] = new[] { "Grid System", "Line Kind", "Grid ID", "Field 4", "Field 5", "Start X", "Start Y", "End X", "End Y",
                "Bubble Location", "Visible" },
            ["Strip Object Connectivity"] = new[] { "Strip", "Start Point", "End Point", "Start Width Left", "Start Width Right", "End Width Left",
                "End Width Right", "Field 8", "Layer", "Field 10" },
            ["Tendon Object Connectivity"] = new[] { "Tendon", "Number of Points", "Point", "Segment", "Segment Kind", "Field 6", "Field 7",
                "Segment End", "X", "Y", "Number of Segments", "Datum Offset", "Field 13", "Span", "Field 15", "Field 16", "Span Fraction",
                "A", "B", "C", "Field 21", "ZL", "ZC", "ZD", "ZR", "Layer", "Field 27" },
        };

        /// <summary>Fields that name point objects, which must be in the model when the table is applied.</summary>
        private static readonly Dictionary<string, string[]> PointFields = new Dictionary<string, string[]>
        {
            ["Strip Object Connectivity"] = new[] { "Start Point", "End Point" },
            ["Tendon Object Connectivity"] = new[] { "Point" },
        };

        public int GetAllFieldsInTable(string TableKey, ref int TableVersion, ref int NumberFields, ref string[] FieldKey, ref string[] FieldName,
            ref string[] Description, ref string[] UnitsString, ref bool[] IsImportable)
        {
            if (!Fields.TryGetValue(TableKey, out string[] keys)) return 1;
            TableVersion = Version;
            NumberFields = keys.Length;
            FieldKey = (string[])keys.Clone();
            FieldName = (string[])keys.Clone();
            Description = new string[keys.Length];
            UnitsString = new string[keys.Length];
            IsImportable = Enumerable.Repeat(true, keys.Length).ToArray();
            return 0;
        }

        /// <summary>Every field and every committed record; a group name, when given, must be in the model.</summary>
        public int GetTableForEditingArray(string TableKey, string GroupName, ref int TableVersion, ref string[] FieldsKeysIncluded,
            ref int NumberRecords, ref string[] TableData)
        {
            if (!Fields.TryGetValue(TableKey, out string[] keys)) return 1;
            if (!string.IsNullOrEmpty(GroupName) && !Model.Groups.ContainsKey(GroupName)) return 1;
            string[] data = Model.Tables.TryGetValue(TableKey, out string[] committed) ? committed : new string[0];
            TableVersion = Version;
            FieldsKeysIncluded = (string[])keys.Clone();
            NumberRecords = data.Length / keys.Length;
            TableData = (string[])data.Clone();
            return 0;
        }

        /// <summary>Stages the records (which replace the table's records when applied); fields left out stay blank.</summary>
        public int SetTableForEditingArray(string TableKey, ref int TableVersion, ref string[] FieldsKeysIncluded, int NumberRecords,
            ref string[] TableData)
        {
            if (!Fields.TryGetValue(TableKey, out string[] keys)) return 1;
            int width = FieldsKeysIncluded.Length;
            int[] column = FieldsKeysIncluded.Select(k => Array.IndexOf(keys, k)).ToArray();
            if (width == 0 || column.Contains(-1) || NumberRecords < 0 || TableData.Length != NumberRecords * width) return 1;
            var data = Enumerable.Repeat("", NumberRecords * keys.Length).ToArray();
            for (int r = 0; r < NumberRecords; r++)
                for (int f = 0; f < width; f++) data[r * keys.Length + column[f]] = TableData[r * width + f] ?? "";
            Model.EditedTables[TableKey] = data;
            return 0;
        }

        /// <summary>Commits the staged tables; a record naming a point the model lacks is a fatal error and nothing is committed.</summary>
        public int ApplyEditedTables(bool FillImportLog, ref int NumFatalErrors, ref int NumErrorMsgs, ref int NumWarnMsgs, ref int NumInfoMsgs,
            ref string ImportLog)
        {
            var log = new List<string>();
            foreach (KeyValuePair<string, string[]> table in Model.EditedTables)
            {
                if (!PointFields.TryGetValue(table.Key, out string[] pointFields)) continue;
                string[] keys = Fields[table.Key];
                foreach (int f in pointFields.Select(k => Array.IndexOf(keys, k)))
                    for (int i = f; i < table.Value.Length; i += keys.Length)
                        if (table.Value[i] != "" && !Model.Points.ContainsKey(table.Value[i])) log.Add($"{table.Key}: point {table.Value[i]} not found");
            }
            NumFatalErrors = log.Count;
            NumErrorMsgs = 0;
            NumWarnMsgs = 0;
            NumInfoMsgs = log.Count == 0 ? Model.EditedTables.Count : 0;
            if (log.Count == 0)
            {
                foreach (KeyValuePair<string, string[]> table in Model.EditedTables)
                {
                    Model.Tables[table.Key] = table.Value;
                    log.Add($"{table.Key}: {table.Value.Length / Fields[table.Key].Length} records imported");
                }
            }
            ImportLog = FillImportLog ? string.Join(Environment.NewLine, log) : "";
            Model.EditedTables.Clear();
            return NumFatalErrors == 0 ? 0 : 1;
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DataPacker;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// Holds every loaded table, keyed by its record type, and the text and config built on them.
    /// </summary>
    public class DataManager
    {
        private readonly IDictionary<Type, IDictionary<int, IData>> _tables = new Dictionary<Type, IDictionary<int, IData>>();

        public bool IsRegisterComplete { get; set; }

        public TextDict TextDict { get; private set; }

        public ConfigManager ConfigManager { get; private set; }

        public DataManager()
        {
            TextDict = new TextDict();
            ConfigManager = new ConfigManager();
        }

        /// <summary>
        /// Loads the tables under Resources/Tables, then post-processes them.
        /// </summary>
        public IEnumerator RegisterAsync()
        {
            TableUnPacker tableUnPacker = new TableUnPacker(Resources.LoadAll<TextAsset>("Tables"));
            TableLoader.LoadTables(tableUnPacker, _tables);
            yield return TableLoader.AllTablePostImportData(_tables);
        }

        /// <summary>
        /// Null when the table or the row is missing.
        /// </summary>
        public T GetTableData<T>(int id) where T : class, IData
        {
            IData data = null;
            IDictionary<int, IData> table = GetTable<T>();
            return table.TryGetValue(id, out data) ? data as T : null;
        }

        /// <summary>
        /// The rows by id in id order; empty when the table is missing.
        /// </summary>
        public IDictionary<int, IData> GetTable<T>() where T : IData
        {
            IDictionary<int, IData> table;
            return _tables.TryGetValue(typeof(T), out table) ? table : new Dictionary<int, IData>();
        }

        public List<int> GetTableIds<T>() where T : IData
        {
            return GetTable<T>().Keys.ToList();
        }

        public int GetTableRowCount<T>() where T : IData
        {
            return GetTable<T>().Count;
        }

        public T GetTableDataByLine<T>(int line) where T : class, IData
        {
            return GetTable<T>().Values.ElementAtOrDefault(line) as T;
        }

        /// <summary>
        /// Runs the action on each row in id order, on those the filter accepts when one is given.
        /// </summary>
        public void TableTemplatesForeach<T>(Action<T> action, Func<T, bool> filter = null) where T : class, IData
        {
            foreach (IData data in GetTable<T>().Values)
            {
                T row = data as T;
                if (filter == null || filter(row))
                {
                    action(row);
                }
            }
        }
    }
}

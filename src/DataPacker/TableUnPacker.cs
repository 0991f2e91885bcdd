using System.Collections.Generic;
using UnityEngine;

namespace DataPacker
{
    /// <summary>
    /// Unpacks the game's tables from tab-separated text assets: line 1 names the columns and is
    /// dropped, each further line is a row. Every cell is interned in StringCache and a row is the
    /// list of its cells' indices there.
    /// </summary>
    public class TableUnPacker
    {
        private readonly TextAsset[] _tableAssets;
        private readonly Dictionary<string, ushort> _stringIndices = new Dictionary<string, ushort>();

        public readonly List<string> TableNames = new List<string>();
        public readonly List<List<List<ushort>>> TableContents = new List<List<List<ushort>>>();
        public readonly List<string> StringCache = new List<string>();

        public int TableCount
        {
            get { return TableNames.Count; }
        }

        public TableUnPacker(TextAsset[] tableAssets)
        {
            _tableAssets = tableAssets;
        }

        public void UnpackAll()
        {
            foreach (TextAsset asset in _tableAssets)
            {
                List<List<ushort>> rows = new List<List<ushort>>();
                string[] lines = asset.text.Replace("\r", string.Empty).Split('\n');
                for (int i = 1; i < lines.Length; i++)
                {
                    if (lines[i].Length == 0) continue;
                    List<ushort> row = new List<ushort>();
                    foreach (string cell in lines[i].Split('\t'))
                    {
                        row.Add(Intern(cell));
                    }
                    rows.Add(row);
                }
                TableNames.Add(asset.name);
                TableContents.Add(rows);
            }
        }

        private ushort Intern(string cell)
        {
            ushort index;
            if (!_stringIndices.TryGetValue(cell, out index))
            {
                index = (ushort)StringCache.Count;
                _stringIndices.Add(cell, index);
                StringCache.Add(cell);
            }
            return index;
        }
    }
}

/*
 * Maps a guide row: a name, a map id, then four steps of five columns each. Each step gives a
 * type, an id list, a single id, a description and a position type, stored in parallel arrays
 * indexed by step. The name doubles as the enum name and the comment.
 */
using UnityEngine;
using UnityEngine.Events;
using Spine.Unity;

namespace com.bribevex.Common
{
	public class TableTemplateGuide : TableTemplateBase, ITableTemplateEnum
    {
		public string Name;

		public int MapID;

		public string[] Types = new string[4];

		/// <summary>
		/// Only the outer array is allocated here; each inner list is assigned through the by-ref
		/// Parse call.
		/// </summary>
		public int[][] GIds = new int[4][];

		public int[] TIds = new int[4];

		public string[] Descs = new string[4];

		public int[] PosTypes = new int[4];

		public TableTemplateGuide(int lineIndex) : base(lineIndex)
        {
        }

		public override void MapData(ITableSerializer s)
        {
            base.MapData(s);

			s.Parse(LineIndex, ref Name);
			s.Parse(LineIndex, ref MapID);

			// Each block reads one step in the same five-column order, and the blocks must stay in
			// step order 0 to 3.
			s.Parse(LineIndex, ref Types[0]);
			s.Parse(LineIndex, ref GIds[0]);
			s.Parse(LineIndex, ref TIds[0]);
			s.Parse(LineIndex, ref Descs[0]);
			s.Parse(LineIndex, ref PosTypes[0]);

			s.Parse(LineIndex, ref Types[1]);
			s.Parse(LineIndex, ref GIds[1]);
			s.Parse(LineIndex, ref TIds[1]);
			s.Parse(LineIndex, ref Descs[1]);
			s.Parse(LineIndex, ref PosTypes[1]);

			s.Parse(LineIndex, ref Types[2]);
			s.Parse(LineIndex, ref GIds[2]);
			s.Parse(LineIndex, ref TIds[2]);
			s.Parse(LineIndex, ref Descs[2]);
			s.Parse(LineIndex, ref PosTypes[2]);

			s.Parse(LineIndex, ref Types[3]);
			s.Parse(LineIndex, ref GIds[3]);
			s.Parse(LineIndex, ref TIds[3]);
			s.Parse(LineIndex, ref Descs[3]);
			s.Parse(LineIndex, ref PosTypes[3]);
		}

        public string EnumString
        {
            get { return Name; }
        }

		public string Comment
		{
			get { return Name; }
		}
    }
}

/*
 * Maps a display row of a name, an icon string and an item type enum, read in that column order;
 * PostImportData adds nothing.
 */
using UnityEngine;
using UnityEngine.Events;
using Spine.Unity;
using com.bribevex;

namespace com.bribevex.Common
{
	public class TableTemplatePhoneDrawShow : TableTemplateBase
    {
		public string Name;

		public string Icon;

		public ItemType ItemType;

		public TableTemplatePhoneDrawShow(int lineIndex) : base(lineIndex)
        {
        }

		public override void MapData(ITableSerializer s)
        {
            base.MapData(s);

			s.Parse(LineIndex, ref Name);
			s.Parse(LineIndex, ref Icon);
			s.Parse(LineIndex, ref ItemType, TypeUtils.GetEnumInvalid<ItemType>());
		}
		
		public override void PostImportData()
        {
		}
    }
}

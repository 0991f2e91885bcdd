/*
 * Maps an item row of names, text ids, sprite references, an item type and an integer use flag,
 * read in column order after the base columns.
 */
using System;

namespace com.bribevex.Common
{
    public class TableTemplateItem : TableTemplateBase
    {
        public String Name;
        public Int32 NameId;
        public String Desc;
        public Int32 DescribeId;
        /// <summary>
        /// SpriteId stays a raw string, while BigSpriteId below is parsed into the SpriteId enum.
        /// </summary>
        public String SpriteId;
        public SpriteId BigSpriteId;
        public ItemType ItemType;
        public Int32 _CanUse;

        public String Describe
        {
            // Looked up through LanguageManager on every read rather than stored.
            get { return LanguageManager.ToContent(DescribeId); }
        }

        public Boolean CanUse
        {
            // Any positive value counts as usable; zero and negatives do not.
            get { return _CanUse > 0; }
        }


        public TableTemplateItem(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);

            s.Parse(LineIndex, ref Name);
            s.Parse(LineIndex, ref NameId);
            s.Parse(LineIndex, ref Desc);
            s.Parse(LineIndex, ref DescribeId);
            s.Parse(LineIndex, ref SpriteId);
            s.Parse(LineIndex, ref BigSpriteId, TypeUtils.GetEnumInvalid<SpriteId>());
            s.Parse(LineIndex, ref ItemType, TypeUtils.GetEnumInvalid<ItemType>());
            s.Parse(LineIndex, ref _CanUse);
        }

        public override void PostImportData()
        {
        }
    }
}

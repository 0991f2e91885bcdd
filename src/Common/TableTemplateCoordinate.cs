/*
 * Maps a row of three float coordinates, contentY, itemX and itemY, read in that column order
 * after the base columns; nothing is derived on import.
 */
namespace com.bribevex.Common
{
    public class TableTemplateCoordinate : TableTemplateBase
    {
        public float contentY;
        public float itemX;
        public float itemY;

        public TableTemplateCoordinate(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref contentY);
            s.Parse(LineIndex, ref itemX);
            s.Parse(LineIndex, ref itemY);
        }

		public override void PostImportData()
        {
        }
    }
}

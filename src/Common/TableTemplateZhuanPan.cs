/*
 * Maps a row of an item id, a float count and an integer weight, and on import adds each row's
 * weight to the static WeightTotle shared by all rows.
 */
namespace com.bribevex.Common
{
    public class TableTemplateZhuanPan : TableTemplateBase
    {
        public static int WeightTotle;

        //道具id
        public int ItemId;
        //道具数量
        public float Count;
        //权重
        public int Weight;
        public TableTemplateZhuanPan(int lineIndex) : base(lineIndex)
        {
        }
        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref ItemId);
            s.Parse(LineIndex, ref Count);
            s.Parse(LineIndex, ref Weight);
        }

        public override void PostImportData()
        {
            // Nothing here resets the total, so rows weighted 10, 30 and 60 leave it at 100 after
            // a single import.
            WeightTotle += Weight;
        }
    }
}

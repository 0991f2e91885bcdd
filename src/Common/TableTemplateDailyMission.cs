/*
 * Maps one daily-mission row: a type string, a count, a description, two item ids and two float
 * amounts, read after the base columns.
 */
using System;

namespace com.bribevex.Common
{
    public class TableTemplateDailyMission : TableTemplateBase
    {
        public String Type;
        public Int32 Count;
        public String Desc;
        public Int32 Item1ID;
        public Int32 Item2ID;
        public Single Item1Num;
        public Single Item2Num;

        public TableTemplateDailyMission(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);

            s.Parse(LineIndex, ref Type);
            s.Parse(LineIndex, ref Count);
            s.Parse(LineIndex, ref Desc);
            // Both ids come before both amounts in the row, so Item1ID pairs with Item1Num only by
            // position.
            s.Parse(LineIndex, ref Item1ID);
            s.Parse(LineIndex, ref Item2ID);
            s.Parse(LineIndex, ref Item1Num);
            s.Parse(LineIndex, ref Item2Num);
        }

		public override void PostImportData()
        {
        }
    }
}

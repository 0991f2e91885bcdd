/*
 * Maps a row of three integer scores, ScoreStar1 to ScoreStar3, read in order; unlike most
 * templates here it does not override PostImportData.
 */
using System;

namespace com.bribevex.Common
{
    public class TableTemplateStar : TableTemplateBase
    {
        public Int32 ScoreStar1;
        public Int32 ScoreStar2;
        public Int32 ScoreStar3;
        public TableTemplateStar(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);

            s.Parse(LineIndex, ref ScoreStar1);
            s.Parse(LineIndex, ref ScoreStar2);
            s.Parse(LineIndex, ref ScoreStar3);
        }
    }
}

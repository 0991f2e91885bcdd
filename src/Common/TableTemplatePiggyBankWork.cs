/*
 * Maps a piggy-bank work row of a name, a task time, a reward and a video reward, read in that
 * column order after the base columns; PostImportData adds nothing.
 */
using System;

namespace com.bribevex.Common
{
    public class TableTemplatePiggyBankWork : TableTemplateBase
    {
        public String name;
        public Int32 taskTime;
        public Int32 rewardNum;
        public Int32 videoRewardNum;

        public TableTemplatePiggyBankWork(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref name);
            s.Parse(LineIndex, ref taskTime);
            s.Parse(LineIndex, ref rewardNum);
            s.Parse(LineIndex, ref videoRewardNum);
        }

		public override void PostImportData()
        {
        }
    }
}

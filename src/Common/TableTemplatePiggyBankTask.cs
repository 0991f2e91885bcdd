/*
 * Maps a piggy-bank task row: a name, a task type from NewerRedCoinModel, a reward, a video reward
 * and a task count, in that order.
 */
using System;
using com.bribevex.Common;
using com.bribevex.Context.Game.NewerRedCoin;

namespace com.bribevex.Common
{
    public class TableTemplatePiggyBankTask : TableTemplateBase
    {
        public String name;
        public NewerRedCoinModel.TaskType taskType;
        public Int32 rewardNum;
        public Int32 videoRewardNum;
        public Int32 taskNum;

        public TableTemplatePiggyBankTask(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref name);
            // Unlike the other enum columns, this one passes TaskType.Default rather than an
            // invalid value from TypeUtils as the third argument.
            s.Parse(LineIndex, ref taskType, NewerRedCoinModel.TaskType.Default);
            s.Parse(LineIndex, ref rewardNum);
            s.Parse(LineIndex, ref videoRewardNum);
            s.Parse(LineIndex, ref taskNum);
        }

		public override void PostImportData()
        {
        }
    }
}

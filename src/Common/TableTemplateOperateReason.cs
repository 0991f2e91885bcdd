/*
 * Maps an operate-reason row of a name and a description, and on import appends each row to the
 * shared static OperateReasons list.
 */
using System;
using System.Collections.Generic;

namespace com.bribevex.Common
{
    public class TableTemplateOperateReason : TableTemplateBase
    {
        public String Name;
        public String Desc;

        /// <summary>
        /// Shared by all instances and filled only by PostImportData, in the order it is called.
        /// </summary>
        public static List<TableTemplateOperateReason> OperateReasons = new List<TableTemplateOperateReason>();

        public TableTemplateOperateReason(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);

            s.Parse(LineIndex, ref Name);
            s.Parse(LineIndex, ref Desc);
        }

        public override void PostImportData()
        {
            OperateReasons.Add(this);
        }
    }
}

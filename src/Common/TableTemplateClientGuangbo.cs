/*
 * Row class for the client guangbo table, plus a static index of all its rows. MapData skips one
 * column after the base fields, then reads six more. InitData must run after the table is loaded
 * into DataManager; it fills the static dictionary by TemplateId and registers default-channel
 * rows with GuangBoModel.
 */
using System.Collections.Generic;
using com.bribevex.Context.Game.GuangBo;

namespace com.bribevex.Common
{
    public  class TableTemplateClientGuangbo : TableTemplateBase
    {
        public int ContentId;
        public GuangBoDefine.GuangBoChannelType GuangBoChannelType;
        public int Priority;
        public bool IsClientGuangBo;
        public string[] GuangBoTimes;
        public bool IsCanControl;
        /// <summary>
        /// Resolved from ContentId through LanguageManager on every access; nothing is cached.
        /// </summary>
        public string Content {
            get
            {
                return LanguageManager.ToContent(ContentId);
            }
        }
        public TableTemplateClientGuangbo(int lineIndex)
            : base(lineIndex)
        {
        }

        
        
        public static readonly Dictionary<int, TableTemplateClientGuangbo> sClientGuangBoDic = new Dictionary<int, TableTemplateClientGuangbo>();
        /// <summary>
        /// True once InitData has added at least one row; ClearData makes it false again.
        /// </summary>
        public static bool IsInitedData
        {
            get { return sClientGuangBoDic.Count > 0; }
        }

        
        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
			// The column after the base fields is not read; removing this call would shift every
			// later field by one column.
			s.SkipField(LineIndex);
			s.Parse(LineIndex, ref ContentId);
			s.Parse(LineIndex, ref GuangBoChannelType,TypeUtils.GetEnumInvalid<GuangBoDefine.GuangBoChannelType>());
			s.Parse(LineIndex, ref Priority);
			s.Parse(LineIndex, ref IsClientGuangBo);
			s.Parse(LineIndex, ref GuangBoTimes);
			s.Parse(LineIndex, ref IsCanControl);
        }
        
        public override void PostImportData()
        {
        }
        public static void InitData()
        {
            // Only this dictionary is cleared; the GuangBoModel list filled below is not cleared
            // here.
            sClientGuangBoDic.Clear();
            ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateClientGuangbo>((tableRow) =>
            {
                sClientGuangBoDic.Add(tableRow.TemplateId, tableRow);
                if (tableRow.GuangBoChannelType == GuangBoDefine.GuangBoChannelType.Default)
                {
                    Singleton<GuangBoModel>.Instance.DefaultChannelGuangBoInfos.Add(new GuangBoInfo(true,tableRow.TemplateId,tableRow.IsCanControl));
                }
            });
        }
        public static void ClearData()
        {
            sClientGuangBoDic.Clear();
        }
    }
}

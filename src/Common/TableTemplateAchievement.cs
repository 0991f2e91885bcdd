/*
 * Row class for the achievement table. After the base fields it reads eleven columns into public
 * fields in declared order, and exposes Desc as both its enum label and its comment.
 */
namespace com.bribevex.Common
{
    public class TableTemplateAchievement : TableTemplateBase, ITableTemplateEnum
    {
        public int MissionType;
        public string Name;
        public string IconName;
        public bool StartMission;
        public int Target;
        public string Desc;
        public int[] Items;
        public int[] ItemNums;
        public int PreMissionId;
        public GoToType GoTo;
        public int Param1;
        
        public TableTemplateAchievement(int lineIndex)
            : base(lineIndex)
        {
        }

        /// <summary>
        /// base.MapData runs first, so these reads start at the column after whatever it consumes.
        /// </summary>
        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
			s.Parse(LineIndex, ref MissionType);
			s.Parse(LineIndex, ref Name);
			s.Parse(LineIndex, ref IconName);
			s.Parse(LineIndex, ref StartMission);
			s.Parse(LineIndex, ref Target);
			s.Parse(LineIndex, ref Desc);
			s.Parse(LineIndex, ref Items);
			s.Parse(LineIndex, ref ItemNums);
			s.Parse(LineIndex, ref PreMissionId);
			// An empty GoTo cell leaves the value from TypeUtils.GetEnumInvalid.
			s.Parse(LineIndex, ref GoTo,TypeUtils.GetEnumInvalid<GoToType>());
			s.Parse(LineIndex, ref Param1);
		}

		public string EnumString
		{
			get { return Desc; }
		}

		public string Comment
		{
			get { return Desc; }
		}
    }
}

/*
 * Maps a stage row: a name, a map id and a description, parallel target id and count lists, a step
 * limit, and brick-generation rates and lists. Fields are read in column order after the base
 * columns. The name is both the enum name and the comment.
 */
using com.bribevex;
using com.bribevex.Common;
namespace com.bribevex.Common
{
	public class TableTemplateStage : TableTemplateBase, ITableTemplateEnum
    {
		public string Name;

		/// <summary>
		/// Kept as a string, not an integer.
		/// </summary>
		public string MapID;
				
		public string Desc;

		public int[] TargetId;

		public int[] TargetNum;

		public int LimitSteps;

		public int RateNewBrick;

		public int[] RateBrickColor;

		public int RateMissileHorizon;

		public int[] GenNotBrickElements;

		public int[] RateNewNotBrick;

		public TableTemplateStage(int lineIndex) : base(lineIndex)
        {
        }

		public override void MapData(ITableSerializer s)
        {
            base.MapData(s);

			s.Parse(LineIndex, ref Name);
            s.Parse(LineIndex, ref MapID);
            s.Parse(LineIndex, ref Desc);
            // TargetId and TargetNum pair by index, and their lengths are not compared here.
            s.Parse(LineIndex, ref TargetId);
            s.Parse(LineIndex, ref TargetNum);
			s.Parse(LineIndex, ref LimitSteps);
			s.Parse(LineIndex, ref RateNewBrick);
			s.Parse(LineIndex, ref RateBrickColor);
			s.Parse(LineIndex, ref RateMissileHorizon);
			// GenNotBrickElements and RateNewNotBrick are separate list columns read one after the
			// other.
			s.Parse(LineIndex, ref GenNotBrickElements);
			s.Parse(LineIndex, ref RateNewNotBrick);
		}

		public string EnumString
        {
            get
            {
                return this.Name;
            }
        }

		public string Comment
		{
			get
			{
				return this.Name;
			}
		}
    }
}

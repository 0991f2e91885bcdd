/*
 * Row class for the cat talk table: it reads a cat id and a description, and uses the id's text as
 * its enum label.
 */
namespace com.bribevex.Common
{
    public class TableTemplateCatTalk : TableTemplateBase, ITableTemplateEnum
    {
		public int CatId;
		public string Desc;

        public TableTemplateCatTalk(int lineIndex)
            : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref CatId);
			s.Parse(LineIndex, ref Desc);
        }

        public string EnumString
        {
            // An empty id cell reads as -1, giving "-1".
            get { return CatId.ToString(); }
        }
       
        public string Comment
        {
            get { return Desc.ToString(); }
        }

    }
}

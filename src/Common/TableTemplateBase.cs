namespace com.bribevex.Common
{
    /// <summary>
    /// Base of every table record: column 0 of its row is the TemplateId.
    /// </summary>
    public abstract class TableTemplateBase : ITableTemplateBase
    {
        public int LineIndex { get; private set; }

        public int TemplateId { get; protected set; }

        protected TableTemplateBase(int lineIndex)
        {
            LineIndex = lineIndex;
        }

        public virtual void MapData(ITableSerializer s)
        {
            int templateId = 0;
            s.Parse(LineIndex, ref templateId);
            TemplateId = templateId;
        }

        public virtual void PostImportData()
        {
        }
    }
}

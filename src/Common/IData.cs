namespace com.bribevex.Common
{
    /// <summary>
    /// A loaded table record; PostImportData runs once every table has loaded.
    /// </summary>
    public interface IData
    {
        void PostImportData();
    }

    public interface ITableTemplateBase : IData
    {
        int TemplateId { get; }

        void MapData(ITableSerializer s);
    }

    /// <summary>
    /// A table whose rows name enum members.
    /// </summary>
    public interface ITableTemplateEnum
    {
    }

    /// <summary>
    /// One repeated group of cells inside a row, read by TableDataArray.
    /// </summary>
    public interface ITableDataArrayElement
    {
        void MapData(ITableSerializer s, int lineIndex);

        void SkipField(ITableSerializer s, int lineIndex);

        bool Valid { get; }
    }
}

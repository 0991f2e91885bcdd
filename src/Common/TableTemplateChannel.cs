/*
 * Maps one row of the channel table into string fields: a channel id, two names, YiJieChannelID,
 * FValue and four URIs. MapData reads them in column order after calling base.MapData. The id
 * string serves as both the enum name and the comment for ITableTemplateEnum.
 */
using com.bribevex;
using com.bribevex.Common;

namespace com.bribevex.Common
{
    public class TableTemplateChannel : TableTemplateBase, ITableTemplateEnum
    {
        /// <summary>
        /// Read from the first column after the base ones and exposed only through EnumString and
        /// Comment.
        /// </summary>
        private string _channelIdString;

        /// <summary>
        /// 渠道中文名
        /// </summary>
        public string ChannelChineseName;

        /// <summary>
        /// 渠道英文名
        /// </summary>
        public string ChannelEnglishName;

        /// <summary>
        /// 壹杰SDK通道ID
        /// </summary>
        public string YiJieChannelID;

        public string FValue;
        public string PatchVersionDownloadURI;
        public string AfficheDownloadURI;
        public string ServerListDownloadURI;
        public string LogUploadURI;

        public TableTemplateChannel(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);

            // Each Parse call consumes the next field of the row, so this order must match the
            // column order or every later value shifts.
            s.Parse(LineIndex, ref _channelIdString);
            s.Parse(LineIndex, ref ChannelChineseName);
            s.Parse(LineIndex, ref ChannelEnglishName);
            s.Parse(LineIndex, ref YiJieChannelID);
            s.Parse(LineIndex, ref FValue);
            s.Parse(LineIndex, ref PatchVersionDownloadURI);
            s.Parse(LineIndex, ref AfficheDownloadURI);
            s.Parse(LineIndex, ref ServerListDownloadURI);
            s.Parse(LineIndex, ref LogUploadURI);
        }

        public string EnumString
        {
            get { return _channelIdString; }
        }

        public string Comment
        {
            get { return _channelIdString; }
        }
    }
}

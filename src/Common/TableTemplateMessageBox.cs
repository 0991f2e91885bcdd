/*
 * Maps a message-box row: an enum name, a UI name, text ids for a title, two content lines, a
 * warning and two buttons, and a close flag. The row also holds columns this class ignores, such
 * as the canvas type and the literal texts. MapData skips those columns so the ids after them stay
 * aligned. Text properties resolve each id through LanguageManager when read, and Comment shows
 * the first content line.
 */
using System;
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.Context.UI;

namespace com.bribevex.Common
{
    public class TableTemplateMessageBox : TableTemplateBase, ITableTemplateEnum
    {
        /// <summary>
        /// Read from the first column after the base ones and returned as EnumString.
        /// </summary>
        private string _enumString;

        public UIDefine.Name UIName;

        public Int32 TitleId;

        public Int32 Content1Id;

        public Int32 Content2Id;

        public Int32 WarningContentId;

        public Int32 ConfirmTextId;

        public Int32 CancelTextId;

        //是否可以关闭
        public bool IsClose;

        public string Title
        {
            // Looked up on each read; no text is cached.
            get { return LanguageManager.ToContent(TitleId); }
        }

        public string Content1
        {
            get { return LanguageManager.ToContent(Content1Id); }
        }

        public string Content2
        {
            get { return LanguageManager.ToContent(Content2Id); }
        }

        public string WarningContent
        {
            get { return LanguageManager.ToContent(WarningContentId); }
        }

        public string ConfirmText
        {
            get { return LanguageManager.ToContent(ConfirmTextId); }
        }

        public string CancelText
        {
            get { return LanguageManager.ToContent(CancelTextId); }
        }


        public TableTemplateMessageBox(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);

            s.Parse(LineIndex, ref _enumString);
            s.Parse(LineIndex, ref UIName, TypeUtils.GetEnumInvalid<UIDefine.Name>());
            // Each SkipField stands for one unused column, and removing one would shift every
            // later id into the wrong field.
            s.SkipField(LineIndex); //跳过CanvasType
            s.Parse(LineIndex, ref TitleId);
            s.SkipField(LineIndex); //跳过title
            s.Parse(LineIndex, ref Content1Id);
            // Two columns are skipped between Content1Id and Content2Id, not one.
            s.SkipField(LineIndex); //hidden
            s.SkipField(LineIndex); //跳过content1
            s.Parse(LineIndex, ref Content2Id);
            s.SkipField(LineIndex); //跳过content2
            s.Parse(LineIndex, ref WarningContentId);
            s.SkipField(LineIndex); //跳过warningContent
            s.Parse(LineIndex, ref ConfirmTextId);
            s.SkipField(LineIndex); //跳过ConfirmText
            s.Parse(LineIndex, ref CancelTextId);
            // IsClose directly follows CancelTextId, with no skipped text column between them.
            s.Parse(LineIndex, ref IsClose);
        }

        public string EnumString
        {
            get { return _enumString; }
        }

        public string Comment
        {
            get { return Content1; }
        }
    }
}

/*
 * Row class for the animation table. It reads a text field and an int flag after the base fields,
 * and exposes the text as both enum label and comment.
 */
namespace com.bribevex.Common
{
    public class TableTemplateAnimation : TableTemplateBase, ITableTemplateEnum
    {
        public TableTemplateAnimation(int lineIndex) : base(lineIndex)
        {
        }

        private string _animationString;

        /// <summary>
        /// Any non-zero value counts as true; an empty cell reads as -1 and so also gives true.
        /// </summary>
        public bool StopPlayWhenAnimationStop
        {
            get { return _stopPlayWhenAnimationStop != 0; }
        }

        private int _stopPlayWhenAnimationStop;

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref _animationString)
                .Parse(LineIndex, ref _stopPlayWhenAnimationStop);
        }

        public string EnumString
        {
            get { return _animationString; }
        }

        public string Comment
        {
            get { return _animationString; }
        }
    }
}

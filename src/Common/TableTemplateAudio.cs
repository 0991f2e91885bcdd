/*
 * Row class for the audio table. It reads seven columns after the base fields, then derives
 * ResourcePath from the stored audio path, so ResourcePath is set only once MapData has run.
 */
using com.bribevex.SDK.Audio;

namespace com.bribevex.Common
{
    public  class TableTemplateAudio : TableTemplateBase, ITableTemplateEnum
    {
        public TableTemplateAudio(int lineIndex)
            : base(lineIndex)
        {
        }

        public string ResourcePath { get; private set; }
        private string _audioEnumString;
        private string _audioPath;
        public AudioManager.AudioTypeSource.AudioType AudioType;
        public bool IsLoop;
        public bool IsFadeIn;
        public bool IsFadeOut;
        public float DefaultVolume;

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref _audioEnumString)
             .Parse(LineIndex, ref _audioPath)
             .Parse(LineIndex, ref AudioType, TypeUtils.GetEnumInvalid<AudioManager.AudioTypeSource.AudioType>())
             .Parse(LineIndex, ref IsLoop)
             .Parse(LineIndex, ref IsFadeIn)
             .Parse(LineIndex, ref IsFadeOut)
             .Parse(LineIndex, ref DefaultVolume);
            // Runs after every Parse, on the path text just read; an empty path cell reaches it as
            // string.Empty.
            ResourcePath = PathUtils.GetResourcePathFromAudioPath(_audioPath);
        }

        public string EnumString
        {
            get { return _audioEnumString; }
        }

        public string Comment
        {
            get { return _audioPath; }
        }
    }
}

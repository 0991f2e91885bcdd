/*
 * Maps a scene row: a name, a config path, scene and day types, two background music ids and two
 * entrance animation paths. One unused column between the music ids and the animation paths is
 * skipped. The name is both the enum name and the comment. GetFirstCombatScene walks the loaded
 * scene table through DataManager and returns the id of the first combat scene.
 */
using com.bribevex.Common;

namespace com.bribevex.Common
{
    public class TableTemplateScene : TableTemplateBase, ITableTemplateEnum
    {
        public string SceneName;

        public string SceneConfigResourcePath;

        public SceneType SceneType;

        public DayType DayType;

        public AudioId NormalBgmAudioId;

        public AudioId SpecialBgmAudioId;

        public string BigEntranceAnimationPath;

        public string SmallEntranceAnimationPath;

        public TableTemplateScene(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);

            s.Parse(LineIndex, ref SceneName);
            s.Parse(LineIndex, ref SceneConfigResourcePath);
            s.Parse(LineIndex, ref SceneType, TypeUtils.GetEnumInvalid<SceneType>());
            s.Parse(LineIndex, ref DayType, TypeUtils.GetEnumInvalid<DayType>());
            s.Parse(LineIndex, ref NormalBgmAudioId, TypeUtils.GetEnumInvalid<AudioId>());
            s.Parse(LineIndex, ref SpecialBgmAudioId, TypeUtils.GetEnumInvalid<AudioId>());
            // Consumes the unused column so the two animation paths land in the right fields.
            s.SkipField(LineIndex); //跳过skybox
            s.Parse(LineIndex, ref BigEntranceAnimationPath);
            s.Parse(LineIndex, ref SmallEntranceAnimationPath);
        }

        public string EnumString
        {
            get { return SceneName; }
        }

        public string Comment
        {
            get { return SceneName; }
        }

        public static SceneId GetFirstCombatScene()
        {
            // Returned when no row is a combat scene, including when the table is empty.
            SceneId result = TypeUtils.GetEnumInvalid<SceneId>();
            var cnt = ManagerMediator.DataManager.GetTableRowCount<TableTemplateScene>();
            for (var i = 0; i < cnt; i++)
            {
                var scene = ManagerMediator.DataManager.GetTableDataByLine<TableTemplateScene>(i);
                if (scene.SceneType == SceneType.Combat)
                {
                    // The template id is cast to SceneId, so scene template ids must match SceneId
                    // values.
                    return (SceneId) scene.TemplateId;
                }
            }

            return result;
        }
    }
}

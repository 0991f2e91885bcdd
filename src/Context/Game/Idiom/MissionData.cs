/*
 * Holds one achievement's progress as a serializable record and orders records for display. The
 * constructor copies the id, target and prerequisite from a table row. The config property looks
 * that row up again by ID on every read.
 */
using UnityEngine;

namespace com.bribevex.Context.Game.Idiom
{
    [System.Serializable]
    public class MissionData : System.IComparable<MissionData>
    {
        [SerializeField] public int ID;
        [SerializeField] public int CurrentValue;
        [SerializeField] public int TotalValue;
        [SerializeField] public int PreMissionId = -1;
        [SerializeField] public bool Received;
        [SerializeField] public bool Running = false;

        public MissionData(Common.TableTemplateAchievement config)
        {
            ID = config.TemplateId;
            TotalValue = config.Target;
            PreMissionId = config.PreMissionId;
        }

        public Common.TableTemplateAchievement config => ManagerMediator.DataManager.GetTableData<Common.TableTemplateAchievement>(ID);

        public bool IsFinish()
        {
            return CurrentValue >= TotalValue;
        }

        //比较进度 如果任务已完成则始终在最上方，否则按进度从高到低排序
        public int CompareTo(MissionData other)
        {
            Debug.LogFormat("{0}, {1}", ID, other.ID);
            if (IsFinish() && other.IsFinish())
                return 0;
            if (IsFinish())
                return -1;

            if (other.IsFinish())
                return 1;


            // This is reached only when neither mission is finished, so both totals exceed their
            // current values; 3/10 = 0.3 against 5/20 = 0.25 returns -1 and puts this mission
            // first.
            var curProgress = CurrentValue * 1.0d / TotalValue;
            var otherProgress = other.CurrentValue * 1.0d / other.TotalValue;
            if (curProgress > otherProgress)
                return -1;
            else if (curProgress < otherProgress)
                return 1;

            return 0;
        }
    }
}

/*
 * Covers the table loading path in three steps. DataManager.RegisterAsync loads every table named
 * in TableLoader.s_TableDefines. TableLoader.LoadTables turns unpacked TextAssets into typed rows
 * keyed by id. TableSerializer parses one row's tab-separated cells into ints, floats, vectors,
 * colours, enum arrays and time spans. Small tables are built in memory as tab- and
 * newline-separated text with a header row, so each rule is checked without shipped data. Drive
 * runs a coroutine, including nested ones, to completion on the calling thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.Context.Game.GuangBo;
using DataPacker;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TableLoaderTests
    {
        [Fact]
        public void RegisterAsyncLoadsEveryShippedTableWithParsedFields()
        {
            GameSession.Clear();
            DataManager dataManager = ManagerMediator.DataManager;
            // RegisterAsync is a coroutine; Drive runs it to its end here, so IsRegisterComplete
            // can be asserted straight after.
            Drive(dataManager.RegisterAsync());

            Assert.True(dataManager.IsRegisterComplete);
            // Every defined table must have loaded at least one row.
            Assert.Equal(TableLoader.s_TableDefines.Count, CountLoadedTables(dataManager));

            TableTemplateStage stage = dataManager.GetTableData<TableTemplateStage>(1);
            Assert.Equal(new[] { 20, 20, 20, 20, 20 }, stage.RateBrickColor);
            Assert.Equal(20, stage.LimitSteps);
            Assert.Equal(0.3f, dataManager.GetTableData<TableTemplateListRedCoin>(1).money);
            TableTemplateAchievement achievement = dataManager.GetTableData<TableTemplateAchievement>(1);
            Assert.True(achievement.StartMission);
            Assert.Equal(GoToType.GoTo_Battle, achievement.GoTo);
            Assert.Equal(GuangBoDefine.GuangBoChannelType.Default, dataManager.GetTableData<TableTemplateClientGuangbo>(1).GuangBoChannelType);
            // An id absent from the table gives null rather than an exception.
            Assert.Null(dataManager.GetTableData<TableTemplateStage>(9999));
        }

        [Fact]
        public void RowsOfAnotherWidthAndEmptyTablesAreLeftOut()
        {
            var loaded = new Dictionary<Type, IDictionary<int, IData>>();
            // Table "star" has a four-column header, so row 2, with three cells, is dropped. Table
            // "lock" has only a header, so no entry for its type is added at all.
            TableLoader.LoadTables(Unpacker(
                Table("star", "Id\tS1\tS2\tS3\n1\t10\t20\t30\n2\t10\t20\n3\t5\t6\t7\n"),
                Table("lock", "Id\tType\tValue\n")), loaded);

            Assert.Equal(new[] { 1, 3 }, new List<int>(loaded[typeof(TableTemplateStar)].Keys));
            Assert.False(loaded.ContainsKey(typeof(TableTemplateLock)));
        }

        [Fact]
        public void SerializerParsesListsEnumsVectorsAndColours()
        {
            // A single row whose columns are V (a vector), C (a colour), E (an enum list) and F
            // ("x", not a number), with list items split on "|".
            TableUnPacker unPacker = Unpacker(Table("any", "Id\tV\tC\tE\tF\n7\t1.5|2|3\t255|0|51\tENERGY_BIG|GOLD\tx\n"));
            unPacker.UnpackAll();
            TableSerializer s = new TableSerializer("any", unPacker.TableContents[0], unPacker.StringCache);
            int id = 0;
            Vector3 v = Vector3.zero;
            Color c = Color.white;
            ItemType[] types = null;
            float f = 0;

            Assert.True(s.CheckRow(0));
            // Each Parse returns the serializer, so the calls chain in column order: id, V, C, E,
            // then F.
            s.Parse(0, ref id).Parse(0, ref v).Parse(0, ref c).Parse(0, ref types, ItemType.GOLD).Parse(0, ref f);

            Assert.Equal(7, id);
            Assert.Equal(new Vector3(1.5f, 2f, 3f), v);
            Assert.Equal(1f, c.r);
            // Colour bytes are scaled by 255: 255 gives 1 and 51 gives 0.2, compared to three
            // decimal places.
            Assert.Equal(0.2f, c.b, 3);
            Assert.Equal(new[] { ItemType.ENERGY_BIG, ItemType.GOLD }, types);
            // After parsing the cell "x", f is 0, the value it already held.
            Assert.Equal(0f, f);
        }

        [Fact]
        public void DailyTimesBecomeValidWeekEntries()
        {
            TableUnPacker unPacker = Unpacker(Table("times", "Id\tT1\tT2\n7\t08:00\t10:00\n"));
            unPacker.UnpackAll();
            TableSerializer s = new TableSerializer("times", unPacker.TableContents[0], unPacker.StringCache);
            int id = 0;
            // Sized for the two time columns, which MapData reads from row 0 after the id.
            var times = new TimeSpanOfDayArray(2);
            s.Parse(0, ref id);
            times.MapData(s, 0);

            var week = new WeekTimeSpanOfDayArray(times);
            Assert.Equal(2, week.Count);
            // Each daily time turned into a week entry must be valid and must not be marked as
            // weekly.
            Assert.All(week.Elements, element => Assert.True(element.Valid && !element.IsWeek));
        }

        /// <summary>
        /// Calls the generic GetTableRowCount&lt;T&gt; through reflection, since each type is only
        /// known at run time, and counts the types that have rows.
        /// </summary>
        private static int CountLoadedTables(DataManager dataManager)
        {
            int count = 0;
            foreach (Type type in TableLoader.s_TableDefines.Values)
            {
                var method = typeof(DataManager).GetMethod("GetTableRowCount").MakeGenericMethod(type);
                if ((int)method.Invoke(dataManager, null) > 0) count++;
            }
            return count;
        }

        private static TextAsset Table(string name, string text)
        {
            return new TextAsset(text) { name = name };
        }

        private static TableUnPacker Unpacker(params TextAsset[] tables)
        {
            return new TableUnPacker(tables);
        }

        /// <summary>
        /// Steps the top enumerator; when it yields another IEnumerator, that one is pushed and run
        /// to its end before the outer one resumes. Any other yielded value, such as null, is
        /// passed over. For example, a routine that yields a nested routine and then null finishes
        /// after the nested one ends plus two more steps.
        /// </summary>
        internal static void Drive(IEnumerator routine)
        {
            var stack = new Stack<IEnumerator>();
            stack.Push(routine);
            while (stack.Count > 0)
            {
                if (!stack.Peek().MoveNext()) stack.Pop();
                else if (stack.Peek().Current is IEnumerator inner) stack.Push(inner);
            }
        }
    }
}

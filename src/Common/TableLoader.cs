/*
 * Turns unpacked binary table data into per-type dictionaries of row objects, then runs their
 * after-load steps. A fixed map ties each table name to the row class that reads it. LoadTables
 * walks the tables held by a TableUnPacker and builds one row object per valid row through
 * TableSerializer. It stores each table's rows under the row class in the caller's dictionary,
 * keyed by each row's TemplateId. AllTablePostImportData must run afterwards on that same
 * dictionary: it calls every row's PostImportData, then refreshes several managers, pausing
 * between steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DataPacker;
using UnityEngine;
using Wintellect.PowerCollections;
using com.bribevex.SDK.Audio;

namespace com.bribevex.Common
{
    public static class TableLoader
    {

        /// <summary>
        /// Registry of known tables. A table found in the packed data is loaded only if its name is
        /// a key here, and its rows are built as the mapped type, which needs a constructor taking
        /// the row index. Adding a table means adding its name and row class here.
        /// </summary>
        public static readonly IDictionary<string, Type> s_TableDefines = new Dictionary<string, Type>()
        {
            {"animation" , typeof (TableTemplateAnimation)},
            {"audio" , typeof (TableTemplateAudio)},
            {"client_guangbo" , typeof (TableTemplateClientGuangbo)},
            {"message_box" , typeof (TableTemplateMessageBox)},
            {"phone_draw_show" , typeof (TableTemplatePhoneDrawShow)},
            {"scene" , typeof (TableTemplateScene)},
            {"sprite" , typeof (TableTemplateSprite)},
            {"text_dict" , typeof (TableTemplateTextDict)},
            {"stage", typeof(TableTemplateStage)},
            {"target", typeof (TableTemplateTarget)},
            {"guide", typeof (TableTemplateGuide)},
            {"achievement", typeof(TableTemplateAchievement)},
            {"help", typeof(TableTemplateHelp)},
            {"lock", typeof(TableTemplateLock)},
            {"cattalk", typeof(TableTemplateCatTalk)},
            {"wrong_text_dict", typeof(TableTemplateWrongTextDict)},
            {"channel", typeof(TableTemplateChannel)},
            {"item", typeof(TableTemplateItem)},
            {"coordinate", typeof(TableTemplateCoordinate)},
            {"item_buy", typeof(TableTemplateItemBuy)},
            {"language", typeof(TableTemplateLanguage)},
            
            {"phone_sign", typeof(TableTemplatePhoneSign)},
            {"daily_sign", typeof(TableTemplateDailySign)},
            {"daily_mission", typeof(TableTemplateDailyMission)},
            {"level_reward", typeof(TableTemplateLevelReward)},
            {"star_reward", typeof(TableTemplateStarReward)},
            {"zhuan_pan", typeof(TableTemplateZhuanPan)},
            {"star", typeof(TableTemplateStar)},
           
            {"piggy_bank_level", typeof(TableTemplatePiggyBankLevel)},
            {"piggy_bank_task", typeof(TableTemplatePiggyBankTask)},
            {"piggy_bank_work", typeof(TableTemplatePiggyBankWork)},
            
            {"operate_reason", typeof(TableTemplateOperateReason)},
            {"list_pocket_money", typeof(TableTemplateListPocketMoney)},
            {"list_red_coin", typeof(TableTemplateListRedCoin)},

        };

        /// <summary>
        /// This is a live view of the registry's keys, not a copy.
        /// </summary>
        public static ICollection<string> AllTableNames { get { return s_TableDefines.Keys; } }

        /// <summary>
        /// Looks up a row class by table name. An unknown name is logged and yields null, so
        /// callers must check the result.
        /// </summary>
        public static Type TableTemplate(string tableName)
        {
            Type type = null;
            if (!s_TableDefines.TryGetValue(tableName, out type))
            {
                LogManager.LogError("find table error");
            }
            return type;
        }

        /// <summary>
        /// Fills loadedTables with one entry per registered table type. A type already present is
        /// left as it is, so calling this again with the same dictionary only adds tables that were
        /// missing. Any exception ends the whole load: tables added before it stay, later ones are
        /// not read, and the error is logged.
        /// </summary>
        public static void LoadTables(TableUnPacker tableUnPacker, IDictionary<Type, IDictionary<int, IData>> loadedTables)
        {
            LogManager.Log("Begin Load Tables"); 
            // With no unpacker nothing is loaded and IsRegisterComplete is not touched, unlike
            // both exit paths below.
            if (tableUnPacker == null) return;
            try
            {
                // Everything is unpacked up front; TableNames, TableContents and StringCache are
                // then read by table index.
                tableUnPacker.UnpackAll();

                for (int tableIndex = 0; tableIndex < tableUnPacker.TableCount; tableIndex++)
                {
                   
                    string tableName = tableUnPacker.TableNames[tableIndex];
                    
                    if (!s_TableDefines.ContainsKey(tableName)) continue;
                    
                    Type tableTemplateType = s_TableDefines[tableName];

                    if (loadedTables.ContainsKey(tableTemplateType)) continue;

                    List<List<ushort>> tableContent = tableUnPacker.TableContents[tableIndex];

                    TableSerializer tableSerializer = new TableSerializer(tableName, tableContent, tableUnPacker.StringCache);

                    // A table with no rows is logged and left out of loadedTables entirely.
                    if (tableSerializer.RowCount <= 0)
                    {
                        LogManager.LogError(tableName, ": invalid row count [", tableSerializer.RowCount, "]");
                        continue;
                    }

                    // OrderedDictionary keeps rows in file order, so enumerating a table later
                    // follows the row order of the data.
                    OrderedDictionary<int, IData> templates = new OrderedDictionary<int, IData>();

                    for (int i = 0, count = tableSerializer.RowCount; i < count; ++i)
                    {
                        // CheckRow also resets this row's column cursor to 0, so it must run
                        // before MapData. A row whose width differs from row 0 is skipped.
                        if (tableContent == null || i < 0 || !tableSerializer.CheckRow(i))
                        {
                            continue;
                        }
                        if (!s_TableDefines.ContainsKey(tableName))
                        {
                            LogManager.LogError("没有注册表格",tableName);
                            continue;
                        }
                        // The row index i is passed as the constructor argument; the row object
                        // hands it back to the serializer on every Parse call.
                        ITableTemplateBase template = ReflectionUtils.New(s_TableDefines[tableName], i) as ITableTemplateBase;

                       
                        if (template == null)
                        {
                           
                            LogManager.LogError("没有注册表格",tableName);
                            continue;
                        }

                        // MapData reads the row's columns in order, so TemplateId is only
                        // meaningful after this call.
                        template.MapData(tableSerializer);

                        // On a duplicate id the first row read wins and later ones are logged and
                        // dropped. For example, if rows 4 and 9 both have id 1001, row 4 is kept.
                        if (templates.ContainsKey(template.TemplateId))
                        {
                            LogManager.LogError("表格存在相同Id table :", tableName, "  Id: ", template.TemplateId);
                        }
                        else
                        {
                            templates.Add(new KeyValuePair<int, IData>(template.TemplateId, template));
                        }
                    }

                    // The table is added even if every row was rejected, in which case it maps to
                    // an empty dictionary.
                    loadedTables.Add(tableTemplateType, templates);
                }
                // This flag is set here on success and also in the catch below, so it ends up true
                // even after a failed load.
                ManagerMediator.DataManager.IsRegisterComplete = true;
            }
            catch (Exception ex)
            {
                ManagerMediator.DataManager.IsRegisterComplete = true;
                LogManager.LogError(ex);
            }
        }

        /// <summary>
        /// Second phase, run after LoadTables. Each yield return null suspends the enumerator,
        /// which a Unity coroutine resumes on a later frame, spreading the manager refreshes over
        /// several frames.
        /// </summary>
        public static IEnumerator AllTablePostImportData(
            IDictionary<Type, IDictionary<int, IData>> loadedTables)
        {
            // Outside play mode the post-import work is skipped completely.
            if (!Application.isPlaying)
            {
                yield break;
            }

            // Every row's PostImportData runs in one step, before any manager below is refreshed,
            // so those managers see fully post-processed rows.
            foreach (var tablePair in loadedTables)
            {
                foreach (var row in tablePair.Value)
                {
                    row.Value.PostImportData();
                }
            }

            ManagerMediator.TextDict.ReInit();
            yield return null;

            ManagerMediator.DailyRefreshTimeManager.OnLoadTable();
            yield return null;
            
            ManagerMediator.CentreServerDailyRefreshTimeManager.OnLoadTable();
            yield return null;
           
			yield return null;
            yield return null;

            // Runs last, after all rows are post-processed; the release-build log flag is copied
            // from client config at the same point.
            TableTemplateSprite.CalcSpriteIndex();
            Singleton<LogManager>.Instance.DebugLogInReleaseBuild = ManagerMediator.ConfigManager.ClientConfig.DebugLogInReleaseBuild;
            yield return null;
        }
    }
}

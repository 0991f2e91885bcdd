/*
 * Declares the identifiers and type mappings for the UI screens. Each screen is named by a member
 * of Name. NameDefineDict links each name to the Type of its view class and a GameObject slot, and
 * every slot here is null. TypeNameDict is the reverse map from view Type back to Name. It is
 * built lazily from NameDefineDict the first time it is read and cached after that. A new screen
 * needs both an enum member and a NameDefineDict entry, because the reverse map only knows types
 * that appear in the dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 界面定义
    /// 首先创建界面窗体名字的常量集<Name>  
    /// 采用字典  进行规范的统一的定义界面窗体
    /// key 定制的名字
    /// value 键值队的值 为 界面窗体的类型 加上 资源路径
    /// </summary>
    public static class UIDefine
    {
        /// <summary>
        /// 界面名称定义
        /// </summary>
        public enum Name
        {
            /// <summary>
            /// Name members take implicit values counting from 0 in declaration order, so
            /// BeginnerGuide is 0. Inserting or removing a member shifts the numeric value of every
            /// member after it. BeginnerGuide, CreateHuman and HallMain have no NameDefineDict
            /// entry, so no view Type resolves to them through TypeNameDict.
            /// </summary>
            BeginnerGuide,              // 新手引导
            CreateHuman,                // 创建角色
            HallMain,                   // 大厅主界面
            /// <summary>
            /// The Idiom-prefixed names map to view types in the Game.Idiom namespace in
            /// NameDefineDict. The Idiom prefix therefore marks the namespace of the view, not a
            /// separate registry.
            /// </summary>
            IdiomMain,//成语消消看首页
            IdiomFillInTheBlank,//成语猜词
            IdiomBuy,//金币购买体力
            IdiomGetTiLi,//红包购买体力
            IdiomHowToPlay,//怎么玩
            IdiomGetSomethingSuccess,//获取物品成功
            IdiomSetting,//设置
            /// <summary>
            /// ChipMain is the one name whose view type comes from the Game.Activity namespace.
            /// </summary>
            ChipMain,//芝麻活动
            TurnTable,//转盘
            DailySign,//签到
            DailyMission,//每日任务
            IdiomReward,//成语奖励
            GameFail,//游戏失败界面
            IdiomGift,//领取礼包
            VideoForItem,//通过视频获得道具
            RedPacketTiXianJiLu,//提现记录
            RedPacketTiXian,//提现
            /// <summary>
            /// BrickUpdateVersion has no NameDefineDict entry, so it is absent from both lookups
            /// that this class builds.
            /// </summary>
            BrickUpdateVersion,//砖块疯狂消除更新版本
            GeXingHua,//个性化
            Table,//菜单
            /// <summary>
            /// Setting and IdiomSetting are distinct names mapped to distinct view types,
            /// SettingUIView and IdiomSettingUIView. The two do not collide in TypeNameDict.
            /// </summary>
            Setting,//设置
            GameWin,//游戏胜利界面
            GetItem,//获得物品界面
            IdiomLoading,//loading界面
            /// <summary>
            /// SevenDaySign through GetCoinReward map to view types in the Game.NewerRedCoin
            /// namespace.
            /// </summary>
            SevenDaySign,//7天签到
            GetRedCoin,//领红包
            /// <summary>
            /// TiXian and RedPacketTiXian are separate names with separate view types, so each
            /// resolves back to itself in TypeNameDict.
            /// </summary>
            TiXian,//提现
            RedPackRecord,//现金纪录
            TiXianDes,//提现说明
            Wallet,//钱包
            Plan,//随机任务规划
            Work,//随机任务
            GetPaperCoin,//获得纸币
            GetCoinReward,//领取金币
            /// <summary>
            /// AntiAddiction, RealNameAuthentication and PrivateAgreement map to view types in the
            /// Game.Player namespace.
            /// </summary>
            AntiAddiction,            // 防沉迷
            RealNameAuthentication,   // 实名认证
            PrivateAgreement,         // 隐私协议
            /// <summary>
            /// LanguageSwitch has no NameDefineDict entry.
            /// </summary>
            LanguageSwitch,           // 语言切换     
            Login,                    // 登陆界面
            /// <summary>
            /// LoginChooseServer has no dictionary entry, although Login does. Only LoginUIView
            /// resolves back to a name in TypeNameDict.
            /// </summary>
            LoginChooseServer,        // 登陆选择服务器界面
            /// <summary>
            /// Each message-box variant from MessageBox to MessageBoxConnection maps to its own
            /// view type, written without a namespace prefix in NameDefineDict. Each of these
            /// therefore resolves back to exactly one name.
            /// </summary>
            MessageBox,               // 提示信息
            MessageBox1,              // 提示信息1
            MessageBox2,              // 提示信息2
            MessageBox3,              // 提示信息3
            MessageTextBox,           // 带输入框界面
            MessageBoxBuy,            // 购买提示信息框
            MessageBoxConnection,     // 掉线提示信息框            
            /// <summary>
            /// SceneLoading maps to the view type in the Game.Scene namespace. That view is
            /// separate from IdiomLoading, which has its own Idiom view type.
            /// </summary>
            SceneLoading,             // 场景加载界面
            Achievement,            // 成就界面
            Shop,          // 商店
            ShopBuyDetail,          // 商店物品详细
            ShopBuyConfirm,          // 商店确认购买
            Inventory,          // 背包
            StageReward,          // 关卡奖励
            Help,          // 帮助
            /// <summary>
            /// EditorBuilder is the last of the 59 members, so its implicit value is 58. It has no
            /// NameDefineDict entry.
            /// </summary>
            EditorBuilder,             // 资源打包界面
        }

        /// <summary>
        /// 打开窗体的类型
        /// 全屏的  弹窗的
        /// </summary>
        public enum OpenType
        {
            /// <summary>
            /// FullScreen is 0, the default value of an OpenType field left unassigned. Nothing in
            /// this file reads OpenType.
            /// </summary>
            FullScreen,
            /// <summary>
            /// PopUp has the implicit value 1.
            /// </summary>
            PopUp,
        }

        /// <summary>
        /// UI 界面的定义
        /// 必须要UIView 新定义必须添加到dict里面
        /// </summary>
        public static readonly IDictionary<Name, KeyValuePair<Type, GameObject>> NameDefineDict = new Dictionary<Name, KeyValuePair<Type, GameObject>>()
        {
            {Name.IdiomMain,                new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Idiom.IdiomMainUIView),                  null)},
            {Name.IdiomFillInTheBlank,      new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Idiom.IdiomFillInTheBlankUIView),        null)},
            {Name.IdiomBuy,                 new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Idiom.IdiomBuyUIView),                   null)},
            {Name.IdiomGetTiLi,             new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Idiom.IdiomGetTiLiUIView),               null)},
            {Name.IdiomGetSomethingSuccess, new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Idiom.IdiomGetSomethingSuccessUIView),     null)},
            {Name.IdiomHowToPlay,           new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Idiom.IdiomHowToPlayUIView),             null)},
            {Name.IdiomSetting,           new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Idiom.IdiomSettingUIView),             null)},
            {Name.GeXingHua,          new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Idiom.GeXingHuaUIView),           null)},//个性化
            {Name.Table,            new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Idiom.TableUIView),     null)},//菜单
            {Name.Setting,           new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Idiom.SettingUIView),           null)},//设置
            {Name.GameWin,           new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Idiom.GameWinUIView),           null)},//游戏胜利界面
            {Name.GetItem,           new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Idiom.GetItemUIView),           null)},//获得道具界面
            {Name.TurnTable,         new KeyValuePair<Type, GameObject>(typeof(com.bribevex.Context.Game.Idiom.TurnTableUIView),                       null)},//转盘
            {Name.RedPacketTiXian,   new KeyValuePair<Type, GameObject>(typeof(com.bribevex.Context.Game.Idiom.RedPacketTiXianUIView),                 null)},
            {Name.RedPacketTiXianJiLu,   new KeyValuePair<Type, GameObject>(typeof(com.bribevex.Context.Game.Idiom.RedPacketTiXianJiLuUIView),          null)},
            {Name.IdiomLoading,      new KeyValuePair<Type, GameObject>(typeof(com.bribevex.Context.Game.Idiom.IdiomLoadingUIView),                    null)},//loading界面
            {Name.IdiomGift,         new KeyValuePair<Type, GameObject>(typeof(com.bribevex.Context.Game.Idiom.IdiomGiftUIView),                       null)},
            {Name.VideoForItem,      new KeyValuePair<Type, GameObject>(typeof(com.bribevex.Context.Game.Idiom.VideoForItemUIView),                    null)},//视频获得道具界面
            {Name.Achievement,      new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Idiom.AchievementUIView),           null)},//成就
            {Name.Shop,      new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Idiom.ShopUIView),           null)},//商店
            {Name.ShopBuyDetail,      new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Idiom.ShopBuyDetailUIView),           null)},//商店物品详细
            {Name.ShopBuyConfirm,      new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Idiom.ShopBuyConfirmUIView),           null)},//商店确认购买
            {Name.Inventory,      new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Idiom.InventoryUIView),           null)},//背包
            {Name.Help,      new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Idiom.HelpUIView),           null)},//帮助
            {Name.StageReward,      new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Idiom.StageRewardUIView),           null)},//关卡奖励
            {Name.ChipMain,                 new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Activity.ChipMainUIView),                 null)},
            {Name.DailySign,        new KeyValuePair<Type, GameObject>(typeof(com.bribevex.Context.Game.Idiom.DailySignUIView),                       null)},//每日签到
            {Name.DailyMission,     new KeyValuePair<Type, GameObject>(typeof(com.bribevex.Context.Game.Idiom.DailyMissionUIView),                       null)},//每日任务
            {Name.IdiomReward,      new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Idiom.IdiomRewardUIView),           null)},//成语竞猜游戏奖励(只有关卡奖励)
            {Name.GameFail,           new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Idiom.GameFailUIView),           null)},//游戏失败界面
            {Name.SevenDaySign,      new KeyValuePair<Type, GameObject>(typeof(com.bribevex.Context.Game.NewerRedCoin.SevenDaySignUIView),            null)},//七日签到
            {Name.GetRedCoin,      new KeyValuePair<Type, GameObject>(typeof(com.bribevex.Context.Game.NewerRedCoin.GetRedCoinUIView),            null)},//领取红包
            {Name.TiXian,      new KeyValuePair<Type, GameObject>(typeof(com.bribevex.Context.Game.NewerRedCoin.TiXianUIView),            null)},//提现
            {Name.RedPackRecord,      new KeyValuePair<Type, GameObject>(typeof(com.bribevex.Context.Game.NewerRedCoin.RedPackRecordUIView),            null)},//现金记录
            {Name.TiXianDes,      new KeyValuePair<Type, GameObject>(typeof(com.bribevex.Context.Game.NewerRedCoin.TiXianDesUIView),            null)},//提现说明
            {Name.Wallet,      new KeyValuePair<Type, GameObject>(typeof(com.bribevex.Context.Game.NewerRedCoin.WalletUIView),            null)},//钱包
            {Name.Plan,      new KeyValuePair<Type, GameObject>(typeof(com.bribevex.Context.Game.NewerRedCoin.PlanUIView),            null)},//随机任务规划
            {Name.Work,      new KeyValuePair<Type, GameObject>(typeof(com.bribevex.Context.Game.NewerRedCoin.WorkUIView),            null)},//随机任务
            {Name.GetPaperCoin,      new KeyValuePair<Type, GameObject>(typeof(com.bribevex.Context.Game.NewerRedCoin.GetPaperCoinUIView),            null)},//获得纸币
            {Name.GetCoinReward,      new KeyValuePair<Type, GameObject>(typeof(com.bribevex.Context.Game.NewerRedCoin.GetCoinRewardUIView),            null)},//领取纸币(广告后)
         
            //-------登录------------
            {Name.AntiAddiction,           new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Player.AntiAddictionUIView),           null)},//防沉迷
            {Name.RealNameAuthentication,           new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Player.RealNameAuthenticationUIView),           null)},//实名认证
            {Name.PrivateAgreement,           new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Player.PrivateAgreementUIView),           null)},//隐私协议按钮

            {Name.Login,                new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Login.LoginUIView),                    null)},


            //----------弹框-------------
            {Name.MessageBox,                   new KeyValuePair<Type,GameObject>( typeof(MessageBoxUIView),                   null)},
            {Name.MessageBox1,                   new KeyValuePair<Type,GameObject>( typeof(MessageBox1UIView),                   null)},
            {Name.MessageBox2,                  new KeyValuePair<Type,GameObject>( typeof(MessageBox2UIView),                  null)},
            {Name.MessageBox3,                  new KeyValuePair<Type,GameObject>( typeof(MessageBox3UIView),                  null)},
            {Name.MessageTextBox,                  new KeyValuePair<Type,GameObject>( typeof(MessageTextBoxUIView),                  null)},
            {Name.MessageBoxBuy,            new KeyValuePair<Type,GameObject>( typeof(MessageBoxBuyUIView),            null)},
            {Name.MessageBoxConnection,     new KeyValuePair<Type,GameObject>( typeof(MessageBoxConnectionUIView),     null)},

            //--------------------------
            {Name.SceneLoading,             new KeyValuePair<Type,GameObject>( typeof(com.bribevex.Context.Game.Scene.SceneLoadingUIView),             null)},

           
      };

        /// <summary>
        /// Holds the reverse map once TypeNameDict has built it. It stays null until the first read
        /// of that property.
        /// </summary>
        static IDictionary<System.Type, Name> _typeNameDict;

        /// <summary>
        /// Gives the Name registered for a view Type, the inverse of NameDefineDict.
        /// </summary>
        public static IDictionary<System.Type, Name> TypeNameDict
        {
            // The first read builds the map and every later read returns the same instance.
            // Entries added to NameDefineDict after the first read never appear in it.
            get
            {
                // This check makes the build happen once. Without it, every read would rebuild the
                // dictionary and log any duplicates again.
                if (_typeNameDict != null) return _typeNameDict;
                // The cache field is assigned before it is filled, so the loop below writes
                // straight into the cached instance.
                _typeNameDict = new Dictionary<System.Type, Name>();
                // Each pair of NameDefineDict is turned around, so that its view Type becomes the
                // key and its Name becomes the value.
                foreach (var e in NameDefineDict)
                {
                    // Two names can share one view Type, so the ContainsKey check runs before Add.
                    // Add would throw on a duplicate key.
                    if (_typeNameDict.ContainsKey(e.Value.Key))
                    {
                        // A duplicated Type is logged and skipped. For example, if two names were
                        // both mapped to MessageBoxUIView, only the name met first in enumeration
                        // would be stored, and the second would produce this log. Startup
                        // continues instead of failing.
                        com.bribevex.Common.LogManager.LogError(e.Value.Key);
                    }
                    else
                    {
                        // A type seen for the first time is stored against its Name, which becomes
                        // the single answer for that type.
                        _typeNameDict.Add(e.Value.Key, e.Key);
                    }
                }
                // Returns the filled map. It is also the object held in the cache field, so
                // callers that change it also change what later reads return.
                return _typeNameDict;
            }
        }
    }
}

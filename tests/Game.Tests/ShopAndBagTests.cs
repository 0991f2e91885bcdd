/*
 * Tests for the shop and the bag, driven by clicking scene paths. Card finds an instantiated card
 * by its Title text and Click asserts the click landed, then lets the screen run half a second.
 * Each test checks the model's coins and item counts, the texts in game.Screen(), and, after
 * Restart, the values saved in the GameRecord.
 */
using System.Linq;
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.Context;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static com.bribevex.Context.UI.OpenUICommand;

namespace Game.Tests
{
    public class ShopAndBagTests
    {
        /// <summary>
        /// Paths to the main screen's upper bar, the shop and bag listings, and the buy confirm
        /// button; tests append child names to them.
        /// </summary>
        private const string Main = "UIRoot/IdiomMainCanvas/IdiomMain/Upper/";
        private const string ShopContent = "UIRoot/ShopCanvas/Shop/ScrollView/Viewport/Content";
        private const string BagContent = "UIRoot/InventoryCanvas/Inventory/Center/ScrollView/Viewport/Content";
        private const string Confirm = "UIRoot/ShopBuyConfirmCanvas/ShopBuyConfirm/Center/Bottom/Confirm";

        [Fact]
        public void BuyingWithGoldAndWithSilverTakesThePriceCreditsTheItemsAndKeepsThemAfterARestart()
        {
            GameSession game = GameSession.Start();
            IdiomModel model = Singleton<IdiomModel>.Instance;
            // Gold 150 affords the 100-gold card, and silver 700 affords the 600-silver bundle,
            // which leaves 100.
            model.AddItem((int)ItemType.GOLD, 150);
            model.AddItem((int)ItemType.SILVERCOIN, 700);

            game.Click(Main + "Shop");
            GameObject small = Card(ShopContent + "/Grid", "体力");
            Assert.True(small.transform.Find("BtnBuy/Can").gameObject.activeSelf);
            // The larger energy card shows Cannot instead of Can, since its price is out of reach.
            Assert.False(Card(ShopContent + "/Grid", "大体力").transform.Find("BtnBuy/Can").gameObject.activeSelf);
            Assert.True(Card(ShopContent + "/Grid", "大体力").transform.Find("BtnBuy/Cannot").gameObject.activeSelf);

            Click(small.transform.Find("BtnBuy/Can").gameObject);
            // A single card goes through a detail screen first and then the confirm.
            game.Click("UIRoot/ShopBuyDetailCanvas/ShopBuyDetail/Center/BtnBuy");
            Assert.Contains("ShopBuyConfirm/Center/CenterBg/List/Text2  text=\"金币100购买\"", game.Screen());
            game.Click(Confirm);
            Assert.Equal(50, model.Gold);
            // Gold 150 less 100 is 50, and the card gives one of item 7.
            Assert.Equal(1, model.GetItemsNumById(7));
            Assert.Contains("GetItem/BG/Items/Item0/Value  text=\"1\"", game.Screen());
            game.Click("UIRoot/GetItemCanvas/GetItem/BG/Close");

            // The bundle goes straight to the confirm; the reused GetItem screen shows all three items.
            Click(Card(ShopContent, "体力礼包").transform.Find("Buy/Can").gameObject);
            Assert.Contains("ShopBuyConfirm/Center/CenterBg/List/Text2  text=\"银币600购买\"", game.Screen());
            game.Click(Confirm);
            Assert.Equal(100, model.SilverCoin);
            // The bundle adds 5 of item 7 to the 1 already bought (6 in all), 2 of item 15 and 1
            // of item 16.
            Assert.Equal(new[] { 6, 2, 1 }, new[] { 7, 15, 16 }.Select(model.GetItemsNumById).ToArray());
            Assert.Contains("GetItem/BG/Items/Item2/Value  text=\"1\"", game.Screen());
            // The listing was rebuilt: the silver card is now out of reach.
            Assert.True(Card(ShopContent + "/Grid", "中体力").transform.Find("BtnBuy/Cannot").gameObject.activeSelf);
            Assert.False(Card(ShopContent + "/Grid", "中体力").transform.Find("BtnBuy/Can").gameObject.activeSelf);

            // Restart reloads from the saved record, so the model is fetched again; the saved
            // record and the reloaded model both hold 50 gold and 100 silver.
            game = game.Restart();
            model = Singleton<IdiomModel>.Instance;
            Assert.Equal(50, UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.Gold);
            Assert.Equal(100, UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.SilverCoin);
            Assert.Equal((50, 100), (model.Gold, model.SilverCoin));
            Assert.Equal(new[] { 6, 2, 1 }, new[] { 7, 15, 16 }.Select(model.GetItemsNumById).ToArray());
        }

        [Fact]
        public void ABuyWithTooLittleCoinShowsThePromptOpensTheVideoOfferAndTakesNothing()
        {
            GameSession game = GameSession.Start();
            IdiomModel model = Singleton<IdiomModel>.Instance;
            // Only silver is added, so gold stays 0 and the 100-gold card is out of reach.
            model.AddItem((int)ItemType.SILVERCOIN, 500);
            UIModel ui = Singleton<UIModel>.Instance;

            game.Click(Main + "Shop");
            GameObject small = Card(ShopContent + "/Grid", "体力");
            Assert.False(small.transform.Find("BtnBuy/Can").gameObject.activeSelf);
            Click(small.transform.Find("BtnBuy/Cannot").gameObject);
            // Clicking Cannot shows the gold prompt and opens the video offer with 200.
            Assert.Contains("UIRoot/Prompt/FlyingMessage  text=\"金币不足\"", game.Screen());
            Assert.Contains("VideoForItem/Panel/TiLiIcon/Num  text=\"200\"", game.Screen());
            game.Click("UIRoot/VideoForItemCanvas/VideoForItem/Panel/Cancel");
            game.Wait(2f);

            // The confirm itself refuses a silver bundle the purse cannot pay.
            var bundle = ManagerMediator.DataManager.GetTableData<TableTemplateItemBuy>(4);
            // The confirm is opened straight through the UI signal with item-buy row 4 as its
            // parameter, skipping the shop card.
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new CommandParam { UIName = UIDefine.Name.ShopBuyConfirm, ShowParams = new object[] { bundle } });
            game.Wait(0.5f);
            game.Click(Confirm);
            Assert.Contains("UIRoot/Prompt/FlyingMessage  text=\"银币不足\"", game.Screen());
            // A refused silver buy shows a different prompt and a video offer of 400, and opens no
            // GetItem screen.
            Assert.Contains("VideoForItem/Panel/TiLiIcon/Num  text=\"400\"", game.Screen());
            Assert.Null(ui.GetActiveUI(UIDefine.Name.GetItem));

            Assert.Equal((0, 500), (model.Gold, model.SilverCoin));
            Assert.Equal(0, model.GetItemsNumById(7));
            // Nothing was spent: the model and the saved silver are both still 500.
            Assert.Equal(500, UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.SilverCoin);
        }

        [Fact]
        public void UsingAnEnergyItemFromTheBagAddsItsEnergyAndTakesOneButNotWhenEnergyIsFull()
        {
            GameSession game = GameSession.Start();
            IdiomModel model = Singleton<IdiomModel>.Instance;
            // Energy goes from 30 down to 20, so item 15's 6 points can be used.
            model.AddEnergy(-10);
            model.AddItem(15, 1);
            model.AddItem(7, 1);
            model.AddItem(16, 1);
            // Item 16 is added and taken back to zero, and the bag then lists only the two items
            // still held.
            model.AddItem(16, -1);

            game.Click(Main + "Bag");
            Assert.Equal(new[] { "中体力", "小体力" }, Titles(BagContent));

            Click(Card(BagContent, "中体力").transform.Find("Bg").gameObject);
            Assert.Contains("Inventory/Tips/UseTips(Clone)/Desc  text=\"使用后恢复6点体力\"", game.Screen());
            game.Click("UIRoot/InventoryCanvas/Inventory/Tips/UseTips(Clone)");
            // 20 plus 6 is 26; the item's count drops to 0 and its card leaves the bag.
            Assert.Equal(26, model.GetCurrentEnergy());
            Assert.Equal(0, model.GetItemsNumById(15));
            Assert.Equal(new[] { "小体力" }, Titles(BagContent));

            // Energy is raised to exactly 30, where a 7 item is refused with a prompt and not
            // spent.
            model.AddEnergy(30 - model.GetCurrentEnergy());
            Click(Card(BagContent, "小体力").transform.Find("Bg").gameObject);
            game.Click("UIRoot/InventoryCanvas/Inventory/Tips/UseTips(Clone)");
            Assert.Contains("UIRoot/Prompt/FlyingMessage  text=\"已满\"", game.Screen());
            Assert.Equal(30, model.GetCurrentEnergy());
            Assert.Equal(1, model.GetItemsNumById(7));

            game = game.Restart();
            Assert.Equal(30, Singleton<IdiomModel>.Instance.GetCurrentEnergy());
            Assert.Equal((0, 1), (Singleton<IdiomModel>.Instance.GetItemsNumById(15), Singleton<IdiomModel>.Instance.GetItemsNumById(7)));
        }

        /// <summary>
        /// Fails the test unless EngineHost accepts the click, then runs half a second so any
        /// screen it opens can appear.
        /// </summary>
        private static void Click(GameObject target)
        {
            Assert.True(EngineHost.Click(target));
            EngineHost.RunFor(0.5f);
        }

        /// <summary>The child of the object at the path whose Title reads the given text.</summary>
        private static GameObject Card(string path, string title)
        {
            // Only children named "(Clone)" are checked, so the listing's template child is never
            // matched. Each clone must have a Title with a Text component.
            Transform parent = EngineHost.FindByPath(path).transform;
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform card = parent.GetChild(i);
                if (card.name.EndsWith("(Clone)") && card.Find("Title").GetComponent<Text>().text == title) return card.gameObject;
            }
            // Throws a test failure naming the missing card instead of returning null.
            throw new Xunit.Sdk.XunitException("no card " + title + " under " + path);
        }

        private static string[] Titles(string path)
        {
            Transform parent = EngineHost.FindByPath(path).transform;
            // Reads every child in order, clones and any other children alike, so each must have a
            // Title with a Text component.
            return Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).Find("Title").GetComponent<Text>().text).ToArray();
        }
    }
}

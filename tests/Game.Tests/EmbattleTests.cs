/*
 * Checks the line-up screen opened by the embattle button. The tests cover which characters and
 * magics it puts into FightCandidateConfig's lists, how slots are bought, and what it saves to
 * PlayerPrefs and reads back after a restart. Lists are compared as whole arrays, so order and
 * duplicates count.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;

namespace Game.Tests
{
    public class EmbattleTests
    {
        static FightCandidateConfig LineUp
        {
            get { return StrategyGameData.Instance.fightCandidateConfig; }
        }

        [Fact]
        public void TheLineUpChosenOnTheEmbattleScreenIsSavedAndReadBack()
        {
            var game = Game.Home();
            StrategyGameData.Instance.characterDataConfig.characterDataDictionary["101"].Unlock = true;
            game.Run("click embattle");
            for (int i = 0; i < 4; i++)
            {
                game.Run("click team/slot (0)/100/button_player");
            }
            game.Run("click characters/101/button_player", "click characters/100/button_player");
            game.Run("click magics/10005/button_player", "click magics/10005/button_player");
            game.Run("click FightCharacterSelectView/Button_close", "click embattle");
            // After the clicks above the team is expected to hold 101 then 100, with nothing in
            // slot (2). 10005, clicked twice, ends up listed once.
            Assert.Contains("team/slot (0)/101/button_player/Image <player_101>", game.Screen);
            Assert.Contains("team/slot (1)/100/button_player", game.Screen);
            Assert.DoesNotContain("team/slot (2)/", game.Screen);

            game = game.RestartHome();
            // These are read after the restart, so they are the saved lists.
            Assert.Equal(new[] { "101", "100" }, LineUp.FightCandidateList);
            Assert.Equal(new[] { "10005" }, LineUp.FightMagiCandidateList);
            game.Run("click embattle");
            Assert.Contains("team/slot (1)/100/button_player", game.Screen);
            Assert.Contains("magics/10005/button_player/check <item_check>", game.Screen);
            Assert.True(game.Errors == "", game.Errors);
        }

        [Fact]
        public void AFirstRunSavesEveryActiveMagicOfTheHero()
        {
            // The game starts with new Game rather than Game.Home, and the saved magic list is
            // wiped, so Init runs as on a first start.
            var game = new Game();
            StrategyGameData.Instance.attackDataConfig.attackDataList.Find(a => a.id == "10006").isActive = true;
            LineUp.FightMagiCandidateList.Clear();
            PlayerPrefs.DeleteKey("FightMagiCandidatecConfigKey");
            LineUp.Init();
            // The saved list must hold 10005 and the 10006 made active above, in this order.
            Assert.Equal(new[] { "10005", "10006" }, ZendaRa.PlayerPrefsX.GetStringArray("FightMagiCandidatecConfigKey"));
        }

        [Fact]
        public void ACharacterSlotIsUnlockedWithGoldAndOneTooDearOpensTheTip()
        {
            var game = Game.Home();
            game.Run("click embattle", "click team/slot (4)");
            // Slot 4 costs 1000 gold, all the gold held. After buying it the slot id pref goes to
            // 1 and the slot takes character 100.
            Assert.Equal("1000", game.Text("Button_gold/Text"));
            game.Run("click Button_gold", "click characters/100/button_player");
            Assert.Equal(0, StrategyGameData.Instance.profile.Gold);
            Assert.Equal(1, PlayerPrefs.GetInt("CurrentCombatCharacterSlotId"));
            Assert.Contains("team/slot (4) [button off] <slot_player>", game.Screen);
            Assert.Contains("team/slot (4)/100/button_player", game.Screen);

            game.Run("click team/slot (5)");
            // Slot 5 offers no ad purchase. With no gold left, its gold button opens the tip and
            // leaves the slot id at 1.
            Assert.DoesNotContain("buyslot/ads", game.Screen);
            game.Run("click Button_gold");
            Assert.Equal("Not enough gold! Trade diamonds for gold?", game.Text("CommonTipView/bg/bg/decribe"));
            Assert.Equal(1, PlayerPrefs.GetInt("CurrentCombatCharacterSlotId"));
            Assert.True(game.Errors == "", game.Errors);
        }

        [Fact]
        public void TheLineUpTakesOnlyUnlockedCharactersAndMagicUpToTheOpenSlots()
        {
            var game = Game.Home();
            StrategyGameData.Instance.attackDataConfig.attackDataDictionary["10006"].Unlock = true;
            game.Run("click embattle", "click characters/100/button_player", "click team/slot (0)/100/button_player");
            game.Run("click characters/104/button_player", "click magics/10006/button_player");
            // The list holds three entries of 100 and no 104. The unlocked 10006 is not added
            // while the magic slot id is still at its start value.
            Assert.Equal(new[] { "100", "100", "100" }, LineUp.FightCandidateList);
            Assert.Equal(new[] { "10005" }, LineUp.FightMagiCandidateList);

            // With the magic slot id raised to 1, the same click now adds 10006 after 10005.
            PlayerPrefs.SetInt("CurrentCombatMagicSlotId", 1);
            game.Run("click magics/10006/button_player");
            Assert.Equal(new[] { "10005", "10006" }, LineUp.FightMagiCandidateList);
        }

        [Fact]
        public void ItemsTakenAgainFromThePoolAsUnselectedShowNoOldLock()
        {
            var game = Game.Home();
            var pool = ResourceManager.Instance;
            var c = pool.GetObjectFromPool("Prefab/HomeScene/FightCharacterSelectItem", true, 1, typeof(FightCharacterSelectItem));
            // Both pooled items are first set up Locked and handed back, so the next embattle
            // screen can reuse them for unselected entries.
            c.GetComponent<FightCharacterSelectItem>().Init("101", FightCharacterSelectItem.FightCharacterSelectItemStatus.Locked, null);
            var m = pool.GetObjectFromPool("Prefab/HomeScene/FightCharacterSelectSkillItem", true, 1, typeof(FightCharacterSelectSkillItem));
            m.GetComponent<FightCharacterSelectSkillItem>().InitMagic("10006", FightCharacterSelectSkillItem.FightCharacterSelectItemStatus.Locked, null);
            pool.ReturnObjectToPool(c);
            pool.ReturnObjectToPool(m);
            // An empty magic list leaves 10005 unselected.
            LineUp.FightMagiCandidateList = new List<string>();
            game.Run("click embattle");
            Assert.DoesNotContain("characters/100/button_player/lock", game.Screen);
            Assert.DoesNotContain("magics/10005/button_player/lock", game.Screen);
        }
    }
}

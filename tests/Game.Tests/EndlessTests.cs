/*
 * Plays endless runs from the home scene. Endless opens the mode and waits for the fight scene.
 * The tests then set the hero, enemies, score or drops directly and check the results screen,
 * PlayerPrefs and the profile after a restart.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;

namespace Game.Tests
{
    public class EndlessTests
    {
        static Character Hero
        {
            get { return FightSceneManager.Instance.MainPlayer; }
        }

        static List<Character> Enemies
        {
            // Opponents whose extension is not marked as the base.
            get { return CharacterLoader.Instance.OpponentTeamList.Where(c => !c.Extension.IsBase).ToList(); }
        }

        static void Endless(Game game)
        {
            game.Run("click play", "click Button_endless", "wait 3");
        }

        [Fact]
        public void AnEndlessRunBringsWavesAndDropsAndEndsWithItsResults()
        {
            var game = Game.Home();
            var born = new List<string>();
            // Records the id of each opponent born, to check which enemies the waves bring.
            Singleton<XJEventManager>.Instance.AddListener("CHARACTER_BORN", (s, e) =>
            {
                if (((Character)s).Extension.TeamType == TeamType.Opponent) born.Add(((Character)s).CharacterData.Id);
            });
            Endless(game);
            // Endless stage ids start with 9.
            Assert.StartsWith("9", StrategyGameData.Instance.currentStageId);
            Assert.Contains("BGRoot/EndlessBG(Clone)", game.Screen);

            game.Run("wait 30");
            Assert.Contains("117", born);
            Assert.True(born.Count(id => id == "100") > 1);

            var enemy = Enemies.First(c => c.CharacterData.selfType == CharacterType.Ground);
            // A ground enemy with 1 blood and a 20 gold drop is set 1.5 units in front of the
            // fully healed hero. One normal attack is expected to kill it: 1000 + 20 = 1020 gold.
            enemy.Extension.DropItem = new DropItem { cashType = GameCashType.GOLD, currency = 20 };
            enemy.Extension.SetBlood(1f, false);
            int exp = (int)enemy.Extension.NPCData.expProvide;
            Hero.Extension.SetBlood(Hero.Extension.MaxBlood, false);
            enemy.transform.position = Hero.transform.position + new Vector3(1.5f * Hero.Extension.FacingDirection, 0f, 0f);
            game.Run("click normal", "wait 3");
            Assert.Equal("1020", game.Text("currency/gold/Text"));

            game.Run("click pause", "click Button_suggestion");
            Assert.Equal("End this run and collect your rewards?", game.Text("bg/bg/decribe"));
            // Confirming ends the run and shows its results: a score of 1 for the one kill, the 20
            // gold and the enemy's exp.
            game.Run("click Button_confirm", "wait 1");
            Assert.DoesNotContain("AcitivityView", game.Screen);
            Assert.Equal("1", game.Text("txt_score"));
            Assert.Equal("20", game.Text("img_coin/Text"));
            Assert.Equal("+" + exp, game.Text("addexp"));

            game.Run("click btn_makesure", "wait 3");
            Assert.Equal("1020", game.Text("currency/coin/Text"));
            Assert.Equal("", game.Errors);
            game.RestartHome();
            Assert.Equal(1020, StrategyGameData.Instance.profile.Gold);
            // Both the gold and the exp must survive a restart.
            Assert.Equal(exp, StrategyGameData.Instance.profile.Exp);
        }

        [Fact]
        public void AHigherScoreBecomesTheHighScoreALowerOneDoesNotAndALostRunEndsTheSameWay()
        {
            var game = Game.Home();
            PlayerPrefs.SetInt("HighScore", 5);
            Endless(game);
            // The score is set directly. 7 beats the stored 5 and replaces it.
            FightSceneManager.Instance.EndlessTotalFuck = 7;
            game.Run("click pause", "click Button_suggestion", "click Button_confirm", "wait 1");
            Assert.Equal("7", game.Text("txt_score"));
            Assert.Equal(7, PlayerPrefs.GetInt("HighScore"));

            game.Run("click btn_makesure", "wait 3");
            Endless(game);
            FightSceneManager.Instance.EndlessTotalFuck = 6;
            // With 1 blood the hero dies in the second run. The same results screen appears
            // instead of FailView, and 6 does not beat 7.
            Hero.Extension.SetBlood(1f, false);
            game.Run("wait 8");
            Assert.DoesNotContain("FailView", game.Screen);
            Assert.Equal("6", game.Text("txt_score"));
            Assert.Equal(7, PlayerPrefs.GetInt("HighScore"));
        }

        [Fact]
        public void ADropOfSeveralCoinsIsCreditedOnce()
        {
            var game = Game.Home();
            Endless(game);
            var enemy = Enemies[0];
            // A 30 gold drop shows as three coin objects but must be credited once: 1000 + 30 =
            // 1030.
            DropPackManager.Instance.Drop(enemy, new DropItem { cashType = GameCashType.GOLD, currency = 30 }, enemy.transform.position);
            game.Run("wait 0.5");
            Assert.Equal(3, game.Screen.Split('\n').Count(l => l.StartsWith("GoldItem(Clone)")));

            game.Run("wait 3");
            Assert.Equal(1030, StrategyGameData.Instance.profile.Gold);
            Assert.Equal(30, DropPackManager.Instance.GetTotalGold());
            Assert.DoesNotContain("GoldItem(Clone)", game.Screen);
        }
    }
}

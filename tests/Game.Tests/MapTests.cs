/*
 * Exercises the story map reached from the home screen: choosing endless or story mode, which
 * chapters and stages are open, the stage info panel, starting a stage, and claiming a chapter
 * chest. Each test builds a fresh Game and clicks or taps through paths in its screen dump. It
 * then checks the dump text, the shared StrategyGameData state and the active scene. Stages carry
 * ids such as 1001, and map progress is held as a string of that form in the profile.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;

namespace Game.Tests
{
    public class MapTests
    {
        // A player at home who has done the first map guide step.
        static Game GuidedPlayer()
        {
            // The before callback sets PlayerPrefs ahead of the game's start, so the first-entry
            // flag sends the player home instead of into the first fight.
            return new Game(before: () =>
            {
                PlayerPrefs.SetInt(KeyCenter.FIRST_ENTER_GAME, 1);
                PlayerPrefs.SetFloat("11003", 0);
            });
        }

        [Fact]
        public void EndlessModeLoadsTheFight()
        {
            var game = Game.Home();
            game.Run("click play");
            Assert.Contains("UIRoot/ChooseView/bg/Button_story/Text \"Story\"", game.Screen);
            // The wait gives the scene load time to finish before the mode and the active scene
            // are read.
            game.Run("click Button_endless", "wait 3");
            Assert.Equal(GameMode.Endless, StrategyGameData.Instance.currentGameMode);
            Assert.Equal("FightScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TheMapShowsChapterOneWithStageOneOpenAndTappingItShowsItsInfo()
        {
            var game = GuidedPlayer();
            game.Run("click play", "click Button_story");
            var screen = game.Screen;
            // Each dump line gives a path, the button state in square brackets and a name in angle
            // brackets. Chapter 2 is a disabled button with the locked image, while chapter 1 is
            // the current one.
            Assert.Contains("chapter1 [button] <chapter_current>", screen);
            Assert.Contains("chapter2 [button off] <chapter_locked>", screen);
            // Stripping carriage returns and matching the newline makes this check that Button_1
            // ends right after its image name with no tint, unlike Button_7 below, which is dimmed
            // to 0.35.
            Assert.Contains("map1/Button_1 <map1_stage>\n", screen.Replace("\r", ""));
            Assert.Contains("map1/Button_7 <map1_stage> tint 0.35", screen);
            Assert.Contains("flag/fight1/fighting(Clone) (animation)", screen);

            game.Run("tap Button_1/map1");
            Assert.Equal("Stage 1: drive back the enemy swordsmen.", game.Text("txt_describe"));
            Assert.Equal("120", game.Text("txt_coin/txt_coin"));
            Assert.Contains("EnemyList/enemy1 <icon_100>", game.Screen);

            game.Run("click btn_close");
            Assert.DoesNotContain("LevelInfo", game.Screen);
            Assert.Equal("", game.Errors);
        }

        [Fact]
        public void ALockedStageDoesNotOpen()
        {
            var game = GuidedPlayer();
            // Button_2 on map2 is locked for this player, so the tap opens no LevelInfo panel.
            game.Run("click play", "click Button_story", "tap Button_2/map2");
            Assert.DoesNotContain("LevelInfo", game.Screen);
        }

        [Fact]
        public void StartingAStageSetsItAndLoadsTheFight()
        {
            var game = GuidedPlayer();
            game.Run("click play", "click Button_story", "tap Button_1/map1", "click LevelInfo/bg/Button", "wait 3");
            Assert.Equal("1001", StrategyGameData.Instance.currentStageId);
            Assert.Equal(GameMode.MainMission, StrategyGameData.Instance.currentGameMode);
            Assert.Equal("FightScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void AChapterChestIsClaimedOnceAfterItsFirstPass()
        {
            var game = GuidedPlayer();
            // Progress 1007 lets stage 7 of chapter one be played, the stage whose pass the chest
            // test needs.
            StrategyGameData.Instance.profile.MainMissionProgress = "1007";
            game.Run("click play", "click Button_story", "tap Button_7/map7", "click LevelInfo/bg/Button", "wait 3");

            // Stands in for the win screen: the stage is passed and the game returns to the map.
            StrategyGameData.Instance.profile.MainMissionProgress = "1008";
            // The entry mode is set before HomeScene loads so the home scene opens on the map
            // view.
            HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.HomeView_Map;
            SMSceneManager.Instance.LoadScreen("HomeScene");
            game.Run("wait 3");
            // Once progress reads 1008, chapter 1 shows a red point.
            Assert.Contains("chapter1/redpoint <redpoint>", game.Screen);

            game.Run("click chapter1");
            Assert.Contains("chestReward [button] <chest_ready>", game.Screen);
            game.Run("click chestReward");
            Assert.Equal("Claim", game.Text("btn_makesure/Text"));
            Assert.Equal("500", game.Text("img_coin/Text"));
            game.Run("click btn_makesure");
            // The claim adds the 500 coins shown to the starting 1000, giving 1500, and 10
            // diamonds to 100, giving 110.
            Assert.Equal(1500, StrategyGameData.Instance.profile.Gold);
            Assert.Equal(110, StrategyGameData.Instance.profile.Diamond);
            Assert.Contains("chestReward [button] <chest_opened>", game.Screen);

            // Opening the chest again shows Claimed, and confirming leaves the gold at 1500, so
            // the chest pays only once.
            game.Run("click chestReward", "click btn_makesure");
            Assert.Equal("Claimed", game.Text("btn_makesure/Text"));
            Assert.Equal(1500, StrategyGameData.Instance.profile.Gold);
            Assert.Equal("", game.Errors);
        }
    }
}

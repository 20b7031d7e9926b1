/*
 * Walks through the guide: each step is a click on the guide's button, and Step checks that the
 * step's id key is absent from PlayerPrefs before the click and present after it. WinAndGoOn and
 * Lose reuse the fight-screen win helper and a low-blood death to move between stages, and the
 * step ids passed in must follow the order in which the guide shows them. The first test restarts
 * in the same folder to check that no step shows again. The second checks that the fail screen's
 * buttons stay off until step 17001 has been saved.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class GuideTests
    {
        const string Guide = "click GuideView(Clone)/Button";

        // The guide shows a step; clicking it ends the step, which is saved.
        static void Step(Game game, string id)
        {
            Assert.False(PlayerPrefs.HasKey(id));
            game.Run(Guide);
            Assert.True(PlayerPrefs.HasKey(id));
        }

        // Wins the stage, ends the win screen's step (which also presses OK), the step back on the map and the next stage's map step.
        static void WinAndGoOn(Game game, string win, string back, string map, string nextStage)
        {
            FightScreenTests.WinByTheAttackButton(game);
            // The win step's click also closes the win screen, so after 3 seconds the map is
            // showing without pressing OK.
            Step(game, win);
            game.Run("wait 3");
            Assert.Contains("UIRoot/MapView", game.Screen);
            Step(game, back);
            Step(game, map);
            Assert.Equal(nextStage, game.Text("txt_describe"));
        }

        static void Lose(Game game)
        {
            FightSceneManager.Instance.MainPlayer.Extension.SetBlood(1f, false);
            game.Run("wait 8");
        }

        [Fact]
        public void TheGuideLeadsFromStageToStageAndNoStepRepeatsAfterARestart()
        {
            var game = Game.Home();
            game.Run("click play", "click Button_story", "tap Button_1/map1");
            // While the guide is active, the tap opens no level dialog; the guide step comes
            // first.
            Assert.DoesNotContain("LevelInfo", game.Screen);
            Step(game, "11003");
            Assert.Equal("Stage 1: drive back the enemy swordsmen.", game.Text("txt_describe"));
            Step(game, "12001");
            game.Run("wait 3");
            Assert.Equal("FightScene", SceneManager.GetActiveScene().name);
            Step(game, "11005");
            WinAndGoOn(game, "11006", "11007", "14003", "Stage 2: more swordsmen march on your base.");
            Step(game, "15001");
            game.Run("wait 3");
            // No guide step shows in stage two's fight.
            Assert.DoesNotContain("GuideView", game.Screen);
            WinAndGoOn(game, "14006", "14007", "16003", "Stage 3: archers join the swordsmen. Watch for arrows!");

            game = game.Restart();
            game.Run("click play", "click Button_story", "wait 1");
            Assert.DoesNotContain("GuideView", game.Screen);
            Assert.Equal("", game.Errors);
        }

        [Fact]
        public void TheFailScreensButtonsOpenOnceTheGuideHasReachedStep17001()
        {
            var game = Game.Home();
            // These guide clicks and the wait lead into the first fight the same way the first
            // test does, without checking keys.
            game.Run("click play", "click Button_story", Guide, Guide, "wait 3", Guide);
            Lose(game);
            Assert.Contains("ButtonUpgrade [button off]", game.Screen);
            Assert.Contains("ButtonSwitchPlayer [button off]", game.Screen);
            Assert.Contains("ButtonQuit [button off]", game.Screen);

            game.Run("click ButtonRefight", "wait 3");
            FightScreenTests.WinByTheAttackButton(game);
            // Stages 2 to 4 each pass their map and fight guide clicks and are won; the step after
            // the last win is 17001.
            for (int stage = 2; stage <= 4; stage++)
            {
                game.Run(Guide, "wait 3", Guide, Guide, Guide, "wait 3");
                FightScreenTests.WinByTheAttackButton(game);
            }
            Step(game, "17001");

            game.Run("wait 3", "tap Button_5/map5", "click LevelInfo/bg/Button", "wait 3");
            Lose(game);
            Assert.Contains("ButtonUpgrade [button]", game.Screen);
            Assert.Contains("ButtonQuit [button]", game.Screen);
            // Once the buttons are on, switch player leaves for the home menu, not the map.
            game.Run("click ButtonSwitchPlayer", "wait 3");
            Assert.Contains("UIRoot/HomeSceneMainMenuView/play [button]", game.Screen);
            Assert.DoesNotContain("MapView", game.Screen);
            Assert.Equal("", game.Errors);
        }
    }
}

/*
 * Drives the fight screen end to end through the Game host: each test starts a stage from the map
 * with FromMap, sends UI commands as strings, then checks the printed screen, character positions
 * and the saved profile. Hero and Enemies read the live fight singletons, so they are valid only
 * after FromMap has loaded the fight scene. WinByTheAttackButton is shared with GuideTests: it
 * lowers the enemy base to 5 blood and places the hero next to it, so one normal attack wins the
 * stage.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;

namespace Game.Tests
{
    public class FightScreenTests
    {
        // A player past the tutorial and the guide steps who starts a stage from the map.
        static Game FromMap(string stageButton = "Button_1/map1", string progress = null, string[] magics = null)
        {
            // The before callback runs after the engine reset and before the host starts, so the
            // PlayerPrefs written here are already set when the boot scene runs.
            var game = new Game(before: () =>
            {
                PlayerPrefs.SetInt(KeyCenter.FIRST_ENTER_GAME, 1);
                // These are guide step keys, which GuideTests checks with HasKey after a step is
                // clicked; presetting them lets the map taps below reach the level dialog instead
                // of a guide step.
                PlayerPrefs.SetFloat("11003", 0);
                PlayerPrefs.SetInt("17001", 1);
            });
            // These edits happen after the host has booted and loaded the data but before the map
            // is opened, so the map and the fight see the changed progress and magic list.
            if (progress != null) StrategyGameData.Instance.profile.MainMissionProgress = progress;
            if (magics != null) StrategyGameData.Instance.fightCandidateConfig.FightMagiCandidateList = magics.ToList();
            // The tap opens the stage's LevelInfo dialog and its button starts the fight; the
            // 3-second wait lets the fight scene load before Hero and Enemies are read.
            game.Run("click play", "click Button_story", "tap " + stageButton, "click LevelInfo/bg/Button", "wait 3");
            return game;
        }

        static Character Hero
        {
            get { return FightSceneManager.Instance.MainPlayer; }
        }

        static List<Character> Enemies
        {
            // The bases are in the team lists as characters too, so they are filtered out to leave
            // only the fighting units.
            get { return CharacterLoader.Instance.OpponentTeamList.Where(c => !c.Extension.IsBase).ToList(); }
        }

        internal static void WinByTheAttackButton(Game game)
        {
            var enemyBase = FightSceneManager.Instance.EnemyBase;
            // At 5 blood one normal attack is enough to destroy the base.
            enemyBase.Extension.SetBlood(5f, false);
            // Standing 1.5 units left of the base puts it inside the hero's swing.
            Hero.transform.position = enemyBase.transform.position - new Vector3(1.5f, 0f, 0f);
            // The 3-second wait lets the win screen open, which callers then read or click.
            game.Run("click normal", "wait 3");
        }

        [Fact]
        public void TheBattleScreenMovesTheHeroAttacksAndCastsMagicWithACooldown()
        {
            var game = FromMap();
            var screen = game.Screen;
            Assert.Contains("UIRoot/FightView/AttackButton/normal [button]", screen);
            // The rage box starts a stage at 5 of 8; the horn test below fills it to 8/8.
            Assert.Contains("UIRoot/FightView/box_skill/Text \"5/8\"", screen);
            Assert.Contains("UIRoot/FightView/currency/gold/Text \"1000\"", screen);

            // FightTests shows the hero starts at x -6, so holding right for half a second must
            // carry him past -5.5.
            game.Run("enter right", "wait 0.5", "up right");
            Assert.True(Hero.transform.position.x > -5.5f);

            game.Run("click normal");
            // The check is by reference: after a normal click the hero's current movement is his
            // own Attacks object.
            Assert.Same(Hero.Extension.Attacks, Hero.CurrentMovement);

            // The 1.5-second wait after the cast is what makes the button's cooldown text read 4
            // in the next check.
            game.Run("wait 1", "click CombatSkill(Clone)", "wait 1.5");
            Assert.Contains("CombatSkill(Clone) [button off] <10005>", game.Screen);
            Assert.Contains("CombatSkill(Clone)/Text \"4\"", game.Screen);
            Assert.Equal("", game.Errors);
        }

        [Fact]
        public void AMagicDraggedOntoTheFieldIsCastButNotWhenDroppedOnTheMagicBar()
        {
            var game = FromMap();
            var released = new List<MagicSkillEventArgs>();
            // Every SKILL_RELEASE posting is recorded, so the test can count casts and read their
            // skill id.
            Singleton<XJEventManager>.Instance.AddListener("SKILL_RELEASE", (s, e) => released.Add((MagicSkillEventArgs)e));

            // Dropping the magic back onto the magic bar must not cast it, so nothing is recorded.
            game.Run("drag magic/skill1 to magic");
            Assert.Empty(released);

            // Dropped on the hero's skeleton, it casts once with skill 10005 and the hero plays
            // SKILL0, but isSkillRelease stays false until the 2-second wait has passed.
            game.Run("drag magic/skill1 to Player(Clone)/Skeleton");
            Assert.Equal("10005", released.Single().skillId);
            Assert.Equal("SKILL0", ((Spine.Unity.SkeletonAnimation)Hero.AnimationBridge.SkeletonAnimation[0]).AnimationName);
            Assert.False(SceneController.Instance.isSkillRelease);

            game.Run("wait 2");
            Assert.True(SceneController.Instance.isSkillRelease);
            Assert.Equal("", game.Errors);
        }

        [Fact]
        public void TheMagicBarShowsEachChosenMagicsOwnIcon()
        {
            // With two candidates the bar fills skill1 and skill2 in list order, each with its own
            // icon id.
            var game = FromMap(magics: new[] { "10005", "10006" });
            Assert.Contains("FightView/magic/skill1/icon <10005>", game.Screen);
            Assert.Contains("FightView/magic/skill2/icon <10006>", game.Screen);
        }

        [Fact]
        public void TheHornSummonsTheLineUpOnlyWithFullRageAndSpendsIt()
        {
            var game = FromMap();
            game.Run("click box_skill/Button");
            // The rage box is not full yet, so this horn click summons no one and the hero is
            // still the only non-base unit.
            Assert.Single(CharacterLoader.Instance.PlayerTeamList, c => !c.Extension.IsBase);

            var rage = FightSceneManager.Instance.PlayerRage;
            // Each round kills every enemy and waits for the rage to come in. The loop stops at
            // full rage or after ten rounds, so a stage that never fills the box fails the 8/8
            // check instead of hanging.
            for (int i = 0; i < 10 && rage.CurrentRealRage < rage.RageMax; i++)
            {
                foreach (var enemy in Enemies) enemy.State = CharacterState.DEAD;
                game.Run("wait 2");
            }
            Assert.Contains("box_skill/Text \"8/8\"", game.Screen);

            game.Run("click box_skill/Button", "wait 1");
            var soldiers = CharacterLoader.Instance.PlayerTeamList.Where(c => !c.Extension.IsBase && !c.Extension.IsLeaderPlayer).ToList();
            // A full horn summons four soldiers of character id 100, besides the leader and the
            // bases, and spends all eight rage.
            Assert.Equal(new[] { "100", "100", "100", "100" }, soldiers.Select(c => c.CharacterData.Id));
            Assert.Contains("box_skill/Text \"0/8\"", game.Screen);
            // A growing x over one second shows the summoned soldiers march right, toward the
            // enemy side.
            float x = soldiers[0].transform.position.x;
            game.Run("wait 1");
            Assert.True(soldiers[0].transform.position.x > x);
            Assert.Equal("", game.Errors);
        }

        [Fact]
        public void PauseStopsTheFightUntilContinueAndExitGoesBackToTheMap()
        {
            var game = FromMap();
            game.Run("click pause");
            Assert.Equal("Paused", game.Text("titlebg/title"));
            // While paused, the music toggle still works but a second of waiting leaves this enemy
            // where it was.
            float x = Enemies[0].transform.position.x;
            game.Run("click Button_music", "wait 1");
            Assert.Equal("Music: Off", game.Text("Button_music/Text"));
            Assert.Equal(x, Enemies[0].transform.position.x);

            game.Run("click Button_continue", "wait 1");
            Assert.DoesNotContain("UIRoot/Pause", game.Screen);
            // After continue, the same one-second wait moves it.
            Assert.NotEqual(x, Enemies[0].transform.position.x);

            // Exiting from the pause dialog returns to the map, and Time.timeScale must be 1 again
            // there.
            game.Run("click pause", "click Button_suggestion", "wait 3");
            Assert.Contains("UIRoot/MapView/map1/Button_1", game.Screen);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void WinningAStageGivesItsRewardAndOpensTheNextStageOnTheMap()
        {
            var game = FromMap();
            WinByTheAttackButton(game);
            // Stage one pays 120 on top of the starting 1000 gold and 25 experience, and the
            // progress moves on to 1002.
            Assert.Equal("+120", game.Text("img_coin/Text"));
            Assert.Equal(1120, StrategyGameData.Instance.profile.Gold);
            Assert.Equal(25, StrategyGameData.Instance.profile.Exp);
            Assert.Equal("1002", StrategyGameData.Instance.profile.MainMissionProgress);

            game.Run("click btn_makesure", "wait 3");
            // Carriage returns are removed so the newline check works with either line ending; the
            // newline makes sure <map1_stage> ends that line.
            Assert.Contains("UIRoot/MapView/map1/Button_2 <map1_stage>\n", game.Screen.Replace("\r", ""));
            Assert.Contains("flag/fight2/fighting(Clone)", game.Screen);
            Assert.Equal("", game.Errors);
        }

        [Fact]
        public void WinningAnOlderStageDoesNotMoveTheProgressBack()
        {
            // With progress already at 1003, winning stage one still pays its 120 gold but leaves
            // progress at 1003.
            var game = FromMap(progress: "1003");
            WinByTheAttackButton(game);
            Assert.Equal(1120, StrategyGameData.Instance.profile.Gold);
            Assert.Equal("1003", StrategyGameData.Instance.profile.MainMissionProgress);
        }

        [Fact]
        public void LosingShowsTheFailScreenWhereRefightRestartsTheStageAndQuitGoesToTheMap()
        {
            // Progress 1002 is set first so the second stage button can start a fight.
            var game = FromMap("Button_2/map2", "1002");
            // At 1 blood the hero soon dies to the enemies; eight seconds cover the death and the
            // opening of the fail screen.
            Hero.Extension.SetBlood(1f, false);
            game.Run("wait 8");
            Assert.Equal("Retry", game.Text("ButtonRefight/Text"));

            // Refight reloads FightScene for the same stage id, with a living hero and no fail
            // view.
            game.Run("click ButtonRefight", "wait 3");
            Assert.Equal("FightScene", SceneManager.GetActiveScene().name);
            Assert.Equal("1002", StrategyGameData.Instance.currentStageId);
            Assert.False(Hero.Extension.IsDead);
            Assert.DoesNotContain("FailView", game.Screen);

            Hero.Extension.SetBlood(1f, false);
            // A second loss, and this time Quit takes the player back to the map.
            game.Run("wait 8", "click ButtonQuit", "wait 3");
            Assert.Contains("UIRoot/MapView/map1/Button_2", game.Screen);
            Assert.Equal("", game.Errors);
        }

        [Fact]
        public void UpgradeOnTheFailScreenOpensTheHerosInformation()
        {
            var game = FromMap();
            Hero.Extension.SetBlood(1f, false);
            game.Run("wait 8", "click ButtonUpgrade", "wait 3");
            Assert.Contains("UIRoot/PlayerInformationView", game.Screen);
        }
    }
}

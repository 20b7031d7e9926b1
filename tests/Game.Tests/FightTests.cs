/*
 * Tests fight mechanics beneath the screen: movement, jumps, rolls, damage, rage, deaths, win and
 * loss, plus the helpers for effects, damage boxes, camera shake and scrolling decorations.
 * TestFight boots straight into FightScene_Test, while Stage goes through the home scene and loads
 * FightScene for any stage id the way the level dialog does, after an optional edit of the loaded
 * data. Hero and Enemies read the fight singletons live, and Posted subscribes to named events and
 * records them in the order they arrive. Most tests place characters by hand, run a few seconds of
 * game time and compare blood, positions, movements or events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;

namespace Game.Tests
{
    public class FightTests
    {
        // The fight test scene after the tutorial: stage currentStageId ("1001") of the data.
        static Game TestFight()
        {
            // Only the first-entry key is preset, so the tutorial is skipped and the scene comes
            // straight from the host start, with no map clicks.
            return new Game(scene: "FightScene_Test", before: () => PlayerPrefs.SetInt(KeyCenter.FIRST_ENTER_GAME, 1));
        }

        // A stage started as the level dialog starts it, once before has run on the loaded data.
        static Game Stage(string stageId, Action before = null)
        {
            // Home boots and loads the data first, so before can change the loaded configs in
            // place.
            var game = Game.Home();
            before?.Invoke();
            // The stage id and main-mission mode are set before LoadScreen so the fight that loads
            // can pick them up; the 2-second wait lets it finish loading.
            StrategyGameData.Instance.currentStageId = stageId;
            StrategyGameData.Instance.currentGameMode = GameMode.MainMission;
            SMSceneManager.Instance.LoadScreen("FightScene");
            game.Run("wait 2");
            return game;
        }

        static Character Hero
        {
            get { return FightSceneManager.Instance.MainPlayer; }
        }

        static List<Character> Enemies
        {
            get { return CharacterLoader.Instance.OpponentTeamList.Where(c => !c.Extension.IsBase).ToList(); }
        }

        static List<string> Posted(params string[] events)
        {
            var posted = new List<string>();
            foreach (var name in events)
            {
                // Each listener adds its own event's name, so the list keeps the postings in
                // arrival order.
                Singleton<XJEventManager>.Instance.AddListener(name, (s, e) => posted.Add(name));
            }
            return posted;
        }

        [Fact]
        public void QuickAttackPressesGoOnSwingingAfterTheComboStartsAgain()
        {
            var game = TestFight();
            var late = new List<string>();
            // Twenty clicks 0.3 seconds apart run past the end of a combo. The last four (i from
            // 16 to 19) record the animation, and at least one must still be an ATTACK animation.
            for (int i = 0; i < 20; i++)
            {
                game.Run("click normal", "wait 0.3");
                if (i >= 16) late.Add(Hero.AnimationBridge.SkeletonAnimation[0].AnimationName);
            }
            Assert.Contains(late, name => name.StartsWith("ATTACK"));
        }

        [Fact]
        public void AStageSpawnsTheBasesTheHeroAndTheFirstWaveAndTheEnemiesWalkTowardsThePlayer()
        {
            var game = TestFight();
            Assert.Equal("", game.Errors);
            // Both bases stand at x -9 and 9 and the hero at -6, all on ground y -1.9 and idle at
            // the start.
            Assert.Contains("PlayerBase(Clone)/Skeleton (-9.00, -1.90) IDLE0", game.Screen);
            Assert.Contains("EnemyBase(Clone)/Skeleton (9.00, -1.90) IDLE0", game.Screen);
            Assert.Contains("Player(Clone)/Skeleton (-6.00, -1.90) IDLE0", game.Screen);
            Assert.Contains("Mx-100(Clone)/Skeleton", game.Screen);

            var first = Enemies[0];
            float x = first.transform.position.x;
            game.Run("wait 2");
            // Enemies start on the right, so walking toward the player lowers x, here by more than
            // one unit in 2 seconds.
            Assert.True(first.transform.position.x < x - 1f);
        }

        [Fact]
        public void AMoveAsksForTheGroundMovementButASwingKeepsControlUntilItEnds()
        {
            var game = TestFight();
            // M starts a swing while C is held. After 0.2 seconds the Attacks movement still has
            // control and the hero has not left -6.
            game.Run("key M", "hold C", "wait 0.2");
            Assert.Same(Hero.Extension.Attacks, Hero.CurrentMovement);
            Assert.Equal(-6f, Hero.transform.position.x);

            // Only after the swing ends does the ground movement take over and carry him right.
            game.Run("wait 0.5");
            Assert.Same(Hero.Extension.GroundMovement, Hero.CurrentMovement);
            Assert.True(Hero.transform.position.x > -6f);
        }

        [Fact]
        public void AJumpLiftsTheHeroAndLandsHimOnTheGround()
        {
            var game = TestFight();
            // Half a second after N the hero is above y 1 in the jump movement.
            game.Run("key N", "wait 0.5");
            Assert.True(Hero.transform.position.y > 1f);
            Assert.Same(Hero.Extension.JumpMovement, Hero.CurrentMovement);

            // By 2 seconds he is back on the ground at -1.9 (to three decimals), idle, and no
            // pass-through buff remains.
            game.Run("wait 1.5");
            Assert.Equal(-1.9f, Hero.transform.position.y, 3);
            Assert.Same(Hero.Extension.IdleMovement, Hero.CurrentMovement);
            Assert.False(Hero.Extension.ContainsBuff(BuffType.Buff_PassThrough));
        }

        [Fact]
        public void ASwingTakesTheAttackTimesTheRateLessTheDefenceAndAKillGivesRage()
        {
            var game = TestFight();
            var enemy = Enemies[0];
            // Worked damage: attack 20 times rate 1, less defence 1, is 19. The enemy placed 1.5
            // units in front loses 19 blood and a "-19" text shows.
            enemy.transform.position = Hero.transform.position + new Vector3(1.5f, 0f, 0f);
            float blood = enemy.Extension.Blood;
            game.Run("key M", "wait 0.3");
            Assert.Equal(blood - (20f * 1f - 1f), enemy.Extension.Blood);
            Assert.Contains("\"-19\"", game.Screen);

            float rage = FightSceneManager.Instance.PlayerRage.CurrentRealRage;
            // At 1 blood the next swing kills it. Player rage then rises by exactly that enemy's
            // rageProvide, and the body leaves the opponent list.
            enemy.Extension.SetBlood(1f, false);
            game.Run("key M", "wait 0.5");
            Assert.True(enemy.Extension.IsDead);
            Assert.Equal(rage + enemy.Extension.NPCData.rageProvide, FightSceneManager.Instance.PlayerRage.CurrentRealRage);
            Assert.DoesNotContain(enemy, CharacterLoader.Instance.OpponentTeamList);
        }

        // The blood the hero loses in the given time to one enemy of the stage, placed beside him, with the others sent away.
        static List<float> HitsOnTheHeroBy(string stageId, string characterId, Vector3 offset, string wait)
        {
            var game = Stage(stageId);
            var hits = new List<float>();
            // Every blood change on the hero's hurt box is recorded; callers look for the positive
            // amount of one hit.
            Hero.Extension.CharacterHurtBox.ChangeHPEvent += (s, e) => hits.Add(e.changeValue);
            var enemy = Enemies.First(c => c.CharacterData.Id == characterId);
            // The other enemies are sent to x 9.5 on the ground line, so only the chosen one
            // reaches the hero during the wait.
            foreach (var other in Enemies.Where(c => c != enemy)) other.transform.position = new Vector3(9.5f, -1.9f, 0f);
            enemy.transform.position = Hero.transform.position + offset;
            game.Run(wait);
            return hits;
        }

        [Fact]
        public void AnArchersArrowFliesToTheHeroAndTakesHisBlood()
        {
            // Archer 101 of stage 1003 starts 4 units away and must land a hit of 10 less 5, that
            // is 5.
            Assert.Contains(10f - 5f, HitsOnTheHeroBy("1003", "101", new Vector3(4f, 0f, 0f), "wait 2"));
        }

        [Fact]
        public void AFlyingImpFiresAtTheHeroOnTheGround()
        {
            // Imp 104 of stage 1005 sits 3 right and 2 up, so its shot must reach down to the
            // hero: one hit of 8 less 5, that is 3.
            Assert.Contains(8f - 5f, HitsOnTheHeroBy("1005", "104", new Vector3(3f, 2f, 0f), "wait 3"));
        }

        [Fact]
        public void TheEnemyBaseDiesByTheHerosSwingAndTheFightIsWon()
        {
            var game = TestFight();
            var posted = Posted("CHARACTER_DEAD", "GAME_WIN", "GAME_FAIL");
            var enemyBase = FightSceneManager.Instance.EnemyBase;
            enemyBase.Extension.SetBlood(5f, false);
            Hero.transform.position = enemyBase.transform.position - new Vector3(1.5f, 0f, 0f);
            game.Run("key M", "wait 0.3");
            // Sorting makes the check independent of which event is posted first; any GAME_FAIL
            // would make it fail.
            Assert.Equal(new[] { "CHARACTER_DEAD", "GAME_WIN" }, posted.OrderBy(p => p));
            Assert.True(FightSceneManager.Instance.GameEnd);

            // Over the next 12 seconds the opponent list may shrink but never grow, so no new wave
            // spawns after the win; by then the win view is open.
            int spawned = CharacterLoader.Instance.OpponentTeamList.Count;
            game.Run("wait 12");
            Assert.True(CharacterLoader.Instance.OpponentTeamList.Count <= spawned);
            Assert.Contains("UIRoot/WinView", game.Screen);
        }

        [Fact]
        public void TheHeroDiesAtNoBloodAndTheFightIsLost()
        {
            var game = TestFight();
            var posted = Posted("CHARACTER_DEAD", "GAME_WIN", "GAME_FAIL");
            Hero.Extension.SetBlood(1f, false);
            game.Run("wait 6");
            // Only the first two postings are compared, so events posted later in the six seconds
            // do not matter.
            Assert.Equal(new[] { "CHARACTER_DEAD", "GAME_FAIL" }, posted.Take(2).OrderBy(p => p));
            Assert.True(Hero.Extension.IsDead);
            Assert.Equal("", game.Errors);
        }

        [Fact]
        public void ARollMakesTheHeroInvincibleForTheRollTimeOnly()
        {
            var game = TestFight();
            // Two C presses start a roll, which adds the invincible buff and turns off the
            // collider.
            game.Run("key C", "key C");
            Assert.True(Hero.Extension.ContainsBuff(BuffType.Buff_Invincible));
            Assert.False(Hero.Extension.Collider2D.enabled);

            // By 0.4 seconds the buff is gone and the collider is back on.
            game.Run("wait 0.4");
            Assert.False(Hero.Extension.ContainsBuff(BuffType.Buff_Invincible));
            Assert.True(Hero.Extension.Collider2D.enabled);
        }

        [Fact]
        public void ADoubleTapRollsDuringASwingButNotDuringASkill()
        {
            var game = TestFight();
            // During a swing started by M, the double tap switches to the rolling movement.
            game.Run("key M", "key C", "key C", "wait 0.1");
            Assert.Same(Hero.Extension.RollingMovement, Hero.CurrentMovement);

            // A fresh game is booted, so the second case does not start from the first one's roll.
            game = TestFight();
            // After H starts a skill, the same double tap leaves the hero in Attacks.
            game.Run("key H", "wait 0.1", "key C", "key C", "wait 0.1");
            Assert.Same(Hero.Extension.Attacks, Hero.CurrentMovement);
        }

        [Fact]
        public void EnemiesWhoseAttacksArePassiveComeUpToTheHeroWithoutErrors()
        {
            // Both stages run with attacks 1001 and 1041 made passive, and character 100's second
            // attack set to 1001 at range 1.2, before the fight loads.
            foreach (var stage in new[] { "1001", "1005" })
            {
                var game = Stage(stage, () =>
                {
                    var data = StrategyGameData.Instance;
                    foreach (var id in new[] { "1001", "1041" }) data.attackDataConfig.attackDataDictionary[id].attackType = AttackType.PassiveAttack;
                    data.characterDataConfig.characterDataDictionary["100"].attackId_2 = "1001";
                    data.characterDataConfig.characterDataDictionary["100"].attackDistance_2 = 1.2f;
                });
                // Every enemy is placed 1 unit in front of the hero, and one second of fighting
                // must log no error; the log is the failure message.
                foreach (var enemy in Enemies) enemy.transform.position = Hero.transform.position + new Vector3(1f, 0f, 0f);
                game.Run("wait 1");
                Assert.True(game.Errors == "", game.Errors);
            }
        }

        [Fact]
        public void AnAttackWhoseSegmentsAllSpawnAtOnceEndsItsRoll()
        {
            var game = TestFight();
            var enemy = Enemies[0];
            enemy.transform.position = Hero.transform.position - new Vector3(1f, 0f, 0f);
            // Within 0.1 seconds the hero's swing must be in roll state 1.
            game.Run("key M", "wait 0.1");
            Assert.Equal(1, Hero.Extension.Attacks.RollState);
            // The enemy behind the hero is polled every 0.02 seconds, for at most 90 steps (1.8
            // seconds), until it starts attacking; its roll state must then be 1 too.
            for (int i = 0; i < 90 && !enemy.Extension.Attacks.IsAttacking; i++) game.Run("wait 0.02");
            Assert.Equal(1, enemy.Extension.Attacks.RollState);
        }

        [Fact]
        public void RemovingAllBuffsEndsARollsInvincibility()
        {
            var game = TestFight();
            game.Run("key C", "key C");
            // Removing all buffs mid-roll must also turn back on the collider the roll turned off,
            // without waiting for the roll to end.
            BuffSystem.GetInstance().ForceRemoveAllBuff(Hero);
            Assert.True(Hero.Extension.Collider2D.enabled);
        }

        [Fact]
        public void ADodgeStepsTheEnemyItsBackSpeedEachFrame()
        {
            var game = TestFight();
            var enemy = Enemies[0];
            enemy.State = CharacterState.DODGE;
            // One step is run first so the dodge is under way before the measured step.
            game.Run("wait 0.02");
            var from = enemy.transform.position;
            game.Run("wait 0.02");
            // The next 0.02-second step must move the enemy speed_back / 45, to four decimals.
            Assert.Equal(enemy.CharacterData.speed_back / 45f, (enemy.transform.position - from).magnitude, 4);
        }

        [Fact]
        public void ASecondShakeDuringTheFirstLeavesTheCameraWhereItWas()
        {
            var game = TestFight();
            var camera = Camera.main.transform;
            // The hero is moved right, then back to 0, so the camera has a place to follow before
            // the shake.
            Hero.transform.position = new Vector3(1.5f, -1.9f, 0f);
            game.Run("wait 0.1");
            Hero.transform.position = new Vector3(0f, -1.9f, 0f);
            Vector3 before = camera.position;
            // The second shake is posted 0.1 seconds into the first; one second later the camera
            // must be back where it was before the first.
            Singleton<XJEventManager>.Instance.PostNotification("CAMERA_SHAKE", Hero, new CameraShakeEventArgs("100051"));
            game.Run("wait 0.1");
            Singleton<XJEventManager>.Instance.PostNotification("CAMERA_SHAKE", Hero, new CameraShakeEventArgs("100051"));
            game.Run("wait 1");
            Assert.Equal(before, camera.position);
        }

        [Fact]
        public void AHudTextTakenBackFromThePoolShowsItsNewColour()
        {
            var game = TestFight();
            var hud = Hero.GetComponentInChildren<HUDText>();
            // Text a lasts 0.2 seconds, so after 0.5 seconds it is gone; b must show green, not
            // a's red.
            hud.Add("a", Color.red, 0.2f);
            game.Run("wait 0.5");
            hud.Add("b", Color.green);
            Assert.Equal(Color.green, hud.transform.Find("HUDText_b").GetComponent<UnityEngine.UI.Text>().color);
        }

        [Fact]
        public void AnAdsorbMoveReachesATargetAboveOrAtItsPlaceAndCallsBack()
        {
            var game = TestFight();
            Transform mover = new GameObject("mover").transform, target = new GameObject("target").transform;
            target.position = new Vector3(0f, 2f, 0f);
            int done = 0;
            // The first move runs for 3 seconds toward the target 2 units up.
            ExtensionUtil.GetInstance().AdsorbMove(mover, target, OnComplete: () => done++);
            game.Run("wait 3");
            // The second starts with the mover already there and must still call back within 0.1
            // seconds, so done reaches 2.
            ExtensionUtil.GetInstance().AdsorbMove(mover, target, OnComplete: () => done++);
            game.Run("wait 0.1");
            Assert.Equal(2, done);
            Assert.Equal(target.position, mover.position);
        }

        [Fact]
        public void TheBackgroundModelsScaleByTheirDistanceAndStayOnTheirRow()
        {
            var game = TestFight();
            var row = new GameObject("row");
            // Seven children named like the models give the component a row to arrange before it
            // is added.
            foreach (var name in new[] { "ren", "ren (1)", "ren (2)", "ren (3)", "ren (4)", "ren (5)", "ren (6)" }) new GameObject(name).transform.SetParent(row.transform);
            row.AddComponent<BgModelMove>();
            game.Run("wait 0.1");
            var model = row.transform.Find("ren (2)");
            Assert.Equal(0f, model.position.y);
            // After a short run, ren (2) stands at y 0 with x scale 1 - 7.6 / 15, about 0.493.
            Assert.Equal(1f - 7.6f / 15f, model.localScale.x, 3);
        }

        [Fact]
        public void ADamageBoxWithoutACharacterShowsItsEffectAndHitsTheEnemyUnderIt()
        {
            var game = TestFight();
            var enemy = Enemies[0];
            var data = StrategyGameData.Instance.attackDataConfig.damageBoxDataDictionary["100001"];
            // The shared config entry is changed in place, so the new effect path holds for the
            // rest of this game.
            data.effectResourcePath = "Unlock";
            float blood = enemy.Extension.Blood;
            // With no owner character, the box is moved onto the enemy's aim point and must hurt
            // it within 0.1 seconds, without logging errors.
            DamageBox_Warrior.CreateDamageBox(data, (Character)null, new DamageBoxInfo());
            UnityEngine.Object.FindObjectOfType<DamageBox_Warrior>().transform.position = enemy.Extension.AimPoint;
            game.Run("wait 0.1");
            Assert.True(enemy.Extension.Blood < blood);
            Assert.Equal("", game.Errors);
        }

        [Fact]
        public void AReusedDamageBoxSortsItsNewEffect()
        {
            var game = TestFight();
            var data = StrategyGameData.Instance.attackDataConfig.damageBoxDataDictionary["100001"];
            data.effectResourcePath = "Gold";
            DamageBox_Warrior.CreateDamageBox(data, Hero, new DamageBoxInfo());
            // The first box with the Gold effect is given 0.3 seconds; the second call, with a
            // fresh info, must report its effect on sorting layer Character.
            game.Run("wait 0.3");
            var info = new DamageBoxInfo();
            DamageBox_Warrior.CreateDamageBox(data, Hero, info);
            Assert.Equal("Character", info.DamageBoxEffectGameObject.GetComponent<ParticleSystemRenderer>().sortingLayerName);
        }

        [Fact]
        public void AnEffectPlayedForAGivenTimeLastsItsOwnTimeWhenPlayedAgain()
        {
            var game = TestFight();
            // The first play is given a 0.2-second time. Played again without one, the same object
            // comes back and must still be active 0.5 seconds later.
            var effect = ParticleManager.Instance.PlayEffectWithRotation("Unlock", Vector3.zero, Quaternion.identity, null, 1, false, 0.2f);
            game.Run("wait 0.5");
            Assert.Same(effect, ParticleManager.Instance.PlayEffectWithRotation("Unlock", Vector3.zero, Quaternion.identity));
            game.Run("wait 0.5");
            Assert.True(effect.activeSelf);
        }

        [Fact]
        public void ConveyorsMovingUpOrDownWrapTheirCopiesAndOneWithAnEmptySlotStillRuns()
        {
            var game = TestFight();
            // Three rows are tested: one moving up, one moving down, and one whose only prefab
            // slot is null.
            foreach (var row in new[] {
                new MovingObject { prefabArray = new[] { new GameObject("deco") }, moveDirection = Direction.Up },
                new MovingObject { prefabArray = new[] { new GameObject("deco") }, moveDirection = Direction.Down },
                new MovingObject { prefabArray = new GameObject[] { null }, moveDirection = Direction.Up } })
            {
                // Each row gets 4 copies 1 unit apart, velocity factor 20 and its own parent
                // before Init.
                row.count = 4;
                row.distance = 1f;
                row.moveVelocityFractor = 20f;
                row.parent = new GameObject("row").transform;
                row.Init();
                // Update is called by hand 45 times; every copy must stay within -2.5 to 2.5, so
                // copies that leave the range must have wrapped.
                for (int i = 0; i < 45; i++) row.Update();
                Assert.All(row.TransformList, t => Assert.InRange(t.localPosition.y, -2.5f, 2.5f));
            }
        }
    }
}

/*
 * Plays the first-run tutorial from the fight scene to the home screen. Each prompt gets the input
 * it waits for, and the test then checks the next prompt text in the screen dump. Steps that
 * depend on enemy movement use bounded loops that stop once the next prompt appears. The run ends
 * on HomeScene with FIRST_ENTER_GAME stored as 1 and no errors.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZendaRa;

namespace Game.Tests
{
    public class TutorialTests
    {
        [Fact]
        public void TheFirstRunTutorialWaitsForEachControlAndEndsOnTheHomeScreen()
        {
            var game = new Game();
            Assert.Contains("Converstation(Clone)/Text \"Hold the right arrow to walk forward.\"", game.Screen);
            Assert.Contains("xinshouyindao_shouzhi(Clone) (-1.00, -1.88)", game.Screen);

            game.Run("enter right", "wait 7");
            Assert.Contains("\"An enemy swordsman! Tap Attack to strike.\"", game.Screen);
            // While the attack prompt waits, the game is paused at timeScale 0; after the roll it
            // runs again at 1.
            Assert.Equal(0f, Time.timeScale);
            // each tap goes one blow further in the combo; its last blow ends the step
            for (int i = 0; i < 8 && !game.Screen.Contains("roll"); i++) game.Run("click normal", "wait 1");
            Assert.Contains("\"Arrows! Double-tap an arrow to roll out of the way.\"", game.Screen);

            // Two quick presses of right make the double tap for the roll; the short wait and the
            // release end the held input.
            game.Run("enter right", "enter right", "wait 0.3", "exit right");
            Assert.Equal(1f, Time.timeScale);
            // the archer steps back at times: walk up to him a little at a time and strike
            for (int i = 0; i < 30 && !game.Screen.Contains("Tap Jump"); i++) game.Run("enter right", "wait 0.15", "exit right", "click normal", "wait 0.6");
            Assert.Contains("\"A flying imp! Tap Jump, then Attack it in the air.\"", game.Screen);

            game.Run("click jump", "wait 1");
            // The clone placed under AttackButton/normal marks the normal attack as the control
            // the step now waits for.
            Assert.Contains("AttackButton/normal/xinshouyindao_quan(Clone)", game.Screen);
            game.Run("click normal", "wait 0.6", "click normal", "wait 0.6", "click normal", "wait 3");
            Assert.Contains("\"Now tap the skill button to use a skill!\"", game.Screen);

            game.Run("click CombatSkill(Clone)", "wait 1.5");
            Assert.Contains("\"Blow the horn to call your troops!\"", game.Screen);

            // The horn button is the last step: after four seconds the game has moved to
            // HomeScene.
            game.Run("click box_skill/Button", "wait 4");
            Assert.Equal("HomeScene", SceneManager.GetActiveScene().name);
            Assert.Equal(1, PlayerPrefs.GetInt(KeyCenter.FIRST_ENTER_GAME));
            Assert.Equal("", game.Errors);
        }
    }
}

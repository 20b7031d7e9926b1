/*
 * Moves a character through a dodge roll. Init reads the roll distance and duration from global
 * config keys 120 and 121 and prepares an invincibility buff that lasts the roll duration.
 * GainingControl ends the current attack, blocks animation input and applies the buff. DoMove then
 * moves the character in its facing direction until the time runs out, and LosingControl finishes
 * the attack and restores input.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit 
{
    public class RollingMovement_Common : RollingMovement 
    {
        /// <summary>
        /// While true, ForceMaintainControl keeps this movement in control. GainingControl sets it;
        /// the timer running out in DoMove, or Reset, clears it.
        /// </summary>
        private bool forceControl;
        private float rollingDistance;
        private float rollingTime;
        private float currentRollingTime;

        private global::BuffInfo buffInfo_Invincible;
        private global::Attacks_Player attacks;

        public override void Reset()
        {
            base.Reset();

            forceControl = false;
        }

        public override Movement Init(Character character)
        {
			characterState = global::CharacterState.ROLLING;
            rollingDistance = StrategyGameData.Instance.globalDataConfig.globalDataDictionary["120"].value;
            rollingTime = StrategyGameData.Instance.globalDataConfig.globalDataDictionary["121"].value;

            BuffData buffData = new BuffData(BuffType.Buff_Invincible);
            buffData.duration = rollingTime;
            // The buff is built once here, so each roll applies the same buff object.
            buffInfo_Invincible = new global::BuffInfo(buffData);

            attacks = GetComponent<global::Attacks_Player>();

            return base.Init(character);
        }

        public override void GainingControl()
        {
            forceControl = true;
            currentRollingTime = rollingTime;

            // Halts coroutines started on the attack component before the attack is ended, so none
            // of its timed steps run during the roll.
            attacks.StopAllCoroutines();
            character.Extension.Attacks.AttackOver();

            // Animation input stays blocked for the whole roll and is turned back on in
            // LosingControl.
            attacks.SkillController.AnimationAllowInput = false;
            attacks.SkillController.WaitAFrameForAnimationChange = false;

            global::BuffSystem.GetInstance().AddSingleBuff(buffInfo_Invincible, character, character);

            AudioManager.Instance.PlayTone("xiaoye_gun");
        }

        public override bool ForceMaintainControl() {
            return forceControl;
        }

        public override bool LosingControl()
        {
            character.Extension.ColliderController.MassScale(100.0f, 0.15f);
            character.Extension.Attacks.FinishAttack();
            attacks.SkillController.AttackForceBreak();

            attacks.SkillController.AnimationAllowInput = true;

            return false;
        }

        public override AnimationState AnimationState {
            get {
                return ZendaRa.StrategyGameKit.AnimationState.ROLLING;
            }
        }

        public override bool DoMove() {
            currentRollingTime -= Time.deltaTime;
            if (currentRollingTime > 0) {
                // Speed is distance divided by time. For example, 5 units over 0.5 seconds is 10
                // units per second, or about 0.167 per frame at 60 fps, signed by the facing
                // direction.
                character.Extension.Translate(rollingDistance / rollingTime * Time.deltaTime * character.Extension.FacingDirection, 0, false);
            }
            else {
                // Releasing forced control here lets the IDLE_FIGHT state take over from the roll.
                forceControl = false;
                character.State = global::CharacterState.IDLE_FIGHT;
            }

            return true;
        }
    }
}

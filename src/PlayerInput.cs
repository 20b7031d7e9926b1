/*
 * Turns the player's input into character states and skill calls each frame. UpdateInput first
 * lets the keyboard mapping write the BaseInput fields. It then picks GROUND or IDLE_FIGHT from
 * the horizontal axis, passes attack and skill buttons to PlayerSkillController, and handles roll
 * and then jump. Start must run before Update because it caches the components, the jump movement
 * and the skill id list used there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class PlayerInput : BaseInput
{
    PlayerSkillController skillController;
    Attacks_Player attacks;
    /// <summary>
    /// 技能可用列表
    /// </summary>
    List<string> skillIdList;
    Character character;
    JumpMovement_Common jumpMovement;

    /// <summary>
    /// Real time of the last Z press, used to spot a double tap.
    /// </summary>
    private float Z_pushTimeStamp;
    private float C_pushTimeStamp;

    // Use this for initialization
    void Start()
    {
        character = GetComponent<Character>();
        skillController = GetComponent<PlayerSkillController>();
        attacks = GetComponent<Attacks_Player>();
        // Skill buttons index entries 0 to 2, so this list needs at least three ids or those
        // presses throw.
        skillIdList = StrategyGameData.Instance.fightCandidateConfig.FightMagiCandidateList;

        HorizontalAxis = 0;

        // The explicit cast throws InvalidCastException if the jump movement is of another type.
        jumpMovement = (JumpMovement_Common)character.Extension.JumpMovement;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateInput();
    }

    public void UpdateInput()
    {
        // Keyboard input is read first so the state logic below sees this frame's presses.
        InputTestModule();

        // Moving sets GROUND only when the character is not mid-jump and not rolling, so those
        // states are not overwritten.
        if (HorizontalAxis != 0)
        {
            if (!jumpMovement.IsJumping
                &&
                (character.State != CharacterState.ROLLING)
                )
            {
                character.State = CharacterState.GROUND;
            }
        }
        else
        {
            // With no horizontal input, JUMP, ROLLING and DAMAGE are kept. Any other state drops
            // to IDLE_FIGHT.
            if (character.State != CharacterState.JUMP
            && (character.State != CharacterState.ROLLING)
            && (character.State != CharacterState.DAMAGE))
            {
                character.State = CharacterState.IDLE_FIGHT;
            }
        }

        if (ActionButton == ButtonState.DOWN)
        {
            skillController.TryAttack();
        }

        if (Skill1Button == ButtonState.DOWN)
        {
            skillController.UseSkill(skillIdList[0]);
        }

        if (Skill2Button == ButtonState.DOWN)
        {
            skillController.UseSkill(skillIdList[1]);
        }

        if (Skill3Button == ButtonState.DOWN)
        {
            skillController.UseSkill(skillIdList[2]);
        }

        //檢查是否有發動迴避動作
        if (RollButton == ButtonState.DOWN && !attacks.IsSkillAttacking) // 迴避不支持在技能释放的过程中
        {
            // A roll starts on the ground, or in the air only once JumpStep exceeds 2: step 3
            // allows it, step 2 does not. Rolls during a skill attack are ignored.
            if ((character.State != CharacterState.JUMP) || (jumpMovement.JumpStep > 2))
            {
                //初始化跳躍Step
                if (jumpMovement.IsJumping)
                {
                    // An airborne roll first forces JumpStep to 4 and calls LosingControl, then
                    // the state becomes ROLLING.
                    jumpMovement.JumpStep = 4;
                    jumpMovement.LosingControl();
                }

                character.State = CharacterState.ROLLING;

                // Facing follows the held direction when the roll starts. With no input the
                // character keeps its current facing.
                if (HorizontalAxis != 0)
                {
                    if (HorizontalAxis > 0)
                        character.Extension.SwitchDirection(1);
                    if (HorizontalAxis < 0)
                        character.Extension.SwitchDirection(-1);
                }
            }
        }

        // Checked after the roll, so a jump pressed in the same frame as a roll is ignored.
        if (JumpButton == ButtonState.DOWN && character.State != CharacterState.ROLLING)
        {
            character.State = CharacterState.JUMP;
        }
    }

    /// <summary>
    /// Applies the same jump reset as an airborne roll, then switches to ROLLING after 0.05
    /// seconds.
    /// </summary>
    IEnumerator WaitForRoll()
    {
        //初始化跳躍Step
        jumpMovement.JumpStep = 4;
        jumpMovement.LosingControl();
        yield return Yielders.GetWaitForSeconds(0.05f);
        character.State = CharacterState.ROLLING;
    }

    /// <summary>
    /// Writes BaseInput's fields from the keyboard: Z and C move left and right, a second press of
    /// the same key within 0.3 s requests a roll, M attacks and N jumps.
    /// </summary>
    void InputTestModule()
    {
        //左
        if (Input.GetKeyDown(KeyCode.Z))
        {
            // Example: Z pressed at 12.00 s and again at 12.20 s gives 0.20 < 0.3, so RollButton
            // goes DOWN. The timestamp updates on every press. Real time ignores the time scale.
            if (Time.realtimeSinceStartup - Z_pushTimeStamp < 0.3f)
            {
                RollButton = ButtonState.DOWN;
            }
            Z_pushTimeStamp = Time.realtimeSinceStartup;

        }
        // Holds the axis at -1 every frame the key is down. C is checked afterwards, so holding
        // both keys gives 1.
        if (Input.GetKey(KeyCode.Z))
        {
            HorizontalAxis = -1;
        }
        if (Input.GetKeyUp(KeyCode.Z))
        {
            HorizontalAxis = 0;
        }

        //右
        if (Input.GetKeyDown(KeyCode.C))
        {
            if (Time.realtimeSinceStartup - C_pushTimeStamp < 0.3f)
            {
                RollButton = ButtonState.DOWN;
            }
            C_pushTimeStamp = Time.realtimeSinceStartup;

        }
        if (Input.GetKey(KeyCode.C))
        {
            HorizontalAxis = 1;
        }
        if (Input.GetKeyUp(KeyCode.C))
        {
            HorizontalAxis = 0;
        }

        //攻擊
        if (Input.GetKeyDown(KeyCode.M))
        {
            ActionButton = ButtonState.DOWN;
        }

        //跳躍
        if (Input.GetKeyDown(KeyCode.N))
        {
            JumpButton = ButtonState.DOWN;
        }

        //魔法h 魔法j 魔法k
        if (Input.GetKeyDown(KeyCode.H))
        {
            // H, J and K call UseSkill directly instead of setting the skill buttons, so these
            // presses bypass UpdateInput's skill checks.
            skillController.UseSkill(skillIdList[0]);
        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            skillController.UseSkill(skillIdList[1]);
        }
        if (Input.GetKeyDown(KeyCode.K))
        {
            skillController.UseSkill(skillIdList[2]);
        }
    }
}

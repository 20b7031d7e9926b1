/*
 * Ground walking for four AI-driven types and the player. Each Mx class caches its AI component in
 * Init. While the input axis is held, it moves by axis × speed × deltaTime, using speed_warning
 * when that AI reports IsWarning and speed_forward otherwise. The same flag picks MOBILE1 or
 * MOBILE0. The player class reads PlayerInput's horizontal axis only: forward speed for right,
 * back speed for left. It turns to face the movement and resets skill and jump state on gaining
 * control.
 */
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class GroundMovement_Mx100 : ZendaRa.StrategyGameKit.GroundMovement
{
    /// <summary>
    /// This AI component must be on the same GameObject. The AnimationState getter and DoMove both
    /// dereference it without a check.
    /// </summary>
    private AI_Mx100 ai_Mx100;

	public override AnimationState AnimationState
    {
        get
        {
            if (ai_Mx100.IsWarning)
                return AnimationState.MOBILE1;
            else
                return AnimationState.MOBILE0;
        }
    }

    public override void Reset()
    {
        base.Reset();
    }

    public override Movement Init(Character character)
    {
        ai_Mx100 = base.GetComponent<AI_Mx100>();

        return base.Init(character);
    }

    public override void GainingControl()
    {
        base.GainingControl();
    }

    public override bool LosingControl()
    {
        return base.LosingControl();
    }

    public override bool DoMove()
    {
        // For example, speed_forward 2 with Axis (0.5, -1) at 60 fps moves about (0.017, -0.033)
        // per frame.
        if(character.Input.AxisState == ButtonState.DOWN_OR_HELD)
        {
            if (ai_Mx100.IsWarning)
            {
                character.Extension.Translate
                    (
                        character.CharacterData.speed_warning * character.Input.Axis.x * Time.deltaTime,
                        character.CharacterData.speed_warning * character.Input.Axis.y * Time.deltaTime,
                        false
                    );
            }
            else
            {
                character.Extension.Translate
                    (
                        character.CharacterData.speed_forward * character.Input.Axis.x * Time.deltaTime,
                        character.CharacterData.speed_forward * character.Input.Axis.y * Time.deltaTime,
                        false
                    );
            }

            // Among the Mx classes, only this one turns to face its movement. A zero x leaves the
            // facing unchanged.
            if (character.Input.Axis.x > 0) character.Extension.SwitchDirection(1);
            else if (character.Input.Axis.x < 0) character.Extension.SwitchDirection(-1);
        }

        return base.DoMove();
    }
}

public class GroundMovement_Mx104 : ZendaRa.StrategyGameKit.GroundMovement
{
    /// <summary>
    /// This is cached from GetComponent in Init and read on every frame.
    /// </summary>
    private AI_Mx104 ai_Mx104;

	public override AnimationState AnimationState
    {
        get
        {
            if (ai_Mx104.IsWarning)
                return AnimationState.MOBILE1;
            else
                return AnimationState.MOBILE0;
        }
    }

    public override void Reset()
    {
        base.Reset();
    }

    public override Movement Init(Character character)
    {
        // If no AI_Mx104 exists, this stays null, and the later reads in AnimationState and DoMove
        // throw.
        ai_Mx104 = base.GetComponent<AI_Mx104>();

        return base.Init(character);
    }

    public override void GainingControl()
    {
        base.GainingControl();
    }

    public override bool LosingControl()
    {
        return base.LosingControl();
    }

    public override bool DoMove()
    {
        // Moves like Mx100 but never switches facing, so the character keeps whichever direction
        // it last had.
        if (character.Input.AxisState == ButtonState.DOWN_OR_HELD)
        {
            if (ai_Mx104.IsWarning)
            {
                character.Extension.Translate
                    (
                        character.CharacterData.speed_warning * character.Input.Axis.x * Time.deltaTime,
                        character.CharacterData.speed_warning * character.Input.Axis.y * Time.deltaTime,
                        false
                    );
            }
            else
            {
                // The x and y speeds are equal, so vertical and horizontal input move at the same
                // rate.
                character.Extension.Translate
                    (
                        character.CharacterData.speed_forward * character.Input.Axis.x * Time.deltaTime,
                        character.CharacterData.speed_forward * character.Input.Axis.y * Time.deltaTime,
                        false
                    );
            }
        }

        return base.DoMove();
    }
}
public class GroundMovement_Mx107 : ZendaRa.StrategyGameKit.GroundMovement
{
    /// <summary>
    /// This is cached from GetComponent in Init and read on every frame.
    /// </summary>
    private AI_Mx107 ai_Mx107;

	public override AnimationState AnimationState
    {
        get
        {
            if (ai_Mx107.IsWarning)
                return AnimationState.MOBILE1;
            else
                return AnimationState.MOBILE0;
        }
    }

    public override void Reset()
    {
        base.Reset();
    }

    public override Movement Init(Character character)
    {
        ai_Mx107 = base.GetComponent<AI_Mx107>();

        return base.Init(character);
    }

    public override void GainingControl()
    {
        base.GainingControl();
    }

    public override bool LosingControl()
    {
        return base.LosingControl();
    }

    public override bool DoMove()
    {
        if (character.Input.AxisState == ButtonState.DOWN_OR_HELD)
        {
            // IsWarning picks speed_warning here and MOBILE1 in AnimationState, which keeps the
            // animation and the speed consistent.
            if (ai_Mx107.IsWarning)
            {
                character.Extension.Translate
                    (
                        character.CharacterData.speed_warning * character.Input.Axis.x * Time.deltaTime,
                        character.CharacterData.speed_warning * character.Input.Axis.y * Time.deltaTime,
                        false
                    );
            }
            else
            {
                character.Extension.Translate
                    (
                        character.CharacterData.speed_forward * character.Input.Axis.x * Time.deltaTime,
                        character.CharacterData.speed_forward * character.Input.Axis.y * Time.deltaTime,
                        false
                    );
            }
        }

        return base.DoMove();
    }
}
public class GroundMovement_Mx111 : ZendaRa.StrategyGameKit.GroundMovement
{
    /// <summary>
    /// This is cached from GetComponent in Init and read on every frame.
    /// </summary>
    private AI_Mx111 ai_Mx111;

	public override AnimationState AnimationState
    {
        get
        {
            if (ai_Mx111.IsWarning)
                return AnimationState.MOBILE1;
            else
                return AnimationState.MOBILE0;
        }
    }

    public override void Reset()
    {
        base.Reset();
    }

    public override Movement Init(Character character)
    {
        ai_Mx111 = base.GetComponent<AI_Mx111>();

        return base.Init(character);
    }

    public override void GainingControl()
    {
        base.GainingControl();
    }

    public override bool LosingControl()
    {
        return base.LosingControl();
    }

    public override bool DoMove()
    {
        // Input only counts while the axis state is DOWN_OR_HELD, so leftover axis values are
        // ignored otherwise.
        if (character.Input.AxisState == ButtonState.DOWN_OR_HELD)
        {
            // Same speed choice as the other Mx classes, with no facing change.
            if (ai_Mx111.IsWarning)
            {
                character.Extension.Translate
                    (
                        character.CharacterData.speed_warning * character.Input.Axis.x * Time.deltaTime,
                        character.CharacterData.speed_warning * character.Input.Axis.y * Time.deltaTime,
                        false
                    );
            }
            else
            {
                character.Extension.Translate
                    (
                        character.CharacterData.speed_forward * character.Input.Axis.x * Time.deltaTime,
                        character.CharacterData.speed_forward * character.Input.Axis.y * Time.deltaTime,
                        false
                    );
            }
        }

        return base.DoMove();
    }
}

public class GroundMovement_Player : ZendaRa.StrategyGameKit.GroundMovement
{
	/// <summary>
	/// The speeds are copied once in Init, so later changes to CharacterData do not affect walking.
	/// </summary>
	private float forwardSpeed;
	private float backSpeed;
	private PlayerInput playerInput;
	public override AnimationState AnimationState
	{
		get { return AnimationState.MOBILE0; }
	}

	public override void Reset()
	{
		base.Reset();
	}

	public override Movement Init(Character character)
	{
		playerInput = GetComponent<PlayerInput>();
		forwardSpeed = character.CharacterData.speed_forward;
		backSpeed = character.CharacterData.speed_back;
		return base.Init(character);
	}

	public override void GainingControl()
	{
        base.GainingControl();
	    ((Attacks_Player)character.Attacks).SkillController.PreviousAnimationOver = true;
	    ((JumpMovement_Common) character.Extension.JumpMovement).JumpStep = 0;
	}

	public override bool LosingControl()
	{
		return base.LosingControl();
	}

	public override bool DoMove()
	{
		// The axis is negative when moving left, so the product with backSpeed is negative too.
		// For example, an axis of -1 with backSpeed 3 at 60 fps moves -0.05 per frame.
		if (playerInput.HorizontalAxis > 0)
		{
			character.Extension.Translate(playerInput.HorizontalAxis * Time.deltaTime * forwardSpeed, 0, false);
            character.Extension.SwitchDirection(1);
		}
		else if (playerInput.HorizontalAxis < 0)
		{
			character.Extension.Translate(playerInput.HorizontalAxis * Time.deltaTime * backSpeed, 0, false);
			character.Extension.SwitchDirection(-1);
		}
		return base.DoMove();
	}
}

/*
 * Stores the current state of the jump, roll, action and three skill buttons, plus the axis
 * values, for a character to read. When a button is set to DOWN through its property, a private
 * flag is raised, and LateUpdate then resets that button to NONE. This makes DOWN last one frame:
 * code reading in Update sees it, and it is cleared before the next frame. The axis properties are
 * plain values and are never reset.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	public class BaseInput : MonoBehaviour
	{
		/// <summary>
		/// These flags record that a button was set to DOWN since the last LateUpdate.
		/// </summary>
		private bool actionButtonDown;
		private bool rollButtonDown;
		private bool skillButton1Down;
		private bool skillButton2Down;
		private bool skillButton3Down;
		private bool jumpButtonDown;

		/// <summary>
		/// Writing these fields directly, for example from a subclass, skips the DOWN flag, so
		/// LateUpdate does not clear the value.
		/// </summary>
		protected ButtonState jumpButton;
		protected ButtonState rollButton;
		protected ButtonState actionButton;
		protected ButtonState skill1Button;
		protected ButtonState skill2Button;
		protected ButtonState skill3Button;

		public virtual float HorizontalAxis { get; set; }
		public virtual int HorizontalAxisDigital { get; set; }
		public virtual ButtonState HorizontalAxisState { get; set; }
		public virtual float VerticalAxis { get; set; }
		public virtual int VerticalAxisDigital { get; set; }
		public virtual ButtonState VerticalAxisState { get; set; }
		public virtual Vector2 Axis { get; set; }
		public virtual ButtonState AxisState { get; set; }

		public virtual ButtonState JumpButton
		{
			get
			{
				return jumpButton;
			}
			set
			{
				// Only DOWN raises the flag. Any other state set here persists until the button is
				// set again.
				if (value == ButtonState.DOWN)
				{
					jumpButtonDown = true;
				}
				jumpButton = value;
			}
		}

		public virtual ButtonState RollButton
		{
			get
			{
				return rollButton;
			}
			set
			{
				if (value == ButtonState.DOWN)
				{
					rollButtonDown = true;
				}
				rollButton = value;
			}
		}

		public virtual ButtonState ActionButton
		{
			get
			{
				return actionButton;
			}
			set
			{
				if (value == ButtonState.DOWN)
				{
					actionButtonDown = true;
				}
				actionButton = value;
			}
		}

		public virtual ButtonState Skill1Button
		{
			get
			{
				return skill1Button;
			}
			set
			{
				if (value == ButtonState.DOWN)
				{
					skillButton1Down = true;
				}
				skill1Button = value;
			}
		}

		public virtual ButtonState Skill2Button
		{
			get
			{
				return skill2Button;
			}
			set
			{
				if (value == ButtonState.DOWN)
				{
					skillButton2Down = true;
				}
				skill2Button = value;
			}
		}

		public virtual ButtonState Skill3Button
		{
			get
			{
				return skill3Button;
			}
			set
			{
				if (value == ButtonState.DOWN)
				{
					skillButton3Down = true;
				}
				skill3Button = value;
			}
		}

		/// <summary>
		/// Clears each flagged button to NONE. For example, if JumpButton is set to DOWN in Update,
		/// readers in that frame see DOWN, and it is NONE afterwards. A button that was set to DOWN
		/// and then to another state in the same frame is still reset to NONE.
		/// </summary>
		void LateUpdate()
		{
			if (actionButtonDown)
			{
				actionButtonDown = false;
				actionButton = ButtonState.NONE;
			}
			if (rollButtonDown)
			{
				rollButtonDown = false;
				rollButton = ButtonState.NONE;
			}
			if (skillButton1Down)
			{
				skillButton1Down = false;
				skill1Button = ButtonState.NONE;
			}
			if (skillButton2Down)
			{
				skillButton2Down = false;
				skill2Button = ButtonState.NONE;
			}
			if (skillButton3Down)
			{
				skillButton3Down = false;
				skill3Button = ButtonState.NONE;
			}
			if (jumpButtonDown)
			{
				jumpButtonDown = false;
				jumpButton = ButtonState.NONE;
			}
		}
	}
}

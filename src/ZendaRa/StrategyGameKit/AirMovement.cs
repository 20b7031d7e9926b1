/*
 * Drives a character's jump and vertical motion each time DoMove is called. A jump starts whenever
 * the character is grounded, in the default state and not already jumping; no button is checked.
 * The launch speed comes from v = sqrt(-2 * gravity * height). While rising, the speed is
 * recomputed from the height left, so the character stops at the expected peak. Once past the peak
 * or falling, gravity is added every frame. The jumpStart flag is cleared only when control is
 * lost.
 */
using UnityEngine;
using System;

namespace ZendaRa.StrategyGameKit
{
    public class AirMovement : Movement
    {

        /// <summary>
        /// The horizontal speed.
        /// </summary>
        public float speed = 0;
        /// <summary>
        /// The initial velocity that will be applied when jumping.
        /// </summary>
        protected float initialVelocity;
        /// <summary>
        /// The amount of height the character will jump.
        /// </summary>
        public float jumpHeight;
        /// <summary>
        /// Indicates if the jump has started.
        /// </summary>
        protected bool jumpStart = false;
        /// <summary>
        /// The expected peak of the jump.
        /// </summary>
        protected float expectedJumpPeak;
        /// <summary>
        /// Indicates if the jumping animation should display.
        /// </summary>
        protected bool showJumpStartedAnimation = false;

        public AirMovement()
        {

        }

        public override Movement Init(Character character)
        {
            return base.Init(character);
        }

        void Start()
        {
            characterState = CharacterState.Default;
        }

        public override bool DoMove()
        {
            // The jump is applied before the moves, so its upward velocity is used in this same
            // call. DoMove always returns true.
            if (WantsJump())
            {
                DoJump();
            }
            MoveInX();
            MoveInY();
            return true;
        }

        public override void GainingControl()
        {
        }
        public override bool LosingControl()
        {
            // Clearing jumpStart here is the only way WantsJump can pass again after a jump.
            jumpStart = false;
            return false;
        }


        private bool WantsJump()
        {
            if (!this.enabled)
                return false;
            // Because jumpStart stays true after a jump, a grounded character does not jump again
            // until LosingControl runs.
            if (character.State == CharacterState.Default && character.Grounded && !jumpStart)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Performs the jump
        /// </summary>
        public void DoJump()
        {
            // Gravity must be negative for the root to be real; a positive product makes Math.Sqrt
            // return NaN. For example, gravity -20 and jumpHeight 2.5 give sqrt(100) = 10.
            initialVelocity = (float)Math.Sqrt(-2 * character.Gravity * jumpHeight);
            jumpStart = true;
            // The peak is measured from the character's height at the moment of the jump.
            expectedJumpPeak = character.transform.position.y + jumpHeight;
            character.SetVelocityY(initialVelocity);

        }

        protected void MoveInX()
        {
        }

        /// <summary>
        /// Moves the character along the y axis.
        /// </summary>
        protected void MoveInY()
        {
            // Apply gravity
            if (character.Grounded && character.Velocity.y <= 0)
            {
                // When grounded and not rising, vertical velocity is zeroed only if no jump has
                // started. While jumpStart is set, the velocity is left as it is.
                if (!jumpStart)
                {
                    character.SetVelocityY(0);
                }
            }
            else
            {
                // Make sure that the character doesn't fall down to a limit
                if (character.Velocity.y <= 0 || (expectedJumpPeak - character.transform.position.y <= 0))
                {
                    // This branch runs when falling or at or above the peak. For example, gravity
                    // -20 with a frame time of 0.02 adds -0.4 per frame.
                    character.AddVelocity(0, TimeManager.FrameTime * character.Gravity);
                }
                else
                {
                    // If the character is going up
                    // Make sure that the character doesn't go up more than the expected amount
                    float velocity = (float)Math.Sqrt(-2 * (expectedJumpPeak - character.transform.position.y) * character.Gravity);
                    // If the velocity is lesser than the smallest accepted amount
                    // Set the velocity to the minimum
                    if (velocity * TimeManager.FrameTime < 0.001f)
                        velocity = 0.001f / TimeManager.FrameTime;
                    // The speed comes from the height left to the peak. For example, 1.25 left
                    // with gravity -20 gives sqrt(50), about 7.07. Near the peak the speed is
                    // floored so each frame moves at least 0.001; with a frame time of 0.02 the
                    // floor is 0.05. This keeps the character creeping up until it passes the
                    // peak, after which gravity takes over.
                    character.SetVelocityY(velocity);
                }
            }
            // Moves the character by this frame's vertical displacement, using the velocity just
            // set or adjusted above.
            character.Translate(0, character.Velocity.y * TimeManager.FrameTime, true);
        }

        public override AnimationState AnimationState
        {
            get
            {
                if (showJumpStartedAnimation)
                {
                    return AnimationState.IDLE0;
                }
                return AnimationState.IDLE0;
            }
        }
    }
}

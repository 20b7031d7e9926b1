/*
 * Carries the chapter and chest state for the chest reward view.
 */
using UnityEngine;
namespace ZendaRa
{
    public class ChestRewardContext : BaseContext
    {
        public int chapter;
        public ChestState chestState;
        public static ChestRewardContext Instance;
        /// <summary>
        /// The parameterless form leaves chapter 0, chestState at its default and Instance
        /// unchanged; only the two-argument form sets Instance.
        /// </summary>
        public ChestRewardContext() : base(new UIType("View/HomeScene/ChestRewardView")) { }

        public ChestRewardContext(int chapter, ChestState chestState) : base(new UIType("View/HomeScene/ChestRewardView"))
        {
            Instance = this;
            this.chapter = chapter;
            this.chestState = chestState;
        }
    }
}

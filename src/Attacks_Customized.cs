using UnityEngine;
using System.Collections;
using ZendaRa.StrategyGameKit;
using ZendaRaKit.State;
using ZendaRa.Animation;
using ZendaRa.ObjectPools;
using ZendaRa.Timers;
using System.Collections.Generic;
using ZendaRaKit.StrategyGameKit;
using AnimationState = ZendaRa.StrategyGameKit.AnimationState;

public class Attacks_Customized:Attacks {
    public int AttackCount=0;
    /// <summary>
    /// 当前使用的是第几个技能
    /// </summary>
    /// <value>The current attack.</value>
    public int CurrentAttack{ get; set; }
    /// <summary>
    /// 技能状态
    /// </summary>
    private bool isAttacking;

    public List<Attack> AttackList ;
    public bool IsAttacking
    {
        get{ return isAttacking; }
    }
	/// <summary>
	/// 记录此次技能范围内受伤的角色
	/// </summary>
	public List<Character> ThisAttackDamagedCharacterList = new List<Character>();
    /// <summary>
    /// 技能信息参数类
    /// </summary>
   protected AttackReturnEventArgs AttackReturnEventArgs;

    public override AnimationState AnimationState {
        get {
            if (CurrentAttack ==0 || CurrentAttack==1) {
                return AttackList [CurrentAttack].attackData.animation;
            } else
                return AnimationState.IDLE0;
        }
    }

	/// <summary>
	/// 闪躲状态
	/// </summary>
	/// <value>The state of the roll.</value>
	public int RollState{ get; protected set; }


    //Attack相关
    public virtual void PrepareAttackData(Character target, int attackIndex) {

    }
    public virtual void PrepareAttackData(Vector3 targetPosition, int attackIndex) {
        
    }
	public override void Reset ()
	{
		base.Reset ();
		isAttacking = false;
	}
    public override void GainingControl() {
        base.GainingControl();
    }
    public override bool LosingControl() {
        return false;
    }
    public override Movement Init(Character character) {
        isAttacking = false;
        ThisAttackDamagedCharacterList = new List<Character>();
        AttackReturnEventArgs = new AttackReturnEventArgs();
       
        return base.Init(character);
    }
    public override bool DoMove() {
        return base.DoMove();
      
    }
    public override void Attack() {
        isAttacking = true;
    }
    public virtual void AddCD(float addTime) {
        for (var i = 0; i < AttackList.Count; i++) {
            AttackList [i].CurrentCD += addTime;
        }
    }
    public override bool WantsAttack() {
        return false;
    }

    public override void FinishAttack() {
        isAttacking = false;
    }
    public virtual void FinishAttackWithoutResetCD() {
        isAttacking = false;
    }
    protected override void DoAttack(AttackData attackData) {
		ThisAttackDamagedCharacterList.Clear ();
    }
    /// <summary>
    /// 掷骰子之前执行
    /// </summary>
    protected virtual void OnBeforeAttackRoll() {
	
		

    }
    /// <summary>
    /// 掷骰子之后执行
    /// </summary>
	protected virtual void OnAfterAttackRoll(){

	}

    /// <summary>
    /// 执行技能冷却
    /// </summary>
    public virtual void RunCD() {
    }

    /// <summary>
    /// 技能执行完毕
    /// </summary>
    public virtual void AttackOver() {
    }
   
	/// <summary>
	/// 发射弹道
	/// </summary>
	/// <returns>The lauch projectile.</returns>
	/// <param name="segmentArray">Segment array.</param>
	/// <param name="target">Target.</param>
	/// <param name="targetPosition">Target position.</param>
	/// <param name="attackDataId">Attack data id.</param>
	/// <param name="worldBase">World base.</param>
    protected virtual IEnumerator LauchProjectile(string[] segmentArray, Character target, Vector3 targetPosition,string attackDataId,bool worldBase = false) {
        yield break;
    }
	/// <summary>
	/// 发射伤害盒子
	/// </summary>
	/// <returns>The lauch damage box.</returns>
	/// <param name="segmentArray">Segment array.</param>
	/// <param name="attakDataId">Attack data id.</param>
    protected virtual IEnumerator LauchDamageBox(string[] segmentArray, string attakDataId) {
        yield break;
    }
	/// <summary>
	/// 发射伤害盒子
	/// </summary>
	/// <returns>The lauch damage box.</returns>
	/// <param name="segmentArray">Segment array.</param>
	/// <param name="targetPosition">Target position.</param>
	/// <param name="attackDataId">Attack data id.</param>
    protected virtual IEnumerator LauchDamageBox(string[] segmentArray, Vector3 targetPosition,string attackDataId) {
        yield break;
    }

    protected virtual IEnumerator PushCharacterDelay(float time,float parentShift,float parentShiftTime) {
		yield return Yielders.GetWaitForSeconds(time);

		character.PushCharacter (parentShift,parentShiftTime,character.Extension.FacingDirection);

    }
}

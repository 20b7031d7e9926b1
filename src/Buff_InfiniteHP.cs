/*
 * Buff that saves the target's max blood, then raises max and current blood to int.MaxValue.
 * Whenever an HP change leaves blood at or below zero, it refills blood to int.MaxValue. OnRemove
 * unsubscribes, puts back the saved max and lowers current blood to it.
 */
using System;
using ZendaRa.StrategyGameKit;

public class Buff_InfiniteHP : Buff
{
    private CharacterHurtBox hurtBox;
    private float realMaxHP;

    public override void Init(BuffInfo buffInfo, Character character_causer, Character character_goal)
    {
        base.Init(buffInfo, character_causer, character_goal);
        this.realMaxHP = character_goal.Extension.MaxBlood;
        character_goal.Extension.MaxBlood = int.MaxValue;
        character_goal.Extension.SetBlood(int.MaxValue, false);
        this.hurtBox = character_goal.Extension.CharacterHurtBox;
        this.hurtBox.ChangeHPEvent += new EventHandler<ChangeHPEventArgs>(this.OnHPChanged);
    }

    public override void OnRemove()
    {
        this.hurtBox.ChangeHPEvent -= new EventHandler<ChangeHPEventArgs>(this.OnHPChanged);
        this.character_goal.Extension.MaxBlood = this.realMaxHP;
        // Needed because blood sits near int.MaxValue while the buff is active and would otherwise
        // stay above the restored max.
        if (this.character_goal.Extension.Blood > this.realMaxHP)
        {
            this.character_goal.Extension.SetBlood(this.realMaxHP, false);
        }
    }

    private void OnHPChanged(object sender, EventArgs e)
    {
        if (this.character_goal.Extension.Blood <= 0f)
        {
            this.character_goal.Extension.SetBlood(int.MaxValue, false);
        }
    }
}

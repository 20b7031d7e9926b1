/*
 * Buff that adds each HP change reported by the target's hurt box onto the target's current blood
 * for as long as it is attached. Init subscribes to ChangeHPEvent and OnRemove unsubscribes, so
 * the two calls must be paired.
 */
using System;
using ZendaRa.StrategyGameKit;

public class Buff_InfiniteDefence : Buff
{
    private CharacterHurtBox hurtBox;

    public override void Init(BuffInfo buffInfo, Character character_causer, Character character_goal)
    {
        base.Init(buffInfo, character_causer, character_goal);
        this.hurtBox = character_goal.Extension.CharacterHurtBox;
        this.hurtBox.ChangeHPEvent += new EventHandler<ChangeHPEventArgs>(this.OnHPChanged);
    }

    public override void OnRemove()
    {
        // Removal with a new delegate works because delegates to the same method on the same
        // instance compare equal.
        this.hurtBox.ChangeHPEvent -= new EventHandler<ChangeHPEventArgs>(this.OnHPChanged);
    }

    private void OnHPChanged(object sender, EventArgs e)
    {
        this.character_goal.Extension.SetBlood(this.character_goal.Extension.Blood + ((ChangeHPEventArgs) e).changeValue, true);
    }
}

/*
 * Buff that disables every collider the target's ColliderController gathered in Init, and enables
 * them all again on removal.
 */
using ZendaRa.StrategyGameKit;

public class Buff_Invincible : Buff
{
    public override void Init(BuffInfo buffInfo, Character character_causer, Character character_goal)
    {
        base.Init(buffInfo, character_causer, character_goal);
        character_goal.Extension.ColliderController.HideAllColliders();
    }

    public override void OnRemove()
    {
        this.character_goal.Extension.ColliderController.ShowAllColliders();
    }
}

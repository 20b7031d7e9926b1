/*
 * Buff that turns the target's 2D collider into a trigger. On removal the collider becomes solid
 * again only if the lasting pass-through buff is not also present.
 */
using UnityEngine;
using ZendaRa.StrategyGameKit;

public class Buff_PassThrough_Temp : Buff
{
    public override void Init(BuffInfo buffInfo, Character character_causer, Character character_goal)
    {
        base.Init(buffInfo, character_causer, character_goal);
        character_goal.Extension.Collider2D.isTrigger = true;
    }

    public override void OnRemove()
    {
        // Mirrors Buff_PassThrough, so the collider stays a trigger until both buffs are gone.
        if (!base.character_goal.Extension.ContainsBuff(BuffType.Buff_PassThrough))
        {
            base.character_goal.Extension.Collider2D.isTrigger = false;
        }
    }
}

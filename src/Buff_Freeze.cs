/*
 * Base Init registers the buff first, so a freeze refused for a dead or immune target removes
 * itself from BuffList and destroys itself with frozen still false. Otherwise it shows the ice
 * sprite, pauses the animation bridge when there is one and requests BUFF_FROZEN. Thaw reverses
 * the sprite and pause once, from OnRemove at the end of the duration or from OnDestroy after a
 * forced removal.
 */
using ZendaRa.StrategyGameKit;

/// <summary>
/// 冰冻BUFF：显示冰块，停住动画，交给冰冻移动器（BUFF_FROZEN）直到BUFF结束；免疫冰冻或硬直的角色不受影响
/// </summary>
public class Buff_Freeze : Buff
{
    private bool frozen;

    public override void Init(BuffInfo buffInfo, Character character_causer, Character character_goal)
    {
        base.Init(buffInfo, character_causer, character_goal);
        if (character_goal.Extension.IsDead || character_goal.Extension.ContainsBuff(BuffType.Buff_AntiFreeze) || character_goal.Extension.ContainsBuff(BuffType.Buff_AntiFreeze_Temp) || character_goal.Extension.ContainsBuff(BuffType.Buff_AntiStiff))
        {
            character_goal.Extension.BuffList.Remove(this);
            Destroy(this);
            return;
        }
        frozen = true;
        character_goal.Extension.FrezzeSprite.gameObject.SetActive(true);
        // Characters without an AnimationBridge are still frozen by state, with no pause.
        if (character_goal.AnimationBridge != null)
        {
            character_goal.AnimationBridge.Pause();
        }
        character_goal.State = CharacterState.BUFF_FROZEN;
    }

    public override void OnRemove()
    {
        Thaw();
        // The state returns to IDLE_FIGHT only if nothing changed it away from BUFF_FROZEN
        // meanwhile, such as death.
        if (!character_goal.Extension.IsDead && character_goal.State == CharacterState.BUFF_FROZEN)
        {
            character_goal.State = CharacterState.IDLE_FIGHT;
        }
    }

    private void OnDestroy()
    {
        Thaw();
    }

    private void Thaw()
    {
        // The frozen flag keeps Thaw from running twice when OnRemove is followed by OnDestroy.
        if (!frozen)
        {
            return;
        }
        frozen = false;
        character_goal.Extension.FrezzeSprite.gameObject.SetActive(false);
        if (character_goal.AnimationBridge != null)
        {
            character_goal.AnimationBridge.UnPause();
        }
    }
}

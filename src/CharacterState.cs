/// <summary>
/// 角色请求的状态，Character 每帧据此切换到对应的移动器
/// </summary>
public enum CharacterState
{
    Default,
    IDLE_FIGHT,
    GROUND,
    ATTACK,//攻击中（Attacks 移动器）
    JUMP,
    ROLLING,
    DODGE,
    DAMAGE,
    BEAT_UP,//被击飞
    STAND_UP,
    BUFF_DIZZY,
    BUFF_FROZEN,
    DEAD
}

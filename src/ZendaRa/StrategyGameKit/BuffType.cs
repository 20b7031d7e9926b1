namespace ZendaRa.StrategyGameKit
{
    // 对应SkillTable.xml->BuffType
    public enum BuffType
    {
        None = 0,
        Buff_Rush = 1,// 冲锋
        Buff_FinalDamageChange = 2,//伤害变化
        Buff_FinalDamageChange_Distance = 3,//距离内伤害变化
        Buff_FinalDamageChange_Time = 4,//时间内伤害变化
        Buff_AutoCure = 5,//回血
        Buff_FirstAttackAward = 6,//首次攻击奖励
        Buff_CallSkeleton = 7,//召唤骷髅
        Buff_SuperArmor = 8,//霸体(无法被击退)
        Buff_PassThrough = 9,//穿透(不损失子弹的造成最大值伤害)
        Buff_PassThrough_Temp = 10,//暂时穿透
        Buff_SlowDown = 11,//减速
        Buff_Recover = 12,//恢复
        Buff_Freeze = 13,//冰冻
        Buff_Dizzy = 14,//眩晕
        Buff_AntiFreeze = 15,//免疫冰冻
        Buff_AntiFreeze_Temp = 16,//暂时免疫冰冻
        Buff_AntiDizzy = 17,//免疫眩晕
        Buff_ImmediatelyDie = 18,//即刻死亡
        Buff_Invincible = 19,//无敌（非禁止攻击，非霸体）
        Buff_InfiniteDefence = 20,//无限防御
        Buff_InfiniteHP = 21,//无限生命值（不禁止掉血，不变硬直）
        Buff_AntiStiff = 22,//免疫硬直（不变冻结 不眩晕）
    }
}

/*
 * Enums naming the AI animator layers, the AI audio clips and, for each AI animation state, the
 * clips that state can pick from. Most clip enums reserve 0 for Default, so an unassigned field
 * reads as Default. The same clip name can carry different numbers in different enums. For
 * example, M_wife_walk02 is 2 in AIChaseAnimName but 1 in AIExplorationAnimName, so a value must
 * not be cast from one enum to another by number.
 */
namespace FrameWork
{
    /// <summary>
    /// Ai动画层
    /// </summary>
    public enum AI_Animator_Layers
    {
        Base = 0,
        Layer1 = 1,
        Layer2 = 2,
    }

    /// <summary>
    /// Ai音效
    /// </summary>
    public enum AIAudioClip
    {
        Walk = 0,
        Threaten = 1,
        Jingxia = 2,
    }

    public enum AIAttackAnimName
    {
        Default = 0,
        M_wife_attack_stand = 1,
        M_wife_attack_down = 2,
    }

    public enum AIChaseAnimName
    {
        Default = 0,
        M_wife_walk01 = 1,
        M_wife_walk02 = 2,
    }

    public enum AICheckAnimName
    {
        Default = 0,
        M_wife_look = 1,
    }

    /// <summary>
    /// Unlike AIDieAnimName, this enum has no Default, so M_wife_death is 0 here and is also the
    /// value of an unassigned field.
    /// </summary>
    public enum AIDeathAnimName
    {
        M_wife_death = 0,
    }

    public enum AIDieAnimName
    {
        Default = 0,
        M_wife_death = 1,
    }

    public enum AIExplorationAnimName
    {
        Default = 0,
        M_wife_walk02 = 1,
    }

    public enum AIHitAnimName
    {
        Default = 0,
        Hit1 = 1,
        Hit2 = 2,
        Hit3 = 3,
    }

    public enum AIIdleAnimName
    {
        Default = 0,
        M_wife_idle_down = 1,
        M_wife_idle_teach = 2,
        M_wife_idle01 = 3,
        M_wife_idle02 = 4,
        M_wife_idle03 = 5,
    }

    public enum AISpecifiedAnimName
    {
        Default = 0,
        M_wife_born = 1,
        M_wife_get_up = 2,
        draw_end = 3,
        draw_ing = 4,
        idle = 5,
        up = 6,
        LookedUpWalk = 7,
        shouzhi = 8,
    }

    public enum AIThreatenAnimName
    {
        Default = 0,
        M_wife_howl = 1,
    }

    public enum AIWalkAnimName
    {
        Default = 0,
        M_wife_walk01 = 1,
        M_wife_walk02 = 2,
        move_01 = 3,
        move_02 = 4,
    }
}

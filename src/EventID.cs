/// <summary>
/// Lists the string names used to route game messages, grouped by module. Each nested class holds a
/// Group name for its module plus the event names that belong to it, so a sender and a listener
/// agree by using the same field. The values are static readonly strings, so they cannot be switch
/// case labels, and an event is identified only by its exact text.
/// </summary>
public static class EventID
{
    /// <summary>
    /// 实体模块
    /// </summary>
    public static class Entity
    {
        public static readonly string Group = "Entity";

        /// <summary>
        /// No event name repeats across the groups here, so a name does not clash even when read
        /// without its group.
        /// </summary>
        public static readonly string Create = "Create";

        public static readonly string Delete = "Delete";

        /// <summary>
        /// 改变模型
        /// </summary>
        public static readonly string ChangeModel = "ChangeModel";

        /// <summary>
        /// 死亡
        /// </summary>
        public static readonly string ActionDead = "ActionDead";
    }

    /// <summary>
    /// 游戏逻辑模块
    /// </summary>
    public static class GameLogic
    {
        public static readonly string Group = "GameLogic";

        /// <summary>
        /// 监听基础地板
        /// </summary>
        public static readonly string OnBaseTrigger = "OnBaseTrigger";

        /// <summary>
        /// 改变玩家状态
        /// </summary>
        public static readonly string OnChangePlayerState_Level1 = "OnChangePlayerState_Level1";

        /// <summary>
        /// Level_GameOver, NextLevel, AngainLevel and StopGame are not tied to one level, while the
        /// names below carry a level number and belong to that level alone.
        /// </summary>
        public static readonly string Level_GameOver = "Level_GameOver";

        public static readonly string NextLevel = "NextLevel";

        public static readonly string AngainLevel = "AngainLevel";

        public static readonly string StopGame = "StopGame";

        public static readonly string Level4_GameEnter = "Level4_GameEnter";

        public static readonly string Level4_GameTimeAction = "Level4_GameTimeAction";

        public static readonly string Level3_GameTimeAction = "Level3_GameTimeAction";

        public static readonly string Level6_GameTimeAction = "Level6_GameTimeAction";

        public static readonly string Level7_GameEnter = "Level7_GameEnter";

        public static readonly string Level8_GameTimeAction = "Level8_GameTimeAction";

        /// <summary>
        /// 第五关游戏任务
        /// </summary>
        public static readonly string Level5_GameTask = "Level5_GameTask";
    }

    /// <summary>
    /// 技能模块
    /// </summary>
    public static class Skill
    {
        public static readonly string Group = "Skill";

        public static readonly string CDBegin = "CDBegin";

        public static readonly string Damage = "Damage";
    }

    /// <summary>
    /// UI消息
    /// </summary>
    public static class UI
    {
        public static readonly string Group = "UI";

        /// <summary>
        /// 摇杆事件
        /// </summary>
        public static readonly string JoyStickTouch = "JoyStickTouch";
    }
}

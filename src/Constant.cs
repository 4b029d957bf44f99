/*
 * Gathers the game's fixed names and values into nested static classes, so gameplay code can name
 * sounds, cameras, layers, asset paths, level goals, update priorities, animation states and tags
 * by field instead of by literal string. Most members are plain values with no behaviour. The
 * exceptions are the Layer ids, which are looked up from the project's layer table once, when the
 * Layer class is first initialized, and the Path methods, which turn a short name into a full
 * project asset path. UnityEngine is imported for Vector3 and LayerMask. Every name here must
 * match the project's assets and settings exactly, since nothing in this file checks them.
 */
using UnityEngine;

public static class Constant
{
    /// <summary>
    /// 音频名称
    /// </summary>
    public static class Audio
    {
        /// <summary>
        /// Each value is a bare clip name with no folder or extension; given to Path.GetAudioClip,
        /// "bgm1" becomes "Assets/App/Audio/bgm1.mp3". These are static readonly rather than const,
        /// so they cannot be used as switch case labels or attribute arguments.
        /// </summary>
        public static readonly string Audio_bgm1 = "bgm1";
        public static readonly string Audio_bgm2 = "bgm2";
        public static readonly string Audio_button = "button";
        public static readonly string Audio_zhujue_ku = "zhujue_ku";
        public static readonly string Audio_boss_ganmoyv = "boss_ganmoyv";
        public static readonly string Audio_jingshi = "jingshi";
        public static readonly string Audio_win = "win";
        public static readonly string Audio_lose = "lose";
        public static readonly string Audio_zhujue_xiangliao = "zhujue_xiangliao";
        public static readonly string Audio_zhujue_water = "zhujue_water";
        public static readonly string Audio_zhujue_qinghua1 = "zhujue_qinghua1";
        public static readonly string Audio_zhujue_qinghua2 = "zhujue_qinghua2";
        public static readonly string Audio_zhujue_qinghua3 = "zhujue_qinghua3";
        public static readonly string Audio_zhujue_qinghua4 = "zhujue_qinghua4";
        public static readonly string Audio_xiaomei_zhenhuai = "xiaomei_zhenhuai";
        public static readonly string Audio_xiaomei_zhenhao = "xiaomei_zhenhao";
        public static readonly string Audio_boss_bucuo = "boss_bucuo";
        /// <summary>
        /// Holds the same string as Audio_boss_ganmoyv, so both fields name one clip, while
        /// Audio_boss_ganmoyv2 names a separate one.
        /// </summary>
        public static readonly string Audio_boss_ganmoyv3 = "boss_ganmoyv";
        public static readonly string Audio_zhujue_xiao = "zhujue_xiao";
        /// <summary>
        /// Shares the value "zhujue_water" with Audio_zhujue_water, so both fields resolve to the
        /// same clip and the same path.
        /// </summary>
        public static readonly string Audio_zhujue_Kafei = "zhujue_water";
        public static readonly string Audio_zhujue_ea = "zhujue_ea";
        public static readonly string Audio_zhujue_kafeia = "zhujue_kafeia";
        public static readonly string Audio_zhujue_shuang = "zhujue_shuang";
        public static readonly string Audio_boss_ganmoyv2 = "boss_ganmoyv2";
        public static readonly string Audio_boss_nalaiba = "boss_nalaiba";
        public static readonly string Audio_zhujue_matong = "zhujue_matong";
        public static readonly string Audio_daojishi = "daojishi";
        public static readonly string Audio_daojishi2 = "daojishi2";
        public static readonly string Audio_zhujue_yyds = "zhujue_yyds";
        public static readonly string Audio_zhujue_eat = "zhujue_eat";
        public static readonly string Audio_weibolu = "weibolu";
        public static readonly string Audio_zhujue_yincha = "zhujue_yincha";
        /// <summary>
        /// Same value as Audio_zhujue_shuang, so either field yields one clip.
        /// </summary>
        public static readonly string Audio_zhujue_shuang6 = "zhujue_shuang";

        /// <summary>
        /// 厕所第七关，boss角色培训的声音
        /// </summary>
        public static readonly string Audio_boss_jiaban = "boss_jiaban";

        /// <summary>
        /// 第七关，电梯口老板角色安慰的声音
        /// </summary>
        public static readonly string Audio_zhuguan_jiaban = "zhuguan_jiaban";

        /// <summary>
        /// 第七关，下班时候的声音
        /// </summary>
        public static readonly string Audio_zhujue_xiabanla = "zhujue_xiabanla";
    }

    /// <summary>
    /// 相机数值
    /// </summary>
    public static class Camera
    {
        /// <summary>
        /// Each level has a position vector and a rotation vector. Inside Constant, the name Camera
        /// refers to this nested class and not to UnityEngine.Camera, so the engine type must be
        /// written with its namespace here. Every height is 24 except level 4 (20) and level 7
        /// (27.779).
        /// </summary>
        public static readonly Vector3 level_1_cameraPos = new Vector3(7.080098f, 24f, -2.470504f);
        /// <summary>
        /// The rotation is stored as three angles in a Vector3. Across all levels only X and Y
        /// change, Z is always 0, and Y is always -90, 0 or 90.
        /// </summary>
        public static readonly Vector3 level_1_cameraRotate = new Vector3(74.119f, -90f, 0);

        public static readonly Vector3 level_2_cameraPos = new Vector3(75.7f, 24f, 27.5f);
        public static readonly Vector3 level_2_cameraRotate = new Vector3(70, -90, 0);

        public static readonly Vector3 level_3_cameraPos = new Vector3(14.2f, 24f, 17.6f);
        public static readonly Vector3 level_3_cameraRotate = new Vector3(62.46f, 0, 0);

        public static readonly Vector3 level_4_cameraPos = new Vector3(0, 20, 22.72f);
        public static readonly Vector3 level_4_cameraRotate = new Vector3(78.5f, -90, 0);

        public static readonly Vector3 level_5_cameraPos = new Vector3(14.3f, 24f, 22.7f);
        public static readonly Vector3 level_5_cameraRotate = new Vector3(75.7f, 0, 0);

        /// <summary>
        /// Level 6 repeats level 2's position and rotation exactly, but as separate fields, so
        /// editing one pair does not move the other.
        /// </summary>
        public static readonly Vector3 level_6_cameraPos = new Vector3(75.7f, 24f, 27.5f);
        public static readonly Vector3 level_6_cameraRotate = new Vector3(70, -90, 0);

        public static readonly Vector3 level_7_cameraPos = new Vector3(14.45f, 27.779f, 21.44f);
        public static readonly Vector3 level_7_cameraRotate = new Vector3(70, 0, 0);

        /// <summary>
        /// Level 8 is the only level with a negative X position and the only one whose Y rotation
        /// is 90.
        /// </summary>
        public static readonly Vector3 level_8_cameraPos = new Vector3(-34, 24f, 75f);
        public static readonly Vector3 level_8_cameraRotate = new Vector3(76f, 90f, 0);
    }

    /// <summary>
    /// Layer层级
    /// </summary>
    public static class Layer
    {
        /// <summary>
        /// 默认层级
        /// </summary>
        public const string DefaultLayerName = "Default";

        /// <summary>
        /// UI层级
        /// </summary>
        public const string UILayerName = "UI";

        /// <summary>
        /// 地图层级
        /// </summary>
        public const string MapLayerName = "Map";

        /// <summary>
        /// 角色层级
        /// </summary>
        public const string characterLayerName = "Character";

        /// <summary>
        /// 玩家层
        /// </summary>
        public const string characterHeroLayerName = "CharacterHero";

        /// <summary>
        /// 怪物层
        /// </summary>
        public const string characterMonsterLayerName = "CharacterMonster";

        /// <summary>
        /// 阻挡层
        /// </summary>
        public const string ZudangLayerName = "Trigger_Zudang";

        /// <summary>
        /// 投掷物层级
        /// </summary>
        public const string MissileLayerName = "Missile";

        /// <summary>
        /// 默认层级
        /// </summary>
        public static readonly int DefaultLayerId = LayerMask.NameToLayer(DefaultLayerName);

        /// <summary>
        /// UI
        /// </summary>
        public static readonly int UILayerId = LayerMask.NameToLayer(UILayerName);

        /// <summary>
        /// 地图
        /// </summary>
        public static readonly int MapLayerId = LayerMask.NameToLayer(MapLayerName);

        /// <summary>
        /// 角色
        /// </summary>
        public static readonly int CharacterLayerId = LayerMask.NameToLayer(characterLayerName);
        /// <summary>
        /// Each Id field is filled by LayerMask.NameToLayer from the matching name above when the
        /// Layer class is first initialized, and a name missing from the project's layer settings
        /// gives -1. The result is a layer index from 0 to 31, not a bit mask, so a raycast or
        /// culling mask needs 1 &lt;&lt; CharacterHeroLayerId.
        /// </summary>
        public static readonly int CharacterHeroLayerId = LayerMask.NameToLayer(characterHeroLayerName);
        /// <summary>
        /// Because the lookup is by name, renaming the CharacterMonster layer in the project
        /// settings without also changing characterMonsterLayerName leaves this at -1. A comparison
        /// with gameObject.layer then never matches.
        /// </summary>
        public static readonly int CharacterMonsterLayerId = LayerMask.NameToLayer(characterMonsterLayerName);

        /// <summary>
        /// 阻挡
        /// </summary>
        public static readonly int ZudangLayerId = LayerMask.NameToLayer(ZudangLayerName);

        /// <summary>
        /// 投掷物
        /// </summary>
        public static readonly int MissileLayerId = LayerMask.NameToLayer(MissileLayerName);
    }

    /// <summary>
    /// Inside Constant, this nested Path hides System.IO.Path, so library path helpers need their
    /// full name here. Every method fills a fixed template to return a project-relative asset path,
    /// and none of them checks that the asset exists or that its argument is non-empty.
    /// </summary>
    public static class Path
    {
        public static string GetScenesPath(string _name)
        {
            // Puts the name in the scenes folder and adds the .unity extension, so "Level1" gives
            // "Assets/App/Scenes/Level1.unity". A name that already ends in .unity would get the
            // extension twice.
            return Utility.Text.Format("Assets/App/Scenes/{0}.unity", _name);
        }

        /// <summary>
        /// 获取配置表路径
        /// </summary>
        /// <returns></returns>
        public static string GetTablePath()
        {
            // The single table file has a .bytes extension, which Unity imports as a TextAsset
            // whose raw bytes can be read.
            return "Assets/App/Table/table.bytes";
        }

        public static string GetSprite_Hero(string _name)
        {
            // Adds the heroicon_ prefix, so "3" gives "Assets/App/UI/Hero_Img/heroicon_3.png".
            return Utility.Text.Format("Assets/App/UI/Hero_Img/heroicon_{0}.png", _name);
        }

        public static string GetEffect(string level, string _name)
        {
            // The level is passed as a string and written straight after "Level" with no
            // separator, so level "5" and name "Fan" give "Assets/App/Prefab/Level5/Fan.prefab".
            return Utility.Text.Format("Assets/App/Prefab/Level{0}/{1}.prefab", level, _name);
        }

        public static string GetLevelEffect(string level)
        {
            // Returns a prefab named after the level, stored beside the per-level folder that
            // GetEffect uses, so "5" gives "Assets/App/Prefab/Level5.prefab".
            return Utility.Text.Format("Assets/App/Prefab/Level{0}.prefab", level);
        }

        /// <summary>
        /// 投掷物路径
        /// </summary>
        /// <param name="_name"></param>
        /// <returns></returns>
        public static string GetMissile(string _name)
        {
            // All missile prefabs share one folder whatever the level, so "Cup" gives
            // "Assets/App/Prefab/Missile/Cup.prefab".
            return Utility.Text.Format("Assets/App/Prefab/Missile/{0}.prefab", _name);
        }

        public static string GetAudioClip(string _name)
        {
            // Always appends .mp3, so each Audio value must name an mp3 file in Assets/App/Audio.
            // A clip in any other format cannot be reached through this method.
            return Utility.Text.Format("Assets/App/Audio/{0}.mp3", _name);
        }
    }

    /// <summary>
    /// 关卡标题
    /// </summary>
    public static class Title
    {
        /// <summary>
        /// Goal text for each level, one field per level from 1 to 8. The times written in the
        /// text, 30 or 60 seconds, are display wording only, and nothing in this class reads them
        /// as numbers.
        /// </summary>
        public static readonly string level1 = "与前台小美聊天30秒";
        public static readonly string level2 = "躲避老板安全到达工位";
        public static readonly string level3 = "60秒内，把咖啡带到工位";
        public static readonly string level4 = "灵活更换厕所，坚持摸鱼30秒";
        public static readonly string level5 = "找到同事的盒饭，用微波炉加热并吃掉";
        public static readonly string level6 = "60秒内，带着奶茶回到工位";
        public static readonly string level7 = "躲避要求加班的老板，进入电梯";
        public static readonly string level8 = "在WIFI信号区，玩游戏60秒";
    }

    /// <summary>
    /// 根节点Update函数执行事件 数值越小越优先
    /// </summary>
    public static class UpdateOrder
    {
        /// <summary>
        /// Lower values run earlier: the player controller at 0 runs before entity behaviours at 1,
        /// and both run before default UI at 10. Values 2 to 9 are unused, which leaves room for
        /// new steps between entities and UI without renumbering.
        /// </summary>
        public static readonly int PlayerController = 0;

        public static readonly int EntityBehaviour = 1;

        public static readonly int UI_Default = 10;
        
    }

    /// <summary>
    /// Inside Constant, the name Animator refers to this class and not to UnityEngine.Animator.
    /// Each value repeats its field name exactly, including case. Because these are const, each
    /// string is copied into the calling code at compile time, so a changed value takes effect only
    /// after callers are rebuilt. The player1 names cover the hero's actions and
    /// anim_player4_zhuaren covers catching, while the two SO_Wall_Elevator entries open and close
    /// the elevator doors.
    /// </summary>
    public static class Animator
    {
        /// <summary>
        /// 拍一拍
        /// </summary>
        public const string anim_player1_pao1 = "anim_player1_pao1";

        /// <summary>
        /// 走路1
        /// </summary>
        public const string anim_player1_zou1 = "anim_player1_zou1";

        /// <summary>
        /// 走路2
        /// </summary>
        public const string anim_player1_zou2 = "anim_player1_zou2";

        /// <summary>
        /// 办公
        /// </summary>
        public const string anim_player1_bangong = "anim_player1_bangong";

        /// <summary>
        /// 背靠1
        /// </summary>
        public const string anim_player1_beikua1 = "anim_player1_beikua1";

        /// <summary>
        /// 被抓1
        /// </summary>
        public const string anim_player1_beizhua1 = "anim_player1_beizhua1";

        /// <summary>
        /// 被抓2
        /// </summary>
        public const string anim_player1_beizhua2 = "anim_player1_beizhua2";

        /// <summary>
        /// 吃
        /// </summary>
        public const string anim_player1_chi = "anim_player1_chi";

        /// <summary>
        /// 待机
        /// </summary>
        public const string anim_player1_daiji1 = "anim_player1_daiji1";

        /// <summary>
        /// 躲藏
        /// </summary>
        public const string anim_player1_duocang = "anim_player1_duocang";

        /// <summary>
        /// 接水
        /// </summary>
        public const string anim_player1_jieshui = "anim_player1_jieshui";

        /// <summary>
        /// 烤枪
        /// </summary>
        public const string anim_player1_kaoqiang = "anim_player1_kaoqiang";

        /// <summary>
        /// 聊天1
        /// </summary>
        public const string anim_player1_liaotian1 = "anim_player1_liaotian1";

        /// <summary>
        /// 操作
        /// </summary>
        public const string anim_player1_caozuo1 = "anim_player1_caozuo1";

        /// <summary>
        /// 抓人
        /// </summary>
        public const string anim_player4_zhuaren = "anim_player4_zhuaren";

        /// <summary>
        /// 开门
        /// </summary>
        public const string SO_Wall_Elevator_Kai = "SO_Wall_Elevator_Kai";

        /// <summary>
        /// 关门
        /// </summary>
        public const string SO_Wall_Elevator_Guan = "SO_Wall_Elevator_Guan";
    }

    /// <summary>
    /// 物体标签
    /// </summary>
    public static class Tag
    {
        /// <summary>
        /// 玩家标记
        /// </summary>
        public const string Player = "Player";

        /// <summary>
        /// 玩家抱着背包
        /// </summary>
        public const string PlayerBeizi = "PlayerBeizi";

        /// <summary>
        /// 玩家抓着风扇
        /// </summary>
        public const string PlayerFan = "PlayerFan";

        /// <summary>
        /// 奶茶标记
        /// </summary>
        public const string PlayerNaiCha = "PlayerNaicha";

        /// <summary>
        /// 手机
        /// </summary>
        public const string PlayerShouji = "PlayerShouji";

        /// <summary>
        /// 第一关NPC标记
        /// </summary>
        public const string Level1_NPCTagName = "Level1_NPC";

        /// <summary>
        /// 第一关前台标记
        /// </summary>
        public const string Level1_QiantaiTagName = "Level1_qiantai";

        /// <summary>
        /// 第一关工位标记
        /// </summary>
        public const string Level1_GongweiTagName = "Level1_Gongwei";

        /// <summary>
        /// 第一关饮水机标记
        /// </summary>
        public const string Level1_YinshuiTagName = "Level1_Yinshui";

        /// <summary>
        /// 第一关聊天标记
        /// </summary>
        public const string Level1_LiaoTianTagName = "Level1_LiaoTian";

        /// <summary>
        /// 第二关镜像NPC_1标记
        /// </summary>
        public const string Level2_NPC_1 = "Level2_NPC_1";

        /// <summary>
        /// 第二关镜像NPC_2标记
        /// </summary>
        public const string Level2_NPC_2 = "Level2_NPC_2";

        /// <summary>
        /// 第二关镜像NPC_3标记
        /// </summary>
        public const string Level2_NPC_3 = "Level2_NPC_3";

        /// <summary>
        /// 第二关玩家初始位置
        /// </summary>
        public const string Level2_StartPos = "Level2_StartPos";

        /// <summary>
        /// 第二关工位标志
        /// </summary>
        public const string Level2_GongweiTagName = "Level2_Gongwei";

        /// <summary>
        /// 第二关饮水机标志
        /// </summary>
        public const string Level2_YinshuiTagName = "Level2_Yinshui";

        /// <summary>
        /// 第二关电梯标志
        /// </summary>
        public const string Level2_Dianti = "Level2_Dianti";

        /// <summary>
        /// 第二关饮水机位置标志
        /// </summary>
        public const string Level2_Yinshuiji = "Level2_Yinshuiji";

        /// <summary>
        /// 第三关安全NPC_1标记
        /// </summary>
        public const string Level3_NPC_1 = "Level3_NPC_1";

        /// <summary>
        /// 第三关安全NPC_2标记
        /// </summary>
        public const string Level3_NPC_2 = "Level3_NPC_2";

        /// <summary>
        /// 第三关工位标记
        /// </summary>
        public const string Level3_GongweiTagName = "Level3_Gongwei";

        /// <summary>
        /// 休闲区标记
        /// </summary>
        public const string Level3_JieKaFeiTagName = "Level3_JieKaFei";

        /// <summary>
        /// 第四关安全NPC_1标记
        /// </summary>
        public const string Level4_NPC_1 = "Level4_NPC_1";

        /// <summary>
        /// 第四关玩家初始位置
        /// </summary>
        public const string Level4_StartPos = "Level4_StartPos";

        /// <summary>
        /// 第四关厕所碰撞检测范围
        /// </summary>
        public const string Level4_WCCollider = "Level4_WCCollider";

        /// <summary>
        /// 第五关NPC1
        /// </summary>
        public const string Level5_NPC_1 = "Level5_NPC_1";

        /// <summary>
        /// 第五关NPC2
        /// </summary>
        public const string Level5_NPC_2 = "Level5_NPC_2";

        /// <summary>
        /// 第五关NPC3
        /// </summary>
        public const string Level5_NPC_3 = "Level5_NPC_3";

        /// <summary>
        /// 第五关玩家位置
        /// </summary>
        public const string Level5_StartPos = "Level5_StartPos";

        /// <summary>
        /// 第五关工位
        /// </summary>
        public const string Level5_Gongwei = "Level5_Gongwei";

        /// <summary>
        /// 第五关饭1
        /// </summary>
        public const string Level5_JieFan1 = "Level5_JieFan1";

        /// <summary>
        /// 第五关饭2
        /// </summary>
        public const string Level5_JieFan2 = "Level5_JieFan2";

        /// <summary>
        /// 第五关饭3
        /// </summary>
        public const string Level5_JieFan3 = "Level5_JieFan3";

        /// <summary>
        /// 第五关加热1
        /// </summary>
        public const string Level5_Fan1 = "Level5_Fan1";

        /// <summary>
        /// 第五关加热2
        /// </summary>
        public const string Level5_Fan2 = "Level5_Fan2";

        /// <summary>
        /// 第五关加热3
        /// </summary>
        public const string Level5_Fan3 = "Level5_Fan3";

        /// <summary>
        /// 第五关微波炉
        /// </summary>
        public const string Level5_WeiBolu1 = "Level5_WeiBolu1";

        /// <summary>
        /// 第六关位置
        /// </summary>
        public const string Level6_StartPos = "Level6_StartPos";

        /// <summary>
        /// 第六关NPC1
        /// </summary>
        public const string Level6_NPC_1 = "Level6_NPC_1";

        /// <summary>
        /// 第六关摄像机
        /// </summary>
        public const string Level6_Shexiangji = "Level6_Shexiangji";

        /// <summary>
        /// 第六关接奶茶
        /// </summary>
        public const string Level6_JieNaicha = "Level6_JieNaicha";

        /// <summary>
        /// 第六关奶茶
        /// </summary>
        public const string Level6_NaiCha = "Level6_NaiCha";

        /// <summary>
        /// 第六关工位
        /// </summary>
        public const string Level6_Gongwei = "Level6_Gongwei";

        /// <summary>
        /// 第七关NPC1
        /// </summary>
        public const string Level7_NPC_1 = "Level7_NPC_1";

        /// <summary>
        /// 第七关NPC2
        /// </summary>
        public const string Level7_NPC_2 = "Level7_NPC_2";

        /// <summary>
        /// 第七关NPC3
        /// </summary>
        public const string Level7_NPC_3 = "Level7_NPC_3";

        /// <summary>
        /// 第七关工位标记
        /// </summary>
        public const string Level7_GongweiTagName = "Level7_Gongwei";

        /// <summary>
        /// 第七关NPC1初始位置
        /// </summary>
        public const string Level7_NPC_1_StartPos = "Level7_NPC_1_StartPos";

        /// <summary>
        /// 第8关NPC1
        /// </summary>
        public const string Level8_NPC_1 = "Level8_NPC_1";

        /// <summary>
        /// 第八关NPC2
        /// </summary>
        public const string Level8_NPC_2 = "Level8_NPC_2";

        /// <summary>
        /// 第八关工位标记
        /// </summary>
        public const string Level8_GongweiTagName = "Level8_Gongwei";

        /// <summary>
        /// 第8关wifi标记
        /// </summary>
        public const string Level8_Wifi = "Level8_Wifi";
    }
}

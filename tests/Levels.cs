// Test helpers for the levels: builds the least of a level prefab and of the player prefab that
// the level's code looks up, puts them into the VFS table as the asset files would hold them, and
// plays the level as the program and UI_JoyStick drive it.
using TinaX;
using TinaX.VFSKit.Internal;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class LevelMap
{
    readonly int level;
    public readonly GameObject Root;

    public LevelMap(int level)
    {
        this.level = level;
        Root = new GameObject("Level" + level);
    }

    public GameObject Child(string name, float x, float z, string tag = "Untagged", Transform parent = null)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent ?? Root.transform, false);
        go.transform.position = new Vector3(x, 0, z);
        return go;
    }

    public GameObject Spot(string tag, float x, float z) => Child(tag, x, z, tag);

    /// <summary>A patrolling worker: an agent, an Animator child and the "Field" sight cone.</summary>
    public GameObject Npc(string tag, float x, float z)
    {
        GameObject npc = Spot(tag, x, z);
        npc.AddComponent<NavMeshAgent>();
        Child("Model", x, z, parent: npc.transform).AddComponent<Animator>();
        Child("Field", x, z, parent: npc.transform).AddComponent<MeshRenderer>();
        return npc;
    }

    /// <summary>A worker that starts at the first point of its waypoints, which lie under a holder of that name.</summary>
    public void Patrol(string npcTag, string pathName, params float[] xz)
    {
        Npc(npcTag, xz[0], xz[1]);
        Path(pathName, xz);
    }

    /// <summary>This level's workers 1..count, the first on the given waypoints if any, the others patrolling far off.</summary>
    public void Workers(int count, float[] first = null)
    {
        for (int i = 1; i <= count; i++)
        {
            float[] way = i == 1 && first != null ? first : new float[] { 40 + i * 10, 40, 40 + i * 10, 50 };
            Patrol("Level" + level + "_NPC_" + i, "Level_" + level + "_Npc_" + i + "_Path", way);
        }
    }

    public void Path(string name, params float[] xz)
    {
        GameObject holder = Child(name, 0, 0);
        for (int i = 0; i < xz.Length; i += 2)
            Child("Point" + i / 2, xz[i], xz[i + 1], parent: holder.transform).AddComponent<path>();
    }

    public GameObject Trigger(string name, string tag, float x, float z, float size, Transform parent = null)
    {
        GameObject go = Child(name, x, z, tag, parent);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(size, 2, size);
        return go;
    }

    /// <summary>Puts the level and the player into the VFS table, as Level{n}.prefab and Level1/Player.prefab.</summary>
    public void Put()
    {
        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<CharacterController>();
        new GameObject("Model").AddComponent<Animator>().transform.SetParent(player.transform);
        foreach (string prop in new[] { "PlayerBeizi", "PlayerFan", "PlayerNaicha", "PlayerShouji" })
            new GameObject(prop) { tag = prop }.transform.SetParent(player.transform);
        AssetTable.Put(Constant.Path.GetEffect("1", "Player"), player);
        AssetTable.Put(Constant.Path.GetLevelEffect(level.ToString()), Root);
    }
}

public static class Play
{
    static int level;

    public static GameLogic Logic => XCore.MainInstance == null ? null : (GameLogic)Game.Service<IGameLogic>();

    public static PlayerControllerBase Player => Logic.GetPlayerController();

    /// <summary>Starts the game, picks the level before PlayGame builds it, and waits for its player.</summary>
    public static void Start(LevelMap map, int levelIndex)
    {
        level = levelIndex;
        map.Put();
        Game.Until(() => Logic?.GetGameData() != null);
        Logic.GetGameData().LevelIndex = levelIndex;
        Game.Until(() => Player != null);
        EngineLoop.Step();
    }

    public static void Click(string screen, string button) =>
        Game.Part(screen, button).GetComponent<Button>().onClick.Invoke();

    /// <summary>Main menu Play, the task screen's close, then the HUD's hint, as a player taps them.</summary>
    public static void OpenHud()
    {
        Game.Until(() => Game.Screen("ui_Main") != null);
        Click("ui_Main", "btn_1");
        Game.Until(() => Game.Screen("ui_Task") != null);
        Click("ui_Task", "btn_close");
        Game.Until(() => Game.Screen("ui_Game") != null);
        Click("ui_Game", "bg");
        Game.Until(() => Game.Screen("ui_JoyStick") != null);
    }

    /// <summary>The stick direction that makes this level's player walk along the world direction.</summary>
    public static Vector2 Stick(Vector3 world)
    {
        switch (level)
        {
            case 3:
            case 5:
            case 7:
                return new Vector2(world.x, world.z);
            case 8:
                return new Vector2(-world.z, world.x);
            default:
                return new Vector2(world.z, -world.x);
        }
    }

    /// <summary>Holds the stick toward a world point until the player gets there, then lets go, as UI_JoyStick does.</summary>
    public static void WalkTo(float x, float z)
    {
        Vector3 way = new Vector3(x, 0, z) - Player.transform.position;
        way.y = 0;
        XEvent.Call(EventID.UI.JoyStickTouch, true, EventID.UI.Group);
        Player.SetJoyStickPos(Stick(way.normalized));
        EngineLoop.Run(way.magnitude / 6f);
        Player.SetJoyStickPos(Vector2.zero);
        XEvent.Call(EventID.UI.JoyStickTouch, false, EventID.UI.Group);
    }

    /// <summary>Waits until the player is caught (its caught pose), then for the game over two seconds later.</summary>
    public static bool CaughtThenResult(float maxSeconds)
    {
        Game.Until(() => Posed("anim_player1_beizhua1"), maxSeconds);
        EngineLoop.Run(1.5f);
        Assert.False(Over);
        return Result(1f);
    }

    /// <summary>Whether the model under this object, the player's by default, plays this animation state now.</summary>
    public static bool Posed(string state, Component on = null) =>
        (on ?? Player).GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

    public static bool Over => Game.Screen("ui_over") != null;

    /// <summary>Waits for ui_over and says whether it shows a win.</summary>
    public static bool Result(float maxSeconds)
    {
        Game.Until(() => Over, maxSeconds);
        Transform over = Game.Screen("ui_over").transform;
        Assert.NotEqual(over.Find("win").gameObject.activeSelf, over.Find("lose").gameObject.activeSelf);
        return over.Find("win").gameObject.activeSelf;
    }
}

/*
 * Exercises small scene parts and static helpers against the stub engine: prop components that set
 * animator states or hide renderers, elevator triggers that react to the Player tag, the
 * sight-cone check, distance and rotation helpers, path and text formatting, hierarchy extensions,
 * and the line and 7-bit integer readers. Scene tests call StubWorld.Reset first so objects from
 * an earlier test do not leak in. They then advance frames with EngineLoop.Step, since component
 * start-up and deferred destroys only show after a step.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PartsTests
{
    /// <summary>
    /// Builds a positioned object with a BoxCollider; the elevator checks need trigger boxes, while
    /// the sight check needs a solid one that can block the view.
    /// </summary>
    static GameObject Box(string name, Vector3 at, string tag = "Untagged", bool trigger = false)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = at;
        go.AddComponent<BoxCollider>().isTrigger = trigger;
        return go;
    }

    [Fact]
    public void PropsPlayTheirPosesAndDoorsAndHide()
    {
        StubWorld.Reset();
        var desk = new GameObject("Desk");
        Animator pose = desk.AddComponent<Animator>();
        desk.AddComponent<BanGong>();
        var elevator = new GameObject("Elevator") { tag = "Level2_Dianti" };
        Animator doors = elevator.AddComponent<Animator>();
        Box("Open", new Vector3(0, 0, 0), trigger: true).AddComponent<DiantiKai>();
        Box("Close", new Vector3(10, 0, 0), trigger: true).AddComponent<DiantiGuan>();
        var hidden = new GameObject("Hidden");
        MeshRenderer look = hidden.AddComponent<MeshRenderer>();
        Hideable hideable = hidden.AddComponent<Hideable>();
        var stranger = new GameObject("Stranger");
        stranger.AddComponent<CharacterController>();
        // One step lets the new components run their start-up before anything is checked.
        EngineLoop.Step();

        Assert.True(pose.GetCurrentAnimatorStateInfo(0).IsName("anim_player1_bangong"));
        // The renderer is hidden after the first step and shows only once OnFOVEnter is called.
        Assert.False(look.enabled);
        hideable.OnFOVEnter();
        Assert.True(look.enabled);

        // The stranger stands at the origin inside the Open trigger but has no Player tag, so the
        // doors must still not open.
        EngineLoop.Step();
        Assert.False(doors.GetCurrentAnimatorStateInfo(0).IsName("SO_Wall_Elevator_Kai"));
        var player = new GameObject("Player") { tag = "Player" };
        player.transform.position = new Vector3(20, 0, 0);
        player.AddComponent<CharacterController>();
        // The player appears at x = 20, outside both boxes, then steps into the Open box at the
        // origin and later into the Close box at x = 10.
        EngineLoop.Step();
        player.transform.position = Vector3.zero;
        EngineLoop.Step();
        Assert.True(doors.GetCurrentAnimatorStateInfo(0).IsName("SO_Wall_Elevator_Kai"));
        player.transform.position = new Vector3(10, 0, 0);
        EngineLoop.Step();
        Assert.True(doors.GetCurrentAnimatorStateInfo(0).IsName("SO_Wall_Elevator_Guan"));
    }

    [Fact]
    public void SightConeSeesThePlayerInFrontOnlyWithNothingBetween()
    {
        StubWorld.Reset();
        var npc = new GameObject("Npc");
        GameObject player = Box("Player", new Vector3(2, 0, 3), "Player");
        // With the NPC at the origin facing +z, the player is about 3.61 units away and about 33.7
        // degrees off the forward axis, so a 60 limit passes, 20 fails, and a 2-unit range is too
        // short.
        Assert.True(Utility.Math.IsLookat_Player(npc.transform, 60, 4f));
        Assert.False(Utility.Math.IsLookat_Player(npc.transform, 20, 4f));
        Assert.False(Utility.Math.IsLookat_Player(npc.transform, 60, 2f));

        // The wall spans x -0.5 to 2.5 and z 1.4 to 1.6; the line to the player crosses z 1.5 at x
        // 1, inside the wall, so the view is blocked.
        Box("Wall", new Vector3(1, 0, 1.5f)).transform.localScale = new Vector3(3, 1, 0.2f);
        Assert.False(Utility.Math.IsLookat_Player(npc.transform, 60, 4f));
    }

    [Fact]
    public void MathAndTextHelpers()
    {
        // Ignoring height leaves x 3 and z 4, giving 5; the full distance adds y 5, giving sqrt(9
        // + 25 + 16) = sqrt(50).
        Assert.Equal(5f, Utility.Math.Distance_IgnoreHeight(new Vector3(0, 5, 0), new Vector3(3, 0, 4)), 4);
        Assert.Equal(0f, Utility.Math.Distance_IgnoreHeight(new Vector3(1, 5, 1), new Vector3(1, 0, 1)));
        Assert.Equal((float)System.Math.Sqrt(50), Utility.Math.Distance(new Vector3(0, 5, 0), new Vector3(3, 0, 4)), 4);
        // A target straight above flattens to a zero direction, which is expected to give the
        // identity rotation rather than fail.
        Assert.True(Utility.Math.Lookat_IgnoreHeight(Vector3.zero, new Vector3(0, 9, 0)) == Quaternion.identity);
        Assert.True(Utility.Math.Lookat_IgnoreHeight(Vector3.zero, new Vector3(2, 9, 0)) * Vector3.forward == Vector3.right);
        Assert.True(Utility.Math.Lookat(Vector3.zero, new Vector3(0, 2, 0)) * Vector3.forward == Vector3.up);
        Assert.Equal("a-1-2-3-4", Utility.Text.Format("a-{0}-{1}-{2}-{3}", 1, 2, 3, 4));
        Assert.Equal("Assets/App/Scenes/App.Map.unity", Constant.Path.GetScenesPath("App.Map"));
        Assert.Equal("Assets/App/Prefab/Level5/Fan.prefab", Constant.Path.GetEffect("5", "Fan"));
        Assert.Equal("Assets/App/Prefab/Level5.prefab", Constant.Path.GetLevelEffect("5"));
        Assert.Equal("Assets/App/Audio/bgm1.mp3", Constant.Path.GetAudioClip(Constant.Audio.Audio_bgm1));
        Assert.Equal(5, Constant.Layer.UILayerId);
        Assert.Equal(-1, Constant.Layer.MapLayerId);
    }

    [Fact]
    public void HierarchyHelpers()
    {
        StubWorld.Reset();
        var a = new GameObject("A");
        var b = new GameObject("B");
        var c = new GameObject("C");
        var d = new GameObject("D");
        b.transform.SetParent(a.transform);
        c.transform.SetParent(b.transform);
        d.transform.SetParent(c.transform);
        // FindChild searches the whole subtree, here three levels down.
        Assert.Same(d, a.FindChild("D"));
        var c2 = new GameObject("C2");
        c2.transform.SetParent(b.transform);
        // FindPeers looks among the siblings of c, not its children.
        Assert.Same(c2.transform, c.FindPeers("C2"));
        Assert.Same(a.GetOrAddComponent<Animator>(), a.GetOrAddComponent<Animator>());

        // The true flag carries the layer down to every descendant, while false on SetTag changes
        // the root only.
        a.SetLayer(5, true);
        Assert.Equal(5, d.layer);
        MonoExtension.SetTag(a, "Level1_NPC", false);
        Assert.Equal("Untagged", b.tag);
        Assert.Equal("Level1_NPC", a.tag);

        c.transform.localPosition = new Vector3(1, 2, 3);
        // This extension also resets the local position to zero after reparenting.
        c.SetParent(a.transform);
        Assert.Same(a.transform, c.transform.parent);
        Assert.True(c.transform.localPosition == Vector3.zero);

        // ClearChildren defers the destroy, so a keeps its two children, b and the reparented c,
        // until the next step; ClearChildrenImmediate removes them at once.
        a.transform.ClearChildren();
        Assert.Equal(2, a.transform.childCount);
        EngineLoop.Step();
        Assert.Equal(0, a.transform.childCount);
        a.AddChild(new GameObject("E"));
        a.transform.ClearChildrenImmediate();
        Assert.Equal(0, a.transform.childCount);
    }

    [Fact]
    public void ReadersSplitLinesAndDecodeSevenBitInts()
    {
        int at = 0;
        // The empty line between "\r\n" and "\n" is skipped, a "\r\n" ending leaves no trailing
        // "\r", and null marks the end of the text.
        string text = "one\r\n\ntwo\nthree";
        Assert.Equal("one", text.ReadLine(ref at));
        Assert.Equal("two", text.ReadLine(ref at));
        Assert.Equal("three", text.ReadLine(ref at));
        Assert.Null(text.ReadLine(ref at));

        // 0xAC has its high bit set, so its low seven bits give 44 and reading continues; 0x02
        // adds 2 × 128 = 256, for 300.
        Assert.Equal(300, new BinaryReader(new MemoryStream(new byte[] { 0xAC, 0x02 })).Read7BitEncodedInt32());
        // All five bytes keep the continuation bit, asking for more bits than a 32-bit value
        // holds, so the read must end in the exception.
        var tooLong = new BinaryReader(new MemoryStream(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x01 }));
        Exception e = Assert.Throws<Exception>(() => tooLong.Read7BitEncodedInt32());
        Assert.Equal("7 bit encoded int is invalid.", e.Message);
    }
}

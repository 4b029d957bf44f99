/*
 * Controls one level 6 NPC. It walks a back-and-forth route of path markers with a NavMeshAgent
 * and reacts to the player by distance and by the player's state. Init gathers the markers under
 * Level_6_Npc_<index>_Path, looks the player up through the IGameLogic service and registers
 * OnUpdate with TimeMachine. Each frame the NPC colours its Field mesh, then chases after ZhuaRen,
 * talks with a player in Gongwei or BeiKua, leaves a player in Heshui alone, catches any other
 * state, or walks its route. A catch sets the player to BeiZhua and raises a losing
 * Level_GameOver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TinaX;
using TinaX.VFSKit;
using UnityEngine.AI;
using TinaX.Core;
using TinaX.Systems;

public class Level_6_NPCController_1 : MonoBehaviour
{
    /// <summary>
    /// Markers in the child order of the path object; Targetindex indexes into this list.
    /// </summary>
    List<path> NpcPathList = new List<path>();
    Transform NpcPath;
    Level6_PlayerController player;
    int Targetindex = 0;
    /// <summary>
    /// True while stepping toward lower indices; GotoNextPoint flips it at either end.
    /// </summary>
    bool isShun = true;
    Animator animator;

    IEventTicket ChangePlayerState;
    PlayerState NpcState = PlayerState.Gongwei;

    Transform Field;
    Material FieldMat;
    NavMeshAgent nav;

    /// <summary>
    /// Set after a talk ends or when the player is in Heshui; while set the NPC keeps walking its
    /// route, and the flag clears once the player is more than 5 units away.
    /// </summary>
    bool isXunshi = false;

    /// <summary>
    /// Seconds a talk lasts before the player is returned to Gongwei.
    /// </summary>
    float LiaoTianMaxTime = 3;
    /// <summary>
    /// True until a talk starts, so the talk setup runs only on the first close frame; it is
    /// restored when the talk ends.
    /// </summary>
    bool iskuajiang = true;
    /// <summary>
    /// Shared timer: it counts talk time, and in the catch branch it counts the delay before the
    /// level ends.
    /// </summary>
    float LiaoTianTime = 0;

    public void Init(int index)
    {
        isStop = false;
        ChangePlayerState = XEvent.Register(EventID.GameLogic.OnChangePlayerState_Level1, OnChangePlayerState_Level1, EventID.GameLogic.Group);
        NpcPath = GameObject.Find("Level6").transform.Find("Level_6_Npc_" + index + "_Path");
        for (int i = 0; i < NpcPath.childCount; i++)
        {
            NpcPathList.Add(NpcPath.GetChild(i).GetComponent<path>());
        }
        GameLogic gameLogic = (GameLogic)XCore.GetMainInstance().GetService<IGameLogic>();
        player = (Level6_PlayerController)gameLogic.GetPlayerController();
        Field = transform.Find("Field");
        // Reading material gives this renderer its own material instance, so the colour changes
        // affect only this NPC's Field.
        FieldMat = Field.GetComponent<MeshRenderer>().material;
        SetNpcStartPos();
        TimeMachine.RegisterUpdate(OnUpdate, Constant.UpdateOrder.EntityBehaviour);
    }

    void OnChangePlayerState_Level1(object param)
    {
        // NpcState only records the broadcast value; the decisions in OnUpdate query the player
        // directly.
        NpcState = (PlayerState)param;
    }

    void SetNpcStartPos()
    {
        animator = transform.GetComponentInChildren<Animator>();
        // Starts on marker 0; Targetindex is 0 and isShun is true when GotoNextPoint first runs,
        // so the first destination is that same marker.
        transform.position = NpcPathList[Targetindex].transform.position;
        nav = GetComponent<NavMeshAgent>();
        nav.autoBraking = true;
        GotoNextPoint();
    }

    bool isStop = false;
    public void OnStop()
    {
        isStop = true;
    }

    public void OnDestroy()
    {
        NpcPathList.Clear();
        TimeMachine.RemoveUpdate(OnUpdate);
        ChangePlayerState?.Unregister();
    }

    /// <summary>
    /// Sends the agent to the current marker, then steps Targetindex and clamps it at either end,
    /// reversing there. With four markers, starting at index 0 with isShun true, successive
    /// destinations are 0, 0, 1, 2, 3, 2, 1, 0, 1. With one marker the index stays 0.
    /// </summary>
    private void GotoNextPoint()
    {
        if (NpcPathList.Count == 0)
        {
            return;
        }
        nav.destination = NpcPathList[Targetindex].transform.position;

        Targetindex = isShun ? Targetindex - 1 : Targetindex + 1;
        if (Targetindex <= 0)
        {
            Targetindex = 0;
            isShun = false;
        }
        if (Targetindex >= NpcPathList.Count - 1)
        {
            Targetindex = NpcPathList.Count - 1;
            isShun = true;
        }
    }

    bool isZhuaRen = false;
    public void ZhuaRen()
    {
        isZhuaRen = true;
    }

    void OnUpdate()
    {
        if (isStop)
        {
            return;
        }

        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        // Red when Utility.Math.IsLookat_Player passes with 60 and 4 for this transform, green
        // otherwise.
        if (Utility.Math.IsLookat_Player(transform, 60f, 4f))
        {
            FieldMat.color = Color.red;
        }
        else
        {
            FieldMat.color = Color.green;
        }

        // Once ZhuaRen is called, this branch replaces all other behaviour and the agent follows
        // the player each frame. Within 2 units the catch runs only once, because isStop ends all
        // later updates.
        if (isZhuaRen)
        {
            nav.destination = player.transform.position;
            if (Utility.Math.Distance_IgnoreHeight(transform.position, player.transform.position) < 2)
            {
                transform.LookAt(player.transform);
                animator.Play("anim_player4_zhuaren");
                player.SetPlayerState(PlayerState.BeiZhua);
                nav.isStopped = true;
                Field.gameObject.SetActive(false);
                isStop = true;
                XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeDoAction(delegate
                {
                    XEvent.Call(EventID.GameLogic.Level_GameOver, false, EventID.GameLogic.Group);
                }, 2);
            }
            return;
        }

        float disToPlayer = Utility.Math.Distance_IgnoreHeight(transform.position, player.transform.position);
        // Example: at 4 units with isXunshi false, the NPC only retargets the player. At 2 units
        // it talks or catches, depending on the player's state. At 6 units it walks its route and
        // clears isXunshi.
        if (disToPlayer <= 5 && isXunshi == false)
        {
            if (disToPlayer < 2.5)
            {
                if (player.GetPlayerState() == PlayerState.Gongwei || player.GetPlayerState() == PlayerState.BeiKua)
                {
                    if (iskuajiang)
                    {
                        nav.isStopped = true;
                        animator.Play("anim_player1_liaotian1");
                        player.SetPlayerState(PlayerState.BeiKua);
                        iskuajiang = !iskuajiang;
                    }
                    
                    // The talk ends after 3 s, about 180 frames at 60 frames per second.
                    LiaoTianTime += Time.deltaTime;
                    if (LiaoTianTime >= LiaoTianMaxTime)
                    {
                        player.SetPlayerState(PlayerState.Gongwei);
                        nav.isStopped = false;
                        LiaoTianTime = 0;
                        iskuajiang = !iskuajiang;
                        // isXunshi stops the talk from restarting while the player is still within
                        // 5 units.
                        isXunshi = true;
                    }
                    return;
                }
                else
                {
                    if (player.GetPlayerState() == PlayerState.Heshui)
                    {
                        isXunshi = true;
                        return;
                    }
                    // This catch branch does not set isStop, so it repeats every frame and sets
                    // BeiZhua again each time until the shared timer reaches 2 s.
                    transform.LookAt(player.transform);
                    animator.Play("anim_player4_zhuaren");
                    player.SetPlayerState(PlayerState.BeiZhua);
                    nav.isStopped = true;
                    Field.gameObject.SetActive(false);

                    LiaoTianTime += Time.deltaTime;
                    if (LiaoTianTime >= 2f)
                    {
                        XEvent.Call(EventID.GameLogic.Level_GameOver, false, EventID.GameLogic.Group);
                        FieldMat = null;
                        return;
                    }
                }
            }
            else
            {
                // Between 2.5 and 5 units the NPC heads for the player without changing its clip.
                nav.destination = player.transform.position;
            }
        }
        else
        {
            if (disToPlayer > 5)
            {
                isXunshi = false;
            }

            // The Targetindex marker is applied again each frame, which also returns the NPC to
            // its route after approaching the player. Because GotoNextPoint has already stepped
            // Targetindex, this aims one marker past the one that call set.
            nav.destination = NpcPathList[Targetindex].transform.position;
            animator.Play("anim_player1_zou1");
            // pathPending is checked so that a path still being computed is not taken as arrival.
            if (!nav.pathPending && nav.remainingDistance < 0.5f)
            {
                GotoNextPoint();
            }
        }
    }

    /// <summary>
    /// Returns the index of the nearest marker, ignoring height; the &lt;= comparison gives ties to
    /// the later index.
    /// </summary>
    private int NearestNavID()
    {
        int index = 0;
        float minDis = Utility.Math.Distance_IgnoreHeight(transform.position, NpcPathList[0].transform.position);
        for (int i = 0; i < NpcPathList.Count; i++)
        {
            float dis = Utility.Math.Distance_IgnoreHeight(transform.position, NpcPathList[i].transform.position);
            if (dis <= minDis)
            {
                minDis = dis;
                index = i;
            }
        }
        return index;
    }

    /// <summary>
    /// The angle between attacker.forward and the direction to the target comes from the dot
    /// product, and angle is the full cone width. With angle 60 and radius 4, a target 20 degrees
    /// off and 3 units away passes, and one 40 degrees off fails. Distance here includes height.
    /// </summary>
    public bool UmbrellaAttack(Transform attacker, Transform attacked, float angle, float radius)
    {
        Vector3 dir = attacked.position - attacker.position;
        float angleDir = Mathf.Acos(Vector3.Dot(dir.normalized, attacker.forward)) * Mathf.Rad2Deg;
        if (angleDir < angle * 0.5f && dir.magnitude < radius) return true;
        return false;
    }

    public void ToDrawSectorSolid(Transform t, Vector3 center, float angle, float radius)
    {
        // 100 steps give 101 rim points plus the centre, which CreateMesh turns into 100
        // triangles.
        int count = 100;

        float offset = angle / count;
        Vector3 forwardDir = t.forward;
        List<Vector3> vertices = new List<Vector3>();
        vertices.Add(center);
        for (int i = 0; i <= count; i++)
        {
            // Fan of 101 rim points across angle, centred on t.forward, from -angle/2 to +angle/2.
            Vector3 vec3 = Quaternion.Euler(0, (-angle / 2 + offset * i), 0) * forwardDir * radius + center;
            vertices.Add(vec3);
        }
        CreateMesh(vertices);
    }

    GameObject go = null;
    MeshFilter mf;
    MeshRenderer mr;
    Shader shader;
    /// <summary>
    /// Builds a fan of triangles (0, i+1, i+2) around vertex 0; 102 vertices give 100 triangles and
    /// 300 indices.
    /// </summary>
    private GameObject CreateMesh(List<Vector3> vertices)
    {
        Mesh mesh = new Mesh(); //网格
        int trisCount = vertices.Count - 2;
        int[] triangles = new int[3 * trisCount];
        //三角形的绘制是顺时针方向
        for (int i = 0; i < trisCount; i++)
        {
            triangles[3 * i] = 0;
            triangles[3 * i + 1] = i + 1;
            triangles[3 * i + 2] = i + 2;
        }

        // The GameObject, components and shader are created on the first call only, and later
        // calls swap in a new mesh. The vertices are local to this object, so its position offsets
        // the drawn fan.
        if (go == null)
        {
            go = new GameObject("mesh");
            go.transform.position = new Vector3(0, 0.1f, 0.5f);
            mf = go.AddComponent<MeshFilter>();
            mr = go.AddComponent<MeshRenderer>();
            shader = Shader.Find("Unlit/Color");
        }
        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles;
        mf.mesh = mesh;

        mr.material.shader = shader;
        mr.material.color = Color.green;

        return go;
    }
}

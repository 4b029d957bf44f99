/*
 * Runs one of the level 2 NPCs with the same patrol, chase, chat and catch cycle as the level 1
 * controller, but per instance. Init(index) picks the waypoint group
 * Level2/Level_2_Npc_{index}_Path, so several NPCs can patrol separate routes. It chats and
 * catches within 2.5 units, opens a dialog only on a catch, and clears its ignore flag by
 * distance. The class also holds geometry helpers: a sector test for a target in front of an
 * attacker, a nearest-waypoint search, and a builder that turns a sector into a flat fan mesh on
 * one shared GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using TinaX;
using TinaX.Systems;

public class Level_2_NPCController_1 : MonoBehaviour
{
    private Transform NpcPath = null;
    private List<path> NpcPathList = new List<path>();
    private Level2_PlayerController player;
    private int Targetindex = 0;
    private Animator animator;
    private IEventTicket ChangePlayerState;
    private Transform Field;
    private Material FieldMat;
    private bool isXunshi = false;
    private float LiaoTianTime = 0;
    private bool isStop = false;
    private bool isShun = true;
    private PlayerState NpcState = PlayerState.Gongwei;

    private GameObject go;
    private MeshFilter mf;
    private MeshRenderer mr;
    private Shader shader;
    private NavMeshAgent nav;

    /// <summary>
    /// 聊天最大时间，聊天一定时间（LiaoTianMaxTime）就会离开
    /// </summary>
    private float LiaoTianMaxTime = 3f;
    /// <summary>
    /// 用于交替触发聊天
    /// </summary>
    private bool iskuajiang = true;

    public void Init(int index)
    {
        isStop = false;
        ChangePlayerState = XEvent.Register(EventID.GameLogic.OnChangePlayerState_Level1, OnChangePlayerState_Level1, EventID.GameLogic.Group);
        NpcPath = GameObject.Find("Level2").transform.Find("Level_2_Npc_" + index + "_Path");
        for (int i = 0; i < NpcPath.childCount; i++)
        {
            NpcPathList.Add(NpcPath.GetChild(i).GetComponent<path>());
        }
        var gameLogic = (GameLogic)XCore.GetMainInstance().GetService<IGameLogic>();
        player = (Level2_PlayerController)gameLogic.GetPlayerController();
        Field = transform.Find("Field");
        FieldMat = Field.GetComponent<MeshRenderer>().material;
        SetNpcStartPos();
        TimeMachine.RegisterUpdate(OnUpdate, Constant.UpdateOrder.EntityBehaviour);
    }

    void OnChangePlayerState_Level1(object param)
    {
        NpcState = (PlayerState)param;
    }

    /// <summary>
    /// 初始化设置位置
    /// </summary>
    private void SetNpcStartPos()
    {
        animator = this.transform.GetComponentInChildren<Animator>();
        this.transform.position = NpcPathList[Targetindex].transform.position;
        nav = GetComponent<NavMeshAgent>();
        // With autoBraking off the agent does not slow on approach; arrival is detected by the 0.5
        // unit remainingDistance check in OnUpdate.
        nav.autoBraking = false;
        GotoNextPoint();
    }

    public void OnStop()
    {
        isStop = true;
    }

    /// <summary>
    /// OnDestroy is also a Unity message, so Unity calls it when the component or its GameObject is
    /// destroyed, besides the explicit call from Level_GameLogic_2.LogicDestroy.
    /// </summary>
    public void OnDestroy()
    {
        NpcPathList.Clear();
        TimeMachine.RemoveUpdate(OnUpdate);
        ChangePlayerState?.Unregister();
    }

    void GotoNextPoint()
    {
        if (NpcPathList.Count == 0)
            return;
        nav.destination = NpcPathList[Targetindex].transform.position;
        // This is the same ping-pong as in level 1: with 3 waypoints, destinations run 0, 1, 2, 1,
        // 0, 1 and so on.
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

    /// <summary>
    /// Npc监听区域内是否有玩家
    /// 1）没有则继续巡逻
    /// 2）存在，是否处于聊天状态 
    /// 3）玩家既不在工位也不在喝水则抓住玩家
    /// </summary>
    void OnUpdate()
    {
        if (isStop)
            return;
        this.transform.position = new Vector3(transform.position.x, 0, this.transform.position.z);
        if (Utility.Math.IsLookat_Player(this.transform, 60, 3f))
        {
            FieldMat.color = Color.red;
        }
        else
        {
            FieldMat.color = Color.green;
        }
        float disToPlayer = Utility.Math.Distance_IgnoreHeight(this.transform.position, player.transform.position);
        if (disToPlayer <= 5 && !isXunshi)
        {
            // The chat and catch radius here is 2.5 units, against 1.5 in level 1; chasing still
            // starts at 5.
            if (disToPlayer < 2.5)
            {
                if (player.GetPlayerState() == PlayerState.Gongwei || player.GetPlayerState() == PlayerState.BeiKua)
                {
                    // As in level 1, the chat setup runs once per chat, but no dialog is opened
                    // for it.
                    if (iskuajiang)
                    {
                        nav.isStopped = true;
                        animator.Play("anim_player1_liaotian1");
                        player.SetPlayerState(PlayerState.BeiKua);
                        iskuajiang = !iskuajiang;
                    }
                    LiaoTianTime += Time.deltaTime;
                    // After 3 seconds of chat the player returns to Gongwei, and
                    // Level2_PlayerController then raises Level_GameOver with true after 2
                    // seconds.
                    if (LiaoTianTime >= LiaoTianMaxTime)
                    {
                        player.SetPlayerState(PlayerState.Gongwei);
                        nav.isStopped = false;
                        LiaoTianTime = 0;
                        iskuajiang = !iskuajiang;
                        isXunshi = true;
                    }
                }
                else if (player.GetPlayerState() == PlayerState.Heshui)
                {
                    // A player in Heshui is ignored until the player is more than 5 units away.
                    isXunshi = true;
                }
                else
                {
                    ((Level_GameLogic_2)((GameLogic)XCore.MainInstance.GetService<IGameLogic>()).GetGameLevelLogicBase()).OpenTaskDialog(transform.position, 5);
                    this.transform.LookAt(player.transform);
                    animator.Play("anim_player4_zhuaren");
                    player.SetPlayerState(PlayerState.BeiZhua);
                    // Unlike level 1, the agent stays enabled and is only stopped. isStop then
                    // ends all further updates, so the catch runs once, and the game over with
                    // false follows 2 seconds later.
                    nav.isStopped = true;
                    isStop = true;
                    XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeDoAction(() => { XEvent.Call(EventID.GameLogic.Level_GameOver, false, EventID.GameLogic.Group); }, 2f);
                }

            }
            else
            {
                nav.destination = player.transform.position;
            }
        }
        else
        {
            // Here isXunshi clears by distance only: once the player is beyond 5 units, the next
            // approach is judged afresh whatever the player's state.
            if (disToPlayer > 5)
                isXunshi = false;
            nav.destination = NpcPathList[Targetindex].transform.position;
            animator.Play("anim_player1_zou1");
            if (!nav.pathPending && nav.remainingDistance < 0.5f)
                GotoNextPoint();
        }

    }

    /// <summary>
    /// Returns the index of the waypoint closest in the horizontal plane. Ties go to the later
    /// index because of &lt;=, and the list must not be empty, since index 0 seeds the minimum.
    /// </summary>
    private int NearestNavID()
    {
        int id = 0;
        float minDis = Utility.Math.Distance_IgnoreHeight(this.transform.position, NpcPathList[0].transform.position);
        for (int i = 0; i < NpcPathList.Count; i++)
        {
            float dis = Utility.Math.Distance_IgnoreHeight(this.transform.position, NpcPathList[i].transform.position);
            if (dis <= minDis)
            {
                minDis = dis;
                id = i;
            }
        }

        return id;
    }

    /// <summary>
    /// 用伞攻击逻辑
    /// </summary>
    /// <param name="attacker">攻击者</param>
    /// <param name="attacked">被攻击者</param>
    /// <param name="angle">扇形角度</param>
    /// <param name="radius">扇形半径</param>
    /// <returns>使用伞攻击逻辑</returns>
    public bool UmbrellaAttack(Transform attacker, Transform attacked, float angle, float radius)
    {
        Vector3 v = attacked.position - attacker.position;
        // This is the angle in degrees between the attacker's forward and the direction to the
        // target, taken as the acos of the dot product of unit vectors.
        var att = Mathf.Acos(Vector3.Dot(v.normalized, attacker.forward)) * Mathf.Rad2Deg;

        // The sector is symmetric about forward, so the test uses half the angle. With angle 60
        // and radius 3, a target 20 degrees off and 2 units away is inside, while one 40 degrees
        // off is not; a target at the attacker's own position normalizes to zero and gives 90
        // degrees.
        if (att < angle * 0.5f && v.magnitude < radius)
        {
            return true;
        }
        return false;

    }

    /// <summary>
    /// 绘制实心扇形攻击区域
    /// </summary>
    /// <param name="t"></param>
    /// <param name="center"></param>
    /// <param name="angle"></param>
    /// <param name="radius"></param>
    public void ToDrawSectorSolid(Transform t, Vector3 center, float angle, float radius)
    {
        //创建顶点数量
        int vertexCount = 100;
        //偏移弧度
        float offset = angle / vertexCount;
        //自身方向信息
        Vector3 forward = t.forward;
        //创建顶点集合
        List<Vector3> vertices = new List<Vector3>();
        //扇形圆心
        vertices.Add(center);
        //顶点赋值
        for (int i = 0; i <= vertexCount; i++)
        {
            // The rays run from -angle/2 to +angle/2.
            Vector3 rayDirection = Quaternion.Euler(0, -angle / 2 + offset * i, 0) * forward * radius + center;
            // Rim points are added in order of increasing yaw, which CreateMesh's fan relies on to
            // join neighbours. For example, angle 60 gives an offset of 0.6 and rays from -30 to
            // +30 degrees.
            vertices.Add(rayDirection);
        }
        //创建物体
        CreateMesh(vertices);
    }


    private GameObject CreateMesh(List<Vector3> vertices)
    {
        Mesh mesh = new Mesh();
        // Triangle fan around vertex 0; n vertices give n-2 triangles, for example 102 give 100.
        int trisCount = vertices.Count - 2;
        int[] trianglesStandard = new int[trisCount * 3];
        for (int i = 0; i < trisCount; i++)
        {
            // Each triangle joins vertex 0, the center, to two consecutive rim points; for i = 0
            // the triangle is (0, 1, 2).
            trianglesStandard[3 * i] = 0;
            trianglesStandard[3 * i + 1] = i + 1;
            trianglesStandard[3 * i + 2] = i + 2;
        }
        // The GameObject, its MeshFilter, its MeshRenderer and the Unlit/Color shader are created
        // on the first call only; later calls reuse them and just replace the mesh.
        if (go == null)
        {
            go = new GameObject("mesh");
            go.transform.position = new Vector3(0f, 0.1f, 0.5f);
            mf = go.AddComponent<MeshFilter>();
            mr = go.AddComponent<MeshRenderer>();
            shader = Shader.Find("Unlit/Color");
        }
        mesh.vertices = vertices.ToArray();
        mesh.triangles = trianglesStandard;
        mf.mesh = mesh;
        mr.material.shader = shader;
        mr.material.color = Color.green;
        return go;
    }
}

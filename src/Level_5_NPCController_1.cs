/*
 * Runs one level-5 guard that patrols back and forth along a numbered chain of path points with a
 * NavMeshAgent and reacts to the player by distance and player state. Within 5 units it chases.
 * Within 2.5 it chats for LiaoTianMaxTime while the player is at the desk, lets a player in the
 * Heshui state go, or otherwise catches the player and ends the level in failure. After a chat or
 * a let-go, isXunshi keeps it patrolling until the player is more than 5 units away. Init must run
 * first, OnStop freezes the update and OnDestroy unregisters it.
 */
using System.Collections.Generic;
using TinaX;
using TinaX.IOC;
using TinaX.UIKit;
using UnityEngine;
using UnityEngine.AI;
using TinaX.Systems;
public class Level_5_NPCController_1 : MonoBehaviour
{
    private List<path> NpcPathList = new List<path>();
    private Transform NpcPath;
    private Level5_PlayerController player;
    /// <summary>
    /// Index of the path point the agent heads for while patrolling; GotoNextPoint advances it.
    /// </summary>
    private int Targetindex = 0;//目标点
    /// <summary>
    /// True means the index counts down and false means it counts up. It flips at either end of the
    /// list.
    /// </summary>
    private bool isShun = true;//是否顺时针
    private Animator animator;
    private IEventTicket ChangePlayerState;//玩家状态更新回调
    private PlayerState NpcState = PlayerState.Gongwei;
    private bool isStop;
    #region 如果玩家视线内
    private Transform Field;
    private Material FieldMat;
    private bool isXunshi;
    /// <summary>
    /// Seconds accumulated while chatting with the player, compared with LiaoTianMaxTime (3).
    /// </summary>
    private float LiaoTianTime;
    private float LiaoTianMaxTime = 3;
    /// <summary>
    /// Stays true until a chat starts, so the stop, the animation and the BeiKua state are applied
    /// once per chat. It is set back when the chat ends.
    /// </summary>
    private bool iskuajiang = true;
    #endregion

    #region 画Mesh
    //生成的mesh贴图模型
    private GameObject go;
    //MeshFilter组件，包含着待生成三角面的顶点信息
    private MeshFilter mf;
    //MeshRenderer用来渲染。
    private MeshRenderer mr;
    //渲染用的材质的shader使用。
    private Shader shader;
    #endregion
    /// <summary>
    /// 初始化npc
    /// </summary>
    public void Init(int index)
    {
        isStop = false;
        ChangePlayerState = XEvent.Register(EventID.GameLogic.OnChangePlayerState_Level1, OnChangePlayerState_Level1, EventID.GameLogic.Group);
        // The path is found by name under the Level5 object, and its children are read in sibling
        // order, which becomes the patrol order. A path with no children makes SetNpcStartPos fail
        // on index 0.
        NpcPath = GameObject.Find("Level5").transform.Find("Level_5_Npc_"+index+"_Path");
        for (int i = 0; i < NpcPath.childCount; i++)
        {
            NpcPathList.Add(NpcPath.GetChild(i).GetComponent<path>());
        }
        GameLogic gameLogic = (GameLogic)XCore.GetMainInstance().GetService<IGameLogic>();
        player = (Level5_PlayerController)gameLogic.GetPlayerController();
        Field = this.transform.Find("Field");
        // Renderer.material gives this renderer its own material, so recolouring one guard's field
        // indicator leaves the others unchanged.
        FieldMat = Field.GetComponent<MeshRenderer>().material;
        SetNpcStartPos();
        TimeMachine.RegisterUpdate(OnUpdate, Constant.UpdateOrder.EntityBehaviour);

    }

    private void OnChangePlayerState_Level1(object param)
    {
        NpcState = (PlayerState)param;
    }
    /// <summary>
    /// 设置npc初始位置
    /// </summary>
    private void SetNpcStartPos()
    {
        animator = this.transform.GetComponentInChildren<Animator>();
        // Targetindex is still 0 here, so the guard starts on the first path point.
        transform.position = NpcPathList[Targetindex].transform.position;
        nav = GetComponentInChildren<UnityEngine.AI.NavMeshAgent>();
        nav.autoBraking = true;
        GotoNextPoint();

    }
    /// <summary>
    /// 暂停
    /// </summary>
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
    /// 循环使用路径点
    /// 顺时针
    /// 开始的点->中间的点->结束的点->中间的点->开始的点
    /// 逆时针
    /// 结束的点->中间的点->开始的点->中间的点-> 结束的点
    /// </summary>
    private void GotoNextPoint()
    {
        //如果没有点则直接返回初始化我nav，避免运行一次
        if (NpcPathList.Count == 0)
            return;
        // The current index becomes the destination before it is advanced, so afterwards
        // Targetindex names the point after this one.
        nav.destination = NpcPathList[Targetindex].transform.position;
        //根据顺时针还是逆时针赋值
        Targetindex = isShun ? Targetindex - 1 : Targetindex + 1;
        if (Targetindex <= 0)
        {
            Targetindex = 0;
            isShun = false;
        }
        //如果位置为隔数第二个，从数据第二个开始执行
        if (Targetindex >= NpcPathList.Count - 1)
        {
            Targetindex = NpcPathList.Count - 1;
            isShun = true;
        }
    }
    private UnityEngine.AI.NavMeshAgent nav;
    private void OnUpdate()
    {
        if (isStop)
            return;
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);//指锁定y轴
        // Only the indicator colour depends on this check; the catch below is decided by distance
        // and state alone.
        if (Utility.Math.IsLookat_Player(transform, 60, 4))
        {
            FieldMat.color = Color.red;
        }
        else
        {
            FieldMat.color = Color.green;
        }
        var dis = Utility.Math.Distance_IgnoreHeight(transform.position, player.transform.position);
        // isXunshi true means this guard has already dealt with the player, so it ignores them
        // until they step beyond 5 units.
        if (dis <= 5&&!isXunshi)//npc视野衡量
        {
            // Worked case: at distance 4 the guard only retargets onto the player, while at
            // distance 2 it chats or catches depending on the player's state.
            if (dis < 2.5)
            {
                // BeiKua is accepted as well as Gongwei because the chat itself switches the
                // player to BeiKua. Without it, the second frame of a chat would fall through to
                // the catch.
                if(player.GetPlayerState() == PlayerState.Gongwei|| player.GetPlayerState() == PlayerState.BeiKua)
                {
                    if (iskuajiang)
                    {
                        nav.isStopped = true;
                        animator.Play("anim_player1_liaotian1");
                        player.SetPlayerState(PlayerState.BeiKua);
                        iskuajiang = !iskuajiang;
                    }
                    // After 3 s of chat the player returns to Gongwei and the guard resumes its
                    // patrol. isXunshi is set so a new chat does not start at once.
                    LiaoTianTime += Time.deltaTime;
                    if (LiaoTianTime >= LiaoTianMaxTime)
                    {
                        player.SetPlayerState(PlayerState.Gongwei);
                        nav.isStopped = false;
                        LiaoTianTime = 0;
                        iskuajiang = !iskuajiang;
                        isXunshi = true;
                        return;
                    }
                }
                else
                {
                    // Heshui is the only other state that ends the encounter without a catch.
                    if (player.GetPlayerState() == PlayerState.Heshui)
                    {
                        isXunshi = true;
                        return;
                    }
                    transform.LookAt(player.transform);
                    animator.Play("anim_player4_zhuaren");
                    player.SetPlayerState(PlayerState.BeiZhua);
                    nav.isStopped = true;
                    // isStop halts this guard's own update for good, so the catch runs once. The
                    // dialog follows after 0.5 s and the failure event after 2 s.
                    isStop = true;
                    Level_GameLogic_5 levelLogic = (Level_GameLogic_5)((GameLogic)XCore.MainInstance.GetService<IGameLogic>()).GetGameLevelLogicBase();
                    XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeDoAction(() =>
                    {
                        levelLogic.OpenTaskDialog(transform.position, 9);
                    }, 0.5f);
                    XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeDoAction(() =>
                    {
                        XEvent.Call(EventID.GameLogic.Level_GameOver, false, EventID.GameLogic.Group);
                    }, 2);
                }
            }
            else
            {
                // Between 2.5 and 5 units, the destination tracks the player's current position
                // every frame.
                nav.destination = player.transform.position;
            }
        }
        else
        {
            // isXunshi is cleared only once the player is beyond 5 units, not when they merely
            // leave the 2.5 range.
            if (dis > 5)
            {
                isXunshi = false;
            }
            // The destination is reset every frame so the patrol resumes toward Targetindex after
            // a chase. Arriving within 0.5 units, once no path is pending, advances the index.
            nav.destination = NpcPathList[Targetindex].transform.position;//目标点为下一个坐标
            animator.Play("anim_player1_zou1");
            if (!nav.pathPending && nav.remainingDistance < 0.5f)
                GotoNextPoint();
        }
    }

    /// <summary>
    /// 寻找离npc最近的点位进行一个赋值
    /// 因为有时可能玩家正在接近npc时，突然离开了npc可视范围
    /// 此时npc切换到巡逻状态
    /// 如果此时npc正在巡逻路线是逆时针，而离其最近的位置为新位置
    /// 如果此时继续按逆时针行走，会显得很奇怪
    /// 所以需重新筛选离新位置的位置进行行走
    /// </summary>
    /// <returns></returns>
    private int NearestNavID()
    {
        int Index = 0;
        float lastDis = Utility.Math.Distance_IgnoreHeight(transform.position, NpcPathList[0].transform.position);
        for (int i = 0; i < NpcPathList.Count; i++)
        {
            float temp = Utility.Math.Distance_IgnoreHeight(transform.position, NpcPathList[i].transform.position);
            if (temp <= lastDis)
            {
                lastDis = temp;
                Index = i;
            }
        }
        return Index;
    }

    // attacker 攻击者角色
    // angle 攻击角度
    // radius 攻击半径
    // 是否攻击
    public bool UmbrellaAttack(Transform attacker, Transform attacked, float angle, float radius)
    {
        // 获取目标对象和自身的方向矩阵
        Vector3 targetDir = attacked.position - attacker.position;

        // 判断是否在夹角内
        if (Mathf.Acos(Vector3.Dot(targetDir.normalized, attacker.forward)) * Mathf.Rad2Deg < angle * 0.5f && targetDir.magnitude < radius) {
            // The angle between the facing and the target direction is the arc-cosine of the dot
            // product of two unit vectors. With angle 60 and radius 4, a target 20° off forward at
            // 3 units gives 20 < 30 and 3 < 4, so the result is true. Both limits are strict.
            return true;
        }
        return false;
    }

    // angle 角度 绘制60度
    // radius 半径 绘制3米半径
    public void ToDrawSectorSolid(Transform t,Vector3 center, float angle, float radius)
    {
        // cricle_segments为多少边圆绘制
        int circle_segments = 100;
        // 每一块的夹角
        float delta = angle / circle_segments;
        // 获取方向向量
        Vector3 forward = t.forward;
        // 创建顶点 list
        List<Vector3> vertices = new List<Vector3>();
        // Vertex 0 is the centre that every triangle shares; the rim points follow it.
        vertices.Add(center);
        // The loop runs circle_segments + 1 times so both edges are included. For angle 60 the
        // step is 0.6°, which gives rim points at -30°, -29.4° … +30° and 102 vertices in all.
        for (int i = 0; i <= circle_segments; ++i)
        {
            // The points run from -angle/2 to +angle/2.
            Vector3 pos = Quaternion.Euler(0, -angle / 2 + delta * i, 0) * forward * radius + center;
            vertices.Add(pos);
        }
        CreateMesh(vertices);
    }


    private GameObject CreateMesh(List<Vector3> vertices)
    {
        // 索引列表
        int[] indices;
        // 需要创建的mesh对象
        Mesh mesh = new Mesh();
        // A triangle fan of n vertices has n-2 triangles, all sharing vertex 0; for 102 vertices
        // that is 100 triangles.
        int tc = vertices.Count - 2;
        // 根据以下公式创建多三角形顶点，确保不会遗漏顶点
        indices = new int[3 * tc];
        for (int i = 0; i < tc; ++i)
        {
            // Triangle i joins the centre with rim points i+1 and i+2, so neighbouring triangles
            // share an edge and the fan covers the sector without gaps.
            indices[3 * i] = 0;
            indices[3 * i + 1] = i + 1;
            indices[3 * i + 2] = i + 2;
        }
        // 实例化
        if (go == null)
        {
            // The object and its components are created on the first call only, and later calls
            // replace the mesh on the same object.
            go = new GameObject("mesh");
            // Vertices are read in this object's local space, so the drawn sector sits offset by
            // (0, 0.1, 0.5) from the world points passed in.
            go.transform.position = new Vector3(0, 0.1f, 0.5f);
            mf = go.AddComponent<MeshFilter>();
            mr = go.AddComponent<MeshRenderer>();
            shader = Shader.Find("Unlit/Color");
        }


        // 为定点，索引赋值
        mesh.vertices = vertices.ToArray();
        mesh.triangles = indices;
        // 绘制片着色器
        mf.mesh = mesh;
        // The shader and the green colour are applied again on every call, together with the new
        // mesh.
        mr.material.shader = shader;
        mr.material.color = Color.green;
        // 绘制
        return go;
    }
}

/*
 * Places the level-5 camera at a fixed pose, then follows the player at the offset captured in
 * SetPlayer, moving without rotating. Init has to run before SetPlayer so the offset is measured
 * from that pose.
 */
using UnityEngine;
using TinaX;

public class Level_CameraController_5 : MonoBehaviour
{
    private PlayerControllerBase player;
    private Vector3 Distran;
    public void Init()
    {
        transform.position = Constant.Camera.level_5_cameraPos;
        transform.localEulerAngles = Constant.Camera.level_5_cameraRotate;
    }

    public void SetPlayer(PlayerControllerBase _player)
    {
        player = _player;
        Distran = transform.position - player.transform.position;


    }
    private void Update()
    {
        if (player)
        {
            transform.position = player.transform.position + Distran;
        }
    }
}

/*
 * Puts the main camera at the level 6 pose from Constant.Camera. Once given a player, it keeps the
 * offset measured at that moment, following the player's movement without turning.
 */
using UnityEngine;
using TinaX.VFSKit;
using TinaX;

public class Level_CameraController_6 : MonoBehaviour
{
    PlayerControllerBase player;

    Vector3 Distran;
    public void Init()
    {
        transform.position = Constant.Camera.level_6_cameraPos;
        transform.localEulerAngles = Constant.Camera.level_6_cameraRotate;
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

/*
 * Fades out a door effect once its state is OPEN, then gives the scene camera back to the player
 * and removes itself. Each frame it reads the tint alpha of three materials, lowers it and writes
 * it back while a 2.5-second countdown runs. When the countdown ends it sets all three alphas back
 * to 1 before destroying the object.
 */
using UnityEngine;

public class DoorInScene : MonoBehaviour
{
    public EnemyStatic.DoorState state;

    public Material quan;
    public Material plane;
    public Material xuanzhuan;

    public Transform haizi;

    Color quanColor;
    Color planeColor;
    Color xuanzhuanColor;

    float stayTimes = 2.5f;

    void Update()
    {
        if (state == EnemyStatic.DoorState.OPEN)
        {
            quanColor = quan.GetColor("_TintColor");
            planeColor = plane.GetColor("_TintColor");
            xuanzhuanColor = xuanzhuan.GetColor("_TintColor");
            stayTimes -= Time.deltaTime;
            if (stayTimes < 0)
            {
                quanColor.a = 1;
                planeColor.a = 1;
                xuanzhuanColor.a = 1;
                quan.SetColor("_TintColor", quanColor);
                plane.SetColor("_TintColor", planeColor);
                xuanzhuan.SetColor("_TintColor", xuanzhuanColor);
                GameObject CameraInScene = GameObject.FindWithTag("CameraInScene");
                CameraInScene.GetComponent<FollowTransform>().targetTransform = PlayerLogicManager.Instance().ThisTransform;
                Destroy(gameObject);
                return;
            }
            // The decrements are per frame, not per second. Starting from alpha 1, quan and plane
            // reach 0 after 125 frames and xuanzhuan after about 67 frames, so at 60 fps haizi is
            // hidden near 2.1 s, before the timer runs out.
            quanColor.a -= 0.008f;
            planeColor.a -= 0.008f;
            xuanzhuanColor.a -= 0.015f;
            quan.SetColor("_TintColor", quanColor);
            plane.SetColor("_TintColor", planeColor);
            xuanzhuan.SetColor("_TintColor", xuanzhuanColor);
            if (quanColor.a <= 0)
            {
                if (haizi != null)
                {
                    haizi.gameObject.SetActive(false);
                }
            }
        }
    }
}

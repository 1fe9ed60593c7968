/*
 * In each LateUpdate, places this object at the target plus offset, rotated by angle around Y, and
 * gives it that yaw. With no target set, it takes the player's transform once a player exists.
 */
using UnityEngine;

public class FollowTransform : MonoBehaviour
{
    public Transform targetTransform;
    public Vector3 offset = Vector3.zero;
    public float angle = 0;

    void LateUpdate()
    {
        if (targetTransform == null && PlayerLogicManager.Instance() != null)
        {
            targetTransform = PlayerLogicManager.Instance().transform;
        }
        if (targetTransform == null)
        {
            return;
        }
        transform.rotation = Quaternion.Euler(new Vector3(0, angle, 0));
        transform.position = targetTransform.position + transform.rotation * offset;
    }

    public void changeToAngle(float toAngle)
    {
        angle = toAngle;
    }
}

/*
 * Copies the Horizontal and Vertical input axes into Position every frame, so readers of Position
 * only ever see the latest axes; OnDisable zeroes it.
 */
using UnityEngine;

// 移动摇杆: 摇杆位置(-1..1)取自 Horizontal / Vertical 输入轴, 隐藏时回到中心
public class MoveJoystick : MonoBehaviour
{
    public Vector2 Position;

    void Update()
    {
        Position = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
    }

    void OnDisable()
    {
        Position = Vector2.zero;
    }
}

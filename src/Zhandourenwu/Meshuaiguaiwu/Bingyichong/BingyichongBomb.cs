/*
 * Moves a thrown bomb through its CharacterController until it touches the ground, then replaces
 * itself with a landing object that carries its damage.
 */
using UnityEngine;

public class BingyichongBomb : MonoBehaviour
{
    private Vector3 movement = Vector3.zero;
    public float movementspeed = 0.08f;
    public float movemenspeedY = -0.05f;
    public GameObject bombLuodi;    //炸弹落地
    CharacterController bombController;

    public int hValue; //攻击力
    void Start()
    {
        bombController = GetComponent<CharacterController>();
    }

    void Update()
    {
        // Steps are fixed per frame, not scaled by Time.deltaTime: by default 0.08 units along
        // forward and 0.05 units down.
        if (!bombController.isGrounded)
        {
            movement = movementspeed * transform.forward;
            movement.y = movemenspeedY;
            bombController.Move(movement);
        }
        else
        {
            //落地
            GameObject go = Instantiate(bombLuodi,
                transform.position - new Vector3(0, 0.1f, 0), Quaternion.identity) as GameObject;
            // The damage is passed on before the bomb destroys itself; the landing object is
            // placed 0.1 units lower.
            go.GetComponent<BingyichongBombLuodi>().hurtValue = hValue;
            Destroy(gameObject);
        }
    }
}

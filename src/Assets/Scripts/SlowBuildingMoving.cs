/*
 * Scrolls two building sprites as an endless strip. Each frame the building farther left moves by
 * Speed per second along its own x axis, and the other is placed 1502 units to its right, so the
 * two stay joined. A building whose x drops below its threshold (left1 or left) jumps to
 * positionx, which hands the lead to the other building.
 */
using UnityEngine;

public class SlowBuildingMoving : MonoBehaviour {

    public float Speed;
    public float left;
    public float left1;
    public float positionx;
    public GameObject buiding1;
    public GameObject buiding2;
    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
        // The wrap runs before the move, so in the same frame a jumped building is pinned 1502
        // units right of the other, which overrides positionx unless it is the farther-left one.
        if (buiding1.transform.localPosition.x < left1) {
            buiding1.transform.localPosition = new Vector3(positionx,-148.08f,350);
        }
        if (buiding2.transform.localPosition.x < left) {
            buiding2.transform.localPosition = new Vector3(positionx,-148.08f,350);
        }
        if (buiding1.transform.localPosition.x < buiding2.transform.localPosition.x) {
            buiding1.transform.Translate(Speed*Time.deltaTime, 0, 0);
            buiding2.transform.localPosition = new Vector3(buiding1.transform.localPosition.x+1502,-148.08f ,350);
        } else {
            buiding2.transform.Translate(Speed * Time.deltaTime, 0, 0);
            buiding1.transform.localPosition = new Vector3(buiding2.transform.localPosition.x + 1502, -148.08f, 350);
        }

    }

}

/*
 * Carries a bomb forward at 3 units per second. After 1.5 s it spawns the bomb, which is removed 3
 * s later, and destroys itself.
 */
using UnityEngine;

public class CreateBomb : MonoBehaviour
{


    public GameObject bomb;
    float flyTime = 1.5f;
    void Update()
    {
        flyTime -= Time.deltaTime;
        if (flyTime < 0)
        {
            flyTime = 1.5f;
            GameObject go = Instantiate(bomb, gameObject.transform.position, Quaternion.identity) as GameObject;
            Destroy(go, 3);
            Destroy(gameObject);
        }


        gameObject.transform.Translate(Vector3.forward * Time.deltaTime * 3);
    }
}

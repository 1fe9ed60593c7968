/*
 * Flies a bullet forward at BULLTSPEED units per second for spawnTime seconds, with its weapon
 * owned by the player. After that, a "morenbullet" is destroyed, and any other bullet is hidden
 * far away for the pool to reuse.
 */
using UnityEngine;

public class Bullt : MonoBehaviour
{

    //子弹的存留时间
    public float spawnTime = 1.5f;
    public float BULLTSPEED = 15f;
    WeaponBase attacker;
    Attacker att;

    public void Start()
    {
        attacker = gameObject.GetComponentInChildren<WeaponBase>();
        attacker.Owner = PlayerLogicManager.Instance();
    }

    void Update()
    {
        if (spawnTime > 0)
        {
            spawnTime -= Time.deltaTime;
            transform.Translate(Vector3.forward * (Time.deltaTime) * BULLTSPEED);
        }
        else
        {
            if(transform.CompareTag("morenbullet"))
            {
                Destroy(gameObject);        //销毁
            }
            else
            {
                //返回对象池
                transform.gameObject.SetActive(false);
                transform.position = new Vector3(10000, 10000, 10000);
            }
        }
    }

}

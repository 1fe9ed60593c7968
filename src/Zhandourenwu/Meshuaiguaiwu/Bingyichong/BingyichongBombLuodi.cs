/*
 * Bomb landing area. After a 3.1 s delay it damages the player once, if the player is within 2
 * units horizontally, and the object removes itself 6 s after Start.
 */
using UnityEngine;

public class BingyichongBombLuodi : MonoBehaviour
{
    PlayerLogicManager player;

    public int hurtValue;   //  攻击力
    private float stayTime = 3.1f;

    void Start()
    {
        Destroy(gameObject, 6);
        player = PlayerLogicManager.Instance();
    }

    void OnDestroy()
    {
        player = null;
    }

    void Update()
    {

        stayTime -= Time.deltaTime;
        if (stayTime < 0)
        {      //判断有没有炸到主角            
            Vector3 v = player.ThisTransform.position - transform.position;
            v.y = 0;
            // Only horizontal distance counts, so a player 1.5 units away across the ground is hit
            // at any height.
            if (v.magnitude < 2f)
            {
                //主角生命值减少            
                player.RegDamage(hurtValue, null);
            }
            stayTime = 100f;      //然后等熊熊熊消失掉这个物体，停止造成伤害

        }


    }
}

/*
 * Each frame shows the player's HP and energy as lit blocks, 11 and 10 of them, and keeps the lit
 * counts in the public fields.
 */
using UnityEngine;

public class HUD : MonoBehaviour
{
    public int currentHpBlockageNum;
    public int currenEnergyBlockageNum;
    public GameObject[] hpBlocks;//11格
    public GameObject[] energyBlocks;//10格

    void Update()
    {
        PlayerLogicManager player = PlayerLogicManager.Instance();
        if (player == null)
        {
            return;
        }
        currentHpBlockageNum = Blocks(player.HitPoint, player.HitPointMax, 11, hpBlocks);
        currenEnergyBlockageNum = Blocks(player.EnergyPoint, player.EnergyPointMax, 10, energyBlocks);
    }

    int Blocks(float value, float max, int count, GameObject[] blocks)
    {
        // Rounds up, so any positive share lights a block. For example, HP 50 of 1000 gives
        // ceil(11 × 0.05) = ceil(0.55) = 1 block. A max of 0 or less lights none.
        int num = max > 0 ? Mathf.Clamp(Mathf.CeilToInt(count * value / max), 0, count) : 0;
        if (blocks != null)
        {
            for (int i = 0; i < blocks.Length; i++)
            {
                if (blocks[i] != null)
                {
                    blocks[i].SetActive(i < num);
                }
            }
        }
        return num;
    }
}

/*
 * Shows the coin and stone totals read from ShopData in two labels, filled on Start. The fly
 * methods activate NumFly with a signed amount, then reread the matching total so the counter
 * matches the purchase.
 */
using UnityEngine;

// The shop's coin and gem (stone) counter.
public class MoneyBar : MonoBehaviour
{
    public SpriteText CoinNum;
    public SpriteText StoneNum;
    public SpriteText NumFly;

    void Start()
    {
        RefreshCoinNum();
        RefreshStoneNum();
    }

    public void SetCoinNum(string num)
    {
        CoinNum.Text = num;
    }

    public void SetStoneNum(string num)
    {
        StoneNum.Text = num;
    }

    public void RefreshCoinNum()
    {
        SetCoinNum(ShopData.Instance.GetCoin().ToString());
    }

    public void RefreshStoneNum()
    {
        SetStoneNum(ShopData.Instance.GetStone().ToString());
    }

    // "+N" fly-in after a purchase; a refund (N < 0) shows "-N".
    public void ShowCoinNumFly(int num)
    {
        ShowFly(num);
        RefreshCoinNum();
    }

    public void ShowStoneNumFly(int num)
    {
        ShowFly(num);
        RefreshStoneNum();
    }

    void ShowFly(int num)
    {
        NumFly.gameObject.SetActive(true);
        // Zero counts as positive and shows "+0".
        NumFly.Text = num < 0 ? num.ToString() : "+" + num;
    }
}

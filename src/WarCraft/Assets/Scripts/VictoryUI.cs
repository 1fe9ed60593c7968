using UnityEngine;

//胜利弹窗 (Resources/Others/Victory): its button goes on to the next gate
public class VictoryUI : MonoBehaviour
{
    /// <summary>
    /// A button callback that only forwards to GameGlobal.Victory, where the logic lives.
    /// </summary>
    public void ClickContinue()
    {
        GameGlobal.Victory();
    }
}

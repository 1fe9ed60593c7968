/*
 * Shows a share-success tip that closes itself when btnYes is tapped, then moves the shop list's
 * scroll position.
 */
using UnityEngine;

/// <summary>
/// 分享成功提示
/// </summary>
public class ShareCompleteTip : MonoBehaviour {

    public UIButton btnYes;

    // Use this for initialization
    void Start() {
        btnYes.AddInputDelegate(CloseTip);
    }

    private void CloseTip(ref POINTER_INFO ptr) {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
            // Destroy takes effect after the current frame, so the scroll line below still runs.
            Destroy(gameObject);
            //设置商城滚动条位置
            ClickOnMe.Instance.Buylist.ScrollPosition = 0.8f;
        }
    }
}

/*
 * Adapts the shop screen layout to the device aspect ratio once, in Awake. UIUtils supplies a
 * ratio category and the screen size. The shop frame is stretched past the screen edges, then each
 * transform in adjustObjs is moved to the matching entry of one of five position tables, and a few
 * panels are rescaled. The tables and adjustObjs are paired by index, so their order must agree
 * and adjustObjs may hold at most nine transforms.
 */
using UnityEngine;

public class ScreenFix : MonoBehaviour {

    public UIButton ShopFrame;
    public GameObject TabList;
    public GameObject PanelList;
    public GameObject MoneyBar;
    public Transform LevelList;
    public Transform posAdjust;
    public Transform[] adjustObjs;
    public Camera MainCamera;

    /// <summary>
    /// Local positions for 16:9 screens; entry i goes to adjustObjs[i]. All five tables follow this
    /// same index order with nine entries each.
    /// </summary>
    private Vector3[] objPosSixteenToNine = {
        new Vector3(-615f, 280f, -1f),
        new Vector3(505f, 350f, -1f),
        new Vector3(170f, 285f, -1f),
        new Vector3(-685f, -330f, -1f),
        new Vector3(-20f, -85f, -1f),
        new Vector3(-45f, 0f, 0f),
        new Vector3(-33f, 40f, 0f),
        new Vector3(38f, 0f, 0f),
        new Vector3(0f, 0f, 0f)
    };

    private Vector3[] objPosFourToThree = {
        new Vector3(-500f, 280f, -1f),
        new Vector3(385f, 350f, -1f),
        new Vector3(125f, 285f, -1f),
        new Vector3(-540f, -330f, -1f),
        new Vector3(-60f, -85f, -1f),
        new Vector3(-50f, 0f, 0f),
        new Vector3(115f, 60f, 0f),
        new Vector3(410f, -200f, 0f),
        new Vector3(-20f, 0f, 0f)
    };

    private Vector3[] objPosThreeToTwo = {
        new Vector3(-560f, 280f, -1f),
        new Vector3(430f, 350f, -1f),
        new Vector3(140f, 285f, -1f),
        new Vector3(-587f, -330f, -1f),
        new Vector3(-50f, -85f, -1f),
        new Vector3(-50f, 0f, 0f),
        new Vector3(65f, 40f, 0f),
        new Vector3(400f, -195f, 0f),
        new Vector3(-30f, 0f, 0f)
    };

    private Vector3[] objPosFiveToThree = {
        new Vector3(-600f, 280f, -1f),
        new Vector3(475f, 350f, -1f),
        new Vector3(170f, 285f, -1f),
        new Vector3(-655f, -330f, -1f),
        new Vector3(-30f, -85f, -1f),
        new Vector3(-50f, 0f, 0f),
        new Vector3(10f, 40f, 0f),
        new Vector3(75f, 0f, 0f),
        new Vector3(-20f, 0f, 0f)
    };

    private Vector3[] objPosEightToFive = {
        new Vector3(-580f, 280f, -1f),
        new Vector3(460f, 350f, -1f),
        new Vector3(170f, 285f, -1f),
        new Vector3(-625f, -330f, -1f),
        new Vector3(-30f, -85f, -1f),
        new Vector3(-50f, 0f, 0f),
        new Vector3(28f, 40f, 0f),
        new Vector3(90f, 0f, 0f),
        new Vector3(-20f, 0f, 0f)
    };

    private void Awake() {
        // Caps rendering at 40 frames per second for the whole application, not just this screen.
        Application.targetFrameRate = 40;
        UIUtils.ScreenRatio result = UIUtils.GetScreenRatioIndex();
        // The frame is 50 units wider and 60 units taller than the screen, so its border stays
        // off-screen.
        ShopFrame.width = UIUtils.GetWidth() + 50f;
        ShopFrame.height = UIUtils.GetHeight() + 60f;
        ShopFrame.gameObject.SetActive(true);
        // Each branch overwrites every adjustObjs position and then scales only the panels it
        // names. A ratio that matches no branch keeps the positions and scales set in the scene.
        if (result == UIUtils.ScreenRatio.THREE_TWO) {
            for (int i = 0; i < adjustObjs.Length; i++) {
                adjustObjs[i].localPosition = objPosThreeToTwo[i];
            }
            // At 3:2 the panel list is enlarged by 5% while the posAdjust group shrinks to 90%.
            PanelList.transform.localScale = new Vector3(1.05f, 1.05f, 1f);
            posAdjust.localScale = new Vector3(0.9f, 0.9f, 1f);
        } else if (result == UIUtils.ScreenRatio.SIXTEEN_NINE) {
            for (int j = 0; j < adjustObjs.Length; j++) {
                adjustObjs[j].localPosition = objPosSixteenToNine[j];
            }
            // At 16:9 the panel list is stretched more horizontally (1.15) than vertically (1.1).
            LevelList.localScale = new Vector3(1.02f, 1.02f, 1f);
            PanelList.transform.localScale = new Vector3(1.15f, 1.1f, 1f);
        } else if (result == UIUtils.ScreenRatio.FOUR_THREE) {
            for (int k = 0; k < adjustObjs.Length; k++) {
                adjustObjs[k].localPosition = objPosFourToThree[k];
            }
            // At 4:3 the tabs and money bar shrink to 90% and posAdjust shrinks to 80%.
            TabList.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
            MoneyBar.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
            posAdjust.localScale = new Vector3(0.8f, 0.8f, 1f);
        } else if (result == UIUtils.ScreenRatio.FIVE_THREE) {
            for (int l = 0; l < adjustObjs.Length; l++) {
                adjustObjs[l].localPosition = objPosFiveToThree[l];
            }
            PanelList.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
        } else if (result == UIUtils.ScreenRatio.EIGHT_FIVE) {
            for (int m = 0; m < adjustObjs.Length; m++) {
                adjustObjs[m].localPosition = objPosEightToFive[m];
            }
            PanelList.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
        } else if (result == UIUtils.ScreenRatio.RARE) {
            for (int n = 0; n < adjustObjs.Length; n++) {
                adjustObjs[n].localPosition = objPosEightToFive[n];
            }
            PanelList.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
        }
    }
}

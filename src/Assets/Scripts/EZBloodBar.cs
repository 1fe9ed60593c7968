/*
 * Health bar that moves to Anchor after each frame and shows a 0..1 value by scaling fill along x.
 */
using UnityEngine;

public class EZBloodBar : MonoBehaviour {

    public Transform Anchor;
    public Transform fill;//随血量横向缩放
    private float _fillWidth = -1;

    void LateUpdate() {
        if (Anchor != null) {
            transform.position = Anchor.position;
        }
    }

    public void setValue(float toTarget) {
        changeValue(toTarget);
    }

    public void changeValue(float toTarget) {
        if (fill == null) {
            return;
        }
        // The first call saves fill's starting x scale as full width; e.g. width 2 at value 0.25
        // gives x scale 0.5.
        if (_fillWidth < 0) {
            _fillWidth = fill.localScale.x;
        }
        Vector3 scale = fill.localScale;
        // Values outside 0..1 are clamped, so the bar never exceeds full width or flips.
        scale.x = _fillWidth * Mathf.Clamp01(toTarget);
        fill.localScale = scale;
    }

    public void Dismiss() {
        Destroy(gameObject);
    }
}

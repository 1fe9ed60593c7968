using UnityEngine;

// Screen shape helpers for the UI, which is laid out for a fixed height of UI_HEIGHT units.
public static class UIUtils {

    public enum ScreenRatio { THREE_TWO, SIXTEEN_NINE, FOUR_THREE, FIVE_THREE, EIGHT_FIVE, RARE }

    public const float UI_HEIGHT = 768f;
    const float TOLERANCE = 0.03f;

    static readonly ScreenRatio[] ratios = { ScreenRatio.THREE_TWO, ScreenRatio.SIXTEEN_NINE, ScreenRatio.FOUR_THREE, ScreenRatio.FIVE_THREE, ScreenRatio.EIGHT_FIVE };
    static readonly float[] values = { 3f / 2f, 16f / 9f, 4f / 3f, 5f / 3f, 8f / 5f };

    // Landscape aspect: the larger side over the smaller one.
    static float Aspect() {
        float w = Screen.width, h = Screen.height;
        if (w <= 0f || h <= 0f) {
            return 16f / 9f;
        }
        return Mathf.Max(w, h) / Mathf.Min(w, h);
    }

    public static ScreenRatio GetScreenRatioIndex() {
        float aspect = Aspect();
        int best = 0;
        for (int i = 1; i < values.Length; i++) {
            if (Mathf.Abs(aspect - values[i]) < Mathf.Abs(aspect - values[best])) {
                best = i;
            }
        }
        return Mathf.Abs(aspect - values[best]) <= TOLERANCE ? ratios[best] : ScreenRatio.RARE;
    }

    public static float GetWidth() {
        return UI_HEIGHT * Aspect();
    }

    public static float GetHeight() {
        return UI_HEIGHT;
    }
}

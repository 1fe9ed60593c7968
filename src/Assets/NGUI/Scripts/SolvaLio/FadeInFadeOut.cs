/*
 * Fades the alpha of one color, which is written to the ColorName property of every material in
 * childMaterials. SetColor applies a color at once. FadeIn and FadeOut start a linear blend from
 * CurrentAlpha to _MaxAlpha or 0, and Update advances that blend each frame.
 */
using UnityEngine;

public class FadeInFadeOut : MonoBehaviour {

	public string ColorName = "_TintColor";
	public Material[] childMaterials;
	public float CurrentAlpha;
	public float _MaxAlpha = 1;
	public float BlendTime = 1;
	private Color _color;
	private float _fromAlpha;
	private float _toAlpha;
	private float _time = -1;

	public void SetColor (Color color) {
		_color = color;
		ApplyAlpha(color.a);
	}

	public void FadeIn () {
		StartFade(_MaxAlpha);
	}

	public void FadeOut () {
		StartFade(0);
	}

	void StartFade (float toAlpha) {
		_fromAlpha = CurrentAlpha;
		_toAlpha = toAlpha;
		_time = 0;
		ApplyAlpha(CurrentAlpha);
	}

	void Update () {
		if (_time < 0) {
			return;
		}
		_time += Time.deltaTime;
		// A BlendTime of zero or less gives t = 1, so the fade finishes on its first frame. With
		// BlendTime 1, after 0.5 s the alpha is halfway.
		float t = BlendTime > 0 ? _time / BlendTime : 1;
		if (t >= 1) {
			t = 1;
			_time = -1;
		}
		CurrentAlpha = Mathf.Lerp(_fromAlpha, _toAlpha, t);
		ApplyAlpha(CurrentAlpha);
	}

	void ApplyAlpha (float alpha) {
		_color.a = alpha;
		if (childMaterials != null) {
			foreach (Material m in childMaterials) {
				m.SetColor(ColorName, _color);
			}
		}
	}
}

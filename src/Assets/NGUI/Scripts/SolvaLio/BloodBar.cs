/*
 * Draws a health bar with IMGUI, either following a world object or fixed on the HUD. changeValue
 * or setValue sets a target fraction. LateUpdate rebuilds the three rects from their defaults
 * every frame, eases a trailing value toward the target and, in world mode, centres the rects over
 * the object and shrinks them with distance. OnGUI draws background, fade and fill in that order,
 * so the fill is on top.
 */
using UnityEngine;

public class BloodBar : MonoBehaviour {
		private Transform thisTransform;
		private Camera mainCamera;
		private Transform mainCameraTransform;
		public Texture background;
		public Texture fill;
		public Texture fade;
		public Rect bgRectDefault;
		public Rect fillRectDefault;
		public Rect fadeRectDefault;
		public bool inHUD = false;
		public TextAnchor anchor;

		private float current;
		private float target;
		private Vector3 screenPos;
		private Rect bgRect;
		private Rect fillRect;
		private Rect fadeRect;
		private float scale = 1;

		private bool _enable = true;
		public bool Enable {
				get {
						return _enable;
				}
				set {
						_enable = value;
				}
		}

		// Use this for initialization
		void Start ()
		{
				current = 1f;
				target = 1f;
				mainCamera = Camera.main;
				mainCameraTransform = mainCamera.transform;
				thisTransform = transform;
		if (inHUD) {
			bgRectDefault = AdjustRect(bgRectDefault, anchor);
			fillRectDefault = AdjustRect(fillRectDefault, anchor);
			fadeRectDefault = AdjustRect(fadeRectDefault, anchor);
		}
		}

		/// <summary>
		/// Only LowerRight mirrors the rect from the bottom-right corner; any other anchor leaves
		/// it as given. Example: screen width 1024, x 10, width 200 gives x 814.
		/// </summary>
		private Rect AdjustRect (Rect src, TextAnchor anchor)
		{
				Rect val = src;
				switch (anchor) {
				case TextAnchor.UpperLeft:
					break;
				case TextAnchor.LowerRight:
					val.x = Screen.width - val.width - val.x;
					val.y = Screen.height - val.height - val.y;
					break;
				}
				return val;
		}

		/// <summary>
		/// Clamps to 0..1 and leaves the fade trail to catch up; setValue takes the value unclamped
		/// and moves the trail at once.
		/// </summary>
		public void changeValue (float toTarget)
		{
				if (toTarget <= 0f) {
						toTarget = 0f;
				}
				if (toTarget > 1f) {
						toTarget = 1f;
				}
				target = toTarget;
		}

		public void setValue (float toTarget)
		{
				target = toTarget;
				current = target;
		}
	
		// Update is called once per frame
		void LateUpdate ()
		{
				scale = 1;
				bgRect = bgRectDefault;
				fillRect = fillRectDefault;
				fadeRect = fadeRectDefault;
		if (!inHUD) {
						screenPos = mainCamera.WorldToScreenPoint (thisTransform.position);
						Vector3 vd = mainCameraTransform.position - thisTransform.position;
						// Beyond 12 units the bar shrinks linearly, down to half width at 32
						// units: at 22 units the scale is 1 - 0.5*0.5 = 0.75.
						float offsetDist = vd.magnitude - 12;
						if (offsetDist > 0) {
								float decProportion = offsetDist / 20;
								if (decProportion > 1) {
										decProportion = 1;
								}
								scale -= decProportion * 0.5f;
						}
						bgRect.width *= scale;
						fillRect.width *= scale;
						fadeRect.width *= scale;
						bgRect.x = screenPos.x - (bgRect.width / 2) + bgRectDefault.x;
						// Screen y grows upward while GUI y grows downward, hence the flip; the
						// default x and y act as offsets.
						bgRect.y = Screen.height - screenPos.y + bgRectDefault.y;
						fillRect.x = screenPos.x - (fillRect.width / 2) + fillRectDefault.x;
						fillRect.y = Screen.height - screenPos.y + fillRectDefault.y;
						fadeRect.x = screenPos.x - (fadeRect.width / 2) + fadeRectDefault.x;
						fadeRect.y = Screen.height - screenPos.y + fadeRectDefault.y;
				}
				// The fade width follows the lagging value while the fill uses the target at once,
				// so a drop shows as a shrinking strip behind the fill.
				current = Mathf.Lerp (current, target, Time.deltaTime * 2f);
				fadeRect.width *= current;
				fillRect.width *= target;
		}
	
		void OnGUI ()
		{
				if (!(_enable)) {
						return;
				}
		if (inHUD) {
			
		} else {
				// A world bar is hidden once it is empty and its trail has almost gone; HUD bars
				// always draw.
				if (target <= 0f && current < 0.05) {
						return;
				}
		}

				GUI.DrawTexture (bgRect, background);
				GUI.DrawTexture (fadeRect, fade);
				GUI.DrawTexture (fillRect, fill);
		}
}

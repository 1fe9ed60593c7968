/*
 * Fades this object's material alpha in or out. Show starts from transparent and Hide starts from
 * opaque, and each cancels the other. Update steps alpha once per frame and writes it to the
 * renderer's material until the fade ends.
 */
using UnityEngine;

public class ShowHide : MonoBehaviour {
    private float time = 0;
    private bool state;
    public bool showaction = false;
    public bool hideaction = false;
    private float AlphaValue = 1;
    // Use this for initialization
    void Start() {

    }
    public void Show() {
        AlphaValue = 0;
        showaction = true;
        hideaction = false;
    }
    public void Hide() {

        AlphaValue = 1;
        hideaction = true;
        showaction = false;
    }
    // Update is called once per frame
    void Update() {
        if(!(hideaction==false&&showaction==false)){
            time += Time.deltaTime;
            if (hideaction == true) {
                // Steps are per frame, not per second, so a fade-out takes about 50 frames and a
                // fade-in about 10.
                AlphaValue -= 0.02f;
                if (AlphaValue < 0) {
                    AlphaValue = 0;
                    hideaction = false;
                }
            }
            if (showaction == true) {
                AlphaValue += 0.1f;
                if (AlphaValue > 1) {
                    AlphaValue = 1;
                    showaction = false;
                }
            }
        // The final clamped value is still written on the frame the fade ends.
        Color tempColor = renderer.material.color;
        tempColor.a = AlphaValue;    
        renderer.material.color = tempColor;
        }
    }
}

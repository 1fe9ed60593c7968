/*
 * Counts hits in a chain: each ChangeCombos call adds one and stamps the time, and Update drops
 * the count to zero and blanks the label after keepTime seconds without a hit.
 */
using UnityEngine;

public class Combos : MonoBehaviour {

    public SpriteText combosText;
    public float keepTime = 2f;//连击间隔上限
    private int _combos;
    private float _lastHitTime;
    private static Combos _instance;

    public static Combos Instance() {
        return _instance;
    }

    void Awake() {
        // The last instance to wake becomes Instance; before any Awake it is null.
        _instance = this;
    }

    void Update() {
        if (_combos > 0 && Time.time - _lastHitTime > keepTime) {
            _combos = 0;
            if (combosText != null) {
                combosText.Text = "";
            }
        }
    }

    public void ChangeCombos() {
        _combos++;
        _lastHitTime = Time.time;
        if (combosText != null) {
            combosText.Text = _combos.ToString();
        }
    }
}

/*
 * Deactivates its own object HideTime seconds after Start, using a coroutine; the default delay is
 * ten seconds.
 */
using UnityEngine;
using System.Collections;

public class WaitSecondHide : MonoBehaviour {

    public float HideTime = 10;

    // Use this for initialization
    void Start() {
        StartCoroutine(Hide(HideTime));
    }

    private IEnumerator Hide(float HideTime) {
        yield return new WaitForSeconds(HideTime);
        gameObject.SetActive(false);
    }
}

/*
 * Plays a named sound: soundNames and sounds are parallel arrays, and the first index with a
 * matching name and a non-null source plays, unless SFX is off in SceneManager.
 */
using UnityEngine;

public class SoundEffect : MonoBehaviour {

    public string[] soundNames;
    public AudioSource[] sounds;

    public void PlaySound(string soundName) {
        if (soundNames == null || sounds == null || !SceneManager.Instance()._enableSFX) {
            return;
        }
        for (int i = 0; i < soundNames.Length && i < sounds.Length; i++) {
            if (soundNames[i] == soundName && sounds[i] != null) {
                sounds[i].Play();
                return;
            }
        }
    }
}

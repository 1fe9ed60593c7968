/*
 * Reacts to sword hits on a tower. Each hit from a sword owned by the player raises a hit count,
 * spawns a brief hit effect and plays a charge animation by stage. From the seventh hit on, every
 * hit releases a burst of swords credited to the player and disables the tower's
 * CharacterController.
 */
using UnityEngine;

public class TowerManager : MonoBehaviour {

    public Animation animationTarget;
    private int towerHP;
    public GameObject towerSkill1;
    public GameObject towerSkill2;
    public GameObject towerSkill3;
    private CharacterController towerController;
    public GameObject towerBj;

    // Use this for initialization
    void Start() {
        towerController = GetComponent<CharacterController>();
    }

    // Update is called once per frame
    void Update() {
    }

    public void OnCollisionEnter(Collision collision) {
        // Every colliding object must carry a Sword with an Owner.
        if (collision.gameObject.GetComponent<Sword>().Owner.ObjectType == OBJECT_TYPE_EW.OBJ_PLAYER) {
            towerHP++;
            // The effect spawns one unit below the tower along its up axis and is removed after
            // half a second.
            GameObject hitEffect = Instantiate(towerBj, transform.position - transform.up, Quaternion.identity) as GameObject;
            Destroy(hitEffect, 0.5f);
            // Hits 1–2 play Charge1, hits 3–4 play Charge2, hits 5–6 play nothing new, and hit 7
            // onward fires towerSkill3.
            if (towerHP > 6) {
                GameObject skill = Instantiate(towerSkill3, transform.position, Quaternion.identity) as GameObject;
                Sword[] swords = skill.GetComponentsInChildren<Sword>();
                for (int i = 0; i < swords.Length; i++) {
                    // Each spawned sword deals a quarter of the player's damage and counts as the
                    // player's.
                    swords[i].Damage = PlayerLogicManager.Instance().PlayerDamage / 4;
                    swords[i].Owner = PlayerLogicManager.Instance();
                }
                Destroy(skill, 3.5f);
                animationTarget.Play("Charge3_attack");
                towerController.enabled = false;
            } else if (towerHP > 0 && towerHP <= 2) {
                animationTarget.Play("Charge1_attack");
            } else if (towerHP <= 4 && towerHP > 2) {
                animationTarget.Play("Charge2_attack");
            }
        }
    }

    public void OnCollisionStay(Collision collision) {
    }

    public void OnCollisionExit(Collision collision) {
    }
}

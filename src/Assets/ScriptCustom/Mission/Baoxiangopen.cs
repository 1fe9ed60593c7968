/*
 * Treasure chest opened by the player's sword. On a hit it plays its opening animation, rolls a
 * reward and grants item rewards at once. It then stops its collider acting as a trigger and
 * destroys its parent after 1.88 seconds. Update spawns the reward visual 0.6 seconds after the
 * hit.
 */
using UnityEngine;

public class Baoxiangopen : MonoBehaviour
{
		public Animation ttarggt;
		public GameObject jinbi;
		ControlManager cm;
		Vector3 screenPos = Vector3.zero;
		float rewardTimer;
		GameObject jiangli;
		int coinNum;
		
		bool isFirstTimeBrokeBaoxiang = true;

		// Use this for initialization
		void Start ()
		{
				gameObject.AddComponent<CharacterController> ();
				cm = ControlManager.Instance ();
		}

		public void OnTriggerEnter (Collider other)
		{

				Sword sword = other.GetComponent<Sword> ();
				if (sword != null && sword.Owner.ObjectType == OBJECT_TYPE_EW.OBJ_PLAYER) {
						ttarggt.Play ("Take 001");
						screenPos = GameObject.Find ("CameraPivot").GetComponentInChildren<Camera> ().WorldToViewportPoint (transform.position);
						// xv runs from 0 to 99: below 60 gives coins (60%), then 10% each for
						// three health, energy or power bars, and the last 10% for five stones.
						int xv = Random.Range (0, 100);
						
						if (xv < 60) {
								// The integer Random.Range excludes its top value, so the roll is
								// 50 to 199 per gate level; a roll of 120 at gate 3 gives 360
								// coins.
								coinNum = Random.Range (50, 200) * PlayerPrefs.GetInt ("Gate");
								jiangli = Resources.Load ("DropMoney") as GameObject;
						} else if (xv >= 60 && xv < 70) {
								jiangli = Resources.Load ("huixueyaoUI") as GameObject;
								ShopData.Instance.AddOnceHealthBar (3);
						} else if (xv >= 70 && xv < 80) {
								jiangli = Resources.Load ("huilanyaoUI") as GameObject;
								ShopData.Instance.AddOnceEnergyBar (3);
						} else if (xv >= 80 && xv < 90) {
								jiangli = Resources.Load ("gongjiyaoUI") as GameObject;
								ShopData.Instance.AddOncePowerBar (3);
						} else {
								jiangli = Resources.Load ("baoshiUI") as GameObject;
								ShopData.Instance.BuyStone (5, false);
						}
						
						transform.GetComponent<BoxCollider> ().isTrigger = false;
						Destroy (transform.parent.gameObject, 1.88f);
						rewardTimer = 0.6f;
						
				}
		}
	
		// Update is called once per frame
		void Update ()
		{
				// A positive timer counts down. On the frame it drops below zero, the reward
				// spawns once and the timer is parked at exactly 0, where nothing happens.
				if (rewardTimer > 0)
						rewardTimer -= Time.deltaTime;
				else if (rewardTimer < 0) {
						rewardTimer = 0;
						if (jiangli.name == "DropMoney") {
								GameObject fj = Instantiate (jiangli, transform.position, Quaternion.identity)as GameObject;
								DropObject dop = fj.GetComponentInChildren<DropObject> ();
								dop.CoinNum = coinNum;
						} else {
								
								// screenPos holds viewport coordinates from 0 to 1 and is used
								// directly as the world position of the UI reward, which is
								// destroyed after two seconds.
								GameObject fj = Instantiate (jiangli, screenPos, Quaternion.identity)as GameObject;
								Destroy (fj, 2f);
								SceneManager.Instance ().LoadIconInScene ();
								
						}
				}
		}
}

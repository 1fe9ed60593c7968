/*
 * Pools floating damage numbers loaded from "Others/BloodDrop" as inactive children of this
 * object. Start fills the pool with initBDNum copies. SetBDPos takes the first inactive copy, or
 * creates another when every copy is active. It writes a randomized negative value, restarts the
 * copy's AutoUp timer and places it over a world point in UI-camera space. A copy returns to the
 * pool once it is deactivated.
 */
using UnityEngine;
using System.Collections.Generic;

public class BloodDropManager : MonoBehaviour
{
		public int initBDNum;
		List<Transform> bdList;
		private static BloodDropManager _instance;
		Camera mainCamera;
		Camera uiCamera;

		public static BloodDropManager Instance {
				get {
					return _instance;
				}
		}
		
		void Start ()
		{
				// Instance stays null until this Start has run.
				_instance = this;
				mainCamera = Camera.main;
				uiCamera = UIManager.mainCamera;
				bdList = new List<Transform> ();
				for (int i = 0; i < initBDNum; i++) {
						CreateBD ();
				}
		}

		void OnDestroy ()
		{
				if (_instance) {
						_instance = null;
				}
		}

		Transform CreateBD ()
		{
				GameObject go = Instantiate (Resources.Load ("Others/BloodDrop"), Vector3.zero, Quaternion.identity)as GameObject;
				go.transform.parent = transform;
				go.transform.localPosition = Vector3.one;
				go.SetActive (false);
				bdList.Add (go.transform);
				return go.transform;
		}

		Transform GetBD ()
		{
				Transform trans = null;
				int checkIndex = -1;
				for (int i = 0; i < bdList.Count; i++) {
						trans = bdList [i];
						if (!trans.gameObject.activeSelf) {
								checkIndex = i;
								break;
						}
				}
				// checkIndex, not trans, tells whether a free copy was found, because trans ends
				// up holding the last copy when none is free.
				if (checkIndex != -1) {
						return trans;
				}
				trans = CreateBD ();
				return trans;
		}

		Vector3 PosConvert (Vector3 pos)
		{
				Vector3 nGUIPos = mainCamera.WorldToViewportPoint (pos);
				Vector3 newPos = uiCamera.ViewportToWorldPoint (nGUIPos);
				// The UI position is lifted 80 units above the converted point.
				return new Vector3 (newPos.x, newPos.y + 80, newPos.z);
		}

		string RandomDropHP (int drop_hp)
		{
				// Spreads the value by up to ±30%, truncated toward zero: drop_hp 100 with
				// Random.value 0.75 gives 0.5×100×0.3 = 15, shown as "-115".
				int random = (int)((Random.value * 2 - 1) * drop_hp * 0.3f);
				return (-(drop_hp + random)).ToString ();
		}

		public void SetBDPos (int drop_hp, Vector3 pos)
		{
				Transform trans = GetBD ();
				if (trans != null) {
						trans.GetComponent<SpriteText> ().Text = RandomDropHP (drop_hp);
						trans.GetComponent<AutoUp> ().TimeStart = 0;
						trans.position = PosConvert (pos);
						trans.gameObject.SetActive (true);
				}
		}
}

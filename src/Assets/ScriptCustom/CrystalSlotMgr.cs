/*
 * On Start, puts each crystal that ShopData lists as equipped into a slot. ShowCrystalSlot takes
 * the first slot that is empty (id 0) or already holds that id, so showing the same crystal twice
 * reuses its slot. When every slot holds another crystal, the call does nothing. Instance gives
 * other scripts the live manager.
 */
using UnityEngine;

// The shop's crystal slots: each equipped crystal shows its icon Others/Texture/Accessory/<id> in a slot.
public class CrystalSlotMgr : MonoBehaviour
{
		public GameObject[] Slots;
		int[] slotIds;
		static CrystalSlotMgr _instance;

		public static CrystalSlotMgr Instance {
				get { return _instance; }
		}

		void Awake ()
		{
				_instance = this;
		}

		void OnDestroy ()
		{
				if (_instance == this)
						_instance = null;
		}

		void Start ()
		{
				foreach (CrystalData cd in ShopData.Instance.GetMyCrystalList ())
						if (cd.Equipped == 1)
								ShowCrystalSlot (cd.CrystalID);
		}

		public void ShowCrystalSlot (int crystalId)
		{
				if (Slots == null)
						return;
				// The array is rebuilt when Slots changes length, and rebuilding forgets the
				// earlier assignments.
				if (slotIds == null || slotIds.Length != Slots.Length)
						slotIds = new int[Slots.Length];
				for (int i = 0; i < slotIds.Length; i++) {
						if (slotIds [i] == 0 || slotIds [i] == crystalId) {
								slotIds [i] = crystalId;
								Slots [i].SetActive (true);
								if (Slots [i].renderer != null)
										Slots [i].renderer.material.mainTexture = Resources.Load ("Others/Texture/Accessory/" + crystalId) as Texture;
								return;
						}
				}
		}
}

/*
 * A coin pickup. The first player collider to touch its trigger gets CoinNum coins through
 * ShopData, then the money display refreshes and the pickup is destroyed.
 */
using UnityEngine;

public class DropObject : MonoBehaviour {

	public int CoinNum;
	private bool _picked;

	public void OnTriggerEnter (Collider other) {
		if (_picked || other.GetComponent<PlayerLogicManager>() == null) {
			return;
		}
		_picked = true;
		ShopData.Instance.BuyCoin(CoinNum, false);
		SceneManager.Instance().RefreshMoneyValue();
		Destroy(gameObject);
	}
}

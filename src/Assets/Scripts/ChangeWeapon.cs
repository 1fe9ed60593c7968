/*
 * Shows and hides a player's melee weapon, its effect objects and a gun, and plays matching clips
 * on the Player's legacy Animation component. ShowGun hides the melee weapon and plays the
 * gun-draw clip. ShowPlayer hides the gun, makes sure the left hand is active, and chooses an idle
 * clip by Code. The Code value "double" also controls the left-hand object.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChangeWeapon : MonoBehaviour
{
	public GameObject Player;
	public string Code;
	public GameObject PlayerHand;
	public GameObject PlayerLeftHand;
	public GameObject DefaultWeapon;

	public GameObject PlayerGunHand;
	public GameObject PlayerGunLeftHand;
	public GameObject DefaultGun;
	
	public GameObject Weapon;
	public GameObject Gun;
	public GameObject DefaultWeaponEffect;
	public GameObject DefaultWeapon2Effect;
	
	private AnimationEvent animationEvent_Sword;
	private AnimationEvent animationEvent_Blade;
	private AnimationEvent animationEvent_Glove;
	static Dictionary<string,int> db;
	
	private void HideWeaponInBody()
	{
		WeaponShow (false);
		// Only the "double" code hides the left hand along with the weapon.
		if (Code == "double" && PlayerLeftHand != null) {
			PlayerLeftHand.SetActive(false);
		}
	}
	
	public void WeaponShow(bool show) {
		DefaultWeapon.SetActive (show);
		// The effect objects are optional and skipped when null, but DefaultWeapon must be
		// assigned.
		if (DefaultWeaponEffect != null) {
			DefaultWeaponEffect.SetActive(show);		
		}
		if (DefaultWeapon2Effect != null) {
			DefaultWeapon2Effect.SetActive(show);		
		}
	}
	
	private void HideGunInBody()
	{
		if (Gun != null) {
			Gun.SetActive(false);
		}
	}
	
	public  void ShowWeaponInBody()
	{
		Weapon.SetActive(true);
		if (Code == "double" && PlayerLeftHand != null) {
			PlayerLeftHand.SetActive(true);
		}
	}
	public  void ShowGunInBody()
	{		
		Gun.SetActive(true);
	}
	public  void ShowPlayer()
	{	
		HideGunInBody ();
		if (PlayerLeftHand != null && PlayerLeftHand.gameObject.activeSelf == false) {
			PlayerLeftHand.gameObject.SetActive(true);
		}
		Player.animation.Stop();
		// Any Code other than these three leaves the animation stopped with no idle playing.
		switch (Code) {
			case "long":
				Player.animation.Play("longblade_idles");
				break;
			case "sword":
				Player.animation.Play("idles");
				break;
			case "double":
				Player.animation.Play("twohands_idle");
				break;
		}
	}
	
	public  void ShowGun(int gunType)
	{	
		HideWeaponInBody ();
		Player.animation.Play("handgun_show");
	}
	
	
}

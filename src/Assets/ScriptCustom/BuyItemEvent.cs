/*
 * Runs one entry of the shop list: its action button, price and currency icons, count labels, and
 * owned or equipped markers. The button's textId, set through SetBtnText, picks what ClickBUY and
 * the other click handlers do. Buying charges stones when the stone icon is active and coins
 * otherwise, and Buied keeps the outcome for the caller to check. Switch then updates this entry
 * and its siblings for the tab in PlayerPrefs "SelectedTab": 0 weapons, 1 guns, 2 crystals, 3
 * bars, accessory slots and skins. The GameObject's name is the item id and is parsed as an int
 * throughout.
 */
using UnityEngine;
using System.Linq;

public class BuyItemEvent : MonoBehaviour
{
		public UIButton own;
		public UIButton eq;
		public UIButton btnBuy;
		public UIButton ItemPic;
		public UIButton bonusPic;
		public SpriteText ItemName;
		public SpriteText ItemDes;
		public SpriteText ItemPrice;

		public UIButton ImgMoney;
		public UIButton ImgStone;

		public SpriteText LblTitle;
		public SpriteText LblCount;
		public SpriteText LblMaxCount;
		public SpriteText LblDamage;
		public SpriteText LblDamageNum;
		public SpriteText LblBuy;
		public SpriteText LblCountLv;

		public UIButton btnSkillMax;
		public GameObject UpgradeShine;
		
		public UIButton ImgNew;
		public UIButton ImgLock;

		/// <summary>
		/// Compared against the EqItemType values in BuyRecommonWeaponProcess to pick which kind of
		/// item is bought and equipped.
		/// </summary>
		public string ItemType;
		public int accessoryType;
		public int powerupType;
		
		public int unlockLevel;
		
		/// <summary>
		/// Set by ShowShine; Update hides UpgradeShine once two seconds have passed since
		/// startTime.
		/// </summary>
		bool IsShine = false;
		
		public string IndexName;
		
		public TextHandler textHandler;
		public TextHandler btnTextHandler;
		
		public GameObject notice;
		
		/// <summary>
		/// Result of the last BuyProcess or BuyRecommonWeaponProcess. The click handlers read it
		/// right after the call, and ClickOnceConsumeBUY clears it after a use.
		/// </summary>
		public bool Buied = false;

		float startTime;

		void Update ()
		{
				if (IsShine && Time.time - startTime > 2f) {
						IsShine = false;
						UpgradeShine.SetActive (false);
				}
		}
		
		/// <summary>
		/// Shows the localized text for the key and stores the key itself in textId. The click
		/// handlers compare against textId, so the key, not the shown text, decides what the next
		/// click does.
		/// </summary>
		public void SetBtnText (string str)
		{
				LblBuy.Text = Language.Get (str);
				LblBuy.textId = str;
				btnTextHandler.SetOneTextIndex (str);
		}
		
		/// <summary>
		/// State 0 hides both markers with a Buy button, 1 shows the owned marker with Equip, and 2
		/// shows the equipped marker. Any other value changes nothing here but still resets the
		/// scroll.
		/// </summary>
		public void Switch (int state)
		{
				int tabType = PlayerPrefs.GetInt ("SelectedTab");
				switch (state) {
				case 0:
						eq.gameObject.SetActive (false);
						own.gameObject.SetActive (false);
						SetBtnText ("BTN_BUY");
					break;
				case 1:
						eq.gameObject.SetActive (false);
						own.gameObject.SetActive (true);
						SetBtnText ("BTN_EQUIP");
					break;
				case 2:
						eq.gameObject.SetActive (true);
						own.gameObject.SetActive (false);
						// Crystal tab: shows the slot for this entry's numeric id. Only
						// accessoryType 0 plays the sound and puts the crystal in hand.
						if (tabType == 2) {
								UIListItem[] items = transform.parent.transform.parent.GetComponentsInChildren<UIListItem> (true);
								int buttonIndex = StringToInt (name);
								CrystalSlotMgr.Instance.ShowCrystalSlot (buttonIndex);

								if (accessoryType == 0) {
										Debug.Log ("Play Crystal On sound!");
										ShopInit.Instance.SoundCrystalOn.Play ();
										ShopInit.Instance.SetCrystalInHand (name);
								}

								btnBuy.gameObject.SetActive (false);
						} else if (tabType == 3) {
								// Skin entries (powerupType 2) equip the skin. Then every other
								// owned skin among list items 6 to 11 goes back to the owned look
								// with an Equip button, so the list must hold at least 12 items. A
								// skin counts as owned when exactly one entry in the player's skin
								// list matches its id.
								if (powerupType == 2) {
										ShopInit.Instance.SoundWeapnOn.Play ();
										UIListItem[] items = transform.parent.transform.parent.GetComponentsInChildren<UIListItem> (true);
										ShopInit.Instance.SetSkin (name);
										var MyskinList = ShopData.Instance.GetMySkinList ();
										for (int i = 6; i < 12; i++) {
												Transform childTrans = items [i].gameObject.transform;
												// The BuyItemEvent sits on the list item's parent,
												// so its name is the skin id.
												BuyItemEvent biel = childTrans.parent.GetComponent<BuyItemEvent> ();
												string sid = biel.gameObject.name;
												if (sid != name && MyskinList.Where (e => e.SkinID == StringToInt (sid)).Count () == 1) {
														biel.btnBuy.gameObject.SetActive (true);
														biel.ImgMoney.gameObject.SetActive (false);
														biel.ItemPrice.gameObject.SetActive (false);
														biel.ImgStone.gameObject.SetActive (false);
														biel.eq.gameObject.SetActive (false);
														biel.own.gameObject.SetActive (true);
														biel.SetBtnText ("BTN_EQUIP");
												}
										}
										btnBuy.gameObject.SetActive (false);
								}
						} else {
								// For weapons and guns, the equipped entry is the one whose label
								// reads "Upgrade", which is set at the end of this branch. This
								// loop turns that entry back to owned with an Equip label,
								// activating its parent and button if they are hidden.
								if (tabType == 0 || tabType == 1) {
										if(tabType==1)
											ShopInit.Instance.SoundGunOn.Play();
										else
											ShopInit.Instance.SoundWeapnOn.Play();
										UIListItem[] items = transform.parent.transform.parent.GetComponentsInChildren<UIListItem> (true);
										for (int i = 0; i < items.Length; i++) {
												Transform childTrans = items [i].gameObject.transform;
												GameObject childBtnBuy = childTrans.Find ("BtnBuy").gameObject;

												// This local hides the field of the same name inside
												// the loop; the field is used again after the loop.
												SpriteText LblBuy = childBtnBuy.transform.Find ("LblBuy").GetComponent<SpriteText> ();

												if (LblBuy.text == "Upgrade") {

														if (!childTrans.parent.gameObject.activeSelf) {
																childTrans.parent.gameObject.SetActive (true);
														}

														childTrans.Find ("ImgEqu").gameObject.SetActive (false);
														childTrans.Find ("ImgOwned").gameObject.SetActive (true);

														
														
														LblBuy.Text = "Equip";
														LblBuy.textId = "BTN_EQUIP";
														
														if(!LblBuy.transform.parent.gameObject.activeSelf)
															LblBuy.transform.parent.gameObject.SetActive(true);
												}
										}

										LblCount.Text = "Max";
										
										if (LblCount.text == "Max") {
												MaxHide ();
												LblBuy.Text = "Upgrade";
												btnBuy.gameObject.SetActive (false);
										} else if (LblCountLv != null) {
												LblCountLv.gameObject.SetActive (true);
										}
								}
								// Runs for every tab except 2 and 3. It marks this entry as the
								// equipped one that the loop above looks for on the next equip.
								LblBuy.Text = "Upgrade";
								
								switch (tabType) {
								case 0:
										// btnBuy.data must hold a boxed int or the cast throws; it
										// is passed on with the name and IndexName.
										ShopInit.Instance.SetWeaponInHand (name, IndexName, (int)btnBuy.data);
										break;
								case 1:
										ShopInit.Instance.SetGunInHand (name, IndexName, (int)btnBuy.data);
										break;
								}
						}
						PlayerInfo.UpdatePlayerInfo ();
						break;
				default:
						break;
				}
				// Runs for every state, including values the switch ignores.
				ResetScroll ();
		}

		/// <summary>
		/// Scrolls 0.3 past the current position and straight back, so after two scroll calls the
		/// list ends where it started.
		/// </summary>
		private static void ResetScroll ()
		{
				float last = ClickOnMe.Instance.Buylist.ScrollPosition;
				ClickOnMe.Instance.Buylist.ScrollListTo (last + 0.3f);
				ClickOnMe.Instance.Buylist.ScrollListTo (last);
		}
		
		/// <summary>
		/// Hides the level label, both currency icons and the price. The level label may be unset;
		/// the others must be assigned.
		/// </summary>
		public void MaxHide ()
		{
				if (LblCountLv != null)
						LblCountLv.gameObject.SetActive (false);
				ImgMoney.gameObject.SetActive (false);
				ImgStone.gameObject.SetActive (false);
				ItemPrice.gameObject.SetActive (false);
		}

		/// <summary>
		/// Only the five listed keys do anything. BTN_BUY marks the entry owned, and BTN_UPGRADE
		/// bumps the count, only when the purchase went through; BTN_EQUIP needs no payment.
		/// </summary>
		public void ClickBUY ()
		{
				switch (LblBuy.textId) {
				case "BTN_BUY":
						BuyProcess ();
						if (Buied) {
								Switch (1);
						}
						break;
				case "BTN_EQUIP":
						Switch (2);
						break;
				case "BTN_UPGRADE":
						LblCount.gameObject.SetActive (true);
						
						BuyProcess ();
						if (Buied)
								AddCount ();
						break;
				case "BTN_BUY_EQUIP":
            ShopInit.Instance.SoundBuy.Play();
						BuyRecommonWeaponProcess ();
						break;
				case "BTN_SHARE":
						ShareProcess ();
						break;
				}
		}
		
		/// <summary>
		/// Reward for a finished share: unlocks the skin named like this entry without charging and
		/// shows it as owned. It also spawns the ShareTip object at z -200, reports the share, and
		/// clears the stored and shown power notices.
		/// </summary>
		public void ShareCompleteHandler ()
		{
				ShopInit.Instance.BuySkin (name);
				ImgMoney.gameObject.SetActive (false);
				ItemPrice.gameObject.SetActive (false);
				ImgStone.gameObject.SetActive (false);
				Switch (1);
				GameObject shareTip = GameObject.Instantiate (Resources.Load ("ShareTip"), new Vector3 (0, 0, -200), Quaternion.identity)as GameObject;
                AnalyticsEventHandler.Instance.Share();
			PlayerPrefs.SetString("PowerNotice",string.Empty);
			notice.SetActive(false);
			ClickOnMe.Instance.powerNotice.SetActive(false);
		}
		
		/// <summary>
		/// The shared item is passed through the static shareItemID rather than as an argument.
		/// </summary>
		public void ShareProcess ()
		{
				SocialEventHandler.shareItemID = name;
				SocialEventHandler.Instance.Share ();
		}
		
		/// <summary>
		/// Names "4", "5" and "6" restart the health, power and energy boost objects. Turning each
		/// off and then on makes Unity run its OnDisable and OnEnable again even if it was already
		/// active.
		/// </summary>
		void UseProcess ()
		{
				if (name == "5") {
						GameObject go = ClickOnMe.Instance.powerboost;
						go.SetActive (false);
						go.SetActive (true);
				}
				if (name == "6") {
						GameObject go = ClickOnMe.Instance.energyboost;
						go.SetActive (false);
						go.SetActive (true);
				}
				if (name == "4") {
						GameObject go = ClickOnMe.Instance.healthboost;
						go.SetActive (false);
						go.SetActive (true);
				}
				// After the power is applied, BuyPowerup's result decides whether the button
				// offers another purchase or reads sold out.
				SetBtnText ("BTN_BUY");
				own.gameObject.SetActive (false);
				ShopInit.Instance.UpPower (name);
				if (ShopInit.Instance.BuyPowerup (name)) {
						SetBtnText ("BTN_BUY");
				} else {
						SetBtnText ("BTN_SOLD_OUT");
				}

		}

		/// <summary>
		/// Ignores clicks unless the button is in the BTN_BUY state.
		/// </summary>
		public void ClickConsumeBUY ()
		{
				if (LblBuy.textId == "BTN_BUY") {
						ShopInit.Instance.SoundBuy.Play ();
						BuyProcess ();
						if (Buied)
								AddCount ();
				}
		}

		/// <summary>
		/// Two-step item: one click buys and switches the button to Use, and the next click uses
		/// the item; a sold-out item does nothing. The PlayerPrefs key is "hasused" plus the name
		/// of the label's great-grandparent.
		/// </summary>
		public void ClickOnceConsumeBUY ()
		{
				if (LblBuy.textId != "BTN_USE" && LblBuy.textId != "BTN_SOLD_OUT") {
						ShopInit.Instance.SoundBuy.Play ();
						BuyProcess ();
						if (Buied) {
								SetBtnText ("BTN_USE");
						}
						
						// Written as "no" after every purchase attempt, whether or not it
						// succeeded.
						PlayerPrefs.SetString ("hasused" + LblBuy.transform.parent.parent.parent.name, "no");
				} else {
						if (LblBuy.textId == "BTN_USE") {
								UseProcess ();
								Buied = false;
								PlayerPrefs.SetString ("hasused" + LblBuy.transform.parent.parent.parent.name, "yes");
						}
				}

		}
		
		/// <summary>
		/// Handles two label formats. "Own:4" becomes "Own:5". A plain number treats empty or "0"
		/// as 1, so "" and "0" both become "2", and "2" becomes "3".
		/// </summary>
		void AddCount ()
		{
				if (LblCount.text.Contains ("Own:")) {
						LblCount.Text = "Own:" + (StringToInt (LblCount.text.Replace ("Own:", string.Empty)) + 1);
				} else {
						int count = LblCount.text == string.Empty ? 0 : StringToInt (LblCount.text);
						if (count == 0)
								count = 1;
						LblCount.Text = (count + 1).ToString ();
				}

				// Compares without the "Own:" prefix, so with LblMaxCount "3" both "3" and "Own:3"
				// reach the max branch. A max of "0" never matches.
				string curCountStr = LblCount.text.Replace ("Own:", string.Empty);
				
				if (LblMaxCount != null && LblMaxCount.text != "0" && curCountStr == LblMaxCount.text) {
						btnBuy.gameObject.SetActive (false);
						LblCount.Text = "Max";
						// Only the x position moves, to -115; y and z are kept.
						LblCount.transform.localPosition = new Vector3 (-115, LblCount.transform.localPosition.y, LblCount.transform.localPosition.z);
						if (LblCountLv != null) {
								LblCountLv.gameObject.SetActive (false);
						}
						ImgStone.gameObject.SetActive (false);
						ItemPrice.gameObject.SetActive (false);
				} else if (LblCountLv != null) {
						LblCountLv.gameObject.SetActive (true);
				}
		}
		
		/// <summary>
		/// Buys and equips in one step. On failure the button goes back to BTN_BUY. On success it
		/// clears the LoadedCart slot for the item kind (0 weapon, 1 gun, 2 crystal) before calling
		/// the matching ClickOnMe method.
		/// </summary>
		void BuyRecommonWeaponProcess ()
		{
				int price = StringToInt (ItemPrice.text);
				Buied = false;
				if (ImgStone.gameObject.activeSelf) {
						Buied = ShopInit.Instance.ConsumeStone (price);
				} else {
						Buied = ShopInit.Instance.ConsumeCoin (price);
				}
				
				if (!Buied) {
						SetBtnText ("BTN_BUY");
				}
				
				int mcoin = 0;
				int mstone = 0;
				int mdamage = 0;
				if (Buied) {
						ShopInit.Instance.SoundWeapnOn.Play ();
						ImgMoney.gameObject.SetActive (false);
						ImgStone.gameObject.SetActive (false);
						ItemPrice.gameObject.SetActive (false);
						btnBuy.gameObject.SetActive (false);
						if (ItemType == EqItemType.Weapon) {
								ShopInit.Instance.BuyWeapon (name);
								ShopInit.Instance.SetWeaponInHand (name, IndexName, (int)btnBuy.data);
								ClickOnMe.Instance.LoadedCart [0] = 0;
								ClickOnMe.Instance.Weapons ();
						} else if (ItemType == EqItemType.Gun) {
								ShopInit.Instance.BuyGun (name);
								ShopInit.Instance.SetGunInHand (name, IndexName, (int)btnBuy.data);
								ClickOnMe.Instance.LoadedCart [1] = 0;
								ClickOnMe.Instance.Guns ();

						} else if (ItemType == EqItemType.Crystal) {
								ShopInit.Instance.BuyCrystal (name);
								ShopInit.Instance.SetCrystalInHand (name);
								ClickOnMe.Instance.LoadedCart [2] = 0;
								ClickOnMe.Instance.Crystal ();
						}
						PlayerInfo.UpdatePlayerInfo ();
				}
		}
		
		void BuyProcess ()
		{
				ShopInit.Instance.SoundBuy.Play ();
				// An item whose unlockLevel is beyond MaxGate shows a tip and counts as not
				// bought, with no charge.
				if (unlockLevel > ShopInit.Instance.MaxGate) {
						ShopInit.Instance.TryShowTip (this);
						Buied = false;
						return;
				}
				// ItemPrice must hold a plain integer; StringToInt throws otherwise.
				int price = StringToInt (ItemPrice.text);
				if (ImgStone.gameObject.activeSelf) {
						Buied = ShopInit.Instance.ConsumeStone (price);
				} else {
						Buied = ShopInit.Instance.ConsumeCoin (price);
				}

				int mcoin = 0;
				int mstone = 0;
				int mdamage = 0;
				if (Buied) {
						int curCount = 0;
						if (LblCount.text == string.Empty)
								curCount = 1;
						else if (LblCount.text == "Max")
								curCount = 3;
						else
								curCount = StringToInt (LblCount.text.Replace ("Own:", string.Empty));
						int nextUpgradeLv = StringToInt (name) + curCount + 1;
                        // Only tabs 0 to 3 have effects; the player info refresh below runs after
                        // every successful purchase.
                        switch (PlayerPrefs.GetInt ("SelectedTab")) {
                        case 0:
                                ShopInit.Instance.BuyWeapon (name);
                                if (ImgNew != null) {
                                        ImgNew.gameObject.SetActive (false);
                                }
                                MaxHide ();
                            break;
                        case 1:
                                ShopInit.Instance.BuyGun (name);
                                if (ImgNew != null) {
                                        ImgNew.gameObject.SetActive (false);
                                }
                                MaxHide ();
                            break;
                        case 2:
                                ImgNew.gameObject.SetActive (false);
                                ShopInit.Instance.BuyCrystal (name);
                            break;
                        case 3:
                                // Parsed before the branches, so every tab-3 entry needs a numeric
                                // name.
                                int a = StringToInt (name);
                                // With btnBuy.data 0, names "1", "2" and "3" are the health,
                                // energy and power bars. Each buy adds one, and the button reads
                                // sold out once the count reaches 99.
                                if ((int)btnBuy.data == 0 && name == "1") {
                                        ShopInit.Instance.BuyOnceHealthBar ();
                                        int count = ShopInit.Instance.GetHealthBarNum ();
                                        if (count >= 99) {
                                                SetBtnText ("BTN_SOLD_OUT");
                                        } else {
                                                SetBtnText ("BTN_BUY");
                                        }

                                        ClickOnMe.Instance.LblHealthBar.Text = count.ToString ();
                                } else if ((int)btnBuy.data == 0 && name == "2") {
                                        ShopData.Instance.AddOnceEnergyBar (1);
                                        int count = ShopData.Instance.GetEnergyBarNum ();
                                        if (count >= 99) {
                                                SetBtnText ("BTN_SOLD_OUT");
                                        } else {
                                                SetBtnText ("BTN_BUY");
                                        }
                                        ClickOnMe.Instance.LblEnergyBar.Text = count.ToString ();
                                } else if ((int)btnBuy.data == 0 && name == "3") {
                                        ShopData.Instance.AddOncePowerBar (1);
                                        int count = ShopData.Instance.GetPowerBarNum ();
                                        if (count >= 99) {
                                                SetBtnText ("BTN_SOLD_OUT");
                                        } else {
                                                SetBtnText ("BTN_BUY");
                                        }

                                        ClickOnMe.Instance.LblPowerBar.Text = count.ToString ();
                                } else if (a == 7) {
                                        int count = ShopData.Instance.BuyOnceAccessorySlot ();
                                        if (count >= 10) {
                                                SetBtnText ("BTN_SOLD_OUT");
                                        } else {
                                                SetBtnText ("BTN_BUY");
                                        }
                                        own.gameObject.SetActive (true);
                                } else if (a > 10) {
                                        ShopInit.Instance.BuySkin (name);
                                        ImgMoney.gameObject.SetActive (false);
                                        ItemPrice.gameObject.SetActive (false);
                                        ImgStone.gameObject.SetActive (false);

                                } else {
                                        own.gameObject.SetActive (true);
                                }
                            break;
                        }
                        PlayerInfo.UpdatePlayerInfo ();
				}
		}
		
		/// <summary>
		/// Deactivates before reparenting and reactivating, so the shine starts again under
		/// ItemPic; Update hides it two seconds later.
		/// </summary>
		public void ShowShine ()
		{
				IsShine = true;
				startTime = Time.time;
				UpgradeShine.gameObject.SetActive (false);
				
				UpgradeShine.transform.parent = ItemPic.transform;
				UpgradeShine.transform.localPosition = new Vector3 (0f, 0f, -5f);
				UpgradeShine.gameObject.SetActive (true);
		}
		
		/// <summary>
		/// A coin value of 0 means a stone price: the stone amount is shown, the coin icon hidden,
		/// and the stone icon shown only while the buy button is visible.
		/// </summary>
		void SetNewInfo (int mcoin, int mstone, int mdamage)
		{
				if (mcoin == 0) {
						ItemPrice.Text = mstone.ToString ();
						ImgMoney.gameObject.SetActive (false);
						if (btnBuy.gameObject.activeSelf)
								ImgStone.gameObject.SetActive (true);
				} else {
						ItemPrice.Text = mcoin.ToString ();
				}
				LblDamageNum.Text = mdamage.ToString ();
		}
		
		/// <summary>
		/// Strips "Own:" and parses the rest, so "Own:12" gives 12; empty text or "Max" throws a
		/// FormatException.
		/// </summary>
		int StringToInt (string text)
		{
				return int.Parse (text.Replace ("Own:", string.Empty));
		}
}

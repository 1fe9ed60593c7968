using UnityEngine;

// The shop's stat panel (object "PlayerInfo"). Labels read "HP:1234", "SP:200", "DP:50", as AutoHp parses them.
public class PlayerInfo : MonoBehaviour
{
		public SpriteText Hp;
		public SpriteText Sp;
		public SpriteText Damage;

		void Start ()
		{
				Refresh ();
		}

		public static void UpdatePlayerInfo ()
		{
				GameObject go = GameObject.Find ("PlayerInfo");
				if (go != null && go.GetComponent<PlayerInfo> () != null)
						go.GetComponent<PlayerInfo> ().Refresh ();
		}

		void Refresh ()
		{
				PlayerData pd = ShopData.Instance.GetPlayerInfo ();
				Hp.Text = "HP:" + pd.HP;
				Sp.Text = "SP:" + pd.SP;
				Damage.Text = "DP:" + pd.Damage;
		}
}

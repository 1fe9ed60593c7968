/*
 * Shows "+Max" on its own text, then raises the number after the colon in Bar's "label:number"
 * text by one every 0.05 seconds, Max times, and destroys itself; without a colon nothing counts.
 */
using UnityEngine;

public class AutoHp : MonoBehaviour
{
		public int Max;
		public SpriteText Bar;
		string text = string.Empty;
		public int time;
		int startv = 0;
		int mcount = 0;
		// Use this for initialization
		void Start ()
		{
				GetComponent<SpriteText> ().Text = "+" + Max;
				mcount = 0;
				if (Bar.text.Split (':').Length > 1) {
						text = Bar.text.Split (':') [0];
						startv = int.Parse (Bar.text.Split (':') [1]);
						Invoke ("UpdateAddOne", 0.0f);
				}
		}
	
		public void UpdateAddOne ()
		{
				startv = startv + 1;
				Bar.Text = text + ":" + startv.ToString ();
				mcount++;
				if (mcount >= Max)
						Destroy (gameObject);
				Invoke ("UpdateAddOne", 0.05f);
		}
}

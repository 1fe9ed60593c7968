/*
 * Breaks a box when a player-owned Sword enters its trigger. It plays the break animation and a
 * sound, plus a spawned effect when the parent's name contains "CX". It then turns off the
 * collider so the box cannot break twice, may drop coins, and destroys the parent after 1.88 s.
 * Start needs a SoundEffect on the grandparent.
 */
using UnityEngine;

public class BoxBroke : MonoBehaviour {
 
	 public Animation ttarggt; //箱子动画组件

	public GameObject jinbi;
	
	private GameObject dandanposui;
	private SoundEffect se;


	
	// Use this for initialization
	void Start () {
		gameObject.AddComponent<CharacterController>();
		se=transform.parent.parent.GetComponent<SoundEffect>();
	}
	
	public void OnTriggerEnter (Collider other) {
        	
			Sword sword = other.GetComponent<Sword>();
			
			if(sword != null && sword.Owner.ObjectType == OBJECT_TYPE_EW.OBJ_PLAYER)
			{
		   		ttarggt.Play("Take 001");
				
				if (transform.parent.name.IndexOf("CX")!=-1)
				{ 
					se.PlaySound("dandan");
					
					//effect
					dandanposui=Resources.Load("chaoxuedandan_bomb_fx") as GameObject;
		     	 if (dandanposui)
				 {		
			   
		   		GameObject em=Instantiate(dandanposui,transform.parent.position+ new Vector3(0,0.5f, 0), Quaternion.identity) as GameObject;
		     	Destroy(em,0.5f);
				}
	
				}
				else
				{
				se.PlaySound("xiangzi");
				}
				
			  
			    gameObject.collider.enabled = false;
			  
			  // Integer Random.Range leaves out its maximum, so the roll is 1..99; 29 of 99 rolls
			  // drop 5 to 19 coins.
			  if (Random.Range(1,100)<30)
			  {
			   int tmoney = Random.Range(5, 20);
			   GameObject gmo = Instantiate(jinbi, transform.position, Quaternion.identity) as GameObject;
			   DropObject d=gmo.GetComponentInChildren<DropObject>();
			   d.CoinNum = tmoney;
			  }
			  
				this.enabled = false;
			   Destroy (transform.parent.gameObject, 1.88f);
			}
	}
	
	
}

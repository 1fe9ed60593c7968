/*
 * Moves an arrow to the edge of the screen, pointing at an enemy that has left the view. Each
 * Update projects the enemy, raised one unit, into screen space. When it lies more than 30 pixels
 * outside the screen, Update shows the arrow and meets the screen-space line through player and
 * enemy with a screen edge. The edge depends on which quadrant the enemy is in relative to the
 * player, and the arrow is placed and rotated there through the UI camera. Self and Player must be
 * set before the first Update.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
	
	private Vector3 centerOffset = new Vector3(0,1,0);
	private Camera _mainCamera;
	private Camera _uiCamera;
	private Transform enemy;
	private Transform playerTransorm;
	private Transform _transform;
	private UIButton arrowSprite;
	private float screenOffset = 30;
	private float offset = 15;
	
	
	public Transform Self
	{
		set
		{
			enemy = value;
		}
	}
	
	public Transform Player
	{
		set
		{
			playerTransorm = value;
		}
	}
	
	void Awake()
	{
		_transform = transform;
		_mainCamera = Camera.main;
		_uiCamera = UIManager.mainCamera;
		arrowSprite = GetComponent<UIButton>();
	}
	
	void Update()
	{
		// 在当前点和人物位置点做一个线性方程
		// 判断当前敌人是否在屏幕内
		Vector3 enemyScreen = _mainCamera.WorldToScreenPoint(enemy.position + centerOffset);
		if(enemyScreen.x < -screenOffset || enemyScreen.x > Screen.width + screenOffset || enemyScreen.y < -screenOffset || enemyScreen.y > Screen.height + screenOffset)
		{
			arrowSprite.Hide(false);
			
			Vector3 playerScreen = _mainCamera.WorldToScreenPoint(playerTransorm.position);
			
			//求线性方程
			// y =A X +B
			// y = k(x-x1)+y1
			// if k!= 0  x  = (y-y1)/k + x1
			float k = (playerScreen.y - enemyScreen.y)/(playerScreen.x - enemyScreen.x);
			float B = playerScreen.y - k * playerScreen.x;
			float fRightX = -B/k;
			float fRightY = B;
			float fLeftX = (Screen.height - B)/k;
			float fLeftY = k * Screen.width + B;
			
			float fRx = 0.0f;
			float fRy = 0.0f;
			float fRz = 0.0f;
	
			// 屏幕左下 
			if(enemyScreen.x < playerScreen.x && enemyScreen.y < playerScreen.y)
			{
				if(inScreenWidth(fRightX))
				{
					fRx = fRightX;
					fRy = offset;
					fRz = 180.0f;
				}
				else
				{
					fRx = offset;
					fRy = fRightY;
					fRz = 90.0f;
				}
			}
			
			// 人物左上		
			else if(enemyScreen.x < playerScreen.x && enemyScreen.y > playerScreen.y)
			{
				if(inScreenWidth(fLeftX))
				{
					fRx = fLeftX;
					fRy = Screen.height - offset;
					fRz = 0.0f;
				}
				else
				{
					fRx = offset;
					fRy = fRightY;
					fRz = 90.0f;
				}
			}
			
			// 人物右上
			else if(enemyScreen.x > playerScreen.x && enemyScreen.y > playerScreen.y)
			{
				if(inScreenWidth(fLeftX))
				{
					fRx = fLeftX;
					fRy = Screen.height - offset;
					fRz = 0.0f;
				}
				else
				{
					fRx = Screen.width - offset;
					fRy = fLeftY;
					fRz = 270.0f;
				}
			}
			
			else
			{
				if(inScreenWidth(fRightX))
				{
					fRx = fRightX;
					fRy = offset;
					fRz = 180.0f;
				}
				else
				{
					fRx = Screen.width - offset;
					fRy = fLeftY;
					fRz = 270.0f;
				}
			}
			
			Vector3 tempPos = Vector3.zero;
			tempPos.x = fRx;
			tempPos.y = fRy;
			// Depth in front of the UI camera used to turn the screen point into a world position.
			tempPos.z = 300.0f;
			
			_transform.position = _uiCamera.ScreenToWorldPoint(tempPos);

			
			_transform.rotation = Quaternion.Euler(new Vector3(0.0f,0.0f,fRz));
		}
		else
		{
			arrowSprite.Hide(true);
		}	
	}
	
	
	bool inScreenWidth(float x)
	{
		if(x >= 0.0f && x < Screen.width)
		{
			return true;
		}
		
		return false;
	}
	
	public void Dismiss()
	{
		Destroy(gameObject);
	}
}

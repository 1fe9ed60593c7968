/*
 * Runs full-screen colour fades through a FadeInFadeOut component and reports when each has lasted
 * its set time. FadeIn and FadeOut show the fade object and start the blend. Update counts down
 * the hold time and then calls CameraFadeOver once with the current flag. Awake starts a
 * six-second fade from opaque black and sets the callback that hides the fade object.
 */
using UnityEngine;

public class CameraManager 
: MonoBehaviour {
		
		public FadeInFadeOut _fifo;
		public CameraManager.FadeOver CameraFadeOver;
		private float _fadeLastTime = 0.0f;
		public GameObject _fadeTarget = null;

		private EFadeFlag _fadeFlag = CameraManager.EFadeFlag.FLAG_FADE_NONE;
		private static CameraManager _instance = null;
	
		// property methods /////////////////////////////////
		public CameraManager.EFadeFlag FadeFlag {
				get {
						return _fadeFlag;
				}
			
				set {
						_fadeFlag = value;
				}
		}
		
		/// <summary>
		/// On the first call, finds CameraManager on the "CameraPivot" object and keeps it.
		/// </summary>
		public static CameraManager Instance( ) {
			
			if (_instance == null){
				
				GameObject pivotObj = GameObject.Find("CameraPivot");
				
				_instance = pivotObj.GetComponent<CameraManager>();
				
			}
			return _instance;	
		}
		// initiate /////////////////////////////////
		void Awake () {	
			_fifo.ColorName = "_TintColor";
			_fifo.childMaterials = new Material[1];
			_fifo.childMaterials[0] = _fifo.gameObject.renderer.material;
			
			_fadeTarget = _fifo.gameObject;
			FadeOut(new Color(0,0,0,1), 6, 6);	
			
			// Setting the callback after FadeOut works because the callback first runs from
			// Update.
			CameraFadeOver = FadeInGame;
		}
		
		public void FadeIn(Color color, float fadeInTime, float fadeLastTime, float alphaMax)
		{
			_fadeTarget.SetActive(true);
			_fifo.SetColor(color);
			_fifo.CurrentAlpha = color.a;
			_fifo._MaxAlpha = alphaMax;
			_fifo.BlendTime = fadeInTime;
			_fifo.FadeIn();
			
			_fadeLastTime = fadeLastTime;
			FadeFlag = CameraManager.EFadeFlag.FLAG_FADE_IN;

		}
		public void FadeOut(Color color, float fadeOutTime, float fadeLastTime)
		{
			_fadeTarget.SetActive(true);
			_fifo.SetColor(color);
			_fifo.CurrentAlpha = color.a;
			_fifo.BlendTime = fadeOutTime;
			_fifo.FadeOut();
			
			_fadeLastTime = fadeLastTime;
			FadeFlag = CameraManager.EFadeFlag.FLAG_FADE_OUT;
		}
		
		public void FadeInGame(CameraManager.EFadeFlag ffg)
		{
			_fadeTarget.SetActive(false);
		}
		
		// the game loop /////////////////////////////////
		void Update () {
			// The countdown crosses zero once, so the callback runs once per fade; a hold time of
			// zero or less never triggers it.
			if(_fadeLastTime > 0.0f)
			{
				_fadeLastTime -= Time.deltaTime;
				if(_fadeLastTime <= 0.0f)
				{
					CameraFadeOver(FadeFlag);
				}
			}
		}
		
		public enum EFadeFlag {
				FLAG_FADE_IN = 0,
				FLAG_FADE_NONE,
				FLAG_FADE_OUT
		}
		
		public delegate void FadeOver(CameraManager.EFadeFlag ffg);

}

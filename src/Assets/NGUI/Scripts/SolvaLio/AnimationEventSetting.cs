/*
 * Adds animation events, read from a text asset, to the clips of this object's Animation, and
 * passes those events on to a combat receiver found under the parent. Start picks the receiver
 * (PlayerLogicManager first, else EnemyController), splits the text into groups of clip name,
 * frame, event name and parameter, and adds an event only for five listed event names. Unity then
 * calls the public method here with that name, which forwards to the receiver when one was found.
 */
using UnityEngine;
using System.Collections;

public class AnimationEventSetting : MonoBehaviour {
	public TextAsset _eventData;

	/// <summary>
	/// Stays null when there is no parent or neither component is found; the forwarding methods
	/// then do nothing.
	/// </summary>
	private IAnimationEventReceiver _eventReceiver;
	
	// Use this for initialization
	public void Start () 
	{
		string s = _eventData.text;
		
		if(s == null)
		{
			return;
		}
		
		GameObject parent = transform.parent != null ? transform.parent.gameObject : null;
		
		if(parent != null)
		{
			_eventReceiver = parent.GetComponentInChildren<PlayerLogicManager>();
			
			if(_eventReceiver == null)
			{
				_eventReceiver = parent.GetComponentInChildren<EnemyController>();
			}
		}
		
		Animation animations = GetComponent<Animation>();
		
		if(animations == null)
		{
			return;
		}
		
		ArrayList _arrProps = new ArrayList();
		ParseUserProperties(ref _arrProps, s);
		
		for (int i = 0; i < _arrProps.Count; i+=4) 
		{
			// A last group with fewer than four tokens fails this check and is skipped.
			if (_arrProps.Count > i + 3) 
			{
				string strClipName = (string)_arrProps[i];
				// A frame token that is not an integer makes int.Parse throw, which stops the rest
				// of Start.
				int nFrame = int.Parse((string)_arrProps[i+1]);
				string strEventName = (string)_arrProps[i+2];
				string strParam = (string)_arrProps[i+3];
				AnimationClip clip = FindClipWithName(gameObject, strClipName);
				
				if(clip == null)
				{
					continue;
				}
				
				// Converts frame to seconds: frame 15 on a 30 fps clip gives 0.5. A time past the
				// clip's end is pulled back to 0.1 s before the end.
				float fTime = nFrame / clip.frameRate;
				
				if(fTime > clip.length)
				{
					fTime = clip.length - 0.1f;
				}
				
				// functionName must match one of the forwarding methods below, because the event
				// is delivered by method name.
				if(strEventName.Equals("StartPlaySFX") || strEventName.Equals("StartAttack") || strEventName.Equals("StopAttack") || 
					strEventName.Equals("StartSkill") || strEventName.Equals("CanAttack"))
				{
					AnimationEvent effectEvent = new AnimationEvent();
					
					effectEvent.functionName = strEventName;
					effectEvent.stringParameter = strParam;
					effectEvent.time = fTime;
					
					clip.AddEvent(effectEvent);
				}
						
				
			}
		}
		
	}
	
	
	AnimationClip FindClipWithName(GameObject go, string clipToFind) 
	{
		Animation animations  = go.GetComponent<Animation>();
		
		if(animations == null)
		{
			return null;
		}
		
		// Returns the first state whose clip name matches exactly, or null.
		foreach (AnimationState state in animations) 
		{
			if (state.clip.name == clipToFind) 
			{
				return state.clip;
			}
		}
		
		return null;
	}

  	private void ParseUserProperties(ref ArrayList result, string properties)
    {
        char[] seperator = new char[] { '\n', '/', ' '};
        // Splits on newline, slash and space, so clip names and parameters cannot contain those
        // characters.
        string[] property = properties.Split(seperator, System.StringSplitOptions.RemoveEmptyEntries);
       
        for (int i = 0; i < property.Length; i+=4)
        {
	        if( property[i] != string.Empty)
	        {
		        for (int j = 0; j < 4; j++)
		        {
			        if(i+j < property.Length)
			        {
				        result.Add(property[i+j]);
			        }
		        }
		        
	        }
        }
    }
	
	
	/*这些函数都是传送给动画用的*/
	
	public void StartAttack(string param)
	{
		if(_eventReceiver != null)
		{
			_eventReceiver.StartAttack(param);
		}
	}
	
	public void StopAttack(string param)
	{
		if(_eventReceiver != null)
		{
			_eventReceiver.StopAttack(param);
		}
	}
	
	public void CanAttack(string param)
	{
		if(_eventReceiver != null)
		{
			_eventReceiver.CanAttack(param);
		}
	}
	
	public void StartSkill(string param)
	{
		if(_eventReceiver != null)
		{
			_eventReceiver.StartSkill(param);
		}
	}
	
	public void StartPlaySFX(string param)
	{
		if(_eventReceiver != null)
		{
			_eventReceiver.StartPlaySFX(param);
		}
	}
}

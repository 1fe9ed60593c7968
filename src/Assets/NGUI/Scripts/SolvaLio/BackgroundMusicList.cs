/*
 * Asset with parallel arrays of music labels and clips; the properties return the arrays
 * themselves, not copies.
 */
using UnityEngine;

public class BackgroundMusicList : ScriptableObject {

	public string[] _backgroundMusicLabel;
	public AudioClip[] _backgroundMusic;
	
	public string[] BackgroundMusicLabel
	{
		get
		{
			return _backgroundMusicLabel;
		}
	}
	
	public AudioClip[] BackgroundMusic
	{
		get
		{
			return _backgroundMusic;
		}
	}
}

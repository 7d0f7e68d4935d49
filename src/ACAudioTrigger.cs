using UnityEngine;

/// <summary>
/// A sound played by the rider touching this object: on entering its trigger (IsTrigger) or on
/// hitting it. With LoopUntilExit the sound loops until the rider leaves, else it plays once.
/// </summary>
public class ACAudioTrigger : MonoBehaviour 
{
	public bool IsTrigger = true;
	public bool LoopUntilExit = false;
	public AudioClip soundEffect;
	
	private AudioSource source;
	
	public void PlayAudio()
	{
		if (soundEffect == null)
			return;
		
		// Uses this object's AudioSource, or adds one the first time.
		if (source == null)
		{
			source = audio;
			if (source == null)
			{
				source = gameObject.AddComponent<AudioSource>();
				source.playOnAwake = false;
			}
		}
		
		source.clip = soundEffect;
		source.loop = LoopUntilExit;
		source.Play();
	}
	
	public void StopAudio()
	{
		if (source != null)
			source.Stop();
	}
}

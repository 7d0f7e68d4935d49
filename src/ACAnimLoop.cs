using UnityEngine;

/// <summary>
/// Plays the named animations on this object's Animation one after another, starting over after
/// the last. Enabling it starts again from the first.
/// </summary>
public class ACAnimLoop : MonoBehaviour 
{
	public string[] animations;
	
	private int current = 0;
	
	public void OnEnable()
	{
		current = 0;
		PlayCurrent();
	}
	
	public void Update()
	{
		if (animations == null || animations.Length == 0 || animation == null)
			return;
		
		// The next one starts once the current one has finished.
		if (current >= animations.Length || !animation.IsPlaying(animations[current]))
		{
			current = (current + 1) % animations.Length;
			PlayCurrent();
		}
	}
	
	private void PlayCurrent()
	{
		if (animations == null || animations.Length == 0 || animation == null)
			return;
		
		animation.Play(animations[current]);
	}
}

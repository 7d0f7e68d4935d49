using UnityEngine;

/// <summary>
/// The rider's engine and tunnel sounds. D, E, F, K and L are the engine loops from idle to top
/// speed; the one that matches the bike's speed plays. tunnelSound loops while the rider is in a
/// tunnel. ACAttack sets the clips for the chosen bike and then calls UpdateAudio.
/// </summary>
public class SoundController : MonoBehaviour 
{
	public AudioClip D;
	public AudioClip E;
	public AudioClip F;
	public AudioClip K;
	public AudioClip L;
	public AudioClip tunnelSound;
	
	private AudioClip[] engineClips;
	private AudioSource engineSource;
	private AudioSource tunnelSource;
	private Car car;
	private int engineLayer = -1;
	private bool isMuted = false;
	private bool inTunnel = false;
	
	public void Start()
	{
		UpdateAudio();
	}
	
	/// <summary>
	/// Takes up the current clips; the engine loop starts again on the next Update.
	/// </summary>
	public void UpdateAudio()
	{
		// Sources are made here rather than in Start, since ACAttack may call this first.
		if (engineSource == null)
		{
			engineSource = gameObject.AddComponent<AudioSource>();
			engineSource.playOnAwake = false;
			engineSource.loop = true;
			tunnelSource = gameObject.AddComponent<AudioSource>();
			tunnelSource.playOnAwake = false;
			tunnelSource.loop = true;
			car = GetComponent<Car>();
		}
		
		engineClips = new AudioClip[] { D, E, F, K, L };
		engineLayer = -1;
		tunnelSource.clip = tunnelSound;
		SetTunnelAudio(inTunnel);
	}
	
	public void Update()
	{
		if (isMuted || engineSource == null)
			return;
		
		// The speed range up to the top speed is cut into one band per clip.
		float speedFraction = 0.0f;
		if (car != null && car.topSpeed > 0.0f && rigidbody != null)
			speedFraction = Mathf.Clamp01(rigidbody.velocity.magnitude / car.topSpeed);
		int layer = Mathf.Min((int)(speedFraction * engineClips.Length), engineClips.Length - 1);
		
		if (layer != engineLayer)
		{
			engineLayer = layer;
			engineSource.clip = engineClips[layer];
			if (engineSource.clip != null)
				engineSource.Play();
			else
				engineSource.Stop();
		}
	}
	
	public void SetTunnelAudio(bool isInTunnel)
	{
		inTunnel = isInTunnel;
		if (tunnelSource == null)
			return;
		
		if (inTunnel && !isMuted && tunnelSource.clip != null)
		{
			if (!tunnelSource.isPlaying)
				tunnelSource.Play();
		}
		else
		{
			tunnelSource.Stop();
		}
	}
	
	/// <summary>
	/// Silences the rider (crash, end of race); unmuting brings the engine and tunnel sounds back.
	/// </summary>
	public void Mute(bool mute)
	{
		isMuted = mute;
		if (engineSource == null)
			return;
		
		if (isMuted)
			engineSource.Stop();
		// Forces Update to start the engine loop again.
		engineLayer = -1;
		SetTunnelAudio(inTunnel);
	}
}

/*
 * Drives the in-game overlay. Pausing swaps the touch inputs for the pause panel, and the tutorial
 * overlay disables the pause-button colliders until it is closed. Effects are spawned as copies of
 * the assigned effect objects. One-shot effects are instantiated and left alone. Vision and
 * nitro-flame copies are cached in private fields, so repeated Show calls keep at most one copy
 * until the matching Hide stops it and clears the field. Every Show and Hide does nothing when the
 * FXEnabled preference is 0.
 */
using UnityEngine;

public class GameOverlayObject:MonoBehaviour
{
	public GameObject overlayBG;
	public GameObject tutorialOverlay;
	public PauseButtonsObject pauseButtons;
	
	public GameObject inputs;
	
	public UILabel timerLabel;
	public UILabel scoreLabel;
	public UILabel enemyScoreLabel;
	public UILabel positionLabel;
	public UILabel bonusLabel;
	
	public GameObject checkpointEffect;
	public GameObject finalCheckpointEffect;
	public GameObject heartEffect;
	public GameObject nitroEffect;
	public GameObject invincibilityEffect;
	public GameObject extraLifeEffect;
	public GameObject respawnEffect;
	
	public GameObject invincibilityVision;
	public GameObject nitroVision;
	public GameObject bonusVision;
	
	public GameObject bloodSpatterEffect;
	public GameObject smokeEffect;
	public GameObject soulEscapeEffect;
		
	public GameObject bloodPoolEffect;
	public GameObject nitroFlameEffect;
	
	private GameObject invincibilityVisionCopy;
	private GameObject nitroVisionCopy;
	private GameObject nitroFlameCopy;
	private GameObject bonusVisionCopy;
	/// <summary>
	/// Cached UIAnchor components under inputs; they are toggled opposite to pause mode.
	/// </summary>
	private UIAnchor[] anchors;
	
	private bool isPaused = false;


	// Use this for initialization
	public void Start ()
	{
		// GetComponentsInChildren skips inactive children by default, so an empty result here is
		// refilled by SetPauseMode.
		anchors = inputs.GetComponentsInChildren<UIAnchor>();
		if (!Constant.isMultiplayer)
			enemyScoreLabel.enabled = false;
	}
	
	public void ShowTutorial ()
	{
		if (tutorialOverlay != null)
		{
			tutorialOverlay.SetActive(true);
			SetColliders(false);
		}
	}
	
	public void SetColliders(bool clickable)
	{
		// Reaches only colliders on active objects under pauseButtons, since inactive children are
		// skipped.
		Collider[] colliders = pauseButtons.gameObject.GetComponentsInChildren<Collider>();
		foreach (Collider c in colliders)
		{
			c.enabled = clickable;
		}	
	}
	
	public void SetPauseMode (bool isPaused)
	{
		if (anchors == null || anchors.Length == 0)
			anchors = inputs.GetComponentsInChildren<UIAnchor>();
		overlayBG.SetActive(isPaused);
		pauseButtons.gameObject.SetActive(isPaused);
		foreach (UIAnchor ui in anchors)
		{
			ui.gameObject.SetActive(!isPaused);
		}		
		this.isPaused = isPaused;
	}
	
	public bool IsPaused ()
	{
		return isPaused;
	}
	
	public GameObject ShowEffect (GameObject effect)
	{
		// FXEnabled defaults to 1, so effects stay on until the preference is 0; returning null
		// lets the caching callers try again later.
		if (PlayerPrefs.GetInt("FXEnabled", 1) == 0)
			return null;
			
		if (effect != null)
		{
			GameObject copy = Instantiate(effect) as GameObject;
			copy.transform.parent = this.gameObject.transform;
			// The effect's own position acts as an offset from this object: an effect at (0,2,0)
			// with the overlay at (5,0,0) lands at (5,2,0).
			copy.transform.position = this.gameObject.transform.position + effect.transform.position;
			copy.transform.localRotation = effect.transform.rotation;
			return copy;
		}
		return null;
	}
	
	public GameObject ShowEffect (GameObject effect, GameObject target, Vector3 offset)
	{
		if (PlayerPrefs.GetInt("FXEnabled", 1) == 0)
			return null;

		if (effect != null)
		{
			GameObject copy = Instantiate(effect) as GameObject;
			copy.transform.parent = target.transform;
			// Adds the caller's offset on top of the effect's own position, measured from the
			// target rather than the overlay.
			copy.transform.position = target.transform.position + effect.transform.position + offset;
			copy.transform.localRotation = effect.transform.rotation;
			return copy;
		}
		return null;		
	}
	
	/// <summary>
	/// Stops the particle systems without destroying the object, so the copy stays in the scene, and
	/// clears the caller's cached field so the next Show spawns a new copy. fullHalt also hides the
	/// renderers so particles already emitted vanish at once.
	/// </summary>
	private void HideEffect (ref GameObject effect, bool fullHalt = false)
	{
		if (PlayerPrefs.GetInt("FXEnabled", 1) == 0)
			return;
		
		if (effect != null)
		{
			ParticleSystem[] ps = effect.GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem p in ps)
			{
				p.loop = false;
				p.Stop();
				
				if (fullHalt)
					p.renderer.enabled = false;
			}
			effect = null;
		}
	}
	
	public void ShowCheckpointEffect ()
	{
		ShowEffect(checkpointEffect);
	}
	
	public void ShowFinalCheckpointEffect ()
	{
		ShowEffect(finalCheckpointEffect);
	}
	
	public void ShowHeartEffect ()
	{
		ShowEffect (heartEffect);
	}
	
	public void ShowNitroEffect ()
	{
		ShowEffect (nitroEffect);
	}
	
	public void ShowInvincibilityEffect ()
	{
		ShowEffect (invincibilityEffect);
	}
	
	public void ShowExtraLifeEffect ()
	{
		ShowEffect (extraLifeEffect);
	}
	
	public void ShowRespawnEffect()
	{
		ShowEffect (respawnEffect);
	}
	
	public void ShowInvincibilityVision ()
	{
		// The null check stops a second call from spawning a duplicate while a copy is cached.
		if (invincibilityVisionCopy == null)
			invincibilityVisionCopy = ShowEffect(invincibilityVision);
	}
	
	public void ShowNitroVision ()
	{
		if (nitroVisionCopy == null)
			nitroVisionCopy = ShowEffect(nitroVision);
	}
	
	public void HideInvincibilityVision ()
	{
		// Passes true so this vision vanishes at once; nitro and bonus vision fade out as their
		// particles die.
		HideEffect (ref invincibilityVisionCopy, true);
	}
	
	public void HideNitroVision ()
	{
		HideEffect (ref nitroVisionCopy);
	}
	
	public void ShowBonusVision ()
	{
		if (bonusVisionCopy == null)
			bonusVisionCopy = ShowEffect(bonusVision);
	}
	
	public void HideBonusVision ()
	{
		HideEffect(ref bonusVisionCopy);
	}
	
	public void ShowBloodSpatter (GameObject target)
	{
		ShowEffect (bloodSpatterEffect, target, Vector3.zero);
	}
	
	public void ShowSoulEscape(GameObject target)
	{
		ShowEffect (soulEscapeEffect, target, Vector3.zero);
	}
	
	public void ShowBloodPool (GameObject target)
	{
		ShowEffect (bloodPoolEffect, target, Vector3.zero);
	}
	
	public void ShowNitroFlame (GameObject target, Vector3 offset)
	{
		// Keeps one flame copy at most; later calls ignore the new target and offset until
		// HideNitroFlame clears the cache.
		if (nitroFlameCopy == null)
			nitroFlameCopy = ShowEffect (nitroFlameEffect, target, offset);
	}
	
	public void HideNitroFlame ()
	{
		HideEffect(ref nitroFlameCopy, true);
	}
}

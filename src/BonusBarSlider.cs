/*
 * Runs a UISlider as a bonus meter that fills from awarded points. It shows one overlay effect as
 * the bar crosses each quarter, and turns on bonus vision when the bar is full. AddPoints,
 * SetBarPercentage and ResetPoints all write the same slider value. Four shown-flags make each
 * quarter's effect play once per fill, until ResetPoints clears them. While the bar is full,
 * FixedUpdate swings a level back and forth between 0.5 and 1.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UISlider))]
public class BonusBarSlider : MonoBehaviour
{
	// References to our particle effects, seen when the bonus fills up.
	public GameObject bonus1Effect;
	
	public GameObject bonus2Effect;
	
	public GameObject bonus3Effect;
	
	public GameObject bonus4Effect;
	
	// Reference to our game overlay
	private GameOverlayObject gameOverlayObject;
	
	private UISlider bonusUISlider;
	
	private UISprite foreground;
	
	private bool bonus1EffectShown;
	
	private bool bonus2EffectShown;
	
	private bool bonus3EffectShown;
	
	private bool bonus4EffectShown;
	
	private Vector3 initialColor;
	
	private float colorLevel = 1f;
	
	private float colorDirection = -0.4f;
	
	public void Start()
	{
		this.gameOverlayObject = (UnityEngine.Object.FindObjectOfType(typeof(GameOverlayObject)) as GameOverlayObject);
		this.bonusUISlider = base.gameObject.GetComponent<UISlider>();
	}
	
	/// <summary>
	/// Adds points/200 of the bar and returns true once the bar is full. If the bar is already full
	/// on entry, the points are ignored and it returns false. Example: at 0.2, adding 20 points
	/// gives 0.3, which crosses 0.25 and plays bonus1Effect.
	/// </summary>
	public bool AddPoints(int points)
	{
		// The overlay lookup is repeated here in case Start has not run yet or found nothing.
		if (this.gameOverlayObject == null)
		{
			this.gameOverlayObject = (UnityEngine.Object.FindObjectOfType(typeof(GameOverlayObject)) as GameOverlayObject);
		}
		if (this.bonusUISlider.value == 1f)
		{
			return false;
		}
		this.bonusUISlider.value = Mathf.Clamp01(this.bonusUISlider.value + points / 200f);
		// The four checks are independent, so one large award can cross several thresholds in one
		// call. A jump from 0 to 1 plays all four effects in order.
		if (this.bonusUISlider.value >= 0.25f && !this.bonus1EffectShown)
		{
			this.gameOverlayObject.ShowEffect(this.bonus1Effect);
			this.bonus1EffectShown = true;
		}
		if (this.bonusUISlider.value >= 0.5f && !this.bonus2EffectShown)
		{
			this.gameOverlayObject.ShowEffect(this.bonus2Effect);
			this.bonus2EffectShown = true;
		}
		if (this.bonusUISlider.value >= 0.75f && !this.bonus3EffectShown)
		{
			this.gameOverlayObject.ShowEffect(this.bonus3Effect);
			this.bonus3EffectShown = true;
		}
		// Exact equality works because Clamp01 returns exactly 1 for any overflow past full.
		if (this.bonusUISlider.value == 1f && !this.bonus4EffectShown)
		{
			this.gameOverlayObject.ShowEffect(this.bonus4Effect);
			this.gameOverlayObject.ShowBonusVision();
			this.bonus4EffectShown = true;
		}
		return this.bonusUISlider.value == 1f;
	}
	
	/// <summary>
	/// Looks up its own references, so it can be called before Start has run.
	/// </summary>
	public void ResetPoints()
	{
		if (this.gameOverlayObject == null)
		{
			this.gameOverlayObject = (UnityEngine.Object.FindObjectOfType(typeof(GameOverlayObject)) as GameOverlayObject);
		}
		if (this.bonusUISlider == null)
		{
			this.bonusUISlider = base.gameObject.GetComponent<UISlider>();
		}
		this.gameOverlayObject.HideBonusVision();
		this.bonusUISlider.value = 0f;
		this.bonus1EffectShown = this.bonus2EffectShown = this.bonus3EffectShown = this.bonus4EffectShown = false;
	}
	
	public void SetUnleashedMode(bool unleash)
	{
	}
	
	/// <summary>
	/// Unlike AddPoints, this plays no effects and leaves the shown-flags alone. Thresholds passed
	/// this way fire their effects on the next AddPoints if their flags are still clear.
	/// </summary>
	public void SetBarPercentage(float percent)
	{
		this.bonusUISlider.value = Mathf.Clamp01(percent);
	}
	
	/// <summary>
	/// While full, colorLevel moves 0.4 per second and bounces between 0.5 and 1. Starting from 1,
	/// it reaches 0.5 after 1.25 seconds, then reverses.
	/// </summary>
	public void FixedUpdate()
	{
		if (this.bonusUISlider.value == 1f)
		{
			this.colorLevel += this.colorDirection * Time.deltaTime;
			if (this.colorLevel < 0.5f)
			{
				this.colorLevel = 0.5f;
				this.colorDirection = -this.colorDirection;
			}
			else if (this.colorLevel > 1f)
			{
				this.colorLevel = 1f;
				this.colorDirection = -this.colorDirection;
			}
		}
	}
}

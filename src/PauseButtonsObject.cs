/*
 * Configures one shared panel for pause, game over and win. It has three main buttons plus music
 * and help. Each Show method sets which buttons are active, their label texts, and the score and
 * notification labels, so the left, middle and right buttons mean different actions in each state.
 * isWin records which end screen was shown last, so ShowButtonsOnAd can restore the matching
 * layout after HideButtonsOnAd hides everything around an ad.
 */
using UnityEngine;

public class PauseButtonsObject : MonoBehaviour
{
	public ACInputButton leftButton;
	public ACInputButton middleButton;
	public ACInputButton rightButton;
	public ACInputButton musicButton;
	public ACInputButton helpButton;
	
	public UILabel headerLabel;
	public UILabel scoreLabel;
	public UILabel highScoreLabel;
	public UILabel careerScoreLabel;
	public UILabel notificationLabel;
	
	/// <summary>
	/// Set only by ShowGameOver and ShowWin and read by ShowButtonsOnAd.
	/// </summary>
	private bool isWin;
	
	public void ShowPause ()
	{
		leftButton.gameObject.SetActive(true);
		middleButton.gameObject.SetActive(true);
		rightButton.gameObject.SetActive(true);
		// The music button shows only on iPhone players.
		musicButton.gameObject.SetActive(Application.platform==RuntimePlatform.IPhonePlayer);
		helpButton.gameObject.SetActive(true);
		
		leftButton.GetComponentInChildren<UILabel>().text = "MAIN MENU";
		middleButton.GetComponentInChildren<UILabel>().text = "RESTART";
		rightButton.GetComponentInChildren<UILabel>().text = "RESUME";
		
		headerLabel.text = "PAUSE";
		scoreLabel.text = string.Empty;
		highScoreLabel.text = string.Empty;
		careerScoreLabel.text = string.Empty;
		notificationLabel.text = string.Empty;
	}
	
	public void ShowGameOver (int score, int highScore, int careerScore)
	{
		leftButton.gameObject.SetActive(true);
		middleButton.gameObject.SetActive(false);
		rightButton.gameObject.SetActive(true);
		musicButton.gameObject.SetActive(false);
		helpButton.gameObject.SetActive(false);		
		
		// The middle button is hidden here, so only left and right get labels, and RESTART moves
		// to the right.
		leftButton.GetComponentInChildren<UILabel>().text = "MAIN MENU";
		rightButton.GetComponentInChildren<UILabel>().text = "RESTART";
		
		headerLabel.text = "GAME OVER";
		scoreLabel.text = "SCORE: " + score;
        // In multiplayer, a second line with Constant.enemyScore is appended.
        if (Constant.isMultiplayer) //MULTIPLAYER
		scoreLabel.text += "\nOPPONENT SCORE: " + Constant.enemyScore;
		highScoreLabel.text = "HIGH SCORE: " + highScore;
		careerScoreLabel.text = "CAREER SCORE: " + careerScore;
		notificationLabel.text = string.Empty;
		
		isWin=false;
	}
	
	public void ShowWin (int score, int highScore, int careerScore, bool beatHighScore, bool unlockedLevel)
	{
		// With 5 levels, level 4 keeps NEXT LEVEL active and level 5 hides it.
		int currentLevel = LevelMap.GetCurrentlyLoadedLevel ();
		
		leftButton.gameObject.SetActive(true);
		middleButton.gameObject.SetActive(true);
		rightButton.gameObject.SetActive(true);
		musicButton.gameObject.SetActive(false);
		helpButton.gameObject.SetActive(false);		
		
		leftButton.GetComponentInChildren<UILabel>().text = "RESTART";
		middleButton.GetComponentInChildren<UILabel>().text = "MAIN MENU";
		rightButton.GetComponentInChildren<UILabel>().text = "NEXT LEVEL";
		// NEXT LEVEL is hidden on the last level (once its label is set: a hidden button's label can't be found).
		rightButton.gameObject.SetActive(currentLevel < LevelMap.GetTotalLevels ());
		
		headerLabel.text = "GAME WON";
		scoreLabel.text = "SCORE: " + score;
		if (Constant.isMultiplayer) //MULTIPLAYER
		scoreLabel.text += "\nOPPONENT SCORE: " + Constant.enemyScore;
		highScoreLabel.text = "HIGH SCORE: " + highScore;
		careerScoreLabel.text = "CAREER SCORE: " + careerScore;
		// Cleared first so the notices append in order; with both flags set, the high-score line
		// comes before the unlock line.
		notificationLabel.text = string.Empty;
		if (beatHighScore)
		{
			notificationLabel.text += "You got a new high score!\n";
		}
		if (unlockedLevel)
		{
			notificationLabel.text += "You unlocked a new level!";
		}
		
		isWin=true;
	}
	
	public void HideButtonsOnAd ()
	{
		// Hides all five buttons but leaves the labels, so the score texts stay visible during the
		// ad.
		leftButton.gameObject.SetActive(false);
		middleButton.gameObject.SetActive(false);
		rightButton.gameObject.SetActive(false);
		musicButton.gameObject.SetActive(false);
		helpButton.gameObject.SetActive(false);
	}
	
	public void ShowButtonsOnAd ()
	{
		// The win screen's buttons return as ShowWin set them (NEXT LEVEL not on the last level).
		// After game over, the left and right buttons return.
		if(isWin){
			leftButton.gameObject.SetActive(true);
			middleButton.gameObject.SetActive(true);
			// Recomputes the last-level test, matching ShowWin as long as the loaded level is
			// unchanged.
			rightButton.gameObject.SetActive(LevelMap.GetCurrentlyLoadedLevel () < LevelMap.GetTotalLevels ());
			musicButton.gameObject.SetActive(false);
			helpButton.gameObject.SetActive(false);
		}else{
			leftButton.gameObject.SetActive(true);
			middleButton.gameObject.SetActive(false);
			rightButton.gameObject.SetActive(true);
			musicButton.gameObject.SetActive(false);
			helpButton.gameObject.SetActive(false);
		}
	}
}

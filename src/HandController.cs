/*
 * Moves a hand toward a character's nose while the pointer is held, then scores the release as a
 * missed, normal or perfect boop. Update drives the hand along a ping-pong path from begin to a
 * point in front of the nose. On release it raycasts from the fingertip and assigns Boop, whose
 * setter runs UpdateBoop to score, spawn text, play sounds, log events and advance the tutorial.
 * resetHand then picks a new speed and rotation for the next turn. InitHand must run before play
 * so the path ends and speed are set.
 */
using UnityEngine;
using System;

public class HandController : MonoBehaviour {

	public enum STATE {
		NONE,
		TUTORIAL
	}
	/// <summary>
	/// Stays TUTORIAL from when Update opens the tutorial until endTutorial sets it back to NONE;
	/// many scoring branches test it.
	/// </summary>
	private  STATE handState;
	/// <summary>
	/// Seconds for one leg of the ping-pong path during the tutorial, so a full out-and-back takes
	/// one second.
	/// </summary>
	private float tutorialSpeed = 0.5f;
	private enum HAND_LOOP {
		NONE,
		FIRST
	}
	/// <summary>
	/// Becomes FIRST once the hand passes the midpoint of its outward leg, so a return near the
	/// start can be told apart from the first frames of the push.
	/// </summary>
	private HAND_LOOP handLoop;
	[SerializeField] private Transform fingerTip;
	[SerializeField] private Transform handContainer;
	[SerializeField] private Transform begin;
	private enum BOOP {
		MISSED,
		NORMAL,
		PERFECT
	}
	
	[SerializeField] private Color32 missedColor;
	[SerializeField] private Color32 normalColor;
	[SerializeField] private Color32 perfectColor;
	[SerializeField] private Color32 perfectStreakColor;
	[SerializeField] private Color32 ultimateStreakColor;
	
	private BOOP boop;
	/// <summary>
	/// Makes the game-over branch of Update call resetHand only once, until play resumes.
	/// </summary>
	private bool isHandReset = false;
	/// <summary>
	/// True while touch feedback is showing, so the first press of a turn hides it and the next
	/// release shows it again.
	/// </summary>
	private bool isTouchFeedbackShown = false;

	/// <summary>
	/// Counts consecutive perfect boops; any other result sets it back to 0.
	/// </summary>
	private int perfectBoopCount = 0;

	private const int SCOREULTIMATESTREAKBOOP = 10;
	private const int SCOREPERFECTSTREAKBOOP = 5;
	private const int SCOREPERFECTBOOP = 2;
	private const int SCORENORMALBOOP = 1;

	private const int BOOP_STREAK_COUNT = 5;
	private const int BOOP_ULTIMATE_STREAK_COUNT = 10;

	private const float BOOP_TEXT_MIN_BOUND = -2f;
	private const float BOOP_TEXT_MAX_BOUND = 2f;

	private float minSpeed;
	private float maxSpeed;
	private float secondsForOneLength;
	private float timerForHandPingPong = 0;

	private Vector3 scoreSpawnPoint;
	private float scoreSpawnRotation;
	/// <summary>
	/// Set by getScoreSpawnPoint and read by getRotation, so the text's tilt matches where it
	/// spawns.
	/// </summary>
	private float angle;

	private Vector3 fromPosition;
	private Vector3 toPosition;
	private Tutorial tut;
	public LayerMask layermask = 0;
	/// <summary>
	/// Set when the hand has come all the way back without a release; holding then does nothing
	/// until the release resets the hand.
	/// </summary>
	private bool isFirstTurnCompleted = false;
	/// <summary>
	/// Lets the tutorial show its first-miss message once and the keep-trying message after that.
	/// </summary>
	private bool whoopsShown = false;

	/// <summary>
	/// Sets the path ends and the starting speed. It keeps the nose's x and y and pulls z back by
	/// FINGER_NOSE_DISTANCE so the fingertip stops short of the nose.
	/// </summary>
	public void InitHand(){
		minSpeed = GameController.instance.handSpeedMin;
		maxSpeed = GameController.instance.handSpeedMax;
		fromPosition = begin.position;
		toPosition = new Vector3(GameController.instance.nosePosition.x, GameController.instance.nosePosition.y, GameController.instance.nosePosition.z - Constants.FINGER_NOSE_DISTANCE);
		secondsForOneLength = tutorialSpeed;
		isTouchFeedbackShown = true;
	}

	void Update () {
	  
	  if (GameController.instance.IsGameOver) {
		  if (!isHandReset) {
			  isHandReset = true;
			  resetHand();
		  }
		  return;
	  }
	  
	  if (GameController.instance.GameState != GameController.GAMESTATE.GAME) {
		  return;
	  }
	  
	  if (isHandReset) {
		  isHandReset = false;
	  }

	  // Starts the tutorial on the first GAME frame if the saved settings say it has not been
	  // shown.
	  if (!SaveLoad.GameSettings.TutorialShown && handState != STATE.TUTORIAL) {
		  GameController.instance.UI.ShowTutorialScreen();
		  tutorial.SetTutorialStep(0);
		  handState = STATE.TUTORIAL;
	  }

	  // Input is ignored while tutorial text is still animating.
	  if (handState == STATE.TUTORIAL && tutorial.IsTextAnimating) {
		  return;
	  }
	  
	  if (GameController.instance.IsGamePaused()) {
		  GameController.instance.UI.hideTouchFeedback();
		  return;
	  }
	  
	  // Presses on a UI button are not treated as boops.
	  if (isOverButton()) {
		  return;
	  }
	  
	  if (Input.GetMouseButtonDown(0) && !isFirstTurnCompleted) {
		  if (isTouchFeedbackShown) { // user touched screen for first time
			  isTouchFeedbackShown = false;
		  }
		  GameController.instance.UI.hideTouchFeedback();
	  }
	  
	  if (Input.GetMouseButton(0) && !isFirstTurnCompleted) {
		 
		  timerForHandPingPong += Time.deltaTime;
		  // t1 rises from 0 to 1 over secondsForOneLength and falls back. At 0.5 s per leg, a 0.26
		  // s hold gives t1 = 0.52, which sets FIRST. At 0.96 s, t1 = 0.08, which ends the turn
		  // below.
		  float t1 = Mathf.PingPong(timerForHandPingPong/secondsForOneLength, 1);
		  float t2 = Mathf.SmoothStep(0, 1, t1);
		  if (handLoop == HAND_LOOP.NONE && Math.Round(t1,2) > 0.5) {
			  handLoop = HAND_LOOP.FIRST;
		  }

		  // In the first tutorial steps the hand eases toward the nose and waits there instead of
		  // ping-ponging. Reaching it moves step 0 to 1, and at later steps it shows the ring.
		  if (handState == STATE.TUTORIAL && tutorial.CurrentTutorialStep <= 2) {
			  if (Vector3.Distance(transform.position, toPosition) < 0.75f) {
				  if (tutorial.CurrentTutorialStep == 0)
					  tutorial.SetTutorialStep(1);
				  else
					  GameController.instance.UI.showTutorialRing();
			  }
			  transform.position = Vector3.Lerp(transform.position, toPosition, Time.deltaTime*5);
		  } else if (handLoop == HAND_LOOP.FIRST && t1 < 0.1f) {
			  isFirstTurnCompleted = true;
			  transform.position = fromPosition;
		  } else {
			  transform.position = Vector3.Lerp(fromPosition, toPosition, t2);
		  }
	  }
	  
	  if (Input.GetMouseButtonUp(0)) {
		  GameController.instance.UI.hideTutorialRing();
		  // A release under 0.1 s of hold counts as a tap, not a boop. In the tutorial it resets
		  // the hand, and at step 1 it sets step -1.
		  if (timerForHandPingPong < 0.1f) {
			  if (handState == STATE.TUTORIAL) {
				  resetHand();
				  if (tutorial.CurrentTutorialStep == 1)
				  	tutorial.SetTutorialStep(-1);
			  }
			  else
				  timerForHandPingPong = 0f;
			  return;
		  }
		  // The ray points forward from the fingertip up to 50 units. The name of the object it
		  // hits picks the result.
		  Ray ray = new Ray(FingerTipPosition, Vector3.forward);
		  RaycastHit hit;
		  if (Physics.Raycast(ray, out hit, 50, layermask))
		  {
			  if (hit.transform.name.Contains("BonusStar")) {
				  boopedWithBonus();
			  } else if (hit.transform.name.Equals("Nose3D")) {
				  Boop = BOOP.PERFECT;
			  } else if (hit.transform.name.Equals("Snout3D")) {
				  Boop = BOOP.NORMAL;
			  } else {
				  Debug.LogError("Hit something :"+hit.transform.name);
				  Boop = BOOP.MISSED;
			  }
		  } else if (!isFirstTurnCompleted) {
			  Boop = BOOP.MISSED;
		  }
		  
		  // The fingertip position is read before resetHand moves the hand.
		  Vector3 fingertipPos = FingerTipPosition;
		  resetHand();
		  if (!isTouchFeedbackShown) {
			  isTouchFeedbackShown = true;
			  GameController.instance.UI.showTouchFeedback(fingertipPos);
		  }
	  }
  }
  
  /// <summary>
  /// Every assignment runs UpdateBoop, even with the same value, so each set counts as one boop.
  /// </summary>
  private BOOP Boop {
	  set {
		  boop = value;
		  UpdateBoop();
	  }
	  
	  get{
		  return boop;
	  }
  }

  private void UpdateBoop()
  {
	  // animIndex runs 0 to 4: normal, perfect, perfect streak, ultimate streak, missed. It stays
	  // -1 when a step returns early.
	  int animIndex = -1;
	  // In the tutorial, a non-perfect boop at step 1 or 3 sets step -1 and returns without
	  // scoring. Steps 4 to 6 accept it and move on. Other steps score it as a miss.
	  if (handState == STATE.TUTORIAL && boop != BOOP.PERFECT) {
		  if (tutorial.CurrentTutorialStep == 1 || tutorial.CurrentTutorialStep == 3) {
			  updateTutorialMessage(true);
			  return;
		  } else if (tutorial.CurrentTutorialStep == 4) {
			  tutorial.SetTutorialStep(5);
		  } else if (tutorial.CurrentTutorialStep == 5) {
			  tutorial.SetTutorialStep(6);
			  tutorial.showCharityIcon();
		  } else if (tutorial.CurrentTutorialStep == 6) {
			  endTutorial();
		  } else {
			  boop = BOOP.MISSED;
			  if (tutorial.CurrentTutorialStep == 2) {
				  if (!whoopsShown) {
					  tutorial.showWhoopsMesg();
					  whoopsShown = true;
				  }
				  else
					  tutorial.showKeepTryingMesg();
			  }
		  }
	  } else if (handState == STATE.TUTORIAL) {
		  updateTutorialMessage();
	  }
	  
	  int scoreValue = 0;
	  // getScoreSpawnPoint must run before getRotation because it sets angle.
	  scoreSpawnPoint = getScoreSpawnPoint(BOOP_TEXT_MIN_BOUND, BOOP_TEXT_MAX_BOUND);
	  scoreSpawnRotation = getRotation();
	  
	  if (handState != STATE.TUTORIAL) {
		  GameController.instance.Boop++;
	  }
	  if (boop != BOOP.PERFECT) {
		  perfectBoopCount = 0;
	  }
	  
	  if (boop == BOOP.MISSED) {
		  animIndex = 4;
		  if (handState != STATE.TUTORIAL) {
			  GameController.instance.Strikes += 1;
		  }
		  // Misses cost strikes in the tutorial only from step 5 on.
		  if (handState == STATE.TUTORIAL && tutorial.CurrentTutorialStep >= 5) {
			  GameController.instance.Strikes += 1;
		  }
			// No miss text is spawned for the strike that reaches TOTALSTRIKES.
			if (GameController.instance.Strikes < GameController.TOTALSTRIKES) {
				GameController.instance.UI.SpawnBoopText(LanguageManager.getText(Constants.LangId.missed), missedColor, scoreSpawnPoint, scoreSpawnRotation);
			}
		  AudioController.instance.Missed();
	  } else if (boop == BOOP.NORMAL) {
		  animIndex = 0;
		  scoreValue = SCORENORMALBOOP;
		  GameController.instance.UI.SpawnBoopText(LanguageManager.getText(Constants.LangId.boop), normalColor, scoreSpawnPoint, scoreSpawnRotation);
		  AudioController.instance.Plus_1_2();
	  } else if (boop == BOOP.PERFECT) {
		  
		  perfectBoopCount += 1;
		  string boopText;
		  UnityEngine.Color32 boopColor;
		  // Streaks are exact counts. Perfects 1 to 4 score 2, the fifth scores 5, the sixth to
		  // ninth score 2, and the tenth scores 10 and sets the count back to 0.
		  if (isUltimateStreak()) {
			  animIndex = 3;
			  scoreValue = SCOREULTIMATESTREAKBOOP;
			  int randomInt = UnityEngine.Random.Range(0,3);
			  switch (randomInt)
			  {
				case 0:
					boopText = LanguageManager.getText(Constants.LangId.expert) + "!!";
					break;
				case 1:
					boopText = LanguageManager.getText(Constants.LangId.spectacular) + "!!";
					break;
				case 2:
					boopText = LanguageManager.getText(Constants.LangId.unbelievable) + "!!";
					break;
				default:
					boopText = LanguageManager.getText(Constants.LangId.expert) + "!!";
					break;
			  }
			  perfectBoopCount = 0;
			  boopColor = ultimateStreakColor;
			  AudioController.instance.Plus_10();
			  GameController.instance.LeaderBoardManager.OnRegisterAchievement(Constants.achievement10PerfectBoopsWithinOneSession);
		  } else if (isPerfectStreak()) {
			  animIndex = 2;
			  scoreValue = SCOREPERFECTSTREAKBOOP;
			  boopText = UnityEngine.Random.Range(0, 2) == 0?LanguageManager.getText(Constants.LangId.perfect)+"!" : LanguageManager.getText(Constants.LangId.excellent)+"!";
			  boopColor = this.perfectStreakColor;
			  AudioController.instance.Plus_5();
			  GameController.instance.LeaderBoardManager.OnRegisterAchievement(Constants.achievement5PerfectBoopsWithinOneSession);
		  } else {
			  animIndex = 1;
			  scoreValue = SCOREPERFECTBOOP;
			  boopText = UnityEngine.Random.Range(0, 2) == 0?LanguageManager.getText(Constants.LangId.great) : LanguageManager.getText(Constants.LangId.bravo);
			  boopColor = this.perfectColor;
			  AudioController.instance.Plus_1_2();
		  }

		  // During the tutorial every perfect shows the plain boop text, while the score values
		  // stay as above.
		  if (handState == STATE.TUTORIAL) {
			  boopText = LanguageManager.getText(Constants.LangId.boop);
		  }
		  
		  GameController.instance.UI.SpawnBoopText(boopText, boopColor, scoreSpawnPoint, scoreSpawnRotation);
	  }
		PlayBoopedAnimation(animIndex);
		checkAchievements();
		// Only scoring boops animate the background, add score and may spawn a bonus, so misses
		// (score 0) skip this block.
		if (scoreValue > 0) {
			AnimateBGParticles(animIndex);
			GameController.instance.UI.SpawnScore(scoreValue, scoreSpawnPoint, scoreSpawnRotation);
			GameController.instance.Score += scoreValue;
			
	  GameController.instance.CheckForBonusSpawn();
		}
		string eventName = boop != BOOP.MISSED ? "Boop":"Missed";
		GameController.instance.LogEvent(eventName
			, new System.Collections.Generic.Dictionary<string,string>() { 
			{ "Score", scoreValue.ToString() }
			, { "Total Score", GameController.instance.Score.ToString() }
			, { "Selected Pet", GameController.instance.ActiveCharacter.name }
			});
	}

	/// <summary>
	/// Each achievement fires only on the boop that makes the count equal to its value.
	/// </summary>
	private void checkAchievements() {
		if (GameController.instance.Boop == 10) {
			GameController.instance.LeaderBoardManager.OnRegisterAchievement(Constants.achievement10BoopsAchieved);
		} else if (GameController.instance.Boop == 50) {
			GameController.instance.LeaderBoardManager.OnRegisterAchievement(Constants.achievement50BoopsAchieved);
		} else if (GameController.instance.Boop == 100) {
			GameController.instance.LeaderBoardManager.OnRegisterAchievement(Constants.achievement100BoopsAchieved);
		} else if (GameController.instance.Boop == 500) {
			GameController.instance.LeaderBoardManager.OnRegisterAchievement(Constants.achievement500BoopsAchieved);
		}
	}

	private void updateTutorialMessage(bool failedTry = false) {
		if (failedTry) tutorial.SetTutorialStep(-1);
		else if (tutorial.CurrentTutorialStep == 1)
			tutorial.SetTutorialStep(2);
		else if (tutorial.CurrentTutorialStep == 2)
			tutorial.SetTutorialStep(3);
		else if (tutorial.CurrentTutorialStep == 3)
			tutorial.SetTutorialStep(4);
		else if (tutorial.CurrentTutorialStep == 4)
			tutorial.SetTutorialStep(5);
		else if (tutorial.CurrentTutorialStep == 5){
			tutorial.SetTutorialStep(6);
			tutorial.showCharityIcon();
		}else if (tutorial.CurrentTutorialStep == 6)
			endTutorial();
	}
	
	private void endTutorial()
	{
		tutorial.hideCharityIcon();
		handState = STATE.NONE;
		GameController.instance.UI.HideTutorialScreen();
		GameController.instance.UI.Hud.showPauseButton();
	}
	
	/// <summary>
	/// Picks the result from where the bonus star sits relative to the nose and snout, and grants
	/// the bonus on any hit.
	/// </summary>
	private void boopedWithBonus() {
		if (GameController.instance.bonusWithinNoseBounds()) {
			Boop = BOOP.PERFECT;
			GameController.instance.grantBonus();
		} else if (GameController.instance.bonusWithinSnoutBounds()) {
			Boop = BOOP.NORMAL;
			GameController.instance.grantBonus();
		} else {
			Boop = BOOP.MISSED;
		}
		// Reads back boop after UpdateBoop, which during the tutorial may have changed it to
		// MISSED.
		if (Boop != BOOP.MISSED) {
			GameController.instance.LogEvent("Bonus Star Collected", new System.Collections.Generic.Dictionary<string,string>() { { "Total Stars", string.Empty+SaveLoad.PlayerProfile.Currency } });
		}
		AudioController.instance.BonusStarEarned();
	}
	
	/// <summary>
	/// Puts the hand at the old start point and clears the per-turn state. From tutorial step 2 on,
	/// or outside the tutorial, it also chooses a new leg duration and rotation.
	/// </summary>
	private void resetHand() {
		transform.position = fromPosition;
		
		GameController.GAMESTATE gameState = GameController.instance.GameState;
		if (tutorial.CurrentTutorialStep >= 2 || handState != STATE.TUTORIAL) {
			secondsForOneLength = handState != STATE.TUTORIAL ? UnityEngine.Random.Range(minSpeed, maxSpeed):tutorialSpeed;
			UnityEngine.Quaternion qt = handContainer.localRotation;
			UnityEngine.Vector3 rot = qt.eulerAngles;
			// Random z between 0 and 358 degrees while in GAME state, otherwise 0. The nose
			// reference copies the same rotation.
			rot.z =  gameState == GameController.GAMESTATE.GAME ? UnityEngine.Random.Range(0, 359):0;
			qt.eulerAngles = rot;
			handContainer.localRotation = qt;
			GameController.instance.noseReference.localRotation = handContainer.localRotation;
		}
		// begin is read again after the rotation, so the next turn starts from its current
		// position.
		fromPosition = begin.position;
		// The nose's x and y are refreshed, but the z set by InitHand is kept.
		toPosition = new Vector3(GameController.instance.nosePosition.x, GameController.instance.nosePosition.y, toPosition.z);
		timerForHandPingPong = 0;
		isFirstTurnCompleted = false;
		handLoop = HAND_LOOP.NONE;
	}
	
	private bool isPerfectStreak() {
		return perfectBoopCount == BOOP_STREAK_COUNT;
	}
	
	private bool isUltimateStreak() {
		return perfectBoopCount == BOOP_ULTIMATE_STREAK_COUNT;
	}
	
	/// <summary>
	/// A random angle from 180 to 359 degrees on a radius of 5 is clamped in x and made
	/// non-negative in y. For example, 270° gives (0, 5, 0) and 180° gives (-2, about 0, 0).
	/// </summary>
	private Vector3 getScoreSpawnPoint(float min, float max) {
		float radius = 5f;
		this.angle = UnityEngine.Random.Range(180,360); 
		float px = radius * Mathf.Cos(angle*Mathf.Deg2Rad);
		float py = radius * Mathf.Sin(angle*Mathf.Deg2Rad);
		
		return new UnityEngine.Vector3(Mathf.Clamp(px,min, max), Mathf.Abs(py),0);
	}
	
	/// <summary>
	/// Maps 180° to a tilt of 10, 270° to 0 and 359° to about -9.9.
	/// </summary>
	private float getRotation() {
		return 20*(1.5f-angle/180f);
	}
	
	/// <summary>
	/// Looks up the tutorial script from the UI on first use and keeps it.
	/// </summary>
	private Tutorial tutorial {
		get {
			if (tut == null)
				tut = GameController.instance.UI.TutorialScript;
			return tut;
		}
	}
	
	public Vector3 FingerTipPosition {
		set {
			fingerTip.position = value;
		}
		get {
			return fingerTip.position;
		}
	}

	public STATE State {
		get {
			return handState;
		}
	}
	
	public float MinSpeed {
		private set {
			minSpeed = value;
		}
		get {
			return minSpeed;
		}
	}
	
	public float MaxSpeed {
		private set {
			maxSpeed = value;
		}
		get {
			return maxSpeed;
		}
	}

	/// <summary>
	/// Returns true only when the pointer is over UI and the selected object has a Button.
	/// </summary>
	private bool isOverButton() {
		//Check if mouse button is clicked over UI
		if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) {
			if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null ) {
				// check if over button
				if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.GetComponent<UnityEngine.UI.Button>() != null) {
					return true;
				}
			}
		}
		return false;
	}

	private void AnimateBGParticles(int boopVal) {
		GameController.instance.UI.playBoopAnimation(boopVal);
	}

	private void PlayBoopedAnimation(int val) {
		GameController.instance.playCharacterBooped(val);
	}

}

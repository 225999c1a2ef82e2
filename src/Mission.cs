/*
 * Tracks three missions per player level, shows them on a panel and pays a coin reward when all
 * three are met. checkMission takes one game's totals and updates the saved Progress array slot by
 * slot against the MISSION_LEVEL and MISSION_LEVEL_AMOUNT tables. On full completion it sets doOK,
 * shows the finished level through progress(), then advances Level and adds coins. Update animates
 * check marks in slot order, driven by unlockNew, and then grows the reward text once doOK is set.
 * Closing the panel runs the stored doOK once, which redraws the panel for the next level through
 * complete() or shows the end state through maxLevel().
 */
using UnityEngine;
using UnityEngine.UI;
using TapjoyUnity;

public class Mission : MonoBehaviour {

	// Mission that waiting for progress....
	public const int MISSION_FINISH_TUTORIAL = 0;
	/// <summary>
	/// Ids 0 to 9 are stored in MISSION_LEVEL and switched on in checkMission, checkMissionUpgrade,
	/// progress and GetMissionText; id 0 appears only in the level-0 row.
	/// </summary>
	public const int MISSION_COLLECT_SCORE = 1;
	public const int MISSION_GET_COMBO = 2;
	public const int MISSION_COLLECT_COIN = 3;
	public const int MISSION_USE_POWERUP = 4;
	public const int MISSION_FINISH_QTE = 5;
	public const int MISSION_KILL_XMATHBOT = 6;
	public const int MISSION_KILL_ARMORMATHBOT = 7;
	public const int MISSION_UPGRADE_POWERUP_LV3 = 8;
	public const int MISSION_UPGRADE_POWERUP_LV5 = 9;

	//Text
	public Text Mission1_txt;
	public Text Mission2_txt;
	public Text Mission3_txt;
	public Text Current1_txt;
	public Text Current2_txt;
	public Text Current3_txt;
	public Text title_txt;
	public Text level_txt;
	public Text allLevel;
	/// <summary>
	/// Scaled by Update for the reward pop; its Text component shows the coin amount.
	/// </summary>
	public Transform reward_txt;
	public Transform reward;
	/// <summary>
	/// Shown by Update when the reward pop peaks, and hidden again at the start of progress().
	/// </summary>
	public Transform particle;

	/// <summary>
	/// Action run by close() instead of hiding the panel. checkMission sets it to complete or
	/// maxLevel on full completion. While it is set, progress() shows the completion title and
	/// Update runs the reward animation.
	/// </summary>
	private delegate void DoOKButton();
	private DoOKButton doOK = null;

	//วงกลมด้านหลังรูปภาพ
	public Image Mission1_img;
	public Image Mission2_img;
	public Image Mission3_img;

	public Image Mission1_box;
	public Image Mission2_box;
	public Image Mission3_box;

	/// <summary>
	/// Per-slot flag for the check-mark pop: 1 means the slot was met in the latest checkMission
	/// call, -1 means no pop is pending. Update sets each back to -1 after its pop, and later slots
	/// wait for earlier ones to clear.
	/// </summary>
	private int[] unlockNew = new int[]{-1, -1, -1};	

	/// <summary>
	/// Set by checkMission on level completion; Update grows reward_txt while it is true and clears
	/// it at the peak.
	/// </summary>
	private bool startReward = false;
	/// <summary>
	/// Mission types per level, read together with MISSION_LEVEL_AMOUNT and MISSION_REWARD below:
	/// the row index is the saved Level, 0 to 20, and each row has three slots. The amount at the
	/// same row and slot is the goal count, except for the two upgrade types, where it is a
	/// power-up index into PU_percentage and PU_Shop.PU_Name; level 7 slot 2 reads power-up 0.
	/// MISSION_REWARD[level] is the coin payout for finishing that level, so it needs 21 entries.
	/// </summary>
	public readonly int[,] MISSION_LEVEL = new int[,] {
															{0, 0, 0},					//level 0
															{MISSION_COLLECT_SCORE, MISSION_GET_COMBO, MISSION_COLLECT_COIN},		//1
															{MISSION_KILL_XMATHBOT, MISSION_COLLECT_COIN, MISSION_FINISH_QTE},		//2
															{MISSION_COLLECT_SCORE, MISSION_GET_COMBO, MISSION_USE_POWERUP},		//3
															{MISSION_KILL_ARMORMATHBOT, MISSION_COLLECT_COIN, MISSION_COLLECT_SCORE},	//4
															{MISSION_FINISH_QTE, MISSION_COLLECT_COIN, MISSION_GET_COMBO},		//5
															{MISSION_KILL_ARMORMATHBOT, MISSION_COLLECT_COIN, MISSION_USE_POWERUP},	//6
															{MISSION_COLLECT_SCORE, MISSION_UPGRADE_POWERUP_LV3, MISSION_GET_COMBO},	//7
															{MISSION_FINISH_QTE, MISSION_COLLECT_SCORE, MISSION_UPGRADE_POWERUP_LV3},	//8
															{MISSION_COLLECT_COIN, MISSION_KILL_XMATHBOT, MISSION_GET_COMBO},	//9
															{MISSION_UPGRADE_POWERUP_LV3, MISSION_COLLECT_COIN, MISSION_FINISH_QTE},		//10
															{MISSION_COLLECT_SCORE, MISSION_GET_COMBO, MISSION_COLLECT_COIN},	//11
															{MISSION_KILL_ARMORMATHBOT, MISSION_COLLECT_SCORE, MISSION_USE_POWERUP},		//12
															{MISSION_UPGRADE_POWERUP_LV3, MISSION_COLLECT_SCORE, MISSION_KILL_XMATHBOT},		//13
															{MISSION_COLLECT_COIN, MISSION_GET_COMBO, MISSION_FINISH_QTE},	//14
															{MISSION_UPGRADE_POWERUP_LV5, MISSION_COLLECT_SCORE, MISSION_KILL_ARMORMATHBOT},		//15
															{MISSION_COLLECT_COIN, MISSION_GET_COMBO, MISSION_FINISH_QTE},		//16
															{MISSION_KILL_XMATHBOT, MISSION_COLLECT_SCORE, MISSION_USE_POWERUP},	//17
															{MISSION_COLLECT_COIN, MISSION_GET_COMBO, MISSION_UPGRADE_POWERUP_LV5},		//18
															{MISSION_COLLECT_SCORE, MISSION_KILL_ARMORMATHBOT, MISSION_UPGRADE_POWERUP_LV5},		//19
															{MISSION_COLLECT_SCORE, MISSION_USE_POWERUP, MISSION_COLLECT_COIN},				//20
														};

	//จำนวนที่จะต้องทำถึง.....
	public readonly int[,] MISSION_LEVEL_AMOUNT = new int[,]
	{
		{1, 0, 0},
		{25, 5, 200},			//level 1
		{50, 300, 2},			//2
		{100, 10, 3},			//3
		{60, 500, 150},			//4
		{5, 1000, 20},			//5
		{100, 2000, 5},			//6
		{250, 0, 40},		//7
		{8, 400, 3},			//8
		{5000, 300, 60},	//9
		{6, 7000, 12},				//10
		{500, 80, 10000},		//11
		{500, 700, 20},			//12
		{2, 900, 2000},			//13
		{12000, 100, 25},	//14
		{4, 1200, 2500},		//15
		{15000, 120, 40},	//16
		{5000, 2000, 25},		//17
		{20000, 150, 6},	//18
		{3000, 10000, 5},			//19
		{5000, 30, 30000},		//20
	};

	//รางวัลที่จะได้
	public readonly int[] MISSION_REWARD = new int[]
	{
		1000,
		1500,
		2000,
		3000,
		4000,
		5000,
		6000,
		7000,
		8000,
		9000,
		10000,
		12000,
		15000,
		17000,
		20000,
		23000,
		25000,
		27000,
		35000,
		40000,
		50000,		//Level 20
	};

	/// <summary>
	/// Runs the panel animations each frame. A check image grows at 3 units per second while its
	/// unlockNew flag is set. Once it passes 1.5 it plays the mission sound and clears the flag,
	/// after which it shrinks back and is clamped at 0.8. From 0.8 the grow takes about 0.7 / 3,
	/// roughly a quarter second.
	/// </summary>
	void Update () {
	
		//effect รูป mission 1
		if(Mission1_img.gameObject.activeSelf) {
			if(unlockNew[0] > 0) {
				// Only x is tested; x and y are changed by the same step, so they stay equal once
				// they start equal.
				if(Mission1_img.transform.localScale.x <= 1.5f) {
					Mission1_img.transform.localScale = new Vector2(Mission1_img.transform.localScale.x + 3.0f * Time.deltaTime, Mission1_img.transform.localScale.y + 3.0f * Time.deltaTime);
				}
				else {
					Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_mission");
					// Clearing the flag here is what releases slot 2's animation below.
					unlockNew[0] = -1;
				}
			}
			else {
				if(Mission1_img.transform.localScale.x > 0.8f) {
					Mission1_img.transform.localScale = new Vector2(Mission1_img.transform.localScale.x - 3.0f * Time.deltaTime, Mission1_img.transform.localScale.y - 3.0f * Time.deltaTime);
				}

				// Clamp so that a frame's shrink step cannot leave the image below 0.8.
				if(Mission1_img.transform.localScale.x < 0.8f) {
					Mission1_img.transform.localScale = new Vector2(0.8f, 0.8f);
				}
				
			}
		}

		//effect รูป mission 2
		if(Mission2_img.gameObject.activeSelf && unlockNew[0] < 0) {
			if(unlockNew[1] > 0) {
				if(Mission2_img.transform.localScale.x <= 1.5f) {
					Mission2_img.transform.localScale = new Vector2(Mission2_img.transform.localScale.x + 3.0f * Time.deltaTime, Mission2_img.transform.localScale.y + 3.0f * Time.deltaTime);
				}
				else {
					unlockNew[1] = -1;
					Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_mission");
				}
			}
			else {
				if(Mission2_img.transform.localScale.x > 0.8f) {
					Mission2_img.transform.localScale = new Vector2(Mission2_img.transform.localScale.x - 3.0f * Time.deltaTime, Mission2_img.transform.localScale.y - 3.0f * Time.deltaTime);
				}

				if(Mission2_img.transform.localScale.x < 0.8f) {
					Mission2_img.transform.localScale = new Vector2(0.8f, 0.8f);
				}
				
			}
		}

		//effect รูป mission 3
		if(Mission3_img.gameObject.activeSelf && unlockNew[1] < 0 && unlockNew[0] < 0) {
			if(unlockNew[2] > 0) {
				if(Mission3_img.transform.localScale.x <= 1.5f) {
					Mission3_img.transform.localScale = new Vector2(Mission3_img.transform.localScale.x + 3.0f * Time.deltaTime, Mission3_img.transform.localScale.y + 3.0f * Time.deltaTime);
				}
				else {
					unlockNew[2] = -1;
					Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_mission");
				}
			}
			else {
				if(Mission3_img.transform.localScale.x > 0.8f) {
					Mission3_img.transform.localScale = new Vector2(Mission3_img.transform.localScale.x - 3.0f * Time.deltaTime, Mission3_img.transform.localScale.y - 3.0f * Time.deltaTime);
				}

				if(Mission3_img.transform.localScale.x < 0.8f) {
					Mission3_img.transform.localScale = new Vector2(0.8f, 0.8f);
				}
				
			}
		}

		// The reward pop plays only on a level completion (doOK set) and only after all three
		// check-mark pops have finished.
		if(doOK != null) {
			if(unlockNew[1] < 0 && unlockNew[0] < 0 && unlockNew[2] < 0) {
				if(startReward) {
					// Grows until it passes 2.0, then shows the particle effect and plays the coin
					// sound once; after that the else branch shrinks it back to 1.0.
					if(reward_txt.transform.localScale.x <= 2.0f) {
						reward_txt.transform.localScale = new Vector2(reward_txt.transform.localScale.x + 3.0f * Time.deltaTime,
																	  reward_txt.transform.localScale.y + 3.0f * Time.deltaTime);
					}
					else {
						startReward = false;
						this.particle.gameObject.SetActive(true);
						Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_getCoin");
					}
				}
				else {
					if(reward_txt.transform.localScale.x > 1.0f) {
							reward_txt.transform.localScale = new Vector2(reward_txt.transform.localScale.x - 3.0f * Time.deltaTime,
																	  	  reward_txt.transform.localScale.y - 3.0f * Time.deltaTime);
					}

					if(reward_txt.transform.localScale.x < 1.0f) {
						reward_txt.transform.localScale = new Vector2(1.0f, 1.0f);
					}
				}
			}

		}
	}

	/// <summary>
	/// With no pending action it hides the panel. Otherwise it runs the action once and clears it,
	/// so the panel stays open showing the follow-up view and a second press closes it.
	/// </summary>
	public void close() {
		if(doOK == null) {
			Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_click");
			this.gameObject.SetActive(false);
		}
		else {
			doOK();
			doOK = null;
		}
	}

	/// <summary>
	/// Redraws the panel with the new level's missions after a completion. It reads Level after
	/// checkMission has incremented it. Level is at most 20 here, because checkMission picks
	/// complete only when the old level was below 20, so MISSION_REWARD has an entry for it.
	/// Progress counters and check images are hidden because the new level starts at zero.
	/// </summary>
	public void complete() {
		Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_unlock_mission");

		allLevel.gameObject.SetActive(false);
		int level = SaveData.getInst().CurrentSave.Level;
		this.gameObject.SetActive(true);	

		Mission2_txt.gameObject.SetActive(true);
		Mission3_txt.gameObject.SetActive(true);

		Mission2_img.gameObject.SetActive(true);
		Mission3_img.gameObject.SetActive(true);

		title_txt.text = TEXT.NEW_MISSION;
		level_txt.text = TEXT.LEVEL + level;
		Mission1_txt.text = GetMissionText(level, 0);
		Mission2_txt.text = GetMissionText(level, 1);
		Mission3_txt.text = GetMissionText(level, 2);
		
		Current1_txt.gameObject.SetActive(false);
		Current2_txt.gameObject.SetActive(false);
		Current3_txt.gameObject.SetActive(false);

		Mission1_box.gameObject.SetActive(true);
		Mission2_box.gameObject.SetActive(true);
		Mission3_box.gameObject.SetActive(true);

		Mission1_img.gameObject.SetActive(false);
		Mission2_img.gameObject.SetActive(false);
		Mission3_img.gameObject.SetActive(false);
		
		reward.gameObject.SetActive(true);
		reward_txt.GetComponent<Text>().text = "" + MISSION_REWARD[level];

	}

	/// <summary>
	/// Shows the end state after the last level: allLevel is shown and every mission row, counter,
	/// check image and the reward are hidden. Level has already been incremented past 20, so the
	/// label shows level minus one; for example, 21 shows as 20.
	/// </summary>
	public void maxLevel() {

		int level = SaveData.getInst().CurrentSave.Level;
		this.gameObject.SetActive(true);

		allLevel.gameObject.SetActive(true);
		title_txt.text = TEXT.MISSION_OBJECTIVE;
		level_txt.text = TEXT.LEVEL + (level-1);
		Mission1_txt.gameObject.SetActive(false);
		Mission2_txt.gameObject.SetActive(false);
		Mission3_txt.gameObject.SetActive(false);
		Mission1_box.gameObject.SetActive(false);
		Mission2_box.gameObject.SetActive(false);
		Mission3_box.gameObject.SetActive(false);
		
		Mission1_img.gameObject.SetActive(false);
		Mission2_img.gameObject.SetActive(false);
		Mission3_img.gameObject.SetActive(false);
		
		Current1_txt.gameObject.SetActive(false);
		Current2_txt.gameObject.SetActive(false);
		Current3_txt.gameObject.SetActive(false);

		reward.gameObject.SetActive(false);
	}

	/// <summary>
	/// Draws the current level's missions and progress. checkMission calls it before Level is
	/// incremented. Called with no pending doOK, it shows the objective title instead of the
	/// completion title.
	/// </summary>
	public void progress() {
		GAME game = GameObject.FindGameObjectWithTag("GameControl").GetComponent<GAME>();
		Tutorial tt = game.tutorial.GetComponent<Tutorial>();
		if(game.PU_Picker.gameObject.activeSelf) {
			Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_click");	
		}

		// During the tutorial the panel opens only at tutorial states 4 and 35; any other state
		// returns before anything is drawn.
		if(game.isTutorial) {
			if(tt.getState () != 4 && tt.getState () != 35) {
				return;
			}
		}

		// Hidden so the reward particle appears again only when Update reaches the reward peak.
		particle.gameObject.SetActive(false);

		int level = SaveData.getInst().CurrentSave.Level;
		// The tables have no row past level 20, so the end-state view is used instead.
		if(level > 20) {
			maxLevel();
			return;
		}
		allLevel.gameObject.SetActive(false);
		int[] progress = SaveData.getInst().CurrentSave.Progress;
		this.gameObject.SetActive(true);

		// A pending doOK means this call comes from a level completion, so the completion title is
		// used.
		title_txt.text = (doOK == null) ? TEXT.MISSION_OBJECTIVE : TEXT.MISSION_COMPLETE;

		level_txt.text = (level > 0) ? TEXT.LEVEL + level : "";
		// Level 0 is the tutorial, which has one mission, so slots 2 and 3 stay hidden.
		bool tuteDone = level > 0;

		Mission1_box.gameObject.SetActive(true);
		Mission2_box.gameObject.SetActive(tuteDone);
		Mission3_box.gameObject.SetActive(tuteDone);

		Mission1_txt.gameObject.SetActive(true);
		Mission2_txt.gameObject.SetActive(tuteDone);
		Mission3_txt.gameObject.SetActive(tuteDone);

		Mission1_txt.text = GetMissionText(level, 0);
		Mission2_txt.text = GetMissionText(level, 1);
		Mission3_txt.text = GetMissionText(level, 2);

		// Upgrade missions ignore Progress and read the power-up's level from PU_percentage
		// directly: a value of at least 2 meets the level-3 goal, and at least 4 meets the level-5
		// goal. The counter shows the stored value plus one, so a stored 1 reads as 2 while the
		// goal is 3.
		bool isUpgrade = (MISSION_LEVEL[level, 0] == MISSION_UPGRADE_POWERUP_LV3 || MISSION_LEVEL[level, 0] == MISSION_UPGRADE_POWERUP_LV5);
		bool isUpgraded = false;
		if(isUpgrade) {
			isUpgraded = MISSION_LEVEL[level, 0] == MISSION_UPGRADE_POWERUP_LV3 ? 
					  SaveData.getInst().CurrentSave.PU_percentage[MISSION_LEVEL_AMOUNT[level, 0]] >= 2 :
					  SaveData.getInst().CurrentSave.PU_percentage[MISSION_LEVEL_AMOUNT[level, 0]] >= 4;
		}

		// Non-upgrade slots show the check image once progress reaches the goal, and show the
		// counter only while progress is between 1 and goal minus 1; at 0 neither appears.
		// Example: goal 200 coins with progress 120 shows the counter reading 120.
		Mission1_img.gameObject.SetActive(isUpgrade ? isUpgraded : progress[0] >= MISSION_LEVEL_AMOUNT[level, 0]);
		Current1_txt.gameObject.SetActive(isUpgrade ? !isUpgraded : progress[0] > 0 && progress[0] < MISSION_LEVEL_AMOUNT[level, 0]);
		Current1_txt.text = TEXT.CURRENT + (isUpgrade ? (SaveData.getInst().CurrentSave.PU_percentage[MISSION_LEVEL_AMOUNT[level, 0]] + 1) : progress[0]);	
		
		isUpgrade = (MISSION_LEVEL[level, 1] == MISSION_UPGRADE_POWERUP_LV3 || MISSION_LEVEL[level, 1] == MISSION_UPGRADE_POWERUP_LV5);
		isUpgraded = false;
		if(isUpgrade) {
			isUpgraded = MISSION_LEVEL[level, 1] == MISSION_UPGRADE_POWERUP_LV3 ? 
					  SaveData.getInst().CurrentSave.PU_percentage[MISSION_LEVEL_AMOUNT[level, 1]] >= 2 :
					  SaveData.getInst().CurrentSave.PU_percentage[MISSION_LEVEL_AMOUNT[level, 1]] >= 4;
		}

		Mission2_img.gameObject.SetActive(isUpgrade ? isUpgraded : progress[1] >= MISSION_LEVEL_AMOUNT[level, 1]);

		// Level 0's goals for slots 2 and 3 are 0, so progress >= goal would turn their check
		// images on; they are forced off here.
		if(!tuteDone) {
			Mission2_img.gameObject.SetActive(false);	
		}

		Current2_txt.gameObject.SetActive(isUpgrade ? !isUpgraded : progress[1] > 0 && progress[1] < MISSION_LEVEL_AMOUNT[level, 1]);
		Current2_txt.text = TEXT.CURRENT + (isUpgrade ? (SaveData.getInst().CurrentSave.PU_percentage[MISSION_LEVEL_AMOUNT[level, 1]] + 1) : progress[1]);
		
		isUpgrade = (MISSION_LEVEL[level, 2] == MISSION_UPGRADE_POWERUP_LV3 || MISSION_LEVEL[level, 2] == MISSION_UPGRADE_POWERUP_LV5);
		isUpgraded = false;
		if(isUpgrade) {
			isUpgraded = MISSION_LEVEL[level, 2] == MISSION_UPGRADE_POWERUP_LV3 ? 
					  SaveData.getInst().CurrentSave.PU_percentage[MISSION_LEVEL_AMOUNT[level, 2]] >= 2 :
					  SaveData.getInst().CurrentSave.PU_percentage[MISSION_LEVEL_AMOUNT[level, 2]] >= 4;
		}

		Mission3_img.gameObject.SetActive(isUpgrade ? isUpgraded : progress[2] >= MISSION_LEVEL_AMOUNT[level, 2]);

		if(!tuteDone) {
			Mission3_img.gameObject.SetActive(false);	
		}

		Current3_txt.gameObject.SetActive(isUpgrade ? !isUpgraded : progress[2] > 0 && progress[2] < MISSION_LEVEL_AMOUNT[level, 2]);
		Current3_txt.text = TEXT.CURRENT + (isUpgrade ? (SaveData.getInst().CurrentSave.PU_percentage[MISSION_LEVEL_AMOUNT[level, 2]] + 1) : progress[2]);
		
		//รางวัล
		reward.gameObject.SetActive(true);
		// Shows the coins paid for finishing this level; on a completion call this is still the
		// old level.
		reward_txt.GetComponent<Text>().text = "" + MISSION_REWARD[level];
	}

	/// <summary>
	/// Marks upgrade missions as met in saved Progress once the power-up has reached the required
	/// level, then saves. For these slots the stored value becomes the table entry, which is the
	/// power-up index. Other slot types are left unchanged, and nothing happens past level 20.
	/// </summary>
	public void checkMissionUpgrade() {
		//MISSION
		int level = SaveData.getInst().CurrentSave.Level;
		if(level > 20) {
			return;
		}

		int[] progress = SaveData.getInst().CurrentSave.Progress;

		for(int i = 0 ; i < 3 ; i++ ) {
			switch (MISSION_LEVEL[level, i]) {
			case MISSION_UPGRADE_POWERUP_LV3:
				if(SaveData.getInst().CurrentSave.PU_percentage[MISSION_LEVEL_AMOUNT[level, i]] >= 2) {
					progress[i] = MISSION_LEVEL_AMOUNT[level, i];
				}
				break;
			case MISSION_UPGRADE_POWERUP_LV5:
				if(SaveData.getInst().CurrentSave.PU_percentage[MISSION_LEVEL_AMOUNT[level, i]] >= 4) {
					progress[i] = MISSION_LEVEL_AMOUNT[level, i];
				}
				break;
			}
		}

		SaveData.getInst().CurrentSave.Progress = progress;
		SaveData.getInst().SaveGame(SaveData.getInst().CurrentSave);
	}

	/// <summary>
	/// Called at the end of a game with that game's totals. Score, combo, power-up and QTE counts
	/// keep the best single game while the goal is unmet.
	/// Coins and bot kills add up across games. For example, 120 stored coins plus 100 earned is
	/// 220, which is capped at 200 on level 1.
	/// </summary>
	public void checkMission (int Score = 0, int Combo = 0, int Coin = 0, int powerup = 0, int qteNum = 0, int xMathBot = 0, int armorMathBot = 0) {
		
		//MISSION
		bool newlyMet = false;
		// wasUnmet is reset for each slot. It is true only when the slot was below its goal at the
		// start of this call, so the pop and newlyMet fire only for goals crossed now.
		bool wasUnmet = false;
		int level = SaveData.getInst().CurrentSave.Level;
		if(level > 20) {
			return;
		}
		// Progress holds one running value per slot; it is reset to 0,0,0 when a level is
		// completed.
		int[] progress = SaveData.getInst().CurrentSave.Progress;
		int completeCount = 0;

		// Reset so that no pop left from an earlier call carries over.
		unlockNew = new int[]{-1, -1, -1};
		
		for(int i = 0 ; i < 3 ; i++) {
			
			// Level 0 completes in one call. The loop stops on its first pass with all three slots
			// counted as done, and only slot 1 gets a value and a pop.
			if(level == 0) {
				completeCount = 3;
				progress[i] = 1;
				unlockNew[i] = 1;
				break;
			}
			
			wasUnmet = false;
			
			switch (MISSION_LEVEL[level, i]) {
			case MISSION_COLLECT_SCORE:
				// Score is a best-single-game goal: progress keeps the larger of the stored and
				// the new score, then is capped at the goal. Example: goal 25, stored 18, score 30
				// gives 30, which is capped to 25, counted and popped.
				if(progress[i] < MISSION_LEVEL_AMOUNT[level, i]) {
					progress[i] = Mathf.Max(progress[i], Score);
					wasUnmet = true;
				}
				if(progress[i] >= MISSION_LEVEL_AMOUNT[level, i]) {
					progress[i] = MISSION_LEVEL_AMOUNT[level, i];
					completeCount++;
					
					if(wasUnmet) {
						newlyMet = true;	
						unlockNew [i]= 1;
					}
				}
				break;				
			case MISSION_GET_COMBO:
				if(progress[i] < MISSION_LEVEL_AMOUNT[level, i]) {
					progress[i] = Mathf.Max(progress[i], Combo);
					wasUnmet = true;
				}
				if(progress[i] >= MISSION_LEVEL_AMOUNT[level, i]) {
					progress[i] = MISSION_LEVEL_AMOUNT[level, i];
					completeCount++;
					
					if(wasUnmet) {
						newlyMet = true;
						unlockNew [i]= 1;
					}
				}
				break;				
			// Coins add up across games instead of taking a maximum, and any excess is cut back to
			// the goal.
			case MISSION_COLLECT_COIN:
				if(progress[i] < MISSION_LEVEL_AMOUNT[level, i]) {
					progress[i] = progress[i] + Coin;
					wasUnmet = true;
				}
				if(progress[i] >= MISSION_LEVEL_AMOUNT[level, i]) {
					progress[i] = MISSION_LEVEL_AMOUNT[level, i];
					completeCount++;

					if(wasUnmet) {
						newlyMet = true;
						unlockNew [i]= 1;
					}
				}
				break;				
			case MISSION_USE_POWERUP:
				if(progress[i] < MISSION_LEVEL_AMOUNT[level, i]) {
					progress[i] = Mathf.Max(progress[i], powerup);
					wasUnmet = true;
				}
				if(progress[i] >= MISSION_LEVEL_AMOUNT[level, i]) {
					progress[i] = MISSION_LEVEL_AMOUNT[level, i];
					completeCount++;
					
					if(wasUnmet) {
						newlyMet = true;
						unlockNew [i]= 1;
					}
				}
				break;				
			case MISSION_FINISH_QTE:
				if(progress[i] < MISSION_LEVEL_AMOUNT[level, i]) {
					progress[i] = Mathf.Max(progress[i], qteNum);
					wasUnmet = true;
				}
				if(progress[i] >= MISSION_LEVEL_AMOUNT[level, i]) {
					progress[i] = MISSION_LEVEL_AMOUNT[level, i];
					completeCount++;
					
					if(wasUnmet) {
						newlyMet = true;
						unlockNew [i]= 1;
					}
				}
				break;			
			// Bot kills add up across games, the same way as coins.
			case MISSION_KILL_XMATHBOT:
				if(progress[i] < MISSION_LEVEL_AMOUNT[level, i]) {
					progress[i] = progress[i] + xMathBot;
					wasUnmet = true;
				}
				if(progress[i] >= MISSION_LEVEL_AMOUNT[level, i]) {
					progress[i] = MISSION_LEVEL_AMOUNT[level, i];
					completeCount++;
					
					if(wasUnmet) {
						newlyMet = true;
						unlockNew [i]= 1;
					}
				}
				break;				
			case MISSION_KILL_ARMORMATHBOT:
				if(progress[i] < MISSION_LEVEL_AMOUNT[level, i]) {
					progress[i] = progress[i] + armorMathBot;
					wasUnmet = true;
				}
				if(progress[i] >= MISSION_LEVEL_AMOUNT[level, i]) {
					progress[i] = MISSION_LEVEL_AMOUNT[level, i];
					completeCount++;
					
					if(wasUnmet) {
						newlyMet = true;
						unlockNew [i]= 1;
					}
				}
				break;
			// Upgrade slots count toward completion but never set a pop or newlyMet, so meeting
			// one of them alone does not open the panel.
			case MISSION_UPGRADE_POWERUP_LV3:
				if(SaveData.getInst().CurrentSave.PU_percentage[MISSION_LEVEL_AMOUNT[level, i]] >= 2) {
					progress[i] = MISSION_LEVEL_AMOUNT[level, i];
					completeCount++;
				}
				break;
			case MISSION_UPGRADE_POWERUP_LV5:
				if(SaveData.getInst().CurrentSave.PU_percentage[MISSION_LEVEL_AMOUNT[level, i]] >= 4) {
					progress[i] = MISSION_LEVEL_AMOUNT[level, i];
					completeCount++;
				}
				break;
			}
			
		}
		
		SaveData.getInst().CurrentSave.Progress = progress;
		
		// All three goals are met. The follow-up view is chosen from the old level: below 20 it
		// shows the next level's missions, and at 20 it shows the end state.
		if(completeCount >= 3) {
			if(SaveData.getInst().CurrentSave.Level < 20) {
				doOK = complete;
			}
			else {
				doOK = maxLevel;
			}

			// Order matters here. doOK and startReward must be set before progress() so it shows
			// the completion title and Update runs the reward pop. progress() must run before
			// Level changes so it draws the finished level and its reward. The payout also uses
			// the old level's index. If the tutorial check makes progress() return early, the
			// level still advances.
			startReward = true;
			this.progress();
			// Cleared for the next level; complete() later reads the incremented Level.
			SaveData.getInst().CurrentSave.Progress = new int[]{0,0,0};
			SaveData.getInst().CurrentSave.Level++;
			SaveData.getInst ().addCoins(MISSION_REWARD[level]);
			Tapjoy.SetUserLevel(SaveData.getInst().CurrentSave.Level);
		}
		else if(newlyMet){
			this.progress();	
		}
		
		SaveData.getInst().SaveGame(SaveData.getInst().CurrentSave);
	}

	/// <summary>
	/// Unknown mission ids give an empty string.
	/// </summary>
	string GetMissionText (int level, int slot) {
		string mt = string.Empty;

		// The number comes from MISSION_LEVEL_AMOUNT at the same slot. For the upgrade types that
		// number is an index into PU_Shop.PU_Name, and the target level is fixed at 3 or 5. Level
		// 0's row gives Finish Tutorial for all three slots.
		switch (MISSION_LEVEL[level, slot]) {
		case MISSION_FINISH_TUTORIAL:
			mt = "Finish Tutorial";
			break;
		case MISSION_COLLECT_SCORE:
			mt = string.Format("Collect {0} Scores in a Game", MISSION_LEVEL_AMOUNT[level, slot]);
			break;
		case MISSION_GET_COMBO:
			mt = string.Format("Perform {0} Combos in a Game", MISSION_LEVEL_AMOUNT[level, slot]);
			break;
		case MISSION_COLLECT_COIN:
			mt = string.Format("Collect {0} Coins", MISSION_LEVEL_AMOUNT[level, slot]);
			break;
		case MISSION_USE_POWERUP:
			mt = string.Format("Use {0} Power Ups in a Game", MISSION_LEVEL_AMOUNT[level, slot]);
			break;
		case MISSION_FINISH_QTE:
			mt = string.Format("Finish {0} QTEs", MISSION_LEVEL_AMOUNT[level, slot]);
			break;
		case MISSION_KILL_XMATHBOT:
			mt = string.Format("Destroy {0} X-Mathbot", MISSION_LEVEL_AMOUNT[level, slot]);
			break;
		case MISSION_KILL_ARMORMATHBOT:
			mt = string.Format("Destroy {0} Armor Mathbot", MISSION_LEVEL_AMOUNT[level, slot]);
			break;
		case MISSION_UPGRADE_POWERUP_LV3:
			mt = string.Format("Upgrade Power Up {0} to Level {1}", PU_Shop.PU_Name[MISSION_LEVEL_AMOUNT[level, slot]], 3);
			break;
		case MISSION_UPGRADE_POWERUP_LV5:
			mt = string.Format("Upgrade Power Up {0} to Level {1}", PU_Shop.PU_Name[MISSION_LEVEL_AMOUNT[level, slot]], 5);
			break;
		}

		return mt;

	}

}

/*
 * Runs one round of a Unity math game. Start sizes the canvas and calls Game_Restart, which resets
 * every counter, clears spawned objects and leaves the round paused behind PU_Picker until
 * something clears _paused. Each unpaused Update spawns MOMON children under Enemy_Parent on a
 * timer, raises their speed with the score, shows the QTE layer every 40 points, ages the combo
 * and applies any power requested through pu_activated, while FixedUpdate hands gesture input to
 * Check_destroy. A child reaching state 5 freezes play and leads, through an optional reward-video
 * dialog, to a three-second effect and then Do_GameOver, which saves results, reports the score
 * and unlocks achievements. Pause is tracked both in _paused and in Game_state, and every pause or
 * resume path also forwards it to each enemy through set_Pause.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The GameObject holding this component must also hold a CameraShake, since several methods call
/// GetComponent&lt;CameraShake&gt;() on it.
/// </summary>
public class GAME : MonoBehaviour
{
	public Transform canvas;

	public Transform enemyPrefabs;

	public Transform enemyXPrefabs;

	public Transform enemyArmorPrefabs;

	public Transform canvasHandler;

	public Transform Enemy_Parent;

	public Transform ScoreBoard;

	/// <summary>
	/// Time left for the current QTE question on a 0 to 100 scale; update_Qte drains it, each
	/// answer or timeout refills it to 100, and QTE_timer's fill is this value divided by 100.
	/// </summary>
	private float QTE_Timer_Total = 100f;

	public Transform QTE_Layer;

	public Transform Slow_Effect;

	public Transform Burn_Effect;

	public Transform Settings;

	public Transform Dialog;

	public Transform Shop;

	public Transform QTE_timer;

	public Transform QTE_timer_bg;

	public Transform QTE_question_bg;

	public Transform QTE_right;

	public Transform QTE_wrong;

	public Transform QTE_rightBtn;

	public Transform QTE_wrongBtn;

	public Transform QTE_Trans_Count;

	public Text QTE_Question;

	public Transform QTE_anim;

	public Transform Total_Score_txt;
    
    public Text coins_text;

	public Transform Game_Over;

	public Transform Pause;

	public Transform result;

    public Transform InputHandler;

    public Transform combo_Trans_timer;

	public Transform combo_prefabs;

	public Transform combo_parent;

    public Transform powerup_parent;

	public Transform HeroChar;

    public Transform Ingame_PU;

    public Button pause_btn;

    public List<Sprite> heroes;

    public Transform last_digit;
    /// <summary>
    /// last_digit_timer counts up to 2.5 seconds after a restart, while last_blink_timer toggles
    /// last_digit every 0.2 seconds; Game_Restart zeroes only last_digit_timer.
    /// </summary>
    private float last_digit_timer;
    private float last_blink_timer;

    /// <summary>
    /// True from QTE_on until update_Qte sees QTE_Count reach 0; while set, spawning, combo ageing
    /// and new QTE triggers are held.
    /// </summary>
    public bool QTE_isOn = false;

	/// <summary>
	/// Score at which the QTE layer is next shown; Game_Restart sets it to 40 and Update adds 40
	/// each time, giving 40, 80, 120 and so on.
	/// </summary>
	public int QTE_next_score;

	/// <summary>
	/// Next score threshold for a speed step; starts at 10 and grows by 10 each time Score reaches
	/// it.
	/// </summary>
	private int Game_increase_speed;

	/// <summary>
	/// Questions left in the current round, from 5 down to 0; the slot coloured for each answer is
	/// the QTE_Trans_Count child at QTE_Count - 1.
	/// </summary>
	private int QTE_Count;

	/// <summary>
	/// Whether the shown equation is true; Right_Answer scores when it is, Wrong_Answer when it is
	/// not.
	/// </summary>
	private bool QTE_answer;

	/// <summary>
	/// Correct answers in the current round, added to Score when the round ends and zeroed
	/// afterwards.
	/// </summary>
	private int QTE_bonus;

	/// <summary>
	/// Rounds started this run, passed to mission.checkMission at game over.
	/// </summary>
	private int QTE_num;

    /// <summary>
    /// Both are reset in Game_Restart and passed to mission.checkMission at game over.
    /// </summary>
    public int xMathBot;
    public int armorMathBot;

    /// <summary>
    /// Seconds since the last spawn; Game_Restart sets it to 1.5 so the first spawn happens on the
    /// first frame that spawning runs.
    /// </summary>
    private float Timer;

	/// <summary>
	/// Index into MONSTER_SPAWN_POS used by the previous spawn; the next spawn always picks a
	/// different one.
	/// </summary>
	private int Spawn_target;
	/// <summary>
	/// Incremented on each spawn; Game_Restart does not reset it.
	/// </summary>
	private int enemyNum;

	public int Score;
	/// <summary>
	/// Holds ~Score; setScoreDefault and addScore update both, and getScore quits the application
	/// if they disagree, so Score must only change through those methods.
	/// </summary>
	private int ScoreComplement;

    public long Coins;
    /// <summary>
    /// Holds ~Coins under the same rule as ScoreComplement, checked by getCoins.
    /// </summary>
    private long CoinsComplement;

    /// <summary>
    /// Gate for most of Update; set by pause, game over and Game_Restart, and mirrored to enemies
    /// through set_Pause.
    /// </summary>
    [HideInInspector]
    public bool _paused;

    [Header("COMBO VAR")]
    public float comboTimer;
    public int comboNum;
    public int maxCombo;
    public bool comboOn = false;

    [Header("POWER UP")]
    public bool isPU_on;
    /// <summary>
    /// Counts powers used this run; set_Distruptor skips the increment when called with isVideo
    /// true, so the clears after a video continue or a QTE bonus are not counted.
    /// </summary>
    private int PU_Used;
    [Header("BELOW IS FOR SYNCRON")]
    public int pu_activated = -1;
    public int PU_id;
    public bool isSlowMotion;
    public bool isBurn;
    public bool isDoubleCoin;
    public bool isDoubleScore;
    public bool isNoSpecialEnemy;
    public bool isElectricShock;
    /// <summary>
    /// Times Check_Over has fired this run; the video-continue dialog is offered only when this is
    /// 1, and Do_GameOver's tracking label depends on whether it exceeds 1.
    /// </summary>
    private int gameoverInGame;
    /// <summary>
    /// True from choosing the video until continueGame; while set, OnApplicationPause neither shows
    /// an interstitial nor calls PauseGame.
    /// </summary>
    private bool isVideoGameOver;

    [Header("DEBUG VAR")]
    public bool isGod_Mode = false;

    public Transform tutorial;
    public bool isTutorial = false;

    public Transform rank_text;

    public Transform PU_Picker;

    public Text persistent_path;

    public Text debug;

    /// <summary>
    /// Spawn and speed tuning; Start and Game_Restart both overwrite the inspector values with
    /// these same defaults. Enemy_Speed then rises by 5 per 10 points of score while it is at most
    /// 365.
    /// </summary>
    public float Enemy_SpawnTimer = 1.5f;
    public float Enemy_Speed = 150;
    public float random_coefisien;
    public float random_x_coefisien = 20.0f;
    public float random_armor_coefisien;
    public float QTE_bonus_speed = 10f;
    public float QTE_default_speedPlus = 10f;

    [HideInInspector]
    public bool waitForBoost = false;

    public Transform alpha_gameover;
    /// <summary>
    /// State of the three-second game-over effect: isGameOverEffectOn runs it, isPlayShakeGameOver
    /// makes the one-second step happen once, monsterLanding is the enemy Check_Over found, and
    /// color is the flicker shade.
    /// </summary>
    private bool isGameOverEffectOn;
    private bool isPlayShakeGameOver;
    private Transform monsterLanding;
    private float gameOverAnimationTime;
    private float color;
    /// <summary>
    /// Seconds until coins_text shrinks back to size 50 after setCoinAdded enlarged it.
    /// </summary>
    private float coinTimer;
    public ParticleSystem particleBlast;
    public Transform effect;
    public Transform particleEffect;

    public Mission mission;

	void Start ()
	{
		AdjustScreen();
        setScoreDefault();
		Game_state.getInst().ScreenState = Game_state.SCREEN_GAME;
        // Tutorial mode disables the pause button and, in this class, stops the blink, spawning,
        // Escape handling and scored QTE answers.
        isTutorial = SaveData.getInst().CurrentSave.Tutorial_on;
        pause_btn.interactable = !isTutorial;
        if (isTutorial) {
            tutorial.gameObject.SetActive(true);
        }
        else {
            tutorial.gameObject.SetActive(false);
        }

        // The same defaults Game_Restart writes again, so inspector values for these fields do not
        // survive into play.
        Enemy_SpawnTimer = 1.5f;
        Enemy_Speed = 150;
        random_x_coefisien = 20.0f;
        random_coefisien = 0;
        random_armor_coefisien = 0;
        QTE_default_speedPlus = 10f;
        QTE_bonus_speed = 10f;

        // Fetched here because Do_GameOver, set_Distruptor and QTE_on empty this renderer when
        // they clear the screen.
        lineRenderer = canvas.GetComponent<LineRenderer>();
        Game_Restart();
	}

	/// <summary>
	/// Unity calls this with true when the app loses focus and false when it returns. In the
	/// in-game state both calls reach PauseGame, so play comes back on the pause screen; only the
	/// true call tries an interstitial.
	/// </summary>
	void OnApplicationPause(bool pause){
		// Nothing happens while the tutorial, PU_Picker or a dialog is up.
		if (isTutorial || PU_Picker.gameObject.activeSelf || Dialog.gameObject.activeSelf) {
			return;
		}
		if (Game_state.getInst ().getState ()==(int)Game_state._GAME_STATE.GS_INGAME) {
			if (pause && !isVideoGameOver && Game_state.getInst().adsHandler.IsInterstitialLoaded()) {
				Game_state.getInst().adsHandler.ShowInterstitial();
			}
			if(!isVideoGameOver)
			PauseGame ();
		}
	}

	/// <summary>
	/// Resume and PauseGame must stay symmetric: each sets _paused, the Pause panel, the Game_state
	/// value and set_Pause on every enemy, and Update's Escape handler switches between them by
	/// state.
	/// </summary>
	public void Resume(){
		Game_state.getInst ().sound.eventPlay ("sounds/sfx/sfx_click");
        Game_state.getInst().sound.BGM_UnPause();
        _paused = false;
		Pause.gameObject.SetActive (false);
		Game_state.getInst ().setState ((int)Game_state._GAME_STATE.GS_INGAME);
        
		for(int i=0;i<Enemy_Parent.childCount;i++){
			Transform Enemy = Enemy_Parent.GetChild (i);
			MOMON chara	   = Enemy.GetComponent<MOMON> ();
			chara.set_Pause (_paused);
		}
	}

    public void PauseGame()
    {
		Game_state.getInst ().sound.eventPlay ("sounds/sfx/sfx_cancel");
		Game_state.getInst ().sound.BGM_Pause ();
		Game_state.getInst ().setState ((int)Game_state._GAME_STATE.GS_MAIN_PAUSE);
        _paused = true;
        Pause.gameObject.SetActive(true);

        // Every child of Enemy_Parent is expected to hold a MOMON, as this loop and the others
        // read it directly.
        for (int i = 0; i < Enemy_Parent.childCount; i++)
        {
            Transform Enemy = Enemy_Parent.GetChild(i);
            MOMON chara = Enemy.GetComponent<MOMON>();
            chara.set_Pause(_paused);
        }
    }

	void FixedUpdate(){
		// When InputGestures flags a gesture, Check_destroy compares User_Input with each enemy's
		// answer; User_Input then goes back to -1 and hasInput is cleared, so one gesture is
		// matched once.
		if (InputHandler.GetComponent<InputGestures> ().hasInput) {
			
			Check_destroy();
			InputHandler.GetComponent<InputGestures> ().User_Input = -1;
			InputHandler.GetComponent<InputGestures> ().hasInput = false;
		}
	}

	void Update()
	{
		// Escape does nothing in tutorial mode. With no dialog, picker or mission panel open it
		// acts by Game_state state; otherwise it closes the mission panel, the shop over the
		// picker (or leaves to the menu from the picker alone), or answers no to the dialog.
		if (Input.GetKeyDown(KeyCode.Escape) && !isTutorial)
		{
			if (!Dialog.gameObject.activeSelf && !PU_Picker.gameObject.activeSelf && !mission.gameObject.activeSelf)
			{
				switch (Game_state.getInst().getState())
				{
					case (int)Game_state._GAME_STATE.GS_INGAME:
                        PauseGame();
                        break;
                    case (int)Game_state._GAME_STATE.GS_GAMEOVER:
                        doBackToMM();
                        break;
                    case (int)Game_state._GAME_STATE.GS_SETTING_1:
                        Settings.GetComponent<Option>().closeOption();
                        // Closing settings returns to the pause state if the pause panel is still
                        // open beneath it, otherwise to play.
                        if(Pause.gameObject.activeSelf)
                            Game_state.getInst().setState((int)Game_state._GAME_STATE.GS_MAIN_PAUSE);
                        else
                            Game_state.getInst().setState((int)Game_state._GAME_STATE.GS_INGAME);
                        break;
                    case (int)Game_state._GAME_STATE.GS_SHOP:
                        Shop.GetComponent<SHOP_MENU>().SHOP_close();
                        break;
                    case (int)Game_state._GAME_STATE.GS_MISSION:
                        break;
                    case (int)Game_state._GAME_STATE.GS_INGAME_PU:
                        break;
                    case (int)Game_state._GAME_STATE.GS_MAIN_PAUSE:
                        Resume();
                        break;
                    case (int)Game_state._GAME_STATE.GS_SETTING_CREDIT:
                    case (int)Game_state._GAME_STATE.GS_SETTING_HELP:
                    case (int)Game_state._GAME_STATE.GS_SETTING_OTHER:
                        Settings.GetComponent<Option>().closeOtherOption();
                        break;
                }
			}
			else
			{
				if (mission.gameObject.activeSelf){
					mission.close();
				}
				else if (PU_Picker.gameObject.activeSelf)
				{
                    if (Shop.gameObject.activeSelf)
                    {
                        Shop.GetComponent<SHOP_MENU>().SHOP_close();
                        Game_state.getInst().setState((int)Game_state._GAME_STATE.GS_INGAME);
                    }
                    else
                    {
                        doBackToMM();
                    }
				}
				else
				{
					Dialog.GetComponent<Dialog>().doNoClicked();
				}
			}
		}

        // Advanced before the pause check because Check_Over sets _paused before the effect
        // starts, and the effect must keep running.
        updateEffect_GameOver();

        // Everything below stops while paused or while a dialog is shown.
        if (_paused || Dialog.gameObject.activeSelf)
            return;

        float dT = Time.deltaTime;

        // Blinks last_digit for the first 2.5 seconds after a restart, toggling every 0.2 seconds,
        // about a dozen times, then hides it.
        if (last_digit_timer <= 2.5f && !isTutorial)
        {
            last_digit_timer += dT;
            last_blink_timer += dT;
            if(last_blink_timer >= 0.2f)
            {
                last_digit.gameObject.SetActive(!last_digit.gameObject.activeSelf);
                last_blink_timer = 0;
            }
            if(last_digit_timer >= 2.5f)
            {
                last_digit.gameObject.SetActive(false);
            }
        }


        // Spawning and all later steps wait for waitForBoost to clear and for Ingame_PU's
        // animation to finish.
        if (waitForBoost || !Ingame_PU.GetComponent<Ingame_PU>().isAnimationOver())
            return;

        if (coinTimer > 0)
        {
            coinTimer -= dT;
            if(coinTimer <= 0)
            {
                coins_text.fontSize = 50;
            }
        }

        // Spawns only during normal play: not once Game_Over is shown, not during a QTE round and
        // not in tutorial.
        if (!Game_Over.gameObject.activeSelf && !QTE_isOn && !isTutorial)
        {
            Timer += dT;
            if (Timer >= Enemy_SpawnTimer){
                // spawnLuck is 0 to 99, so each band is a percentage. At Score 60: 80 to 99 gives
                // type 1 (armor prefab, 20%), 50 to 79 type 2 (X prefab, 30%), the rest a plain
                // enemy. Scores 5 to 9 give type 2 for 0 to 10 (11%); below 5 every spawn is
                // plain.
                int spawnLuck = Random.Range(0, 100);
                int isSpecialEnemy = 0;
                if (Score >= 10)
                {
                    if (Score >= 80)
                    {
                        if (spawnLuck >= 80)
                        {
                            isSpecialEnemy = 1;
                        }
                        else if (spawnLuck >= 40)
                        {
                            isSpecialEnemy = 2;
                        }
                    }
                    else if (Score >= 50)
                    {
                        if (spawnLuck >= 80)
                        {
                            isSpecialEnemy = 1;
                        }
                        else if (spawnLuck >= 50)
                        {
                            isSpecialEnemy = 2;
                        }
                    }
                    else if (Score >= 40)
                    {
                        if (spawnLuck >= 90)
                        {
                            isSpecialEnemy = 1;
                        }
                        else if (spawnLuck >= 60)
                        {
                            isSpecialEnemy = 2;
                        }
                    }
                    else if (Score >= 30)
                    {
                        if (spawnLuck >= 90)
                        {
                            isSpecialEnemy = 1;
                        }
                        else if (spawnLuck >= 70)
                        {
                            isSpecialEnemy = 2;
                        }
                    }
                    else if (Score >= 10)
                    {
                        if (spawnLuck >= 90)
                        {
                            isSpecialEnemy = 1;
                        }
                        else if (spawnLuck >= 80)
                        {
                            isSpecialEnemy = 2;
                        }
                    }
                }
                else if (Score >= 5)
                {
                    if (spawnLuck <= 10)
                    {
                        isSpecialEnemy = 2;
                    }
                }
                Timer = 0;
                // Redraws until the index differs from the previous one, so consecutive spawns
                // never share a position; MONSTER_SPAWN_POS needs at least two entries for this
                // loop to end.
                int newspawn = Random.Range(0, constant.CONSTANT.MONSTER_SPAWN_POS.Length);
                while (newspawn == Spawn_target){
                    newspawn = Random.Range(0, constant.CONSTANT.MONSTER_SPAWN_POS.Length);
                }
                Spawn_target = newspawn;

                int rand_pal = Random.Range(0, 3);

                enemyNum++;
                Transform clone = null;
                // isNoSpecialEnemy forces a plain enemy whatever was rolled. Plain and X enemies
                // get Enemy_Speed plus their coefficient plus 0 to 10 (X starts at 20, so 170 to
                // 180 at base 150); armor enemies get Enemy_Speed minus theirs.
                if (isSpecialEnemy == 0 || isNoSpecialEnemy)
                {
                    clone = Instantiate(enemyPrefabs);
                    clone.GetComponent<MOMON>().set_Var(Soal.getInst().random_soal());
                    clone.GetComponent<MOMON>().setSpeed(Enemy_Speed + Random.Range(random_coefisien, random_coefisien + 10.0f));
                }
                else if (isSpecialEnemy == 1)
                {
                    clone = Instantiate(enemyArmorPrefabs);
                    clone.GetComponent<MOMON>().set_type(1);
                    clone.GetComponent<MOMON>().set_Var(Soal.getInst().random_soal());
                    clone.GetComponent<MOMON>().setSpeed(Enemy_Speed - Random.Range(random_armor_coefisien, random_armor_coefisien + 10.0f));
                }
                else
                {
                    clone = Instantiate(enemyXPrefabs);
                    clone.GetComponent<MOMON>().set_type(2);
                    clone.GetComponent<MOMON>().set_Var(Soal.getInst().random_soalX());
                    clone.GetComponent<MOMON>().setSpeed(Enemy_Speed + Random.Range(random_x_coefisien, random_x_coefisien + 10.0f));
                }
                clone.gameObject.SetActive(true);
                // The position is set before SetParent with worldPositionStays false, which keeps
                // local values, so the MONSTER_SPAWN_POS offset ends up relative to Enemy_Parent.
                clone.transform.localPosition = new Vector3(constant.CONSTANT.MONSTER_SPAWN_POS[Spawn_target], 0, 0);
                clone.SetParent(Enemy_Parent, false);
                clone.GetComponent<MOMON>().set_pal(rand_pal);
            }
			// Check_Over runs only inside this spawning branch. A landing freezes every enemy; the
			// first game over of a run opens a dialog with doWatchVideo and doEffect_GameOver when
			// a video is available, otherwise the effect starts at once.
			if (Check_Over()) {
				_paused = true;
				
				for(int i=0;i<Enemy_Parent.childCount;i++){
					Transform Enemy = Enemy_Parent.GetChild (i);
					MOMON chara	   = Enemy.GetComponent<MOMON> ();
					chara.set_Pause (_paused);
				}

                gameoverInGame++;
                if (Game_state.getInst().adsHandler.isVideoAvailable() && gameoverInGame == 1)
                {
                    Dialog.GetComponent<Dialog>().initDialog(TEXT.WATCH_VIDEO_CONTINUE,
                        doWatchVideo, doEffect_GameOver, null);
                }
                else
                {
                    doEffect_GameOver();
                }
			}
		}

        // Any user input while the result panel is up hides it.
        if(result.gameObject.activeSelf && InputHandler.GetComponent<InputGestures>().user_inputing)
        {
            result.gameObject.SetActive(false);
        }

		// Uses getScore, so a Score and ScoreComplement mismatch is caught here every frame that
		// reaches this line.
		if (getScore () >= QTE_next_score && !QTE_isOn) {
			QTE_next_score += 40;
			Active_QTE ();
		}

		// At Score 10 the threshold moves to 20 and speed goes from 150 to 155. The cap is checked
		// before adding, so speed stops at 370.
		if (Score >= Game_increase_speed) {
			Game_increase_speed += 10; //Compare it to Score and if it's more then It's increase the Speed and Speed Up the spawn
			if(Enemy_Speed <= 365)
				Enemy_Speed +=5;
		}

        // The combo timer freezes during QTE or with no enemies on screen, and the reset is also
        // held off during QTE.
        if (comboOn && comboTimer < 5 && !QTE_isOn && Enemy_Parent.childCount > 0)
        {
            comboTimer += dT;
        }
        else if (comboTimer >= 5f && !QTE_isOn)
        {
            comboOn = false;
            comboNum = 0;
            comboTimer = 0;
        }

        update_Qte();

        Update_Power();

        debug.text = PDollarGestureRecognizer.PointCloudRecognizer.debug;
    }

    /// <summary>
    /// Runs each frame of a QTE round: drains the timer, turns a timeout into a wrong mark, and
    /// ends the round when QTE_Count hits 0.
    /// </summary>
    void update_Qte()
    {
        if (!QTE_isOn)
            return;
        // The timer is frozen during tutorial steps 31 and 32; otherwise it drops 100/1.5 per
        // second, so each question gets 1.5 seconds.
        if (tutorial.GetComponent<Tutorial>().getState() != 31 && tutorial.GetComponent<Tutorial>().getState() != 32)
        {
            QTE_Timer_Total -= (100 / 1.5f) * Time.deltaTime;
            QTE_timer.GetComponent<Image>().fillAmount = QTE_Timer_Total / 100f;
        }

        // A timeout counts as a wrong answer: slot QTE_Count - 1 turns red, no bonus is added, and
        // a new question is drawn.
        if(QTE_Timer_Total < 0 && QTE_Count > 0)
        {
            QTE_Timer_Total = 100f;
            QTE_Trans_Count.GetChild(QTE_Count - 1).GetComponent<Image>().color = Color.red;
            QTE_Count--;
            Random_QTE();
        }

        // Round end: hide the QTE widgets, add one point per correct answer, unpause enemies and
        // reset slot colours. With 3 or more correct out of 5, set_Distruptor(true) clears the
        // field without counting a power use.
        if (QTE_Count == 0)
        {
            QTE_Question.gameObject.SetActive(false);
            QTE_timer.gameObject.SetActive(false);
            QTE_Trans_Count.gameObject.SetActive(false);
            QTE_timer_bg.gameObject.SetActive(false);
            QTE_question_bg.gameObject.SetActive(false);
            QTE_right.gameObject.SetActive(false);
            QTE_wrong.gameObject.SetActive(false);
            QTE_rightBtn.gameObject.SetActive(false);
            QTE_wrongBtn.gameObject.SetActive(false);
            QTE_Layer.gameObject.SetActive(false);
            QTE_isOn = false;
            addScore(QTE_bonus);
            ScoreBoard.GetComponent<Text>().text = "" + Score;
            for (int i = 0; i < Enemy_Parent.childCount; i++)
            {
                Transform Enemy = Enemy_Parent.GetChild(i);
                MOMON chara = Enemy.GetComponent<MOMON>();
                chara.set_Pause(false);
            }

            for(int i = 0; i < QTE_Trans_Count.childCount; i++)
            {
                QTE_Trans_Count.GetChild(i).GetComponent<Image>().color = Color.white;
            }

            if (QTE_bonus > 2)
            {
                //FLASH WHITE!!
                set_Distruptor(true);
            }
            QTE_bonus = 0;
        }
    }

    /// <summary>
    /// Timeline from doEffect_GameOver: under 1 second the enemies flicker; at 1 second, once, the
    /// shake, overlay, landing sound and music stop happen; at 3 seconds Do_GameOver runs.
    /// </summary>
    private void updateEffect_GameOver()
    {
        if (isGameOverEffectOn)
        {
            float dT = Time.deltaTime;
            gameOverAnimationTime += dT;
            if (gameOverAnimationTime >= 1)
            {
                monsterLanding.GetComponent<MOMON>().blow.gameObject.SetActive(false);
                if (!isPlayShakeGameOver)
                {
                    for (int i = 0; i < Enemy_Parent.childCount; i++)
                    {
                        Transform Enemy = Enemy_Parent.GetChild(i);
                        Enemy.GetComponent<Image>().color = new Color(1, 1, 1);
                    }
                    GetComponent<CameraShake>().PlayShake(2f, 50f);
                    alpha_gameover.gameObject.SetActive(true);
                    isPlayShakeGameOver = true;
                    // landSound 0, 1 or 2 picks one of the three landing sounds.
                    int landSound = Random.Range(0, 3);
                    Game_state.getInst().sound.eventPlay(landSound == 0 ? "sounds/sfx/sfx_enemy_land" :
                                                        landSound == 1 ? "sounds/sfx/sfx_enemy_land_2" :
                                                        "sounds/sfx/sfx_enemy_land_3");
                    Game_state.getInst().sound.BGM_stop();
                }
                if (gameOverAnimationTime >= 3)
                {
                    isGameOverEffectOn = false;
                    Do_GameOver();
                }
            }
            else
            {
                // color starts at 0, so the first frame gives 0.2, then 0.8 and 0.2 alternate each
                // frame; problem texts and, for type 2, the question mark are hidden.
                color = color == 0.2f ? 0.8f: 0.2f;
                for (int i = 0; i < Enemy_Parent.childCount; i++)
                {
                    Transform Enemy = Enemy_Parent.GetChild(i);
                    MOMON mom = Enemy.GetComponent<MOMON>();
                    Enemy.GetComponent<Image>().color = new Color(color, color, color);
                    mom.MOMON_SOAL.gameObject.SetActive(false);
                    mom.MOMON_SOAL_2.gameObject.SetActive(false);
                    if (mom.get_type() == 2)
                        mom.MOMON_Q_MARK.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Needs monsterLanding, which only Check_Over sets, so it must follow a true Check_Over.
    /// </summary>
    private void doEffect_GameOver()
    {
        monsterLanding.GetComponent<MOMON>().blow.gameObject.SetActive(true);
        isGameOverEffectOn = true;
        isPlayShakeGameOver = false;
        gameOverAnimationTime = 0;
        color = 0;
    }

    /// <summary>
    /// Returns true on the first child in state 5 and keeps it as monsterLanding for the effect.
    /// </summary>
    public bool Check_Over(){
        if (isGod_Mode)
        {
            return false;
        }
		for(int i=0;i<Enemy_Parent.childCount;i++){
			Transform Enemy = Enemy_Parent.GetChild (i);
			MOMON chara = Enemy.GetComponent<MOMON> ();
			if (chara.get_State() == 5) {
                monsterLanding = Enemy;
				return true;
			}
		}
		return false;
	}

    /// <summary>
    /// Marks the run as in video so OnApplicationPause stays quiet while the ad plays, then
    /// registers doGetRewardVideo as the close callback; play resumes only through that callback's
    /// dialog and continueGame.
    /// </summary>
    private void doWatchVideo()
    {
        TapjoyUnity.Tapjoy.TrackEvent("ECONOMY", "watch_video_continue", 1);
        isVideoGameOver = true;
        Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_click");
        Game_state.getInst().adsHandler.PlayRewardVideo();
        Game_state.getInst().adsHandler.doFunctionCloseVideo = doGetRewardVideo;
    }

    private void doGetRewardVideo()
    {
        Dialog.GetComponent<Dialog>().initDialog(TEXT.SUCCESS_WATCH, null, null, continueGame);
    }

    /// <summary>
    /// Moves every enemy to state 3 through set_Distruptor(true), so none is still in state 5 when
    /// play resumes. gameoverInGame stays at 1, so a second landing skips the video offer.
    /// </summary>
    private void continueGame()
    {
        set_Distruptor(true);
        _paused = false;
        for (int i = 0; i < Enemy_Parent.childCount; i++)
        {
            Transform Enemy = Enemy_Parent.GetChild(i);
            MOMON chara = Enemy.GetComponent<MOMON>();
            chara.set_Pause(_paused);
        }
        isVideoGameOver = false;
    }

	public void Do_GameOver(){
        // The first label tells whether more than one game over happened this run.
        TapjoyUnity.Tapjoy.TrackEvent("GAME", "end_game",
            gameoverInGame>1 ? "use_vide" : "no_use_video",
            PU_Used>0 ? "use_pu" : "no_use_pu",
            "score", (long)Score,
            "coin",Coins,
            "pu_used", PU_Used);
		_paused = true;
		for(int i=0;i<Enemy_Parent.childCount;i++){
			Transform Enemy = Enemy_Parent.GetChild (i);
			MOMON chara = Enemy.GetComponent<MOMON> ();
			chara.set_Pause (_paused);
		}

        // Children are detached before Destroy because Destroy takes effect at the end of the
        // frame; without SetParent(null) childCount would not drop and the loop would not end.
        while (particleEffect.childCount > 0)
        {
            Transform g = particleEffect.GetChild(0);
            g.SetParent(null);
            Destroy(g.gameObject);
        }

        lineRenderer.SetVertexCount(0);

        bool isNewHighScore = false;
        // getScore also performs the complement check before the high score is saved.
        if (SaveData.getInst().CurrentSave.highScore < getScore()) {
			SaveData.getInst().CurrentSave.highScore = Score;
            isNewHighScore = true;
		}

        // Run coins reach the save only here, so leaving mid-run through doBackToMM keeps none of
        // them.
        SaveData.getInst().addCoins(getCoins());
        SaveData.getInst().CurrentSave.NumPlay += 1;

        mission.checkMission(Score, maxCombo, (int)Coins, PU_Used, QTE_num, xMathBot, armorMathBot);
        // Only a new high score is reported, and only with an authenticated user; the callback's
        // result is not used.
        if(isNewHighScore && Social.localUser.authenticated)
        Social.ReportScore(Score, "LEADERBOARD_ID_PLACEHOLDER", (bool success) => {
            if (success) {
            }
        });

        Total_Score_txt.GetComponent<Text>().text = "" + Score;
        // adsGameOverCount is reset only when an interstitial is shown, so from the second game
        // over on one is shown at the first game over with a loaded ad.
        Game_state.getInst().adsGameOverCount++;
        if (Game_state.getInst().adsGameOverCount >= 2 && Game_state.getInst().adsHandler.IsInterstitialLoaded())
        {
            Game_state.getInst().adsGameOverCount = 0;
            Game_state.getInst().adsHandler.ShowInterstitial();
        }
        
        Game_Over.gameObject.SetActive(true);
		Game_state.getInst().setState ((int)Game_state._GAME_STATE.GS_GAMEOVER);

        rank_text.GetComponent<Text>().text = TEXT.GetRandomText(Score);
        // Each threshold is checked on its own, so one run can unlock several achievements.
        if (Score >= AchievementClass.KRAEPELIN_SOLVER_SCORE)
        {
            AchievementClass.getInst().unlock("ACHIEVEMENT_ID_SOLVER_PLACEHOLDER");
        }

        if (Score >= AchievementClass.KRAEPELIN_ADDICT_SCORE)
        {
            AchievementClass.getInst().unlock("ACHIEVEMENT_ID_ADDICT_PLACEHOLDER");
        }

        if (Score >= AchievementClass.KRAEPELIN_GENIUS_SCORE)
        {
            AchievementClass.getInst().unlock("ACHIEVEMENT_ID_GENIUS_PLACEHOLDER");
        }

        if (Score >= AchievementClass.KRAEPELIN_MAGICIAN_SCORE)
        {
            AchievementClass.getInst().unlock("ACHIEVEMENT_ID_MAGICIAN_PLACEHOLDER");
        }

        if (maxCombo >= AchievementClass.COMBO_UNSTOPPABLE)
        {
            AchievementClass.getInst().unlock("ACHIEVEMENT_ID_UNSTOPPABLE_PLACEHOLDER");
        }

        if (maxCombo >= AchievementClass.COMBO_COLD_BLOODED)
        {
            AchievementClass.getInst().unlock("ACHIEVEMENT_ID_COLD_BLOODED_PLACEHOLDER");
        }

        if (maxCombo >= AchievementClass.COMBO_WOMBO_COMBO)
        {
            AchievementClass.getInst().unlock("ACHIEVEMENT_ID_WOMBO_COMBO_PLACEHOLDER");
        }

        if (PU_Used >= AchievementClass.PU_MANIAC)
        {
            AchievementClass.getInst().unlock("ACHIEVEMENT_ID_MANIAC_PLACEHOLDER");
        }

        if (PU_Used >= AchievementClass.PU_GOOD_AMUNITION)
        {
            AchievementClass.getInst().unlock("ACHIEVEMENT_ID_GOOD_AMUNITION_PLACEHOLDER");
        }

        if (PU_Used >= AchievementClass.PU_I_AM_BATMAN)
        {
            AchievementClass.getInst().unlock("ACHIEVEMENT_ID_I_AM_BATMAN_PLACEHOLDER");
        }
    }

    /// <summary>
    /// Taken from canvas in Start; SetVertexCount(0) empties it wherever the screen is cleared.
    /// </summary>
    private LineRenderer lineRenderer;
    /// <summary>
    /// Only enemies in state 0, below local y -300, whose get_answer equals the gesture's
    /// User_Input are hit. Each hit moves to state 1, spawns particleBlast under effect and clears
    /// the gesture points.
    /// </summary>
    public void Check_destroy(){
		int howMany=0;
        for (int i = 0; i < Enemy_Parent.childCount; i++) {
            Transform Enemy = Enemy_Parent.GetChild(i);
            MOMON chara = Enemy.GetComponent<MOMON>();
            if (chara.get_State() == 0) {
                if (Enemy.localPosition.y < -300 && chara.get_answer() == InputHandler.GetComponent<InputGestures>().User_Input) {
                    howMany++;
                    chara.set_State(1);
                    ParticleSystem ps = Instantiate(particleBlast);
                    ps.transform.position = Enemy.position;
                    ps.transform.SetParent(effect, false);
                    InputHandler.GetComponent<InputGestures>().myPoints = null;

                    // With the electric power the hit enemy goes to state 7, and other state-0
                    // enemies at a different x within 310 sideways and 200 vertically go to state
                    // 8. Hit at (0, -350): an enemy at (300, -200) is caught; one at (0, -100)
                    // shares x and is skipped; one at (-320, -350) is too far.
                    if (isElectricShock)
                    {
                        chara.set_State(7);
                        float myY = chara.getPosY();
                        float myX = chara.getPosX();
                        for (int j = 0; j < Enemy_Parent.childCount; j++)
                        {
                            MOMON check_chara = Enemy_Parent.GetChild(j).GetComponent<MOMON>();
                            if (check_chara.get_State() == 0)
                            {
                                float posx = check_chara.getPosX();
                                float posy = check_chara.getPosY();
                                if (myX == posx || myX - 310 > posx || myX + 310 < posx)
                                {
                                    continue;
                                }
                                if (posy <= myY + 200 && posy >= myY - 200)
                                {
                                    check_chara.set_State(8);
                                }
                            }
                        }
                    }
                }
            }
		}
		// Three or more direct hits shake the camera with strength 15 per hit, capped at 70: 3
		// hits give 45, 5 give 70. Chained enemies are not counted.
		if (howMany > 2) {
            
			GetComponent<CameraShake> ().PlayShake (0.2f, Mathf.Min(70,15 * howMany));
		}
	}

	/// <summary>
	/// Starts a five-question round: full timer, enemies paused, first question drawn.
	/// </summary>
	void Set_Qte(){
		QTE_Count = 5;
		QTE_timer.GetComponent<Image>().fillAmount = 1;
        QTE_Layer.gameObject.SetActive (true);
        
        for (int i=0; i<Enemy_Parent.childCount; i++)
        {
            Transform Enemy = Enemy_Parent.GetChild (i);
			MOMON chara	   = Enemy.GetComponent<MOMON> ();
			chara.set_Pause (true);
        }
        	
		Random_QTE ();
	}

	public void Random_QTE(){
		// Half the time shows the true result num[2]; otherwise draws 0 to 8 until it differs from
		// num[2]. With num = {3, 4, 7} a false question could read "3 + 4 = 5".
		QTE_answer = Random.Range (0, 2) == 1;
        int[] num = Soal.getInst().random_soalX();

		if (QTE_answer) {
			QTE_Question.text = ""+num[0]+" + "+num[1]+" = "+num[2];
		}else { 
			int fake_num = 0;
			do {
				fake_num = Random.Range (0, 9);
			} while(fake_num == num[2]);
			QTE_Question.text = ""+num[0]+" + "+num[1]+" = "+fake_num;
		}
	}

	/// <summary>
	/// The wrong button scores when the equation is false. Both answer handlers mark slot QTE_Count
	/// - 1, refill the timer and draw the next question; update_Qte ends the round at 0. In
	/// tutorial mode this only moves the tutorial to 33, and Right_Answer does nothing.
	/// </summary>
	public void Wrong_Answer(){

		if (!isTutorial){
			if (!QTE_answer) {
				QTE_Trans_Count.GetChild (QTE_Count-1).GetComponent<Image>().color = Color.green;
				QTE_bonus++;
				Game_state.getInst ().sound.eventPlay ("sounds/sfx/sfx_qte_true");
			} else {
				QTE_Trans_Count.GetChild (QTE_Count-1).GetComponent<Image>().color = Color.red;
				GetComponent<CameraShake> ().PlayShake (0.5f, 50f);
				Game_state.getInst ().sound.eventPlay ("sounds/sfx/sfx_qte_false");
			}
			QTE_Timer_Total = 100;
			QTE_Count--;
            Random_QTE ();
            
		}else {
            Tutorial t = tutorial.GetComponent<Tutorial>();
			t.set_tutorial (33);
		}
	}

	public void Right_Answer(){
		if (!isTutorial){
			if (QTE_answer) {
				QTE_Trans_Count.GetChild (QTE_Count-1).GetComponent<Image> ().color = Color.green;
				QTE_bonus++;
				Game_state.getInst ().sound.eventPlay ("sounds/sfx/sfx_qte_true");
			}else {
				QTE_Trans_Count.GetChild (QTE_Count-1).GetComponent<Image>().color = Color.red;
				GetComponent<CameraShake> ().PlayShake (0.5f, 50f);
				Game_state.getInst ().sound.eventPlay ("sounds/sfx/sfx_qte_false");
			}

			QTE_Timer_Total = 100;
			QTE_Count--;
            Random_QTE();            
		}
	}

    /// <summary>
    /// Sets Ingame_PU's slow_timer to 15; set_Normal is its reverse and also runs in every
    /// Game_Restart.
    /// </summary>
    public void set_slow()
    {
        Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_pu_slow");
        PU_Used++;
        isSlowMotion = true;
        Ingame_PU.GetComponent<Ingame_PU>().slow_timer = 15;
        Slow_Effect.gameObject.SetActive(true);
    }

    public void set_Normal()
    {
        isSlowMotion = false;
        Slow_Effect.gameObject.SetActive(false);
    }

    public void set_Burn()
    {
        Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_pu_mine_bomb");
        PU_Used++;
        isBurn = true;
        Burn_Effect.gameObject.SetActive(true);
    }

    /// <summary>
    /// Burn_Effect's first child must hold an Animator, since this runs on every restart and not
    /// only after set_Burn.
    /// </summary>
    public void set_Burn_false()
    {
        isBurn = false;
        Burn_Effect.GetChild(0).GetComponent<Animator>().SetBool("isEnd", true);
    }

    /// <summary>
    /// isVideo is true for the video continue and the QTE bonus, which leave PU_Used unchanged.
    /// Every enemy goes to state 3 and shows shock on even child indices and smoke on odd ones.
    /// </summary>
    public void set_Distruptor(bool isVideo = false)
    {
        Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_pu_destroy");
        if(!isVideo)
        PU_Used++;
        Ingame_PU.GetComponent<Ingame_PU>().playWhiteEffect(2f);
        for (int i = 0; i < Enemy_Parent.childCount; i++)
        {
            Transform Enemy = Enemy_Parent.GetChild(i);
            Enemy.GetComponent<MOMON>().set_State(3);
            Enemy.GetComponent<MOMON>().shock.gameObject.SetActive(i%2 == 0);
            Enemy.GetComponent<MOMON>().smoke.gameObject.SetActive(i%2 == 1);
        }
        lineRenderer.SetVertexCount(0);
        while (particleEffect.childCount > 0)
        {
            Transform g = particleEffect.GetChild(0);
            g.SetParent(null);
            Destroy(g.gameObject);
        }
    }

    /// <summary>
    /// The double-coin, double-score, electric and no-special powers each set a flag plus a 20
    /// timer on Ingame_PU; Game_Restart clears these flags.
    /// </summary>
    public void set_Get_Rich()
    {
        Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_pu_get_rich");
        PU_Used++;
        Ingame_PU.GetComponent<Ingame_PU>().changeBGColorTimer = 0.5f;
        isDoubleCoin = true;
        Ingame_PU.GetComponent<Ingame_PU>().doublecoin_timer = 20;
    }

    public void set_Double_Score()
    {
        Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_pu_get_rich");
        PU_Used++;
        Ingame_PU.GetComponent<Ingame_PU>().changeBGColorTimer = 0.5f;
        isDoubleScore = true;
        Ingame_PU.GetComponent<Ingame_PU>().doubleScore_timer = 20;
    }

    public void set_Electric_Shock()
    {
        Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_pu_get_rich");
        PU_Used++;
        isElectricShock = true;
        Ingame_PU.GetComponent<Ingame_PU>().electricShock_timer = 20;
    }

    public void set_No_Special_Enemy()
    {
        Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_pu_get_rich");
        PU_Used++;
        Ingame_PU.GetComponent<Ingame_PU>().changeBGColorTimer = 0.5f;
        isNoSpecialEnemy = true;
        Ingame_PU.GetComponent<Ingame_PU>().noSpecialEnemy_timer = 20;
    }

    /// <summary>
    /// Polled at the end of Update, so a request waits while Update returns early for pause,
    /// dialog, waitForBoost or animation; each branch resets the slot to -1, so one power runs per
    /// frame.
    /// </summary>
    public void Update_Power()
    {
        if (pu_activated == -1 )
        {
            //Dont waste the Update to function that should not begin
            return;
        }

        if (pu_activated == 0)
        {
            set_slow();
            pu_activated = -1;
        }
        if (pu_activated == 1)
        {
            set_Distruptor();
            pu_activated = -1;
        }
        if (pu_activated == 2)
        {
            set_Burn();
            pu_activated = -1;
        }
        if (pu_activated == 3) {
            set_Get_Rich();
            pu_activated = -1;
        }

        if (pu_activated == 4)
        {
            set_Double_Score();
            pu_activated = -1;
        }

        if (pu_activated == 5)
        {
            set_Electric_Shock();
            pu_activated = -1;
        }

        if (pu_activated == 6)
        {
            set_No_Special_Enemy();
            pu_activated = -1;
        }
    }

	//UI ORIENTED
    public void restartGame()
    {
        // Asks first; confirming calls doGame_Restart(false), tracked as a restart rather than
        // play-again.
        Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_click");
        Dialog.GetComponent<Dialog>().initDialog(TEXT.RESTARTGAME, () => doGame_Restart(false), null, null);
    }

	/// <summary>
	/// endGame only picks the tracked event name; both paths run Game_Restart.
	/// </summary>
	public void doGame_Restart(bool endGame=true){
        if (endGame)
        {
            TapjoyUnity.Tapjoy.TrackEvent("GAME", "play_again", 1);
        }
        else
        {
            TapjoyUnity.Tapjoy.TrackEvent("GAME", "restart_game", 1);
        }
		Game_state.getInst ().sound.eventPlay ("sounds/sfx/sfx_click");
		Game_Restart ();
	}

	public void Game_Restart(){

		TapjoyUnity.Tapjoy.TrackEvent("GAME", "start_game", 1);

        // Detaching before Destroy lets childCount drop immediately; otherwise this loop would not
        // end.
        while (Enemy_Parent.childCount > 0)
        {
            Transform g = Enemy_Parent.GetChild(0);
            g.SetParent(null);
            Destroy(g.gameObject);
        }
        while (effect.childCount > 0)
        {
            Transform g = effect.GetChild(0);
            g.SetParent(null);
            Destroy(g.gameObject);
        }
        set_Normal();
        set_Burn_false();
        QTE_next_score = 40;
        Game_increase_speed = 10;

		// With at least 1000 saved coins, spawning waits on waitForBoost, which nothing in this
		// method clears.
		if (SaveData.getInst().getCoins () - 1000 >= 0) {
            waitForBoost = true;
		}
		
        alpha_gameover.gameObject.SetActive(false);
        isGameOverEffectOn = false;
        isPlayShakeGameOver = false;

        setCoinsDefault();
        setScoreDefault();
        last_digit_timer = 0;
        last_digit.gameObject.SetActive(!isTutorial);
        combo_Trans_timer.GetComponent<Image>().fillAmount = 0;
        comboOn = false;
        comboNum = 0;
        maxCombo = 0;
        comboTimer = 0;
        PU_Used = 0;
        QTE_num = 0;
        armorMathBot = 0;
        xMathBot = 0;
        // Equal to the 1.5 spawn interval, so the first enemy appears on the first frame spawning
        // runs.
        Timer = 1.5f;
        gameoverInGame = 0;
        isVideoGameOver = false;
        isNoSpecialEnemy = false;
        isDoubleCoin = false;
        isDoubleScore = false;
        isElectricShock = false;
        isBurn = false;

        
        // Cleared just before the check, so the defaults below are always written.
        isGod_Mode = false;
        
        if (!isGod_Mode)
        {
            Enemy_SpawnTimer = 1.5f;
            Enemy_Speed = 150;
            random_x_coefisien = 20.0f;
            random_coefisien = 0;
            random_armor_coefisien = 0;
            QTE_bonus_speed = 10f;
            QTE_default_speedPlus = 10f;
        }

        ScoreBoard.GetComponent<Text>().text = "" + Score;
        coins_text.text = "" + Coins;

        _paused = false;
		Pause.gameObject.SetActive (false);

		Game_Over.gameObject.SetActive (false);
		Game_state.getInst ().setState ((int)Game_state._GAME_STATE.GS_INGAME);
		Game_state.getInst ().sound.BGM_Play ("sounds/music/m_action");

        // After GS_INGAME is set, play is paused again and PU_Picker is opened, so the round
        // starts only when something clears _paused.
        _paused = true;
        PU_Picker.gameObject.SetActive(true);
        PU_Picker.GetComponent<PU_List>().init();
    }

    public void backToMainMenu()
    {
        Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_click");
        Dialog.GetComponent<Dialog>().initDialog(TEXT.BACKTOMM,doBackToMM,null, null);
    }

    /// <summary>
    /// Used by Escape at game over and from the picker without a confirmation, unlike
    /// backToMainMenu.
    /// </summary>
    public void doBackToMM()
    {
        Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_click");
        canvasHandler.GetComponent<CanvasHandler>().backtoMainMenu();
    }

    public void openSettings()
    {
        Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_click");
        Settings.gameObject.SetActive(true);
        Game_state.getInst().setState((int)Game_state._GAME_STATE.GS_SETTING_1);
    }

    public void openRank()
    {
        TapjoyUnity.Tapjoy.TrackEvent("UI", "leaderboard_click", 1);
        Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_click");
        // Authenticates first if needed; on failure nothing is shown. openAchievement follows the
        // same pattern.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER");
                }
                else
                {

                }
            });
        }
        else
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER");
        }
    }

    public void openAchievement()
    {
        TapjoyUnity.Tapjoy.TrackEvent("UI", "achievement_click", 1);
        Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_click");
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Social.ShowAchievementsUI();
                }
                else
                {

                }
            });
        }
        else
        {
            Social.ShowAchievementsUI();
        }
    }

    /// <summary>
    /// Enlarges the coin text to 70 for 0.1 seconds; Update's coinTimer step sets it back to 50.
    /// </summary>
    public void setCoinAdded()
    {
        coins_text.text = ""+getCoins();
        coins_text.fontSize = 70;
        coinTimer = 0.1f;
    }

    public void setGod_Mode()
    {
        isGod_Mode = !isGod_Mode;
    }

    /// <summary>
    /// Sets QTE_isOn, which stops spawning and starts update_Qte, counts the round, shows the
    /// question widgets and clears effects, trails and particles. In tutorial mode it moves the
    /// tutorial to 31, where update_Qte freezes the timer.
    /// </summary>
    public void QTE_on()
    {
        QTE_isOn = true;
        Set_Qte();
        QTE_num++;

        QTE_Question.gameObject.SetActive(true);
        QTE_timer.gameObject.SetActive(true);
        QTE_Trans_Count.gameObject.SetActive(true);
        QTE_timer_bg.gameObject.SetActive(true);
        QTE_question_bg.gameObject.SetActive(true);
        QTE_right.gameObject.SetActive(true);
        QTE_wrong.gameObject.SetActive(true);
        QTE_rightBtn.gameObject.SetActive(true);
        QTE_wrongBtn.gameObject.SetActive(true);

        if (isTutorial) tutorial.GetComponent<Tutorial>().set_tutorial(31);

        while (effect.childCount > 0)
        {
            Transform g = effect.GetChild(0);
            g.SetParent(null);
            Destroy(g.gameObject);
        }

        lineRenderer.SetVertexCount(0);
        while (particleEffect.childCount > 0)
        {
            Transform g = particleEffect.GetChild(0);
            g.SetParent(null);
            Destroy(g.gameObject);
        }
    }

	/// <summary>
	/// Only shows the layer and QTE_anim; QTE_isOn stays false until QTE_on runs.
	/// </summary>
	public void Active_QTE(){
		QTE_Layer.gameObject.SetActive (true);
		QTE_anim.gameObject.SetActive (true);
	}

	private void AdjustScreen(){
        // Widens the canvas x scale by aspect (width over height). 3:4 gives 0.75 and 1.325; 10:16
        // gives 0.625 and 1.11; 9:16 gives 0.5625, which matches no branch, so the scale is left
        // as it is.
        float aspect = Camera.main.aspect;

		if (aspect >= 0.75) {
			canvas.localScale = new Vector2(1.325f,1);
		}else if (aspect > 0.66) {
			canvas.localScale = new Vector2(1.177f,1);
		}else if (aspect > 0.62) {
			canvas.localScale = new Vector2(1.11f,1);
		}else if (aspect > 0.59) {
			canvas.localScale = new Vector2(1.06f,1);
		}else if (aspect > 0.57) {
			canvas.localScale = new Vector2(1.04f,1);
		}
	}


	//SETTER AND GETTER

	public void setScoreDefault(){
		Score = 0;
		ScoreComplement = ~Score;
    }

	/// <summary>
	/// Score and its complement change together here; writing Score anywhere else trips getScore.
	/// </summary>
	public void addScore(int value){
		Score += value;
		ScoreComplement = ~Score;
	}

	public int getScore(){
		// Application.Quit does not return early, so Score is still returned in this call.
		if (Score != ~ScoreComplement) {
			Application.Quit ();
		}
		return Score;
	}

    public void setCoinsDefault()
    {
        Coins = 0;
        CoinsComplement = ~Coins;
    }

    public void addCoins(int value)
    {
        // Reads through getCoins so the check runs before the value changes. Coins 5 plus
        // addCoins(3) gives 8, with complement ~8 = -9.
        Coins = getCoins() + value;
        CoinsComplement = ~Coins;
    }

    public long getCoins()
    {
        if (Coins != ~CoinsComplement)
        {
            Application.Quit();
        }
        return Coins;
    }
}

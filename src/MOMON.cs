/*
 * Runs a falling math-problem robot as an integer state machine in Update. State 0 falls and at y
 * -775 or lower moves to 3 if GAME's burn is set, consuming it, or to 5 otherwise. State 1 handles
 * a hit and bounces up, then 2 resolves it: type 1 drops back to falling as type 0, and any other
 * type updates the combo and falls through 3. After that, 4 pays score and coins and 6 plays the
 * destroy animation. States 5, 7 and 8 wait at the bottom for god mode or time out a shock; 1, 7
 * and 8 are reached only through set_State.
 */
using UnityEngine;

using UnityEngine.UI;

public class MOMON : MonoBehaviour {

	public Text MOMON_SOAL;
	public Text MOMON_SOAL_2;

    public Transform smoke;
    public Transform blow;
    public Text MOMON_Q_MARK;
    public Transform electricAnim;

    public Transform shock;
    /// <summary>
    /// Delay for states 7 and 8, reset to 0.5 after each use.
    /// </summary>
    private float timeShock = 0.5f;
	
	/// <summary>
	/// Three values whose layout depends on _type; see set_Var and get_answer.
	/// </summary>
	private int[] problem;
	private float pos_x;
	private float pos_y;
	private float pos_y_hit;
    /// <summary>
    /// Units per frame, not per second, used by the bounce in state 1 and the fast fall in state 3.
    /// </summary>
    private float _drop_speed = 20f;
    private float speed;
    private float slow_speed;
	private int _monstate = 0;
    private int _type;
	private bool _paused;
	private int _coin;
    private int _pal;

    private Animator anim;
	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator> ();
		pos_x = transform.position.x;
		// int.MinValue means the current hit has not been handled yet.
		pos_y_hit = int.MinValue;
	}
	
	// Update is called once per frame
	void Update () {
		if (_paused) {
			return;
		}

		GAME GAME_obj = GameObject.FindGameObjectWithTag("GameControl").GetComponent<GAME>();
		switch (_monstate) {
			
		case 0:
        
            // Palette 0 leaves the Animator at its default.
            switch (_pal)
            {
                case 0:
                    break;

                case 1:
                    anim.SetInteger("_pal", 1);
                    break;

                case 2:
                    anim.SetInteger("_pal", 2);
                    break;

            }
           

            if (GAME_obj.isSlowMotion)
            {
                // Uses pos_y from the previous frame, so slow motion takes effect only once the
                // robot is at or below 600.
                if (pos_y <= 600) {
                    transform.position = new Vector2(transform.position.x,transform.position.y - (slow_speed) * Time.deltaTime);
                } else {
                    transform.position = new Vector2(transform.position.x, transform.position.y - (speed) * Time.deltaTime);
                }
               
            }
            else
            {
                transform.position = new Vector2(transform.position.x, transform.position.y - (speed) * Time.deltaTime);
            }

            pos_y = transform.position.y;
			if (pos_y <= -775) {
				if (GAME_obj.isBurn) {
					_monstate = 3;
					GAME_obj.set_Burn_false();
				} else if(!GAME_obj.isBurn) {
					_monstate = 5;
				}
            }
			break;

		case 1:

                // The first frame of a hit records its height and plays effects; a type 1 robot
                // also gets a new problem as its armor breaks.
                if (pos_y_hit == int.MinValue)
                {
                    pos_y_hit = pos_y;
                    Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_enemy_hit");
                    if (_type == 1)
                    {
                        set_Var(Soal.getInst().random_soal());
                        anim.SetBool("ArmorDestroy", true);
                        Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_enemy_armor");
                    }
                    else if (_type == 2)
                    {
                        transform.GetChild(1).gameObject.GetComponent<Text>().color = Color.green;
                        transform.GetChild(1).gameObject.GetComponent<Text>().text = string.Empty + problem[1];
                        anim.SetBool("EnemyDown", true);
                    }
                    else
                    {
                        MOMON_SOAL.gameObject.SetActive(false);
                        MOMON_SOAL_2.gameObject.SetActive(false);
                        anim.SetBool("EnemyDown", true);
                    }
                }
                
				// Rises 20 per frame: from a hit at 0 it moves to 20 and 40, and on the third
				// frame 40 plus 20 reaches 60, so it switches to state 2.
				if (pos_y+_drop_speed >= pos_y_hit+60) {
                    if (_type == 1)
                    {
                        // Clearing the marker lets the robot, now unarmored, be hit again.
                        pos_y_hit = int.MinValue;
                    }
					set_State(2);
				} else {
                    
					pos_y += _drop_speed;
                    transform.position = new Vector3(transform.position.x, pos_y, 0);

				}
                break;

		case 2:
			if (_type == 1) {
				_monstate = 0;


                // Falls again as type 0 and, outside the tutorial, 100 slower.
                GAME_obj.armorMathBot++;
				set_type(0);
                if(!GAME_obj.isTutorial)
                speed -= 100;
			} else {
				// A combo continues if the previous kill was within 5 s. The combo bonus coin (5,
				// or 10 doubled) is added to the per-kill coin in state 4.
				if (GAME_obj.comboOn && GAME_obj.comboTimer <= 5.0f) {
					GAME_obj.comboNum++;
					if(GAME_obj.maxCombo < GAME_obj.comboNum) {
						GAME_obj.maxCombo = GAME_obj.comboNum;
					}
					GAME_obj.comboTimer = 0f;
					if (GAME_obj.isDoubleCoin) {
						set_coin(10);
					} else {
						set_coin(5);
					}
                    
					// Destroy previous combo texts
					for (int i = GAME_obj.combo_parent.childCount - 1; i >= 0; --i) {
                        Transform child_temp = GAME_obj.combo_parent.GetChild(i);

						// detach the child from the combo parent
						child_temp.SetParent (null);  
						
						// destroy the child
						Object.Destroy (child_temp.gameObject);  
					}
					Transform temp = Instantiate (GAME_obj.combo_prefabs);
					temp.gameObject.GetComponent<Text>().text = "COMBO X" + GAME_obj.comboNum;
					temp.gameObject.SetActive(true);
					Game_state.getInst().sound.comboPlay(GAME_obj.comboNum);
					temp.SetParent(GAME_obj.combo_parent, false);
				} else {
					// A kill outside the combo window restarts the timer, but comboNum still goes
					// up.
					GAME_obj.comboTimer = 0f;
					GAME_obj.comboNum++;
				}
				// The tutorial never opens a combo window.
				GAME_obj.comboOn = !GAME_obj.isTutorial;
				_monstate = 3;
                // An even chance of showing smoke or shock during the fall.
                int smokeRoll = Random.Range(0, 10);
                bool isSmoke = smokeRoll < 5;

                smoke.gameObject.SetActive(isSmoke);
		        shock.gameObject.SetActive(!isSmoke);
			}
			break;

		case 3:

			// Drops at the fixed per-frame rate whatever its normal speed.
			transform.position = new Vector3(transform.position.x, transform.position.y-_drop_speed, 0);
			pos_y = transform.position.y;
			if (pos_y <= -775) {
				_monstate = 4;
                smoke.gameObject.SetActive(false);
                shock.gameObject.SetActive(false);
			}
			// An armored robot is counted once, then falls as a normal one.
			if (!anim.GetBool ("EnemyDown")) {
				anim.SetBool ("EnemyDown", true);
			}
			if (_type == 1) {
				anim.SetBool ("ArmorDestroy", true);
				GAME_obj.armorMathBot++;
				set_type(0);
			}
			break;
		
		case 4:
			MOMON_SOAL.gameObject.SetActive(false);
            MOMON_SOAL_2.gameObject.SetActive(false);
            // Type 2 kills are counted in xMathBot.
            if (_type == 2)
            {
                GAME_obj.xMathBot++;
                transform.GetChild(1).gameObject.SetActive(false);
            }

            if(GAME_obj.isDoubleScore){
                GAME_obj.addScore(2);
            } else {
                GAME_obj.addScore(1);
            }
         
            // Adds 2, or 4 with double coin, to any combo bonus: a double-coin combo kill pays 10
            // + 4 = 14, and a plain kill with no bonus pays 2.
            if (GAME_obj.isDoubleCoin)
            {
                set_coin(_coin + 4);
            }
            else
            {
                set_coin(_coin + 2);
            }
			GAME_obj.addCoins(_coin);
			GAME_obj.setCoinAdded();

            GAME_obj.ScoreBoard.GetComponent<Text>().text = string.Empty + GAME_obj.getScore();
			GAME_obj.GetComponent<CameraShake>().PlayShake(0.1f, 20f);
            Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_enemy_destroy");

			_monstate = 6;
			break;

		case 6:
			anim.SetBool ("onDestroy", true);
			break;
		
		case 5:
			// Stays at the bottom unscored until god mode is on.
			if (GAME_obj.isGod_Mode) {
				_monstate = 4;
                if (_type == 1)
                {
					GAME_obj.armorMathBot++;
					anim.SetBool ("ArmorDestroy", true);
				}
			}
			break;

            // States 7 (electric) and 8 (shock) wait timeShock seconds, then resolve through state
            // 2, and reset the timer for the next wait.
            case 8:
                    timeShock -= Time.deltaTime;

                    if (timeShock <= 0f)
                    {
                        if (_type == 1)
                        {
                            // An armored robot only loses its armor here; state 2 then sets it
                            // falling as type 0.
                            pos_y_hit = int.MinValue;
                            anim.SetBool("ArmorDestroy", true);
                            Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_enemy_armor");
                        } else {

                            if (_type == 2)
                            {
                                MOMON_SOAL.gameObject.SetActive(false);
                                MOMON_SOAL_2.gameObject.SetActive(false);
                                MOMON_Q_MARK.gameObject.SetActive(false);
                            }
                            else {
                                MOMON_SOAL.gameObject.SetActive(false);
                                MOMON_SOAL_2.gameObject.SetActive(false);
                            }

                            shock.gameObject.SetActive(true);
                        }

                        timeShock = 0.5f;
                        set_State(2);
                    }
                break;

                case 7:
                    electricAnim.gameObject.SetActive(true);

                    timeShock -= Time.deltaTime;

                    if (timeShock <= 0f)
                    {
                        electricAnim.gameObject.SetActive(false);
                        if (_type == 1)
                        {
                            pos_y_hit = int.MinValue;
                            anim.SetBool("ArmorDestroy", true);
                            Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_enemy_armor");
                        } else {

                            shock.gameObject.SetActive(true);

                            if (_type == 2)
                            {
                                MOMON_SOAL.gameObject.SetActive(false);
                                MOMON_SOAL_2.gameObject.SetActive(false);
                                MOMON_Q_MARK.gameObject.SetActive(false);
                            }
                            else {
                                MOMON_SOAL.gameObject.SetActive(false);
                                MOMON_SOAL_2.gameObject.SetActive(false);
                            }
                        }


                        timeShock = 0.5f;
                        set_State(2);

                        
                    }
                    break;
		}
    }
	
	public void Destroytimer(){
		Destroy (gameObject);
	}
	public void set_type(int type){
        _type = type;
	}
	public int get_type(){
        return _type;
	}
	public void set_State(int state) {
		_monstate = state;
	}
	public int get_State() {
		return _monstate;
	}
	
	/// <summary>
	/// Reads _type, so set_type must come first: type 2 with [3, 4, 7] shows 3 and 7 and expects 4,
	/// while other types with the same array show 3 and 4 and expect 7.
	/// </summary>
	public void set_Var(int[] soal){
		problem = soal;
        if (_type == 2)
        {
            MOMON_SOAL.text = string.Empty + problem[0];
            MOMON_SOAL_2.text = string.Empty + problem[2];
        } else {
            MOMON_SOAL.text = string.Empty + problem[0];
            MOMON_SOAL_2.text = string.Empty + problem[1];
        }
	}
    public void setSpeed(float Game_speed) {
        speed = Game_speed;
        // Slow motion uses 30% of the speed: 200 becomes 60 per second.
        slow_speed = speed * 0.3f;
    }
	public int get_answer() {
        if (_type == 2)
        {
            return problem[1];
        } else {
            return problem[2];
        }
    }
	public void set_Pause(bool pause) {
		_paused = pause;
	}
	public void set_coin(int coin) {
		_coin = coin;
	}
	
	public float getPosY(){
		return pos_y;
	}
	public float getPosX(){
		return pos_x;
	}
	
	public void set_pal(int pal){
		_pal = pal;
	}

    
}

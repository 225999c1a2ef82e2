/*
 * Runs the in-game power-up layer each frame while GAME is neither paused nor in a QTE. This
 * covers a screen flash, a paid boost that drops 20 enemies, countdowns of the effect timers
 * behind GAME's flags, a tinted background blink and the cooldown display of three item slots.
 * reset begins a round, and PU_BoostInit then either shows the slots at once or offers the boost
 * for 3 s. The slots appear and GAME.waitForBoost clears when boostTime runs out in Update, either
 * after that offer or after the burst. PU_Pressed uses up one owned item the first time a slot is
 * pressed in a round, writes the item to GAME.pu_activated and starts that slot's cooldown.
 */
using UnityEngine;
using TapjoyUnity;

using UnityEngine.UI;
public class Ingame_PU : MonoBehaviour {

    /// <summary>
    /// Stays -1 until a slot is pressed.
    /// </summary>
    public int PU_activated = -1;
    public Transform[] slot; 
    /// <summary>
    /// Seconds of cooldown left, indexed by slot position rather than by item; three entries match
    /// the three slots.
    /// </summary>
    private float[] PU_Countdown = new float[3];
    /// <summary>
    /// Set once a slot's item has been used up this round, so later presses reuse it without
    /// spending another one after each cooldown.
    /// </summary>
    private bool[] already_Used = new bool[3];
    public int slot_Selected;

	public Sprite[] PU_icon;

	public float slow_timer;
	public float doublecoin_timer;
    public float doubleScore_timer;
    public float noSpecialEnemy_timer;
    public float electricShock_timer;

    public Transform boostBtn;
    public Text boostTxt;
    public Text priceTxt;
    /// <summary>
    /// Seconds left in the boost offer, also reused for the 3 s wait that starts at the fourteenth
    /// burst enemy.
    /// </summary>
    private float boostTime;

    /// <summary>
    /// Each running effect lowers one channel to 0.784, and effects combine: double coin alone
    /// gives (1, 1, 0.784), and adding double score gives (0.784, 1, 0.784).
    /// </summary>
    private float redColor = 1f;
    private float greenColor = 1f;
    private float blueColor = 1f;

    private bool isShowAnimation;
    /// <summary>
    /// Burst enemies spawned so far, from 0 to 20.
    /// </summary>
    private int numEnemyDrop;
    private float timeLastDrop;
    private float boostAnimation;

    public Image ImageAnimation;
    private bool playAnimation = false;
    /// <summary>
    /// Flash level, rising from 0 to timeAnimation and back down.
    /// </summary>
    private float color;
    private bool backAnimation = false;
    private float timeAnimation = 0.0f;

    public Image background;
    private bool isBGChangeColor;
    /// <summary>
    /// Seconds until the background next toggles between tint and white.
    /// </summary>
    public float changeBGColorTimer;

    // Use this for initialization
	void Start () {
        
	}
	// Update is called once per frame
	void Update () {
        GAME GAME_obj = GameObject.FindGameObjectWithTag("GameControl").GetComponent<GAME>();

        if (GAME_obj._paused)
        {
            // Returning here also freezes every effect timer and slot cooldown while paused.
            return;
        }

        if (GAME_obj.QTE_isOn)
        {
            return;
        }

        float delta = Time.deltaTime;
        // Animasi White Effect 

        if (playAnimation)
        {
            if (!backAnimation)
            {
                ImageAnimation.gameObject.SetActive(true);
                color += delta;
                // Alpha follows the flash level, so the flash takes timeAnimation seconds to rise
                // and as long to fall, 3 s in all for the default 1.5.
                float c = color / timeAnimation * 255;
                ImageAnimation.color = new Color(c, c, c, color);
                if (color >= timeAnimation)
                {
                    backAnimation = true;
                }
            }
            else
            {
                color -= delta;
                float c = color / timeAnimation * 255;
                ImageAnimation.color = new Color(c, c, c, color);
                if (color <= 0)
                {
                    ImageAnimation.gameObject.SetActive(false);
                    playAnimation = false;
                }
            }
        }

        // Animasi kode saat pu di beli

        if (isShowAnimation)
        {

            // Partway through the 20-monster burst (monster 14), the boost timer is re-armed for 3
            // s and the flash plays, once. When that timer runs out, the slots are shown and
            // waitForBoost clears.
            if (numEnemyDrop == 14 && boostTime <= 0f)
            {
                boostTime = 3f;
                playWhiteEffect(1.5f);
            }

            float currTimeDrop = Time.time;
            // One enemy every 0.15 s: enemy 14 is reached after about 2.1 s, and the 3 s timer set
            // then shows the slots about 5.1 s after the boost was bought. The tick after the
            // twentieth enemy ends the burst.
            if(currTimeDrop - timeLastDrop >= 0.15f)
            {

                timeLastDrop = currTimeDrop;
                if (numEnemyDrop < 20)
                {
                    // Picks a random spawn column and one of three palettes.
                    int RNG_spawnPoint = Random.Range(0, constant.CONSTANT.MONSTER_SPAWN_POS.Length);
                    int RNG_palTemp = Random.Range(0, 3);

                    int[] soal_temp = Soal.getInst().random_soal();
                    Transform enemy = Instantiate(GAME_obj.enemyPrefabs);
                    MOMON enemyComponent = enemy.gameObject.GetComponent<MOMON>();
                    enemyComponent.set_Var(soal_temp);
                    enemyComponent.setSpeed(GAME_obj.Enemy_Speed);
                    enemy.gameObject.SetActive(true);
                    enemy.transform.localPosition = new Vector3(constant.CONSTANT.MONSTER_SPAWN_POS[RNG_spawnPoint], 0f, 0f);
                    enemy.SetParent(GAME_obj.Enemy_Parent, false);
                    enemyComponent.set_pal(RNG_palTemp);
                    // In MOMON, state 3 drops the enemy fast to the bottom and then scores it, so
                    // burst enemies pay out without being answered.
                    enemyComponent.set_State(3);
                    // Even-numbered enemies show the shock effect and odd-numbered ones show
                    // smoke.
                    enemyComponent.shock.gameObject.SetActive(numEnemyDrop % 2 == 0);
                    enemyComponent.smoke.gameObject.SetActive(numEnemyDrop % 2 == 1);

                    numEnemyDrop++;
                }
                else
                {
                    isShowAnimation = false;
                }
            }
        }

        // Tutorial ON
        if (SaveData.getInst().CurrentSave.Tutorial_on)
        {
            // During the tutorial only step 27 lets slot 0 be clicked, which matches the check in
            // PU_Pressed.
            if (GameObject.FindGameObjectWithTag("GameControl").GetComponent<GAME>().tutorial.GetComponent<Tutorial>().getState() == 27)
            {
                slot[0].GetComponent<Button>().interactable = true;
            }
            else
            {
                slot[0].GetComponent<Button>().interactable = false;
            }
        }


        if (boostTime > 0f)
        {
            boostTime -= delta;
            // Fires when the offer lapses unbought, or when the post-burst wait ends, since
            // PU_BoostPressed zeroes the timer and the burst sets it again.
            if (boostTime <= 0f)
            {
                showPUSlot();
                boostBtn.gameObject.SetActive(false);
                GAME_obj.waitForBoost = false;
            }
        }

        // PU Method
        if (GAME_obj.isSlowMotion)
        {
            slow_timer -= delta;
            
            // Ending slow motion is left to GAME.set_Normal, while the other effects clear their
            // own flags below.
            if (slow_timer <= 0f)
            {
                GAME_obj.set_Normal();
            }
        }

        if (GAME_obj.isDoubleCoin)
        {
            doublecoin_timer -= delta;
            blueColor = 0.784f;
            if (doublecoin_timer <= 0f)
            {
                GAME_obj.isDoubleCoin = false;
                blueColor = 1f;
            }
        }


        if (GAME_obj.isDoubleScore)
        {
            doubleScore_timer -= delta;
            redColor = 0.784f;
            if (doubleScore_timer <= 0f)
            {
                GAME_obj.isDoubleScore = false;
                redColor = 1f;
            }
        }

        if (GAME_obj.isNoSpecialEnemy)
        {
            noSpecialEnemy_timer -= delta;
            greenColor = 0.784f;
            if (noSpecialEnemy_timer <= 0f)
            {
                GAME_obj.isNoSpecialEnemy = false;
                greenColor = 1f;
            }
        }

        if (GAME_obj.isElectricShock)
        {
            electricShock_timer -= delta;
            if (electricShock_timer <= 0f)
            {
                GAME_obj.isElectricShock = false;
            }
        }

        // PU background color blink (No Special Enemy, Double Coin and Double Score)
        if (GAME_obj.isNoSpecialEnemy || GAME_obj.isDoubleCoin || GAME_obj.isDoubleScore)
        {
            changeBGColorTimer -= delta;
            if (changeBGColorTimer <= 0f)
            {
                // Toggles every 0.5 s while any of the three tinted effects runs.
                changeBGColorTimer = 0.5f;
                isBGChangeColor = !isBGChangeColor;
                background.color = isBGChangeColor ? new Color(redColor, greenColor, blueColor) : Color.white;
            }
        }
        else if (isBGChangeColor)
        {
            background.color = Color.white;
            isBGChangeColor = false;
        }
        
        // Slot PU countdown display
        for (int i = 0; i < PU_Countdown.Length; i++)
        {
            if (PU_Countdown[i] > 0f)
            {
                PU_Countdown[i] -= delta;

                // Works from whole seconds: 75.6 becomes 75, then minutes 1 and seconds 15, shown
                // as "1:15".
                int minutes = Mathf.FloorToInt((int)PU_Countdown[i] / 60f);
                int seconds = Mathf.FloorToInt((int)PU_Countdown[i] - (minutes * 60));
                // Cooldown lengths are looked up by the item in the slot and that item's level.
                // PU_Pressed sets the countdown with the same indices, so the fill starts at 1.
                float fill_Img = PU_Countdown[i] / PU_Shop.Total_Countdown[SaveData.getInst().CurrentSave.PU_Slot[i],SaveData.getInst().CurrentSave.PU_percentage[SaveData.getInst().CurrentSave.PU_Slot[i]]];
                Color timeColor = Color.white;

                // While the slot's own effect is still running, the effect's remaining time is
                // shown in gold instead of the cooldown, filled against 15 s for time freeze and
                // 20 s for the others; doublecoin_timer at 10 fills half.
                switch (SaveData.getInst().CurrentSave.PU_Slot[i])
                {
                    case (int)constant.PU_TYPE.TIME_FREEZE:
                        if (GAME_obj.isSlowMotion)
                        {
                            minutes = Mathf.FloorToInt((int)slow_timer / 60f);
                            seconds = Mathf.FloorToInt((int)slow_timer - (minutes * 60));
                            fill_Img = slow_timer / 15f;
                            timeColor = constant.CONSTANT.GOLD;
                        }
                        break;

                    case (int)constant.PU_TYPE.DOUBLE_COIN:
                        if (GAME_obj.isDoubleCoin)
                        {
                            minutes = Mathf.FloorToInt((int)doublecoin_timer / 60f);
                            seconds = Mathf.FloorToInt((int)doublecoin_timer - (minutes * 60));
                            fill_Img = doublecoin_timer / 20f;
                            timeColor = constant.CONSTANT.GOLD;
                        }
                        break;

                    case (int)constant.PU_TYPE.BIG_SCORE:

                        if (GAME_obj.isDoubleScore)
                        {
                            minutes = Mathf.FloorToInt((int)doubleScore_timer / 60f);
                            seconds = Mathf.FloorToInt((int)doubleScore_timer - (minutes * 60));
                            fill_Img = doubleScore_timer / 20f;
                            timeColor = constant.CONSTANT.GOLD;
                        }
                        break;



                    case (int) constant.PU_TYPE.NO_MUSUH_SAKTI:
                        if (GAME_obj.isNoSpecialEnemy)
                        {
                            minutes = Mathf.FloorToInt((int)noSpecialEnemy_timer / 60f);
                            seconds = Mathf.FloorToInt((int)noSpecialEnemy_timer - (minutes * 60));
                            fill_Img = noSpecialEnemy_timer / 20f;
                            timeColor = constant.CONSTANT.GOLD;
                        }
                        break;

                    case (int)constant.PU_TYPE.ELECTRIC_SHOCK:

                        if (GAME_obj.isElectricShock)
                        {
                            minutes = Mathf.FloorToInt((int)electricShock_timer / 60f);
                            seconds = Mathf.FloorToInt((int)electricShock_timer - (minutes * 60));
                            fill_Img = electricShock_timer / 20f;
                            timeColor = constant.CONSTANT.GOLD;
                        }
                        break;
                }

                string txt_time = string.Format("{0:0}:{1:00}", minutes, seconds);
                
                // Child 1 is the fill image and child 2 the time text.
                slot[i].GetChild(1).gameObject.SetActive(true);
                slot[i].GetChild(2).gameObject.SetActive(true);

                slot[i].GetChild(1).GetComponent<Image>().fillAmount = fill_Img;
                slot[i].GetChild(2).GetComponent<Text>().color = timeColor;
                slot[i].GetChild(2).GetComponent<Text>().text = txt_time;

            }
            else
            {
                slot[i].GetChild(1).gameObject.SetActive(false);
                slot[i].GetChild(2).gameObject.SetActive(false);
            }
        }
	}

    public void reset()
    {
        playAnimation = false;
        isShowAnimation = false;
        numEnemyDrop = 0;
        doublecoin_timer = 0f;
        doubleScore_timer = 0f;
        noSpecialEnemy_timer = 0f;
        electricShock_timer = 0f;
        redColor = 1f;
        greenColor = 1f;
        blueColor = 1f;
        // New arrays clear all cooldowns and mark every slot unused for the new round.
        PU_Countdown = new float[3];
        already_Used = new bool[3];

        // Hiding the slots here keeps them out of sight until PU_BoostInit or the boost timer
        // shows them.
        for (int i = 0; i < SaveData.getInst().CurrentSave.PU_Slot.Length; i++)
        {
            slot[i].gameObject.SetActive(false);
        }

        PU_BoostInit();
    }

    private void showPUSlot()
    {
        int counterPUSlot = 0;
        for (int i = 0; i < SaveData.getInst().CurrentSave.PU_Slot.Length; i++)
        {
            // A value of -1 marks an empty slot.
            if (SaveData.getInst().CurrentSave.PU_Slot[i] > -1)
            {
                slot[i].gameObject.SetActive(true);
                // The position by index is then overridden by the counter so filled slots pack
                // from the bottom: with slots [-1, 4, 2], slot 1 goes to -809 and slot 2 to -610.
                // Only a third filled slot keeps -411.
                if (i == 0) slot[i].position = new Vector2(-433f, -809f);
                else if (i == 1) slot[i].position = new Vector2(-433f, -610f);
                else if (i == 2) slot[i].position = new Vector2(-433f, -411f);

                slot[i].GetChild(0).GetComponent<Image>().overrideSprite = PU_icon[SaveData.getInst().CurrentSave.PU_Slot[i]];
                slot[i].GetChild(0).GetComponent<Image>().SetNativeSize();

                if (counterPUSlot == 0)
                {
                    slot[i].position = new Vector2(-433f, -809f);
                }
                else if (counterPUSlot == 1)
                {
                    slot[i].position = new Vector2(-433f, -610f);
                }
                counterPUSlot++;
            }
            else
            {
                slot[i].GetChild(0).GetComponent<Image>().overrideSprite = null;
                slot[i].gameObject.SetActive(false);
            }
        }

        if (SaveData.getInst().CurrentSave.Tutorial_on)
        {
            // In the tutorial slot 0 is moved to the second position.
            slot[0].position = new Vector2(-433f, -610f);
        }
    }

    public void PU_Pressed(int pu)
    {
        if (SaveData.getInst().CurrentSave.Tutorial_on)
        {
            if (GameObject.FindGameObjectWithTag("GameControl").GetComponent<GAME>().tutorial.GetComponent<Tutorial>().getState() != 27)
            {
                return;
            }
        }

        // The press counts if the player owns at least one of the item, or if this slot already
        // used one up this round.
        if (SaveData.getInst().CurrentSave.PU_Have[SaveData.getInst().CurrentSave.PU_Slot[pu]] > 0 || already_Used[pu])
        {

            // Presses during a cooldown are ignored.
            if (PU_Countdown[pu] <= 0f)
            {
                slot_Selected = pu;
                PU_activated = SaveData.getInst().CurrentSave.PU_Slot[pu];
                GameObject.FindGameObjectWithTag("GameControl").GetComponent<GAME>().pu_activated = PU_activated;
                Tapjoy.TrackEvent("GAME", "use_powerup", PU_Shop.PU_Name[PU_activated], (already_Used[pu]) ? "cd_pu" : "fresh_pu",1);

                if (!already_Used[pu])
                {
                    // The item is spent and saved right away, at most once per slot each round.
                    SaveData.getInst().CurrentSave.PU_Have[SaveData.getInst().CurrentSave.PU_Slot[pu]]--;
                    SaveData.getInst().SaveGame(SaveData.getInst().CurrentSave);
                    already_Used[pu] = true;
                }

                // The cooldown length comes from the item and its level, the same lookup Update
                // uses to scale the fill.
                PU_Countdown[pu] = PU_Shop.Total_Countdown[SaveData.getInst().CurrentSave.PU_Slot[pu], SaveData.getInst().CurrentSave.PU_percentage[SaveData.getInst().CurrentSave.PU_Slot[pu]]];
            }
        }
    }

    private void PU_BoostInit()
    {
        GAME GAME_obj = GameObject.FindGameObjectWithTag("GameControl").GetComponent<GAME>();
        if (SaveData.getInst().CurrentSave.Tutorial_on)
        {
            GAME_obj.waitForBoost = false;
            showPUSlot();
            return;
        }
        
        // The boost needs at least 1000 coins, so with 999 the offer is skipped and the slots show
        // at once.
        if (SaveData.getInst().getCoins() - 1000 < 0)
        {
            GAME_obj.waitForBoost = false;
            showPUSlot();
            return;
        }

        boostBtn.gameObject.SetActive(true);
        boostTxt.text = "+" + 100;
        priceTxt.text = string.Empty + 1000;
        // GAME.waitForBoost stays as it is until this 3 s offer runs out in Update.
        boostTime = 3f;
    }

    public void playWhiteEffect(float _timeAnimation = 1.5f)
    {
        // The shake lasts twice the flash time, matching its rise and fall: 3 s for 1.5.
        GameObject.FindGameObjectWithTag("GameControl").GetComponent<CameraShake>().PlayShake(_timeAnimation * 2f, 50f);
        playAnimation = true;
        backAnimation = false;
        color = 0;
        timeAnimation = _timeAnimation;
    }

    public void PU_BoostPressed()
    {
        if (SaveData.getInst().getCoins() - 1000 >= 0)
        {
            Tapjoy.TrackEvent("GAME", "buy_powerup_booster", 1);
            GAME GAME_obj = GameObject.FindGameObjectWithTag("GameControl").GetComponent<GAME>();
            GameObject.FindGameObjectWithTag("CanvasHandler").GetComponent<Sound_Engine>().eventPlay("sounds/sfx/sfx_pu_start_boost");
            // Adds 80 here, and each of the 20 burst enemies scores at least 1 more as it lands,
            // which makes the advertised +100.
            GAME_obj.addScore(100-20);
            // Pushes the next QTE threshold back by the same 100 points.
            GAME_obj.QTE_next_score += 100;
            SaveData.getInst().addCoins(-1000);
            SaveData.getInst().SaveGame(SaveData.getInst().CurrentSave);
            boostBtn.gameObject.SetActive(false);
            // Zeroing the offer timer keeps the slots hidden until the burst re-arms it at enemy
            // 14.
            boostTime = 0f;
            isShowAnimation = true;
            timeLastDrop = Time.time;
        }
    }

    public bool isAnimationOver()
    {
        // True once the white flash has fully faded.
        return (!playAnimation);
    }

}

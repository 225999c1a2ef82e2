/*
 * Runs the power-up shop page: the player browses seven in-game power-ups, sees each one's price,
 * cooldowns and owned count, and spends coins to buy single copies or raise its level. The
 * selected index and that power-up's saved level in PU_percentage together pick the column in the
 * price and cooldown tables. Buy and upgrade clicks check the balance and open a confirmation
 * dialog, whose callback buy_PU or upgrade_PU checks again, deducts coins, updates and saves the
 * game and redraws the page. When coins are short, the dialog points to the coin shop and may
 * offer a reward video worth 300 coins.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TapjoyUnity;

public class PU_Shop : MonoBehaviour {
    /// <summary>
    /// These values double as row indices into the tables below, and PU_NONE marks no power-up.
    /// </summary>
    public const int PU_NONE = -1;
    public const int PU_SLOW = 0;
    public const int PU_DISRUPTOR = 1;
    public const int PU_LASER_BEAM = 2;
    public const int PU_GET_RICH = 3;
    public const int PU_DOUBLE_SCORE = 4;
    public const int PU_ELECTRIC_SHOCK = 5;
    public const int PU_NO_SPECIAL_ENEMY = 6;
    public const int NUM_PU_INGAME = 7;
    /// <summary>
    /// PU_BOOSTER equals NUM_PU_INGAME, so it falls outside the browsable range 0 to 6.
    /// </summary>
    public const int PU_BOOSTER = 7;

    /// <summary>
    /// Saved levels run from 0 to 4, and reaching 4 ends upgrading.
    /// </summary>
    private const int MAX_LV_PU = 4;

    public Transform buttonBuy;
    public Transform buttonUpgrade;
    public Image PU_Image;
    public List<Sprite> power;

    public Text buyPrice;
    public Text upgradePrice;
    public Text PUname;
    public Text PUDescription;

    public Text coinTxt;

    public Transform PU_slot;

    public SHOP_MENU shop_menu;
    public Mission mission;

    
    /// <summary>
    /// The row used in every table lookup, kept in the range 0 to NUM_PU_INGAME-1 by left and
    /// right.
    /// </summary>
    public int index_selected;


    /// <summary>
    /// Cost to upgrade from the current level, one row per power-up and one column per level 0 to
    /// 3. No column exists for level 4 because the code never upgrades past MAX_LV_PU. For example,
    /// Slow Calculation at level 2 costs 7225 to reach level 3.
    /// </summary>
    public readonly int[,] PU_UpgradePrice =
    {
        {2500,4250,7225,12283},
        {4500,7650,13005,22109},
        {5000,8500,14450,24565},
        {2500,4250,7225,12283},
        {3500,5950,10115,17196},
        {3000,5100,8670,14739},
        {3000,5100,8670,14739}

    };
    /// <summary>
    /// Cost of one copy, indexed by the current level 0 to 4, so copies cost more as the power-up
    /// is upgraded. For example, Laser Beam at level 2 costs 405.
    /// </summary>
    public static readonly int[,] PU_BuyPrice =
    {
        {150,225,278,367,518},
        {200,285,380,540,813},
        {250,300,405,584,887},
        {150,225,278,367,518},
        {150,255,329,453,666},
        {150,240,303,410,592},
        {150,240,303,410,592}

    };

    /// <summary>
    /// Cooldown value for each power-up and level, listed in the page description with the current
    /// level highlighted.
    /// </summary>
    public static readonly int[,] Total_Countdown =
    {
        {145,116,93,74,59},
        {180,144,115,92,74},
        {240,192,154,123,98},
        {90,72,58,46,37},
        {120,96,77,62,50},
        {140,112,90,72,58},
        {150,120,96,77,62}
    };
    /// <summary>
    /// Display names in the same order as the PU_ constants.
    /// </summary>
    public static readonly string[] PU_Name =
    {
        "Slow Calculation",
        "Robot Blast",
        "Laser Beam",
        "Get Rich",
        "Double Score",
        "Electric Shock",
        "No Special Mathbot"
    };

    public Transform Dialog;

    public bool Tutorial_on;
    /// <summary>
    /// Set by buy_PU while Tutorial_on is true, whether or not the purchase went through.
    /// </summary>
    public bool hasBuy;
	// Use this for initialization
	void Start () {
        index_selected = 0;
        Update_page();
	}
	
	// Update is called once per frame
	void Update () {
        
    }
    /// <summary>
    /// Wraps around, so going left from index 0 selects index 6.
    /// </summary>
    public void left()
    {
        Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_browse");
        index_selected--;
        if (index_selected < 0)
        {
            index_selected = NUM_PU_INGAME - 1;
        }
        Update_page();
    }
    public void right()
    {
        Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_browse");
        index_selected++;
        if (index_selected >= NUM_PU_INGAME)
        {
            index_selected = 0;
        }
        Update_page();
    }
    private void Update_page()
    {

        // The buy price follows the power-up's current level, not a fixed cost.
        buyPrice.text = "BUY\n"+ PU_BuyPrice[index_selected, SaveData.getInst().CurrentSave.PU_percentage[index_selected]];
        
        PUname.text = ""+ PU_Name[index_selected];

        PUDescription.text = "Cooldown : ";
        // Produces text such as "Cooldown : 145/116/93/74/59" for Slow Calculation, with the
        // current level's value (93 at level 2) wrapped in a rich-text color tag.
        for (int i = 0; i < 5; i++)
        {
            if (i>0)
            {
                PUDescription.text +="/"+((SaveData.getInst().CurrentSave.PU_percentage[index_selected]==i)?"<color=#88FF33>":"")+ Total_Countdown[index_selected, i]+((SaveData.getInst().CurrentSave.PU_percentage[index_selected] == i) ? "</color>" : "");
            }
            else
            {
                PUDescription.text +=((SaveData.getInst().CurrentSave.PU_percentage[index_selected] == i) ? "<color=#88FF33>" : "") + Total_Countdown[index_selected, i] + ((SaveData.getInst().CurrentSave.PU_percentage[index_selected] == i) ? "</color>" : "");
            }
            
        }

        PU_Image.overrideSprite = power[index_selected];
        PU_Image.SetNativeSize();
        PU_Image.transform.localScale = new Vector2(1.75f, 1.75f);

        // The button color is reset first, because the same button is reused for every power-up
        // and may still carry the max-level tint.
        buttonUpgrade.GetComponent<Image>().color = new Color(1, 1, 1);
        if (SaveData.getInst().CurrentSave.PU_percentage[index_selected] >= MAX_LV_PU)
        {
            buttonUpgrade.GetComponent<Image>().color = new Color(0.3529412f, 0.3254902f, 0.5647059f);
            upgradePrice.text = TEXT.MAXIMUM;
        }
        else
        {
            upgradePrice.text = "UPGRADE\n" + ((SaveData.getInst().CurrentSave.PU_percentage[index_selected] >= MAX_LV_PU) ? "" : "" + PU_UpgradePrice[index_selected, SaveData.getInst().CurrentSave.PU_percentage[index_selected]]);
        }

        // The owned-count badge starts hidden and appears only when at least one copy is owned.
        PU_slot.gameObject.SetActive(false);
        if (SaveData.getInst().CurrentSave.PU_Have[index_selected] > 0)
        {
            PU_slot.gameObject.SetActive(true);
            PU_slot.transform.GetChild(0).GetComponent<Text>().text = "" + SaveData.getInst().CurrentSave.PU_Have[index_selected];
        }
    }

    private void upgrade_PU()
    {
        if (SaveData.getInst().CurrentSave.PU_percentage[index_selected] < MAX_LV_PU)
        {
            // The balance is checked again here because the dialog may confirm after the coin
            // total has changed.
            if (SaveData.getInst().getCoins() >= PU_UpgradePrice[index_selected, SaveData.getInst().CurrentSave.PU_percentage[index_selected]])
            {
                Tapjoy.TrackEvent("ECONOMY", "upgrade_powerup", PU_Name[index_selected], "" + (SaveData.getInst().CurrentSave.PU_percentage[index_selected] + 1), 1);
                Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_purchase");
                SaveData.getInst().addCoins(-PU_UpgradePrice[index_selected, SaveData.getInst().CurrentSave.PU_percentage[index_selected]]);
                // The level rises only after the price for the old level has been deducted, so
                // each upgrade charges that level's column.
                SaveData.getInst().CurrentSave.PU_percentage[index_selected]++;
                checkAchievement();
            }
        }
        Update_page();
        coinTxt.text = TEXT.CoinFormat(SaveData.getInst().getCoins());
        SaveData.getInst().SaveGame(SaveData.getInst().CurrentSave);
    }

    private void buy_PU()
    {
        // A failed check still refreshes the page, runs checkAchievement and saves, but no coins
        // are spent.
        if (SaveData.getInst().getCoins() >= PU_BuyPrice[index_selected, SaveData.getInst().CurrentSave.PU_percentage[index_selected]])
        {
            Tapjoy.TrackEvent("ECONOMY", "buy_powerup", PU_Name[index_selected], ""+ SaveData.getInst().CurrentSave.PU_percentage[index_selected], 1);
            Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_purchase");
            SaveData.getInst().addCoins(-PU_BuyPrice[index_selected, SaveData.getInst().CurrentSave.PU_percentage[index_selected]]);
            // Copies are stored per power-up in PU_Have and shown on the slot badge.
            SaveData.getInst().CurrentSave.PU_Have[index_selected]++;
        }

        Update_page();
        checkAchievement();
        coinTxt.text = TEXT.CoinFormat(SaveData.getInst().getCoins());
        SaveData.getInst().SaveGame(SaveData.getInst().CurrentSave);
        if (Tutorial_on)
        {
            hasBuy = true;
        }
    }
    /// <summary>
    /// Does nothing at max level. Otherwise it opens either a confirmation dialog or a
    /// not-enough-coins dialog that offers buyCoin and checkVideoAvailable as callbacks.
    /// </summary>
    public void click_upgrade()
    {
        if (SaveData.getInst().CurrentSave.PU_percentage[index_selected] >= MAX_LV_PU)
            return;
        if (SaveData.getInst().getCoins() >= PU_UpgradePrice[index_selected, SaveData.getInst().CurrentSave.PU_percentage[index_selected]])
        {
            Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_click");
            Dialog.GetComponent<Dialog>().initDialog(TEXT.UPGRADE_SHOP + PU_Name[index_selected] + TEXT.POWERUP_QUESTION, upgrade_PU);
        }
        else
        {
            Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_cancel");
            Dialog.GetComponent<Dialog>().initDialog(TEXT.NOT_ENOUGH_COIN, buyCoin, checkVideoAvailable);
        }
        
    }


    public void click_buy()
    {
        if (SaveData.getInst().getCoins() >= PU_BuyPrice[index_selected, SaveData.getInst().CurrentSave.PU_percentage[index_selected]])
        {
            Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_click");
            Dialog.GetComponent<Dialog>().initDialog(TEXT.BUY_SHOP + PU_Name[index_selected] + TEXT.POWERUP_QUESTION, buy_PU);
        }
        else
        {
            Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_cancel");
            Dialog.GetComponent<Dialog>().initDialog(TEXT.NOT_ENOUGH_COIN, buyCoin, checkVideoAvailable);
        }
    }

  
    private void buyCoin()
    {
        
        shop_menu.SHOP_open_coins();
    }

	/// <summary>
	/// Offers the reward video only if the ads handler reports that one is available.
	/// </summary>
	public void checkVideoAvailable(){
		if (Game_state.getInst().adsHandler.isVideoAvailable())
        {
            Dialog.GetComponent<Dialog>().initDialog(TEXT.WATCH_VIDEO_QUESTION, watchVideo);
        }

	}


	public void watchVideo(){
		if(Game_state.getInst().adsHandler.isVideoAvailable()){
			Tapjoy.TrackEvent("ECONOMY", "watch_video_reward", 1);
			Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_click");
			Game_state.getInst().adsHandler.PlayRewardVideo();
			// The close callback is what credits the reward, so coins are granted only through
			// doGetRewardVideo.
			Game_state.getInst().adsHandler.doFunctionCloseVideo = doGetRewardVideo;
		}
	}
    /// <summary>
    /// Grants a fixed 300 coins, saves the game, then updates the coin text and shows the reward
    /// dialog.
    /// </summary>
    public void doGetRewardVideo()
    {
        Game_state.getInst().sound.eventPlay("sounds/sfx/sfx_purchase");
		SaveData.getInst().addCoins(300);
		
		SaveData.getInst().SaveGame(SaveData.getInst().CurrentSave);
        coinTxt.text = TEXT.CoinFormat(SaveData.getInst().getCoins());
		Dialog.GetComponent<Dialog>().initDialog(TEXT.GET_DAILY_COIN+300+TEXT.COIN);
    }



    /// <summary>
    /// Each achievement unlocks only when every power-up in the saved level array has reached its
    /// threshold level. The mission upgrade check runs first, on every call.
    /// </summary>
    private void checkAchievement()
    {
        int[] levels = SaveData.getInst().CurrentSave.PU_percentage;

        int count_SEEKER = 0;
        int count_ADICT = 0;
        int count_MASTER = 0;
        mission.checkMissionUpgrade();
        for (int i = 0; i < levels.Length; i++)
        {
            if (levels[i] >= AchievementClass.LV_PU_POWER_SEEKER)
            {
                count_SEEKER++;
            }
            if (levels[i] >= AchievementClass.LV_PU_POWER_ADICT)
            {
                count_ADICT++;
            }
            if (levels[i] >= AchievementClass.LV_PU_MASTER_POWER)
            {
                count_MASTER++;
            }
        }
        // If even one power-up falls below the threshold, the count stays under levels.Length and
        // nothing unlocks.
        if (count_SEEKER == levels.Length)
        {
            AchievementClass.getInst().unlock("YOUR_ACHIEVEMENT_POWER_SEEKER_ID");
        }
        if (count_ADICT == levels.Length)
        {
            AchievementClass.getInst().unlock("YOUR_ACHIEVEMENT_POWER_ADICT_ID");
        }
        if (count_MASTER == levels.Length)
        {
            AchievementClass.getInst().unlock("YOUR_ACHIEVEMENT_MASTER_OF_POWER_ID");
        }

    }

}

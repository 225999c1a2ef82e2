/*
 * Holds the game's fixed interface strings as constants and picks an end-of-game title from one of
 * four pools based on the score. GetRandomText compares the score against three rising thresholds,
 * takes the highest pool whose threshold the score reaches, and returns a random entry from that
 * pool. CoinFormat turns a coin count into grouped digits for display. The class keeps no state
 * beyond these fields, so its methods can be called in any order.
 */
using UnityEngine;
using System;

internal static class  TEXT
{

	public const string GUEST = "Guest";

    public const string QUITGAME = "Are You Sure You Want To Quit?";
    /// <summary>
    /// The \n splits the message into two lines, with the warning about lost progress on the
    /// second.
    /// </summary>
    public const string BACKTOMM = "Are You Sure You Want To Quit?\nCurrent Progress will not be saved.";
    public const string RESTARTGAME = "Restart Game?";
    public const string RATEGAME = "Do you love this game?";
	public const string HOWTODRAW = @"EXAMPLE HOW TO DRAW ";
	public const string COMBO = "COMBO";

    //IPA
    public const string WATCH_VIDEO_CONTINUE = "Oh No!You are Defeated!\nWatch Video to Continue Your Battle?";
    public const string SUCCESS_WATCH = "You are Fully Repaired!\nDestroy Them All!";

	public const string MUSIC = "MUSIC";
	public const string SFX = "SFX";
    public const string ON = "ON";
    public const string OFF = "OFF";

	public const string LOGIN = "LOGIN";
	public const string LOGOUT = "LOGOUT";

	public const string BUY = "BUY";
	public const string UPGRADE = "UPGRADE";
	public const string MAXIMUM = "MAXIMUM";
	public const string PURCHASE_CANCEL = "Purchase Cancelled";
	public const string LOGIN_GOOGLE = "You need to Login to Google Account\n with the correct payment method";
	public const string NOT_ENOUGH_COIN = "Not Enough Coins\nDo you want to buy now?";
	/// <summary>
	/// GET_DAILY_COIN ends with a space and COIN begins with one, so a count placed between them
	/// reads as separate words, e.g. "You Got 50 Coins!".
	/// </summary>
	public const string GET_DAILY_COIN = "You Got ";
	public const string COIN = " Coins!";
	public const string DAILY_COIN_READY = "Your Free Coin Gift is Ready. Get it Now!";
	
	public const string WAIT_DAILY_COIN = "Please Wait ";
	public const string WAIT_DAILY_COIN_2 = " Hour(s) to Get Free Coins";
	public const string NO_VIDEO = "There's no Video Reward at this time";

	public const string WATCH_VIDEO = "Watch Video to Get ";
	public const string COIN_2 = " Coins?";

	public const string BUY_SHOP = "Do you want to buy ";
	public const string UPGRADE_SHOP = "Do you want to upgrade ";
	public const string POWERUP_QUESTION = " Power Up?";
	public const string WATCH_VIDEO_QUESTION = "Watch video to get free coins?";

	//MISSION COMPLETE
	public const string MISSION_COMPLETE = "MISSION COMPLETE";
	public const string MISSION_OBJECTIVE = "MISSION OBJECTIVE";
	public const string NEW_MISSION = "NEW MISSION";
	public const string LEVEL = "LEVEL ";
	public const string CURRENT = "Current : ";

	/// <summary>
	/// These are inclusive lower bounds for the title pools: scores from 0 to 10 and all negative
	/// scores use the low pool, 11 to 100 the medium pool, 101 to 500 the high pool, and 501 upward
	/// the very high pool.
	/// </summary>
	static int MED_POOL_SCORE = 11;
	static int HIGH_POOL_SCORE = 101;
	static int VERY_HIGH_POOL_SCORE = 501;

    static string[] LOW_POOL_TITLE = new string[]{
		"OUR HERO HAS FALLEN",
		". . .",
		"BRING MORE HELP",
		"GET A CALCULATOR",
		"SERIOUSLY?!?",
		"PLEASE, SAVE US",
		"NEED MORE ENERGY",
		"TRY HARDEEERR...!",
		"ROBOT DESTROY US",
		"WORLD IS IN DANGER",
		"GAMEOVER",
		"TRY AGAIN!",
		"KEEP TRYING!",
		"YOU GOT REKT!",
		"BEEP BEEP",
		"ROBOT ROBOT ROBOT!"
	};

	static string[] MED_POOL_TITLE = new string[]{
		"NOT BAD!",
		"EASY, RIGHT?",
		"GOOD ENOUGH",
		"B+ !",
		"SMART OR LUCKY?",
		"ROBOT WILL HUNT YOU!",
		"MATH IS QUITE EASY, RIGHT?",
		"WELL MATH!",
		"EZ AYE ?!?",
		"YEAH!",
		"HALF MISSION CLEAR",
		"GET MORE POWERUPS",
		"GET MAGNET, DESTROY ROBOTS!",
		"ROBOOOOO….T",
		"NOT BAD",
		"1 ROBOT, 2 ROBOT ..."
	};

	static string[]	HIGH_POOL_TITLE = new string[]{
		"SUPERB!",
		"VERY GOOD!",
		"CHECK MATH!",
		"MATH GEEKS",
		"WE ARE PROUD OF YOU",
		"SUPER!",
		"ROBOT AFRAID OF YOU",
		"NO NEED CALCULATOR",
		"MATH MUST BE YOUR FRIEND",
		"YOU HAVE SEXY BRAIN",
		"MATH STARRING : YOU",
		"MISSION CLEARED",
		"ROBOT DESTROYER",
		"THAT WAS GOOD!",
		"GO TO HARVARD!",
		"GG WP TY"
	};

	static string[] VERY_HIGH_POOL_TITLE = new string[]{
		"GENIUS!",
		"HELLO, PROFESSOR!",
		"ARE YOU GOD?",
		"ROBOTS GOT REKT!",
		"GALAXY SAVER!",
		"GET SOME JOBS!",
		"ADDICTED!",
		"BORN TO BE A CHAMPION",
		"YOU EAT MATH",
		"MY KING!",
		"PERFECT!",
		"A+!",
		"ALL HAIL NEW KING!",
		"THANKS, HERO",
		"MASTER KRAEPELIN?!",
		"OUR HEROES"
	};

	public static string GetRandomText(int Score)
	{
		string text = string.Empty;
		// The checks run from the highest threshold down, so a score of 150 fails the first test
		// and lands in the high pool rather than the medium one.
		if(Score >= VERY_HIGH_POOL_SCORE)
		{
			// The int overload of UnityEngine.Random.Range excludes its maximum, so indexes run
			// from 0 to Length - 1 and never fall out of range.
			int l = UnityEngine.Random.Range(0,VERY_HIGH_POOL_TITLE.Length);
			text = VERY_HIGH_POOL_TITLE[l];
		}
		else if (Score >= HIGH_POOL_SCORE)
		{
			int l = UnityEngine.Random.Range(0,HIGH_POOL_TITLE.Length);
			text = HIGH_POOL_TITLE[l];
		}
		else if (Score >= MED_POOL_SCORE)
		{
			int l = UnityEngine.Random.Range(0,MED_POOL_TITLE.Length);
			text = MED_POOL_TITLE[l];
		}
		else
		{
			int l = UnityEngine.Random.Range(0,LOW_POOL_TITLE.Length);
			text = LOW_POOL_TITLE[l];
		}

		return text;
	}

	public static string CoinFormat(long coin)
	{
		// The n0 format adds the current culture's group separators and no decimals, e.g. 1234567
		// becomes "1,234,567" under an English culture.
		return string.Format ("{0:n0}", coin);
	}
}

/*
 * Collects sound identifiers in one place: string paths under sfx/ for effects and integer codes
 * for background music tracks. Because they are constants, their values are compiled into each
 * place that uses them.
 */
namespace config
{
    public class SoundConstant
    {
        //PROPERTIES SFX
        public const string SFX_USER_TURN = "sfx/sfx_user_turn";
        public const string SFX_USER_TURN_END = "sfx/sfx_user_turn_end";
		public const string BANKER_WINS = "sfx/banker_wins";
		public const string PLAYER_WINS = "sfx/player_wins";
        public const string SFX_CHIP_THROW = "sfx/sfx_chip_throw";
        public const string SFX_ALL_IN = "sfx/sfx_all_in";
        public const string SFX_CLICK = "sfx/sfx_click";
        public const string SFX_PASS = "sfx/sfx_pass";
        public const string SFX_CANCEL = "sfx/sfx_cancel";
        public const string SFX_UNLOCK = "sfx/sfx_unlock";
        public const string SFX_BUY_ITEM = "sfx/sfx_buy_item";
        public const string SFX_BUKA_KARTU = "sfx/sfx_buka_kartu";
        public const string SFX_TIMER = "sfx/sfx_timer";
        public const string SFX_BAGI_KARTU = "sfx/sfx_bagi_kartu";
        public const string SFX_BROWSE = "sfx/sfx_browse";
        public const string SFX_ERROR = "sfx/sfx_error";
        public const string SFX_KARTU_TERBUKA = "sfx/sfx_kartu_terbuka";

        public const string SFX_LOADING_TIMER = "sfx/sfx_loading_timer";
        public const string SFX_DUDUK = "sfx/sfx_duduk";

        public const string SFX_LEVEL_UP = "sfx/sfx_level_up";

        public const string SFX_JOIN_ROOM = "sfx/sfx_join_room";
        
        /// <summary>
        /// Like every effect entry, these paths use the sfx/ prefix followed by the file name, with
        /// no file extension.
        /// </summary>
        public const string SFX_AMBIL_KARTU = "sfx/sfx_ambil_kartu";
        public const string SFX_TARUH_KARTU = "sfx/sfx_taruh_kartu";

        /// PROPERTIES MUSIC
        public const int BGM_LOUNGE = 0;
        /// <summary>
        /// Music tracks are numbered with consecutive integers from 0 for BGM_LOUNGE to 6 for
        /// BGM_4, so each value is distinct, and a new track would take the next free number.
        /// </summary>
        public const int BGM_WIN = 1;
        public const int BGM_LOSE = 2;
        public const int BGM_1 = 3;
        public const int BGM_2 = 4;
        public const int BGM_3 = 5;
        public const int BGM_4 = 6;

    }

}

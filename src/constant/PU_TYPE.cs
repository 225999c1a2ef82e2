// Power-up ids as PU_Shop numbers them.
namespace constant
{
	public enum PU_TYPE { TIME_FREEZE = 0, DOUBLE_COIN = 3, BIG_SCORE = 4, ELECTRIC_SHOCK = 5, NO_MUSUH_SAKTI = 6 }
}

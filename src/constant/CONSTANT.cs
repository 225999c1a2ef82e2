// Game constants: robot spawn columns and the timer colour of a running power-up.
using UnityEngine;

namespace constant
{
	public class CONSTANT
	{
		public static readonly float[] MONSTER_SPAWN_POS = { -400f, -200f, 0f, 200f, 400f };
		public static readonly Color GOLD = new Color(1f, 0.84f, 0f);
	}
}

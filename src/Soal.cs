// The sums the robots carry: {a, b, answer}, all single digits.
using UnityEngine;

public class Soal {

	public static Soal inst;

	public static Soal getInst(){
		if (inst == null) {
			inst = new Soal ();
		}
		return inst;
	}

	public void Load_Soal(){
	}

	public int[] random_soal(){
		int a = Random.Range (0, 10);
		int b = Random.Range (0, 10);
		return new int[] { a, b, (a + b) % 10 };
	}

	public int[] random_soalX(){
		int a = Random.Range (0, 10);
		int b = Random.Range (0, 10 - a);
		return new int[] { a, b, a + b };
	}
}

using UnityEngine;

public static class RandomUtil {

	// percentages out of 100: the index whose share the roll falls in, -1 past their sum
	public static int GetRandomPercent_Index(float[] percentages) {
		float roll = Random.Range(0f, 100f);
		float sum = 0f;
		for (int i = 0; i < percentages.Length; i++) {
			sum += percentages[i];
			if (roll < sum) {
				return i;
			}
		}
		return -1;
	}
}

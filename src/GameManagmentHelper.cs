/*
 * Formulas for experience levels, rewards and item prices, driven by values set in init. M is the
 * number of game cycles in a lifetime. Experience needed per level grows as a sum of squares,
 * rewards per cycle are linear or quadratic, and item cost sums the rewards of a block of cycles.
 */
using UnityEngine;

public class GameManagmentHelper {

	public const int AWARD_LINEAR = 1;
	public const int AWARD_QUAD = 2;
	public int AwardType;
	public float[] AwardCfs;

	private int M;
	private float EXP_B;
	private float EXP_A;


	void Start () {
	}
	
	void Update () {	
	}

	public void init(float lifeTime, float gcTime, int lifeLevelUpCount, float firstExpAward, int awardType, float[] awardCfs) {
		AwardType = awardType;
		AwardCfs = awardCfs;
		// Cycle count, e.g. lifeTime 600 over gcTime 10 gives M 60.
		M = Mathf.RoundToInt(lifeTime / gcTime);		
		// With lifeLevelUpCount 10 and M 60, EXP_B is 100/119, about 0.84.
		EXP_B = (float)(lifeLevelUpCount * lifeLevelUpCount) / (2 * M - 1);
		EXP_A = firstExpAward;
	}

	public int getMaxLevel() {
		int exp = 0;
		for (int i = 0; i < M; i++) 
			exp += getExpAward(i);
		return getLevel(exp);
	}

	/// <summary>
	/// Returns the first level whose threshold exceeds exp: with getExp giving 0, 1, 5, 14, an exp
	/// of 6 yields 3. The loop only ends once getExp grows past exp.
	/// </summary>
	public int getLevel(int exp) {		
		int lvl = 0;
		while(true) {
			if (getExp(lvl) > exp)
				return lvl;			
			else
				lvl++; 
		}
	}

	public int getExp(int level) {
        // Rounds EXP_A·EXP_B times the sum of squares 1²+…+level², so level 3 gives 14·A·B.
        return Mathf.RoundToInt(EXP_A * EXP_B * level * (level + 1) * (2 * level + 1) / 6);
	}

	public int getExpAward(int level) {
		return Mathf.RoundToInt(EXP_A * level);
	}

	public float getAward(int gc) {
		switch(AwardType) {
			case AWARD_LINEAR: return AwardCfs[0] * gc;
			case AWARD_QUAD: return AwardCfs[0] + (AwardCfs[1] * gc * gc); // a + (b*gc^2)
			default:  return 0;
		}
	}

	public float getItemCost(int index, int count) {
		// M / count is integer division before rounding, so M 60 and count 7 gives 8 cycles per
		// item. Index is 1-based: index 1 covers cycles 1..n.
		int n = Mathf.RoundToInt(M / count);
		float sum = 0;
		for (int i = 0; i < n; i++) 
			sum += getAward(n*(index - 1) + i + 1); // a0 * gc[M/denom * (index-1) + 1]
		return sum;		
	}

	public float getItemCost(int index, int count, float rest, bool random = false) {
		int n = Mathf.RoundToInt(M / count);
		float sum = 0;		
		for (int i = 0; i < n; i++) 
			sum += getAward(n * (index - 1) + i + 1); // a0 * gc[M/denom * (index-1) + 1]
		// Rest is clamped to 0–1. When random is off, that fraction of the sum is subtracted.
		float r = Mathf.Max(0, Mathf.Min(1, rest));
		float restDeterm;
		// Random.Range with int arguments excludes the upper bound, so the random discount is a
		// whole number below sum·r.
		if (random) 
			restDeterm = Random.Range(0, Mathf.RoundToInt(sum * r)); // сумма * рандом
		else 
			restDeterm = sum * r;
		return sum - restDeterm; 
	}
}

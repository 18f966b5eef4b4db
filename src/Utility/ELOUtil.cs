/*
 * Computes Elo rating updates with factor 24 and scale 400. CalculateScore rates each match
 * against the starting score and then adds up the changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class EloUtil {
	public const float WIN = 1.0f;
	public const float DRAW = 0.5f;
	public const float LOSS = 0.0f;

	const int _K = 24;
	const int _D = 400;

	public static int CalculateSingleScore(int eloScore, int otherEloScore, float outcome) {
		float diff = ((otherEloScore - eloScore) / (float)_D);
		// This is the expected score: equal ratings give diff 0 and 0.5, so a win from 1200
		// becomes round(1200 + 24 * 0.5) = 1212.
		float e1Term = (1.0f / (1.0f + Mathf.Pow(10, diff)));
		int newScore = Mathf.RoundToInt(eloScore + _K * (outcome - e1Term));
		Debug.Log("CalculateSingleScore: " + eloScore + " > " + newScore + " outcome: " + outcome + " otherEloScore: " + otherEloScore);
		return newScore;
	}

	public static int CalculateScore(int eloScore, List<MatchResultData> matchResults) {
		List<int> changes = new List<int>();
		foreach (MatchResultData matchResult in matchResults) {
			changes.Add(CalculateSingleScore(eloScore, matchResult.eloScore, matchResult.outcome));
		}

		int finalScore = eloScore;
		foreach (int change in changes) {
			// Each change is measured from the original score, so two wins at 1200 against 1200
			// each give 1212, for a final 1224.
			int diff = change - eloScore;
			finalScore += diff;
		}
		Debug.Log("CalculateScore: " + eloScore + " > " + finalScore);
		return finalScore;
	}
}

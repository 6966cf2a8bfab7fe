/*
 * Holds the shuffle settings as static values that CupManager and GamePlay read. Every frame,
 * Update looks up the current score in three tables keyed by score and overwrites a setting only
 * when the score equals a key exactly, so a value persists until the next listed score is reached.
 * SetLastDifficulty and GetLastDifficulty save and restore the three values as one snapshot.
 */
using System.Collections.Generic;
using UnityEngine;

public class Difficulty : MonoBehaviour
{
	public static Difficulty Instance;

	public static int NUMBER_OF_CUPS;
	public static int NUMBER_OF_SHUFFLES;
	public static float SHUFFLE_SPEED;

	public static int LAST_NUMBER_OF_CUPS;
	public static int LAST_NUMBER_OF_SHUFFLES;
	public static float LAST_SHUFFLE_SPEED;

	/// <summary>
	/// Example: at score 10 the game uses 4 cups, 15 shuffles and a 0.3 s interval, and these stay
	/// in force through score 15 until key 16 is hit.
	/// </summary>
	public Dictionary<int, int> numberOfCupsList = new Dictionary<int, int>()
	{
		{0, 3},{1, 3},{6, 3},{10, 4}, {16, 4},{20, 5},{31, 5},{61, 5},{101, 5}, {151, 5}
	};

	public Dictionary<int, int> numberOfShuffleList = new Dictionary<int, int>()
	{
		{0, 6}, {1, 6}, {6, 8}, {10, 15}, {16, 15}, {20, 15}, {31, 20}, {61, 20}, {101, 25}, {151, 25}
	};

	public Dictionary<int, float> shuffleSpeedList = new Dictionary<int, float>()
	{
		{0, 0.3f}, {1, 0.3f}, {6, 0.25f}, {10, 0.3f}, {16, 0.25f}, {20, 0.35f}, {31, 0.3f}, {61, 0.25f}, {101, 0.2f}, {151, 0.2f}
	};

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		else
		{
			// A second instance clears Instance instead of leaving the first one registered.
			Instance = null;
		}

		// Starts from the score-0 entries; Update then applies whichever key matches the score.
		NUMBER_OF_CUPS = numberOfCupsList[0];
		NUMBER_OF_SHUFFLES = numberOfShuffleList[0];
		SHUFFLE_SPEED = shuffleSpeedList[0];
	}

	void Update()
	{
		// Exact-key match: a score that skips a key, for example by going from 9 straight to 11,
		// never applies that key's values.
		if (numberOfCupsList.ContainsKey(ScoreManager.score))
		{
			NUMBER_OF_CUPS = numberOfCupsList[ScoreManager.score];
		}

		if (numberOfShuffleList.ContainsKey(ScoreManager.score))
		{
			NUMBER_OF_SHUFFLES = numberOfShuffleList[ScoreManager.score];
		}

		if (shuffleSpeedList.ContainsKey(ScoreManager.score))
		{
			SHUFFLE_SPEED = shuffleSpeedList[ScoreManager.score];
		}
	}

	public static void GetLastDifficulty()
	{
		NUMBER_OF_CUPS = LAST_NUMBER_OF_CUPS;
		NUMBER_OF_SHUFFLES = LAST_NUMBER_OF_SHUFFLES;
		SHUFFLE_SPEED = LAST_SHUFFLE_SPEED;
	}

	public static void SetLastDifficulty()
	{
		LAST_NUMBER_OF_CUPS = NUMBER_OF_CUPS;
		LAST_NUMBER_OF_SHUFFLES = NUMBER_OF_SHUFFLES;
		LAST_SHUFFLE_SPEED = SHUFFLE_SPEED;
	}
}

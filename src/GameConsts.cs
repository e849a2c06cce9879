using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// How a multiplayer standard round picks its target; the values are the standard round types
/// they become (colour and shape, colour only, shape only).
/// </summary>
public enum RotationType
{
	Both = 4,
	Alternately = 5,
	CrossColRow = 6
}

/// <summary>
/// Game-wide constants: round and target types, round probabilities, combo and score tuning, and
/// the touch patterns of pattern rounds for every grid size.
/// </summary>
public static class GameConsts
{
	// Round types
	public const int RoundStandard = 0;
	public const int RoundSelectorAll = 1;
	public const int RoundSelectorPattern = 2;
	public const int RoundSelectorSequence = 3;
	public const int RoundStandardColorShape = 4;
	public const int RoundStandardColor = 5;
	public const int RoundStandardShape = 6;

	// Target types, in the order Selector.getHighestTiles lists them
	public const int TypeColor = 0;
	public const int TypeShape = 1;
	public const int TypeColorAndShape = 2;

	public static readonly Color DefaultSelectorNeutral = new Color32(158, 158, 158, 255);
	public static readonly Color DefaultSelectorDisabled = new Color32(66, 66, 66, 255);

	/// <summary>
	/// Chance of each grid size, from 3 up; the chosen index plus 3 is the size.
	/// </summary>
	public static readonly float[] GridSizeProbabilities = new float[] { 0.15f, 0.35f, 0.3f, 0.2f };

	/// <summary>
	/// Round probabilities indexed by round type; any draw that is not All, Pattern or Sequence
	/// becomes a random standard round.
	/// </summary>
	public static readonly float[] RoundProbablilityDefault = new float[] { 0.7f, 0.1f, 0.1f, 0.1f, 0f, 0f, 0f };
	public static readonly float[] RoundProbablilityTestingPattern = new float[] { 0f, 0f, 1f, 0f, 0f, 0f, 0f };

	static readonly Dictionary<string, float[]> roundProbabilities = new Dictionary<string, float[]>() {
		{"Noob", new float[] { 0.8f, 0.1f, 0.05f, 0.05f, 0f, 0f, 0f }},
		{"Easy", new float[] { 0.75f, 0.1f, 0.1f, 0.05f, 0f, 0f, 0f }},
		{"Normal", RoundProbablilityDefault},
		{"Hard", new float[] { 0.64f, 0.12f, 0.12f, 0.12f, 0f, 0f, 0f }},
		{"Crazy", new float[] { 0.55f, 0.15f, 0.15f, 0.15f, 0f, 0f, 0f }}
	};

	/// <summary>
	/// The level's round probabilities. Multiplayer rounds come from RoundsGenerator, which writes
	/// only types 0 to 2, so there the later types get no chance.
	/// </summary>
	public static float[] RoundProbability(string levelName)
	{
		float[] p = roundProbabilities.ContainsKey(levelName) ? roundProbabilities[levelName] : RoundProbablilityDefault;
		if (!GameControls.MultiPlayer)
			return p;
		return new float[] { p[0], p[1], p[2], 0f, 0f, 0f, 0f };
	}

	// Combos, indexed master, perfect, good
	public static readonly float[] BaseComboValue = new float[] { 40f, 25f, 15f };
	public static readonly float[] BaseComboTimeMultiplier = new float[] { 3f, 1.5f, 0f };
	/// <summary>
	/// Share of the round time used up to clear it, at most, for each combo: e.g. a round cleared
	/// with 80% of its time left is a master combo.
	/// </summary>
	public static readonly float[] ComboTimeRatios = new float[] { 0.3f, 0.5f, 0.7f };

	/// <summary>
	/// Score multiplier of each round type; bonus rounds pay more.
	/// </summary>
	public static readonly float[] BaseRoundScoreMultiplier = new float[] { 1f, 1.5f, 2f, 2f, 1f, 1f, 1f };

	public static readonly bool[] EmptySelectorPattern = new bool[36];

	// Touch patterns: each shape is drawn on every grid size from 3 to 6
	delegate bool PatternShape(int row, int col, int n);

	static readonly PatternShape[] patternShapes = new PatternShape[] {
		(r, c, n) => r == 0 || c == 0 || r == n - 1 || c == n - 1,
		(r, c, n) => r == c || r + c == n - 1,
		(r, c, n) => r == n / 2 || c == n / 2,
		(r, c, n) => (r + c) % 2 == 0,
		(r, c, n) => r == 0 || r == n - 1,
		(r, c, n) => c == 0 || c == n - 1,
		(r, c, n) => r == c,
		(r, c, n) => r + c == n - 1,
		(r, c, n) => r >= c,
		(r, c, n) => ((r == 0 || r == n - 1) && (c == 0 || c == n - 1)) || (r == n / 2 && c == n / 2)
	};

	/// <summary>
	/// One list of patterns for each grid size, index 0 for size 3; each pattern is a
	/// bool[size*size] indexed by tile ID, row by row.
	/// </summary>
	public static readonly List<List<bool[]>> mPatternMaps = BuildPatternMaps();

	static List<List<bool[]>> BuildPatternMaps()
	{
		List<List<bool[]>> maps = new List<List<bool[]>>();
		for (int n = 3; n <= 6; n++) {
			List<bool[]> patterns = new List<bool[]>();
			foreach (PatternShape shape in patternShapes) {
				bool[] pattern = new bool[n * n];
				for (int i = 0; i < pattern.Length; i++)
					pattern[i] = shape(i / n, i % n, n);
				patterns.Add(pattern);
			}
			maps.Add(patterns);
		}
		return maps;
	}

	public static bool[] GetPattern(int gridSize, int index)
	{
		return mPatternMaps[gridSize - 3][index];
	}

	public static int ActiveTilesInPattern(int gridSize, int index)
	{
		int count = 0;
		foreach (bool cell in GetPattern(gridSize, index))
			if (cell)
				count++;
		return count;
	}

	public static int GetRandomPatternIndex(int gridSize)
	{
		return Random.Range(0, mPatternMaps[gridSize - 3].Count);
	}
}

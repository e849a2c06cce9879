/*
 * Picks a pattern for a given grid size from the pattern lists in GameConsts and counts its lit
 * tiles; SelectorPattern reads both results through TouchPattern and ActiveTiles.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectorPatternSets
{
	private bool[] mTouchPattern;
	private int mActiveTiles;

	private List<List<bool[]>> mPatternMaps = GameConsts.mPatternMaps;

	public SelectorPatternSets ()
	{
	}

	public bool[] TouchPattern {
		get {
			return mTouchPattern;
		}
	}

	public int ActiveTiles {
		get {
			return mActiveTiles;
		}
	}

	public void SetPatternByGridSize (int gridSize)
	{
		// The lists start at grid size 3, so a 3x3 grid uses list 0 and a 5x5 grid uses list 2.
		gridSize -= 3;
		setPattern (gridSize);
	}

	private void setPattern (int pos)
	{
		List<bool[]> l = mPatternMaps [pos];

		// Testing mode steps through the list in order, shows the 1-based number and wraps to the
		// first pattern after the last.
		if (GameControls.PatternTesting) {
			GameMessages.instance.tutorialScoreContainer.SetActive (true);
			mTouchPattern = l [SelectorPattern.instance.currentPatern];

			GameMessages.instance.tutorialScore.text = (SelectorPattern.instance.currentPatern + 1).ToString ();

			SelectorPattern.instance.currentPatern += 1;
			if (SelectorPattern.instance.currentPatern == l.Count) {
				SelectorPattern.instance.currentPatern = 0;
			}
		} else {
			int random = Random.Range (0, l.Count);
			mTouchPattern = l [random];
		}

		countActiveTiles ();
	}

	private void countActiveTiles ()
	{
		mActiveTiles = 0;
		foreach (bool eachBool in mTouchPattern) {
			if (eachBool)
				mActiveTiles += 1;
		}
	}
}

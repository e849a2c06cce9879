/*
 * Parses one serialized round string into its grid, selector and timer settings. The string has
 * three sections split by ';': the set indexes as color:tile, the grid with one color char and one
 * shape char per tile, and the round type with its selector data.
 */
using System.Collections.Generic;
using UnityEngine;


public class MPRound {
    private ColorSet mColorSet;
    private TileSet mTileSet;
    private int mRoundType;//0, 1 or 2
    private int mGridSize; //Square Grid Size

    private int mPatternIndex;
    private bool[] mTouchPattern;

    private string mSelectorColor = string.Empty;//Color Name
    private string mSelectorShape = string.Empty;//Shape Name
    private int mSelectorQuantity; //Amount of times is going to be the selector generated
    private float mSelectorTimer;

    private List<string[]> mGridTiles = new List<string[]>();
    public readonly string rawRound;

    public MPRound(string round)
    {
        rawRound = round;
        string[] preArr = round.Split(';');
        // Grid size is the square root of the tile count. Example: 18 chars are 9 tiles, so the
        // grid is 3 by 3.
        mGridSize = (int)Mathf.Sqrt(preArr[1].Length / 2);

        mColorSet = ColorSets.GetSet(int.Parse(preArr[0].Split(':')[0]));
        mTileSet = TileSets.GetSet(int.Parse(preArr[0].Split(':')[1]));
        mRoundType = int.Parse(preArr[2].Split(':')[0]);
        // Type 2 takes a pattern index, and its selector count is the number of active tiles in
        // that pattern. Other types carry a color and shape char pair, where 'n' means none, then
        // a count.
        if (mRoundType == 2)
        {
            mPatternIndex = int.Parse(preArr[2].Split(':')[1]);
            mTouchPattern = GameConsts.GetPattern(mGridSize, mPatternIndex);
            mSelectorQuantity = GameConsts.ActiveTilesInPattern(mGridSize, mPatternIndex);
        }
        else
        {
            mSelectorQuantity = int.Parse(preArr[2].Split(':')[2]);
            mSelectorColor = (preArr[2].Split(':')[1][0] == 'n' ? string.Empty : ("color_" + preArr[2].Split(':')[1][0]));
            mSelectorShape = (preArr[2].Split(':')[1][1] == 'n' ? string.Empty : ("shape_" + preArr[2].Split(':')[1][1]));
        } 
        // Each pair of chars becomes one tile's color and shape names, in string order.
        for (int i = 0; i < preArr[1].Length; i+=2)
        {
            string c = "color_" + preArr[1][i];
            string s = "shape_" + preArr[1][i+1];
            mGridTiles.Add(new string[] { c, s });
        }

        // Beyond the grid's selector limit, each extra selector adds half a time increment to the
        // base timer. With a limit of 3, an increment of 2 and a base of 5, a count of 5 gives 5 +
        // 2 * 1 = 7.
        mSelectorTimer = (mSelectorQuantity > DifficultySettings.GetLimitSelector(mGridSize, true) ? ((mSelectorQuantity - DifficultySettings.GetLimitSelector(mGridSize, true)) * (DifficultySettings.GetTimeIncrement(mGridSize, true) * 0.5f) + DifficultySettings.GetSelectorTimer(mGridSize, true)) : DifficultySettings.GetSelectorTimer(mGridSize, true));
    }

    public ColorSet ColorSet { get { return mColorSet; } }
    public TileSet TileSet { get { return mTileSet; } }
    public int RoundType { get { return mRoundType; } }
    public int GridSize { get { return mGridSize; } }
    public int PatternIndex { get { return mPatternIndex; } }
    public bool[] TouchPattern { get { return mTouchPattern; } }
    public string SelectorColor { get { return mSelectorColor; } }
    public string SelectorShape { get { return mSelectorShape; } }
    public int SelectorQuantity { get { return mSelectorQuantity; } }
    public float SelectorTimer { get { return mSelectorTimer; } }
    public List<string[]> GridTiles { get { return mGridTiles; } }
}

/*
 * Builds random multiplayer rounds as text and packs them into bytes for sending. Each round
 * string holds a header of color and tile set indexes, a grid of random row-column cells, and a
 * round description. That description is chosen from the grid's most frequent row, column or
 * row-column pair. GenerateRounds makes n rounds, records each in GameSettings and serializes the
 * list, while GenerateRound makes one and serializes just that string. The Serialize and
 * DeSerialize pairs share a format of null flags and length-prefixed strings, so data must be read
 * back with the matching method.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.IO;

public class RoundsGenerator
{
    private const int RoundsToTimeMultiplier = 4;
    /// <summary>
    /// Rebuilt on every GenerateRounds call; it only gathers that call's rounds before
    /// serialization.
    /// </summary>
    static List<string> roundsList;

    public RoundsGenerator()
    {
    }

    /// <summary>
    /// Takes a round count n and a difficulty diff. The grid side is 3 + diff, so diff 0 gives 3x3
    /// and diff 2 gives 5x5. With diff 4, each round takes its side from GameSettings.Choose over
    /// GridSizeProbabilities plus 3, and random unlocked sets.
    /// </summary>
    public static byte[] GenerateRounds(int n, int diff)
    {
        roundsList = new List<string>(n);

        int gridSize = 3 + diff;
        int tileSetIndex = TileSets.GetIndex(GameSettings.instance.MultyPlayerTileSet);
        int colorSetIndex = ColorSets.GetIndex(GameSettings.instance.MultyPlayerColorSet);
        // Six column and four row buckets, matching the 0-5 and 0-3 ranges drawn below; crosses
        // counts each row-column pair.
        int[] cols = new int[6];
        int[] rows = new int[4];
        int[,] crosses = new int[4, 6];

        ArrayList maxIndexes = new ArrayList() { 0, 0, 0 };
        ArrayList targets = new ArrayList() { 0, 0, 0 };

        string gridHeader = string.Empty;

        for (int i = 0; i < n; i++)
        {
            // Counters are reset per round, since each round gets its own grid.
            cols = new int[6];
            rows = new int[4];
            crosses = new int[4, 6];

            // Header format is colorSetIndex:tileSetIndex, e.g. 2:0.
            gridHeader = colorSetIndex + ":" + tileSetIndex;

            // With diff 4 the header is rebuilt after drawing new sets, so it names the sets this
            // round actually uses.
            if (diff == 4)
            {
                gridSize = GameSettings.instance.Choose(GameConsts.GridSizeProbabilities) + 3;
                tileSetIndex = TileSets.GetIndex(TileSets.UnlockedSets[UnityEngine.Random.Range(0, TileSets.CountUnlocked)].Name);
                colorSetIndex = ColorSets.GetIndex(ColorSets.UnlockedSets[UnityEngine.Random.Range(0, ColorSets.CountUnlocked)].Name);
                gridHeader = colorSetIndex + ":" + tileSetIndex;
            }

            string chars = gridHeader + ";";

            // Each cell adds two digits, row then column, so a 3x3 grid yields 18 digits after the
            // header, e.g. 1:0;031205... The counts kept alongside feed the target search below.
            for (int j = 0; j < gridSize * gridSize; j++)
            {
                int randCol = UnityEngine.Random.Range(0, 6);
                cols[randCol]++;

                int randRow = UnityEngine.Random.Range(0, 4);
                rows[randRow]++;

                crosses[randRow, randCol]++;

                chars += randRow.ToString() + randCol.ToString();
            }

            chars += ";";

            // Selector bounds come from the current difficulty level, or from the grid size when
            // that level uses random grids.
            int maxSelector = DifficultySettings.CurrentLevel.MaxSelector;
            int minSelector = DifficultySettings.CurrentLevel.MinSelector;

            if (DifficultySettings.CurrentLevel.RandomGrid)
            {
                minSelector = DifficultySettings.GetMinSelector(gridSize, true);
                maxSelector = DifficultySettings.GetMaxSelector(gridSize, true);
            }

            float[] roundProbability = GameConsts.RoundProbability(DifficultySettings.CurrentLevel.Name);
            // Round types 0 and 1 need a target taken from the grid counts; type 2 is a pattern
            // round and skips that search.
            int roundType = GameSettings.instance.Choose(roundProbability);
            int rotationType = 0;
            int randomRotation = 0;
            int targetNumber = 0;
            int index = 0;

            if (roundType < 2)
            {	
                int maxTarget = 0;
                int maxIndex = 0;

                maxIndexes = new ArrayList() { 0, 0, 0 };
                targets = new ArrayList() { 0, 0, 0 };

                #region counting cols
                // Finds the most frequent column. A tie with the current best switches to the
                // later column on a coin flip, so with three equal columns the last one wins half
                // the time.
                for (int k = 0; k < cols.Length; k++)
                {
                    if (cols[k] > maxTarget)
                    {
                        maxTarget = cols[k];
                        maxIndex = k;	
                    }
                    else if (cols[k] == maxTarget)
                    {
                        maxIndex = UnityEngine.Random.Range(0, 2) == 1 ? k : maxIndex;
                    }
                }

                // Slot 2 of targets holds the column maximum, slot 1 the row maximum and slot 0
                // the cross maximum, matching the order of the keys in maxIndexes below.
                targets[2] = maxTarget;

                #endregion

                int maxIndex2 = 0;
                maxTarget = 0;

                #region counting rows
                for (int k = 0; k < rows.Length; k++)
                {
                    if (rows[k] > maxTarget)
                    {
                        maxTarget = rows[k];
                        maxIndex2 = k;	
                    }
                    else if (rows[k] == maxTarget)
                    {
                        maxIndex2 = UnityEngine.Random.Range(0, 2) == 1 ? k : maxIndex2;
                    }
                }

                targets[1] = maxTarget;

                #endregion

                int rowIndex = 0;
                int colIndex = 0;
                maxTarget = 0;

                #region counting crosses
                // Same search over all 24 row-column pairs in row-major order, keeping both
                // coordinates of the winner.
                for (int k = 0; k < crosses.GetLength(0); k++)
                {
                    for (int j = 0; j < crosses.GetLength(1); j++)
                    {
                        if (crosses[k, j] > maxTarget)
                        {
                            maxTarget = crosses[k, j];
                            rowIndex = k;
                            colIndex = j;
                        }
                        else if (crosses[k, j] == maxTarget)
                        {
                            if (UnityEngine.Random.Range(0, 2) == 1)
                            {
                                rowIndex = k;
                                colIndex = j;
                            }
                        }
                    }
                }

                targets[0] = maxTarget;
                #endregion

                // Keys encode each winner: a cross as row digit then column digit, a row as digit
                // then n, a column as n then digit. For example, row 2 and column 5 give 25, 2n
                // and n5.
                maxIndexes = new ArrayList() { 
                    rowIndex.ToString() + colIndex.ToString(), 
                    maxIndex2.ToString() + "n",
                    "n" + maxIndex.ToString()
                }; 

                int addType = -1;

                // Draws slots at random until one reaches minSelector, removing each failing slot
                // from both lists together so their indexes stay aligned. A chosen slot whose
                // count is below the level's MaxSelector lowers maxSelector to that count; e.g.
                // count 4 with a level maximum of 6 sets maxSelector to 4.
                while (addType == -1)
                {
                    randomRotation = UnityEngine.Random.Range(0, targets.Count);

                    if ((int)targets[randomRotation] >= minSelector)
                    {
                        if ((int)targets[randomRotation] < DifficultySettings.CurrentLevel.MaxSelector)
                        {
                            maxSelector = (int)targets[randomRotation];	
                        }
                        addType = randomRotation;
                        break;
                    }
                    else
                    {
                        targets.RemoveAt(randomRotation);
                        maxIndexes.RemoveAt(randomRotation);
                    }

                    // With no slot left the round becomes a pattern round, which needs no target.
                    if (targets.Count == 0)
                    {
                        UnityEngine.Debug.Log("Oh Snap!");
                        addType = -2;
                        roundType = 2;
                    }
                }

                // Integer Random.Range excludes the upper bound, so with minSelector 3 and
                // maxSelector 4 the target is always 3. The value is not used when the round fell
                // back to a pattern.
                targetNumber = UnityEngine.Random.Range(minSelector, maxSelector);
            }

            switch (roundType)
            {
                // The chosen key picks the rotation: no n means a cross, n at index 1 means a row,
                // and anything else a column. This part of the round reads
                // rotationType:key:targetNumber.
                case 0:
                    #region Add rotations
                    if (!maxIndexes[randomRotation].ToString().Contains("n"))
                    {
                        rotationType = (int)RotationType.Both;
                    }
                    else if (maxIndexes[randomRotation].ToString().IndexOf("n") == 1)
                    {
                        rotationType = (int)RotationType.Alternately;
                    }
                    else
                    {
                        rotationType = (int)RotationType.CrossColRow;
                    }

                    chars += rotationType + ":" + maxIndexes[randomRotation].ToString() + ":" + targetNumber;
                    #endregion
                    break;
                // Sequence rounds write the slot's actual maximum count rather than targetNumber,
                // e.g. 1:2n:5.
                case 1:
                    #region Sequence
                    chars += roundType + ":" + maxIndexes[randomRotation].ToString() + ":" + targets[randomRotation].ToString();
                    #endregion
                    break;
                case 2:
                    #region Pattern
                    // Pattern rounds carry only a pattern index chosen for this grid size, e.g.
                    // 2:7.
                    index = GameConsts.GetRandomPatternIndex(gridSize);
                    chars += roundType + ":" + index;
                    #endregion
                    break;
            }

            UnityEngine.Debug.Log("Round " + (i + 1) + ": " + chars);
            GameSettings.instance.AddMPRound(i, chars);
            roundsList.Add(chars);
            GameSettings.instance.AddMPRound(i, chars);
        }

        // The output holds all n round strings in generation order.
        byte[] roundsBytes = SerializeList(roundsList);

        return roundsBytes;
    }

	/// <summary>
	/// Builds one round exactly as one pass of GenerateRounds does, but neither logs it nor records
	/// it in GameSettings. It serializes the bare string instead of a list.
	/// </summary>
	public static byte[] GenerateRound(int diff)
    {
        int gridSize = 3 + diff;
        int tileSetIndex = TileSets.GetIndex(GameSettings.instance.MultyPlayerTileSet);
        int colorSetIndex = ColorSets.GetIndex(GameSettings.instance.MultyPlayerColorSet);
        int[] cols = new int[6];
        int[] rows = new int[4];
        int[,] crosses = new int[4, 6];

        ArrayList maxIndexes = new ArrayList() { 0, 0, 0 };
        ArrayList targets = new ArrayList() { 0, 0, 0 };

        string gridHeader = string.Empty;


        cols = new int[6];
        rows = new int[4];
        crosses = new int[4, 6];

        gridHeader = colorSetIndex + ":" + tileSetIndex;

        if (diff == 4)
        {
            gridSize = GameSettings.instance.Choose(GameConsts.GridSizeProbabilities) + 3;
            tileSetIndex = TileSets.GetIndex(TileSets.UnlockedSets[UnityEngine.Random.Range(0, TileSets.CountUnlocked)].Name);
            colorSetIndex = ColorSets.GetIndex(ColorSets.UnlockedSets[UnityEngine.Random.Range(0, ColorSets.CountUnlocked)].Name);
            gridHeader = colorSetIndex + ":" + tileSetIndex;
        }

        string chars = gridHeader + ";";

        // Cells are drawn exactly as in GenerateRounds.
        for (int j = 0; j < gridSize * gridSize; j++)
        {
            int randCol = UnityEngine.Random.Range(0, 6);
            cols[randCol]++;

            int randRow = UnityEngine.Random.Range(0, 4);
            rows[randRow]++;

            crosses[randRow, randCol]++;

            chars += randRow.ToString() + randCol.ToString();
        }

        chars += ";";

        int maxSelector = DifficultySettings.CurrentLevel.MaxSelector;
        int minSelector = DifficultySettings.CurrentLevel.MinSelector;

        if (DifficultySettings.CurrentLevel.RandomGrid)
        {
            minSelector = DifficultySettings.GetMinSelector(gridSize, true);
            maxSelector = DifficultySettings.GetMaxSelector(gridSize, true);
        }

        float[] roundProbability = GameConsts.RoundProbability(DifficultySettings.CurrentLevel.Name);
        int roundType = GameSettings.instance.Choose(roundProbability);
        int rotationType = 0;
        int randomRotation = 0;
        int targetNumber = 0;
        int index = 0;

        if (roundType < 2)
        {	
            int maxTarget = 0;
            int maxIndex = 0;

            maxIndexes = new ArrayList() { 0, 0, 0 };
            targets = new ArrayList() { 0, 0, 0 };

            #region counting cols
            for (int k = 0; k < cols.Length; k++)
            {
                if (cols[k] > maxTarget)
                {
                    maxTarget = cols[k];
                    maxIndex = k;	
                }
                else if (cols[k] == maxTarget)
                {
                    maxIndex = UnityEngine.Random.Range(0, 2) == 1 ? k : maxIndex;
                }
            }

            targets[2] = maxTarget;

            #endregion

            int maxIndex2 = 0;
            maxTarget = 0;

            #region counting rows
            for (int k = 0; k < rows.Length; k++)
            {
                if (rows[k] > maxTarget)
                {
                    maxTarget = rows[k];
                    maxIndex2 = k;	
                }
                else if (rows[k] == maxTarget)
                {
                    maxIndex2 = UnityEngine.Random.Range(0, 2) == 1 ? k : maxIndex2;
                }
            }

            targets[1] = maxTarget;

            #endregion

            int rowIndex = 0;
            int colIndex = 0;
            maxTarget = 0;

            #region counting crosses
            for (int k = 0; k < crosses.GetLength(0); k++)
            {
                for (int j = 0; j < crosses.GetLength(1); j++)
                {
                    if (crosses[k, j] > maxTarget)
                    {
                        maxTarget = crosses[k, j];
                        rowIndex = k;
                        colIndex = j;
                    }
                    else if (crosses[k, j] == maxTarget)
                    {
                        if (UnityEngine.Random.Range(0, 2) == 1)
                        {
                            rowIndex = k;
                            colIndex = j;
                        }
                    }
                }
            }

            targets[0] = maxTarget;
            #endregion

            maxIndexes = new ArrayList() { 
                rowIndex.ToString() + colIndex.ToString(), 
                maxIndex2.ToString() + "n",
                "n" + maxIndex.ToString()
            }; 

            int addType = -1;

            // Same slot selection as in GenerateRounds.
            while (addType == -1)
            {
                randomRotation = UnityEngine.Random.Range(0, targets.Count);

                if ((int)targets[randomRotation] >= minSelector)
                {
                    if ((int)targets[randomRotation] < DifficultySettings.CurrentLevel.MaxSelector)
                    {
                        maxSelector = (int)targets[randomRotation];	
                    }
                    addType = randomRotation;
                    break;
                }
                else
                {
                    targets.RemoveAt(randomRotation);
                    maxIndexes.RemoveAt(randomRotation);
                }

                if (targets.Count == 0)
                {
                    UnityEngine.Debug.Log("Oh Snap!");
                    addType = -2;
                    roundType = 2;
                }
            }

            targetNumber = UnityEngine.Random.Range(minSelector, maxSelector);
        }

        switch (roundType)
        {
            case 0:
                #region Add rotations
                if (!maxIndexes[randomRotation].ToString().Contains("n"))
                {
                    rotationType = (int)RotationType.Both;
                }
                else if (maxIndexes[randomRotation].ToString().IndexOf("n") == 1)
                {
                    rotationType = (int)RotationType.Alternately;
                }
                else
                {
                    rotationType = (int)RotationType.CrossColRow;
                }

                chars += rotationType + ":" + maxIndexes[randomRotation].ToString() + ":" + targetNumber;
                #endregion
                break;
            case 1:
                #region Sequence
                chars += roundType + ":" + maxIndexes[randomRotation].ToString() + ":" + targets[randomRotation].ToString();
                #endregion
                break;
            case 2:
                #region Pattern
                index = GameConsts.GetRandomPatternIndex(gridSize);
                chars += roundType + ":" + index;
                #endregion
                break;
        }

        // Callers must decode this with DeSerializeString, not DeSerializeList, since no count is
        // written.
        byte[] roundsBytes = SerializeString(chars);

        return roundsBytes;
    }

    /// <summary>
    /// The layout is a 32-bit count, -1 for a null list, followed by each item written through
    /// WriteString.
    /// </summary>
    public static byte[] SerializeList(List<string> list)
    {
        MemoryStream ms = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(ms);

        writer.Write(list != null ? list.Count : -1);
        if (list != null)
        {
            foreach (string item in list)
            {
                WriteString(writer, item);
            }
        }
        writer.Flush();

        // ToArray copies only the written bytes, not the stream's spare capacity.
        return ms.ToArray();
    }

    public static List<string> DeSerializeList(byte[] message, int index)
    {
        // Reads from offset index to the end of message, so any bytes before index are ignored.
        MemoryStream ms = new MemoryStream(message, index, message.Length - index);
        BinaryReader reader = new BinaryReader(ms);

        int count = reader.ReadInt32();
        // A negative count is the marker SerializeList writes for a null list.
        if (count < 0)
        {
            return null;
        }

        List<string> list = new List<string>();
        for (int i = 0; i < count; i++)
        {
            list.Add(ReadString(reader));
        }

        return list;
    }

    /// <summary>
    /// Writes one string with the same null flag as list items, without a count prefix.
    /// </summary>
    public static byte[] SerializeString(string list)
    {
        MemoryStream ms = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(ms);

        WriteString(writer, list);
        writer.Flush();

        return ms.ToArray();
    }

    public static string DeSerializeString(byte[] message, int index)
    {
        MemoryStream ms = new MemoryStream(message, index, message.Length - index);
        BinaryReader reader = new BinaryReader(ms);

        return ReadString(reader);
    }

    private static void WriteString(BinaryWriter writer, string value)
    {
        // A boolean flag precedes the text so that null survives the round trip; BinaryWriter then
        // prefixes the string with its UTF-8 byte length.
        writer.Write(value != null);
        if (value != null)
        {
            writer.Write(value);
        }
    }

    private static string ReadString(BinaryReader reader)
    {
        // Reads the flag first; false yields null without consuming any string bytes.
        return reader.ReadBoolean() ? reader.ReadString() : null;
    }
}

/*
 * Defines every achievement in one static catalog: a fixed list of one-off achievements and four
 * small groups of recurring achievements, indexed by category. The static constructor builds all
 * arrays once, on first access to the class. The property getters and GetID only read that data.
 * An achievement's position in the main array serves as its numeric ID. The last four one-off
 * entries are built from ColorSets.GetSet and TileSets.GetSet, so those catalogs must already hold
 * the named sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementsSets
{
    /// <summary>
    /// The order of this array matters: GetID returns a position in it, so reordering or inserting
    /// entries changes the ID of every entry after that point.
    /// </summary>
    private static GameAchievement[] achievements;
    private static RecurringAchievement[] recurringComboAchievements;
    private static RecurringAchievement[] recurringPointsAchievements;
    private static RecurringAchievement[] recurringGamesAchievements;
    private static RecurringAchievement[] recurringRoundsAchievements;
    /// <summary>
    /// Maps a category string to its recurring group, so callers can go from a category name to the
    /// matching array.
    /// </summary>
    private static Dictionary<string, RecurringAchievement[]> recurringAchievements;

    /// <summary>
    /// Runs once, before the first use of any member. Building the special entries calls
    /// ColorSets.GetSet, which first runs ColorSets' own static array; that creates every ColorSet,
    /// and each one reads or writes PlayerPrefs.
    /// </summary>
    static AchievementsSets()
    {
        // Single Player:
        // SKU Identifier, 
        // Display name (English), Description (English), type, value, points, google play achievement code, IsHidden
        achievements = new GameAchievement[34] {
            new GameAchievement("ac1", "Learned!", "Complete Tutorial Once", "tutorialPassed", 1, 1, "GPGS_ACHIEVEMENT_ID_AC1"),

            new GameAchievement("ac21", "1st Game!", "Complete your first Game", "TotalGames", 1, 1, "GPGS_ACHIEVEMENT_ID_AC21"),
            new GameAchievement("ac2", "Fresh Meat", "Play 10 games", "TotalGames", 10, 2, "GPGS_ACHIEVEMENT_ID_AC2"),
            new GameAchievement("ac3", "Medium Rare", "Play 50 games", "TotalGames", 50, 5, "GPGS_ACHIEVEMENT_ID_AC3"),
            new GameAchievement("ac4", "Dry Aged", "Play 100 games", "TotalGames", 100, 7, "GPGS_ACHIEVEMENT_ID_AC4"),
            new GameAchievement("ac5", "Beef Jerky", "Play 500 games", "TotalGames", 500, 20, "GPGS_ACHIEVEMENT_ID_AC5"),

            new GameAchievement("ac6", "Expert", "Touch 500 correct tiles", "TotalCorrectTiles", 500, 5, "GPGS_ACHIEVEMENT_ID_AC6"),
            new GameAchievement("ac7", "Sharpshooter", "Touch 1000 correct tiles", "TotalCorrectTiles", 1000, 7, "GPGS_ACHIEVEMENT_ID_AC7"),
            new GameAchievement("ac8", "Marksman", "Touch 3000 correct tiles", "TotalCorrectTiles", 3000, 10, "GPGS_ACHIEVEMENT_ID_AC8"),
            new GameAchievement("ac9", "A.D.D.", "Touch 500 wrong tiles", "TotalWrongTiles", 500, 5, "GPGS_ACHIEVEMENT_ID_AC9"),
            new GameAchievement("ac10", "The Playa", "Correctly Clear 500 rounds", "TotalCorrectRounds", 500, 5, "GPGS_ACHIEVEMENT_ID_AC10"),
            new GameAchievement("ac11", "The Collector", "Correctly Clear 1500 rounds", "TotalCorrectRounds", 1500, 7, "GPGS_ACHIEVEMENT_ID_AC11"),
            new GameAchievement("ac12", "The Grinder", "Correctly Clear 3000 rounds", "TotalCorrectRounds", 3000, 10, "GPGS_ACHIEVEMENT_ID_AC12"),

            new GameAchievement("ac13", "Remeber Renegade?", "Execute 500 Combo", "TotalCombo", 500, 4, "GPGS_ACHIEVEMENT_ID_AC13"),
            new GameAchievement("ac14", "Double Dragon", "Execute 1000 Combo", "TotalCombo", 1000, 8, "GPGS_ACHIEVEMENT_ID_AC14"),
            new GameAchievement("ac15", "All Must GO!", "Fire 200 Max Combo", "TotalComboFired", 200, 4, "GPGS_ACHIEVEMENT_ID_AC15"),

            new GameAchievement("ac16", "Fair Play!", "Complete 50 Sequence Rounds", "TotalCorrectSequenceRounds", 50, 5, "GPGS_ACHIEVEMENT_ID_AC16"),

            new GameAchievement("ac17", "Points!", "Score 20000 points in total", "TotalPoints", 20000, 2, "GPGS_ACHIEVEMENT_ID_AC17"),
            new GameAchievement("ac18", "Sweet Points!", "Score 40000 points in total", "TotalPoints", 40000, 4, "GPGS_ACHIEVEMENT_ID_AC18"),
            new GameAchievement("ac19", "Moar Points!", "Score 100000 points in total", "TotalPoints", 100000, 10, "GPGS_ACHIEVEMENT_ID_AC19"),

            new GameAchievement("ac20", "When?", "Score exatcly 1979 points in a game", "Score1979", 1, 8, "GPGS_ACHIEVEMENT_ID_AC20"),

            // Multy Player:
            new GameAchievement("mp1", "Trying to be Social", "Play your 1st Multi Player Game", "TotalMPgames", 1, 2, "GPGS_ACHIEVEMENT_ID_MP1"),
            new GameAchievement("mp2", "Party Time", "Play a 4 Players Game", "MP4Game", 1, 3, "GPGS_ACHIEVEMENT_ID_MP2"),

            new GameAchievement("mp3", "Shy Guy", "Play 10 Multi Player Games", "TotalMPgames", 10, 4, "GPGS_ACHIEVEMENT_ID_MP3"),
            new GameAchievement("mp4", "Extrovert", "Play 50 Multi Player Games", "TotalMPgames", 50, 10, "GPGS_ACHIEVEMENT_ID_MP4"),
            new GameAchievement("mp5", "Multy Player Swinger", "Play 150 Multi Player Games", "TotalMPgames", 150, 15, "GPGS_ACHIEVEMENT_ID_MP5"),

            new GameAchievement("mp6", "A Taste of Victory", "Win 5 Multi Player Games", "TotalMPwin", 5, 4, "GPGS_ACHIEVEMENT_ID_MP6"),
            new GameAchievement("mp7", "On The Rise", "Win 20 Multi Player Games", "TotalMPwin", 20, 10, "GPGS_ACHIEVEMENT_ID_MP7"),
            new GameAchievement("mp8", "Getting Ahead", "Win 50 Multi Player Games", "TotalMPwin", 50, 15, "GPGS_ACHIEVEMENT_ID_MP8"),
            new GameAchievement("mp9", "Unstoppable", "Win 100 Multi Player Games", "TotalMPwin", 100, 20, "GPGS_ACHIEVEMENT_ID_MP9"),

            // Single Player:
            new GameAchievement("sac1", "???", "I don't know what I'm doing...", true, "totalTutorial", 3, ColorSets.GetSet("Bubblegum"), "GPGS_ACHIEVEMENT_ID_SAC1"),
            new GameAchievement("sac2", "???", "Hit me baby one more time!", true , "HitMeBaby" , 100, TileSets.GetSet("Spooky"), "GPGS_ACHIEVEMENT_ID_SAC2"),
            new GameAchievement("sac3", "???", "Very Early Bird", true, "EarlyBird", 1, TileSets.GetSet("Chakras"), "GPGS_ACHIEVEMENT_ID_SAC3"),
            new GameAchievement("sac4", "???", "Much Fast, Very Furious", true, "MuchFast", 1, ColorSets.GetSet("Orchard"), "GPGS_ACHIEVEMENT_ID_SAC4"),
        };
        // The fourth argument of each entry ("combos") is the same string used as this group's key
        // in recurringAchievements. Only rca1 passes the trailing extra true.
        recurringComboAchievements = new RecurringAchievement[4] {
            new RecurringAchievement("rca1", "Combos in a single Game", "Combos in a Game", "combos", "acSingleGameCombos", 60, 1, true),
            new RecurringAchievement("rca2", "Master Combos", "Master Combos", "combos", "acMasterCombo", 150, 1),
            new RecurringAchievement("rca3", "Perfect Combo", "Perfect Combo", "combos", "acPerfectCombo", 200, 1),
            new RecurringAchievement("rca4", "Good Combo", "Good Combo", "combos", "acGoodCombo", 300, 1)
        };
        // A group of one entry, still kept as an array so every category has the same shape in the
        // dictionary.
        recurringPointsAchievements = new RecurringAchievement[1] {
            new RecurringAchievement("rpa1", "Points  in a single Game", "Points in a Game", "points", "acSingleGamePoints", 3500, 1, true),
        };
        // Its category string "games" must match the dictionary key added below.
        recurringGamesAchievements = new RecurringAchievement[1] {
            new RecurringAchievement("rga3", "Games", "Games Played", "games","acGames", 100, 4)
        };
        // Its category string "rounds" must match the dictionary key added below.
        recurringRoundsAchievements = new RecurringAchievement[1] {
            new RecurringAchievement("rra1", "Rounds", "Rounds Cleared", "rounds", "acRounds", 500, 2),
        };
        // Holds the same array objects as the four fields, not copies, so a change made to an
        // element through one path shows through the other.
        recurringAchievements = new Dictionary<string, RecurringAchievement[]>
        {
            { "combos", recurringComboAchievements },
            { "points", recurringPointsAchievements },
            { "games", recurringGamesAchievements },
            { "rounds", recurringRoundsAchievements },
        };
    }

    /// <summary>
    /// Returns the live array itself, so a caller that writes to it changes the catalog for every
    /// later reader.
    /// </summary>
    public static GameAchievement[] AllAchievements
    {
        get { return achievements; }
    }
    /// <summary>
    /// Returns the live dictionary, so a caller could add or remove categories for everyone.
    /// </summary>
    public static Dictionary<string, RecurringAchievement[]> AllRecurringAchievements
    {
        get { return recurringAchievements; }
    }
    public static RecurringAchievement[] RecurringComboAchievements
    {
        get { return recurringComboAchievements; }
    }
    public static RecurringAchievement[] RecurringPointsAchievements
    {
        get { return recurringPointsAchievements; }
    }
    public static RecurringAchievement[] RecurringGamesAchievements
    {
        get { return recurringGamesAchievements; }
    }
     public static RecurringAchievement[] RecurringRoundsAchievements
    {
        get { return recurringRoundsAchievements; }
    }

    /// <summary>
    /// Equals 34 with the current catalog. It is also the exclusive upper bound for any ID that
    /// GetID returns.
    /// </summary>
    public static int Count
    {
        get { return achievements.Length; }
    }

    /// <summary>
    /// Does a linear search by Code, using ordinal, case-sensitive string equality. It returns the
    /// first matching position, so with duplicate codes the later ones are never found. It returns
    /// -1 on no match, including for null.
    /// </summary>
    public static int GetID(string code)
    {
        for (int i = 0; i < achievements.Length; i++)
        {
            if (achievements[i].Code == code)
            {
                return i;
            }
        }

        return -1;
    }
}

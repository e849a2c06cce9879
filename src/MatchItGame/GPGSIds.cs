/*
 * Collects the identifier strings for the game's leaderboards and achievements as public constants
 * in one static class, so that callers can refer to each one by name instead of repeating its
 * string. The class holds no state and has no methods. Its 51 constants are independent of each
 * other and are not grouped or sorted, so they are found by name and never by position.
 */
namespace MatchItGame
{
    /// <summary>
    /// The class is static and holds only const fields, so it cannot be instantiated and every
    /// value is fixed at compile time. C# copies const values into each assembly that references
    /// them, so an assembly that is not rebuilt after a value changes here keeps using the old
    /// string.
    /// </summary>
    public static class GPGSIds
    {
        /// <summary>
        /// Leaderboard names take the form mode, double underscore, then statistic. The statistics
        /// are hi_scores, hi_combos and multi_player_wins, and the modes are noob, easy, normal,
        /// hard and crazy.
        /// </summary>
        public const string leaderboard_normal__multi_player_wins = "<LEADERBOARD_NORMAL_MULTI_PLAYER_WINS_ID>";
        public const string leaderboard_normal__hi_scores = "<LEADERBOARD_NORMAL_HI_SCORES_ID>";
        public const string leaderboard_easy__hi_combos = "<LEADERBOARD_EASY_HI_COMBOS_ID>";
        /// <summary>
        /// Achievement names have no mode or statistic part. There are 35 of them, declared in
        /// among the 16 leaderboard constants.
        /// </summary>
        public const string achievement_double_dragon = "<ACHIEVEMENT_DOUBLE_DRAGON_ID>";
        public const string achievement_trying_to_be_social = "<ACHIEVEMENT_TRYING_TO_BE_SOCIAL_ID>";
        public const string achievement_the_playa = "<ACHIEVEMENT_THE_PLAYA_ID>";
        public const string achievement_king_of_the_hill = "<ACHIEVEMENT_KING_OF_THE_HILL_ID>";
        public const string leaderboard_crazy__multi_player_wins = "<LEADERBOARD_CRAZY_MULTI_PLAYER_WINS_ID>";
        public const string achievement_getting_ahead = "<ACHIEVEMENT_GETTING_AHEAD_ID>";
        public const string achievement_a_taste_of_victory = "<ACHIEVEMENT_A_TASTE_OF_VICTORY_ID>";
        public const string achievement_beef_jerky = "<ACHIEVEMENT_BEEF_JERKY_ID>";
        public const string achievement_the_collector = "<ACHIEVEMENT_THE_COLLECTOR_ID>";
        public const string leaderboard_crazy__hi_scores = "<LEADERBOARD_CRAZY_HI_SCORES_ID>";
        public const string leaderboard_easy__hi_scores = "<LEADERBOARD_EASY_HI_SCORES_ID>";
        public const string achievement_all_must_go = "<ACHIEVEMENT_ALL_MUST_GO_ID>";
        public const string achievement_on_the_rise = "<ACHIEVEMENT_ON_THE_RISE_ID>";
        public const string achievement_sweet_points = "<ACHIEVEMENT_SWEET_POINTS_ID>";
        public const string achievement_very_early_bird = "<ACHIEVEMENT_VERY_EARLY_BIRD_ID>";
        public const string achievement_remeber_renegade = "<ACHIEVEMENT_REMEBER_RENEGADE_ID>";
        public const string achievement_extrovert = "<ACHIEVEMENT_EXTROVERT_ID>";
        public const string achievement_marksman = "<ACHIEVEMENT_MARKSMAN_ID>";
        public const string achievement_multy_player_swinger = "<ACHIEVEMENT_MULTY_PLAYER_SWINGER_ID>";
        public const string leaderboard_crazy__hi_combos = "<LEADERBOARD_CRAZY_HI_COMBOS_ID>";
        public const string achievement_learned = "<ACHIEVEMENT_LEARNED_ID>";
        /// <summary>
        /// total is the only mode outside the five per-mode sets, and it appears only with
        /// multi_player_wins. That statistic therefore has six boards, while hi_scores and
        /// hi_combos have five each.
        /// </summary>
        public const string leaderboard_total__multi_player_wins = "<LEADERBOARD_TOTAL_MULTI_PLAYER_WINS_ID>";
        public const string leaderboard_noob__multi_player_wins = "<LEADERBOARD_NOOB_MULTI_PLAYER_WINS_ID>";
        public const string achievement_fair_play = "<ACHIEVEMENT_FAIR_PLAY_ID>";
        public const string achievement_1st_game = "<ACHIEVEMENT_1ST_GAME_ID>";
        public const string achievement_unstoppable = "<ACHIEVEMENT_UNSTOPPABLE_ID>";
        public const string achievement_i_dont_know_what_im_doing = "<ACHIEVEMENT_I_DONT_KNOW_WHAT_IM_DOING_ID>";
        public const string achievement_when = "<ACHIEVEMENT_WHEN_ID>";
        public const string achievement_hit_me_baby_one_more_time = "<ACHIEVEMENT_HIT_ME_BABY_ONE_MORE_TIME_ID>";
        public const string leaderboard_hard__multi_player_wins = "<LEADERBOARD_HARD_MULTI_PLAYER_WINS_ID>";
        public const string achievement_party_time = "<ACHIEVEMENT_PARTY_TIME_ID>";
        public const string achievement_shy_guy = "<ACHIEVEMENT_SHY_GUY_ID>";
        public const string achievement_much_fast_very_furious = "<ACHIEVEMENT_MUCH_FAST_VERY_FURIOUS_ID>";
        public const string achievement_points = "<ACHIEVEMENT_POINTS_ID>";
        public const string achievement_add = "<ACHIEVEMENT_ADD_ID>";
        public const string achievement_moar_points = "<ACHIEVEMENT_MOAR_POINTS_ID>";
        public const string achievement_medium_rare = "<ACHIEVEMENT_MEDIUM_RARE_ID>";
        public const string achievement_dry_aged = "<ACHIEVEMENT_DRY_AGED_ID>";
        public const string achievement_sharpshooter = "<ACHIEVEMENT_SHARPSHOOTER_ID>";
        public const string leaderboard_hard__hi_combos = "<LEADERBOARD_HARD_HI_COMBOS_ID>";
        public const string achievement_fresh_meat = "<ACHIEVEMENT_FRESH_MEAT_ID>";
        public const string leaderboard_noob__hi_scores = "<LEADERBOARD_NOOB_HI_SCORES_ID>";
        public const string leaderboard_noob__hi_combos = "<LEADERBOARD_NOOB_HI_COMBOS_ID>";
        public const string leaderboard_normal__hi_combos = "<LEADERBOARD_NORMAL_HI_COMBOS_ID>";
        public const string achievement_the_grinder = "<ACHIEVEMENT_THE_GRINDER_ID>";
        public const string leaderboard_easy__multi_player_wins = "<LEADERBOARD_EASY_MULTI_PLAYER_WINS_ID>";
        public const string achievement_expert = "<ACHIEVEMENT_EXPERT_ID>";
        /// <summary>
        /// Renaming any of these fields breaks every reference to it at compile time, so a rename
        /// must be made everywhere at once. Changing only a value compiles cleanly and does not
        /// show up as an error.
        /// </summary>
        public const string leaderboard_hard__hi_scores = "<LEADERBOARD_HARD_HI_SCORES_ID>";
    }
}

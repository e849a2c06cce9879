/*
 * Tracks one achievement whose unlocked and achieved flags persist in PlayerPrefs under keys built
 * from its code, with an optional coin, tile set or color set reward. Each constructor reads both
 * flags back at creation. Unlock writes both flags, reports completion to the social platform when
 * signed in, grants coins unless secret and plays a sound; Lock only clears them locally. Progress
 * compares a separate counter pref against the goal.
 */
using UnityEngine;

public class GameAchievement {

	private string code;
	private string name;
	private string description;
	private string pref;
	private string socialID;
	private int reward;
	private bool unlocked;
	private int prefValue;
	private bool secret;
	private bool achieved;

	private bool csr;
	private bool tsr;
	private ColorSet rewardcolorset;
	private TileSet rewardtilerset;

	/// <summary>
	/// Only this constructor sets a coin reward; the others leave reward at 0 and mark the reward
	/// kind through csr or tsr instead.
	/// </summary>
	public GameAchievement(string c, string n, string d, string p, int v, int r, string sid){
						code = c;
						name = n;
						description = d;
						pref = p;
						prefValue = v;
						reward = r;
						// Must follow the code assignment, since both checks build their
						// PlayerPrefs keys from code.
						unlocked = CheckAchievement();
						achieved = CheckAchievementAchieved();
						secret = false;
						socialID = sid;
	}
	
	public GameAchievement(string c, string n, string d, bool s, string p, int v, string sid){
						code = c;
						name = n;
						description = d;
						secret = s;
						pref = p;
						prefValue = v;
						unlocked = CheckAchievement();
						achieved = CheckAchievementAchieved();
						socialID = sid;
	}

	public GameAchievement(string c, string n, string d, bool s, string p, int v, TileSet r, string sid){
						code = c;
						name = n;
						description = d;
						secret = s;
						pref = p;
						prefValue = v;
						unlocked = CheckAchievement();
						achieved = CheckAchievementAchieved();
						tsr = true;
						rewardtilerset = r;
						socialID = sid;
	}

	public GameAchievement(string c, string n, string d, bool s, string p, int v, ColorSet r, string sid){
						code = c;
						name = n;
						description = d;
						secret = s;
						pref = p;
						prefValue = v;
						unlocked = CheckAchievement();
						achieved = CheckAchievementAchieved();
						csr = true;
						rewardcolorset = r;
						socialID = sid;
	}

	#region Achievement

	/// <summary>
	/// A missing key is written as 0 as a side effect; any stored value other than 1 counts as
	/// locked.
	/// </summary>
	public bool CheckAchievement(){
				if(!PlayerPrefs.HasKey("achievement_unlocked_" + code))
					PlayerPrefs.SetInt("achievement_unlocked_" + code, 0);

				if(PlayerPrefs.GetInt("achievement_unlocked_" + code) == 1)
					return true;
				
				return false;
	}

	public bool CheckAchievementAchieved(){
				if(!PlayerPrefs.HasKey("achievement_achieved_" + code))
					PlayerPrefs.SetInt("achievement_achieved_" + code, 0);

				if(PlayerPrefs.GetInt("achievement_achieved_" + code) == 1)
					return true;
				
				return false;
	}

	/// <summary>
	/// Divides the counter pref by the goal and caps at 1: counter 3 with goal 10 gives 0.3,
	/// counter 15 gives 1. With goal 0, counter 0 hits the equality test and counter 5 gives
	/// infinity, which the cap turns into 1.
	/// </summary>
	public float Progress{ get { 
			if(PlayerPrefs.GetInt(pref) == this.prefValue) return 1f; 
			float progress = (float)PlayerPrefs.GetInt(pref) / (float)prefValue;
			return progress >= 1 ? 1 : progress;

		} }

	/// <summary>
	/// The guard reads the stored flag rather than the field, so repeated calls grant coins and
	/// report only once per saved unlock.
	/// </summary>
	public void Unlock(){
				if(PlayerPrefs.GetInt("achievement_unlocked_" + code) == 1)
					return;

				PlayerPrefs.SetInt("achievement_unlocked_" + code, 1);
				PlayerPrefs.SetInt("achievement_achieved_" + code, 1);

				UnlockPlayServices();
				if(!secret) CoinSystem.instance.Add(reward);
				AudioSystem.instance.PlayAudio( AudioSystem.instance.unlockAchievement );
				unlocked = true;
				achieved = true;
	}

	public void UnlockPlayServices(){
				if(Social.localUser.authenticated){
					//add achievement progress on google play games service
					Social.ReportProgress(socialID, 100.0f, (bool success) => {
							if(success){
								Debug.Log("Achievement unlocked:  " + name + " " + description);
							}else {
								Debug.Log("Achievement log failed.");
							}
					});
				}
	}

	public void Lock(){
				PlayerPrefs.SetInt("achievement_unlocked_" + code, 0);
				PlayerPrefs.SetInt("achievement_achieved_" + code, 0);
				unlocked = false;
				achieved = false;
	}
	
	#endregion
	
	#region Accessors

		public string Name {  get { return name; } }

		public string Description { get { return description; } }

		public string Code { get { return code; } }
		
		public int Reward { get { return reward; } }
		
		public bool IsSecret { get { return secret; } }
		
		public string Preference { get { return pref; } }
		
		public int Goal { get { return prefValue;} }

		public string SocialID { get { return socialID; } }

		/// <summary>
		/// The setter changes only the field; Achieved writes the pref only when set true, so
		/// setting it false leaves the saved flag as it was.
		/// </summary>
		public bool IsUnlocked { get { return unlocked; } set { unlocked = value; } }

		public bool Achieved { get { return achieved; } set { achieved = value; 
								if(value) PlayerPrefs.SetInt("achievement_achieved_" + code, 1);
							   } }

		public bool IsRewardColorSet { get { return csr; } }

		public bool IsRewardTileSet { get { return tsr; } }

		public ColorSet RewardColorSet { get { return rewardcolorset; } }

		public TileSet RewardTileSet { get { return rewardtilerset; } }

		/// <summary>
		/// Returns -1 when the user is not signed in, otherwise 1 or 0 from the Google Play Games
		/// record for socialID.
		/// </summary>
		public int IsPlayUnlocked {  get { 

				if(!Social.localUser.authenticated)
					return -1;

				return GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement(socialID).IsUnlocked ? 1 : 0;
			}
		}

	#endregion
}

/// <summary>
/// An achievement that pays its reward each time its counter reaches the goal; the counter is the
/// preference named by pref, and single-game ones start again with every game.
/// </summary>
public class RecurringAchievement {

	private string code;
	private string name;
	private string description;
	private string key;
	private string pref;
	private int goal;
	private int reward;
	private bool singleGame;

	public RecurringAchievement(string c, string n, string d, string k, string p, int g, int r, bool s = false){
		code = c;
		name = n;
		description = d;
		key = k;
		pref = p;
		goal = g;
		reward = r;
		singleGame = s;
	}

	public string Code { get { return code; } }

	public string Description { get { return description; } }

	public string Preference { get { return pref; } }

	public int Goal { get { return goal; } }

	public int Reward { get { return reward; } }

	public bool IsSingleGame { get { return singleGame; } }
}

/*
 * Shows and ranks multiplayer scores, one UI row per connected player. Rows are registered in
 * OnEnable in connected-list order. MPManager then feeds increments and final totals into AddScore
 * and UpdateScore, which re-sort the ranking and reorder the rows. RemovePlayer drops a leaver and
 * ends the match once too few players remain.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

public class MPScore : MonoBehaviour {

    public UnityEngine.UI.Text[] PlayersNames = new UnityEngine.UI.Text[4];
    public UnityEngine.UI.Text[] PlayersScores = new UnityEngine.UI.Text[4];
    public GameObject[] Containers = new GameObject[4];
    /// <summary>
    /// The score arrays and rows are indexed by position in mPlayersID. mPlayerRank maps each id to
    /// its score and is rebuilt in descending score order, so its key order is the ranking.
    /// </summary>
    public int[] mGameScore = new int[4];

    public List<string> mPlayersID = new List<string>(4);
    public Dictionary<string, int> mPlayerRank = new Dictionary<string, int>(4);
    public static MPScore instance;
    public Text MyRank;

    // Use this for initialization
    void Start()
    {
        instance = this;   
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Ids are added only once, so re-enabling keeps earlier scores, and new entries start from the
    /// first slot's score. A four-player match is recorded in PlayerPrefs.
    /// </summary>
    void OnEnable()
    {
        if (GameControls.MultiPlayer)
        {
            foreach (GameObject c in Containers)
                c.SetActive(false);
            if (MPManager.Instance.GetPlayers().Count == 4)
            {
                PlayerPrefs.SetInt("MP4Game", 1);
            }
            for (int i = 0; i < MPManager.Instance.GetPlayers().Count; i++)
            {
                Containers[i].SetActive(true);
                PlayersNames[i].text = (MPManager.Instance.GetPlayers()[i].ParticipantId == MPManager.Instance.MyParticipantId ? "You" : MPManager.Instance.GetPlayers()[i].DisplayName );
                if (!mPlayersID.Contains(MPManager.Instance.GetPlayers()[i].ParticipantId)) {
                    mPlayersID.Add(MPManager.Instance.GetPlayers()[i].ParticipantId);
                    mPlayerRank.Add(MPManager.Instance.GetPlayers()[i].ParticipantId, mGameScore[0]);
                }
            }

        }
    }

    /// <summary>
    /// Sets an absolute total, unlike AddScore; an unknown id still triggers a re-sort. The sort is
    /// stable, so tied players keep their previous order.
    /// </summary>
    public void UpdateScore(string participantID, int score)
    {
        int index = mPlayersID.IndexOf(participantID);
        if (index >= 0)
        {
            mGameScore[mPlayersID.IndexOf(participantID)] = score;
            mPlayerRank[participantID] = score;
            PlayersScores[index].text = mGameScore[index].ToString();
        }
        mPlayerRank = mPlayerRank.OrderByDescending(x => x.Value).ToDictionary(x => x.Key, x => x.Value);

        UpdateMyRank();
        ReorderScores();
    }

    public void AddScore(string participantID, int score)
    {
        int index = mPlayersID.IndexOf(participantID);
        if (mPlayerRank.ContainsKey(participantID))
        {
            mGameScore[mPlayersID.IndexOf(participantID)] += score;
            mPlayerRank[participantID] += score;
            PlayersScores[index].text = mGameScore[index].ToString();
        }
        mPlayerRank = mPlayerRank.OrderByDescending(x => x.Value).ToDictionary(x => x.Key, x => x.Value);
        UpdateMyRank();
        ReorderScores();
    }

    /// <summary>
    /// Rank is key position plus one, so an id that isn't ranked gives 0.
    /// </summary>
    public int GetMyRank()
    {
        return mPlayerRank.Keys.ToList().IndexOf(MPManager.Instance.MyParticipantId) + 1;//Rank for each player starts at 1
    }
    public int GetRank(string participantID)
    {
        return mPlayerRank.Keys.ToList().IndexOf(participantID) + 1;
    }
    public int GetRankPos(string participantID)
    {
        return mPlayerRank.Keys.ToList().IndexOf(participantID);
    }

    /// <summary>
    /// A draw when my score ties the top score. Example: with scores 10, 10 and 4, either player on
    /// 10 gets a draw. Needs at least two ranked players.
    /// </summary>
    public bool DrawGame()
    {
        if (GetMyRank() == 1)//is my rank 1
        {
            if (mPlayerRank.ElementAt(0).Value == mPlayerRank.ElementAt(1).Value)//first element value is as same as the second. The first can be mine
            {
                return true;
            }
        }
        else if (mPlayerRank.ElementAt(GetMyRank()-1).Value == mPlayerRank.ElementAt(0).Value)//if my rank is not 1 but my score is the same as the rank 1 score
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Any rank outside 0-4 gives an empty string.
    /// </summary>
    public string GetRankString(int rank)
    {
        string s = string.Empty;
        switch (rank)
        {
            case 1:
                s = "1st";
                break;
            case 2:
                s = "2nd";
                break;
            case 3:
                s = "3rd";
                break;
            case 4:
                s = "4th";
                break;
            case 0:
                s = "Draw";
                break;
        }
        return s;
    }

    public void UpdateMyRank()
    {
        MyRank.text = GetRankString(GetMyRank());
    }

    /// <summary>
    /// Moves each row to its rank position, then toggles the layout group so it lays the rows out
    /// again.
    /// </summary>
    public void ReorderScores()
    {
        for (int i = 0; i < mPlayersID.Count; i++)
        {
            Containers[i].transform.SetSiblingIndex(GetRankPos(mPlayersID[i]));
        }
        gameObject.GetComponent<VerticalLayoutGroup>().enabled = false;
        gameObject.GetComponent<VerticalLayoutGroup>().enabled = true;
    }

    public void RemovePlayer(string participantID)
    {
        int index = mPlayersID.IndexOf(participantID);
        if (index >= 0)
        {
            GameMessages.instance.ShowAlert(PlayersNames[index].text + " left the game!", 0.8f);
            mGameScore[index] = 0;
            PlayersScores[index].text = "--";
            // A player who left no longer ranks.
            mPlayerRank.Remove(participantID);
            UpdateMyRank();
        }
        //Check if game is over
        if (MPManager.Instance.GetPlayers().Count < 2 || GameControls.LastPing.Count == 0)
        {
            // Reached when fewer than two players remain connected or no pings are on record. Play
            // time is saved, and the menu scene loads two seconds later.
            GameSettings.instance.IncremetTotalPlayTime(TotalTimer.instance.EffectiveTime);
            GameMessages.instance.ShowAlert("All Players are gone!\n No Winner this time!!", 2f);
            Invoke("MainMenu", 2f);
        }
    }

    /// <summary>
    /// Called by Invoke from RemovePlayer.
    /// </summary>
    void MainMenu()
    {
        MPManager.Instance.CleanUp();
        Application.LoadLevel("Game Board MultiPlayer");
    }
    
}

/*
 * Runs one real-time Google Play Games match through a single static instance, which is also the
 * room listener. The static creators build a fresh instance and hand it to the room API, whose
 * callbacks drive setup. Once the room connects, the master sends the settings and fifteen opening
 * rounds. Every peer reports ready once both have arrived, and the master starts everyone when all
 * slots are ready. Each message is a byte array with a version byte, then a type byte that
 * OnRealTimeMessageReceived switches on. If the master leaves, the first connected participant
 * takes over and resyncs the round count with the others.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using System.Linq;
using System;


public class MPManager : RealTimeMultiplayerListener {


    private const int dataVersion = 1;

    private const int QuickGameOpponents = 1;
    private const int GameVariant = 0;
    private const int MinOpponents = 1, MaxOpponents = 3;

    //Timing parameters
    private const float FakeProgressSpeed = 1.0f;
    private const float MaxFakeProgress = 30;

	public List<Participant> Players;

	/// <summary>
	/// Ready and done flags are indexed by position in Players, the same order GetPlayerPos uses.
	/// Four slots cover the host plus MaxOpponents.
	/// </summary>
	private bool[] ReadyPlayers = new bool[4]{false,false,false,false};
	public bool[] DonePlayers = new bool[4]{false,false,false,false};
    public string MasterID = string.Empty;

    public enum MPState {
		NotStarted, SettingUp, Connecting, Waiting, HostingLobby, Playing, Finished, Failed, Aborted, Disconnected
	};

	private MPState mMPState;
	/// <summary>
	/// mSetupState and mRoundsState each become Finished when the settings or the opening rounds
	/// are in, and AmIReady needs both.
	/// </summary>
	private MPState mSetupState;
	private MPState mRoundsState;

    /// <summary>
    /// RoundsSent counts rounds the master has generated and is the index of the next top-up round.
    /// RoundsReceived counts rounds this peer has stored.
    /// </summary>
    public int RoundsSent;
    public int RoundsReceived;

    /// <summary>
    /// Used by a master during a handover: LastRoundReceived counts the 76 reports from peers, and
    /// MinLastRoundReceived holds the lowest count reported, with 0 meaning not yet seeded.
    /// </summary>
    private int LastRoundReceived;
    private int MinLastRoundReceived;
	private float mRoomSetupProgress;
	private int mFinishRank;
	private float mRoomSetupStartTime;

	/// <summary>
	/// Private, so instances only come from the static creators, each of which replaces sInstance.
	/// </summary>
	private MPManager() {
		mRoomSetupStartTime = Time.time;
		
        RoundsSent = 0;
        RoundsReceived = 0;
        LastRoundReceived = 0;
        MinLastRoundReceived = 0;
        MasterID = string.Empty;

		mRoomSetupProgress = 0.0f;
		mFinishRank = 0;
		showingWaitingRoom = false;
		masterPlayer = false;
        quickGame = false;
        scoreIndex = 0;
	}

	private static MPManager sInstance = null;

    /// <summary>
    /// Quick games don't fix the master at creation; SetupGame elects it from player order once
    /// connected. Exactly one opponent is requested.
    /// </summary>
    public static void CreateQuickGame(uint gameVariant) {
        sInstance = new MPManager();
        sInstance.quickGame = true;
        PlayGamesPlatform.Instance.RealTime.CreateQuickGame(
			MinOpponents, MinOpponents, gameVariant, sInstance);
	}

	/// <summary>
	/// The player who sends invitations is master from the start.
	/// </summary>
	public static void CreateWithInvitationScreen(uint gameVariant) {
		sInstance = new MPManager ();
		sInstance.MasterPlayer = true;
		PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen(MinOpponents, MaxOpponents, gameVariant, sInstance);
	}

	/// <summary>
	/// Players who join by invitation start as non-master; case 73 later records who the master is.
	/// </summary>
	public static void AcceptFromInbox() {
		sInstance = new MPManager ();
		PlayGamesPlatform.Instance.RealTime.AcceptFromInbox(sInstance);
		sInstance.MasterPlayer = false;

	}

	public static void AcceptInvitation(string invitationId) {
		sInstance = new MPManager ();
		PlayGamesPlatform.Instance.RealTime.AcceptInvitation (invitationId, sInstance);
		sInstance.MasterPlayer = false;

	}

	public static MPManager Instance {
		get { return sInstance; }
	}

	public bool MasterPlayer { 
		get { return masterPlayer; }
		set { masterPlayer = value;}
	}

	public string MyParticipantId { get { return PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId; } }

	public Participant GetSelf() {
		return PlayGamesPlatform.Instance.RealTime.GetSelf();
	}

    /// <summary>
    /// Refreshes Players as a side effect, so a later GetPlayerPos uses the current connected list.
    /// Returns -1 when self isn't in it.
    /// </summary>
    private int GetMyPos()
    {
        Players = GetPlayers();
        return Players.IndexOf(GetSelf());
    }

	public List<Participant> GetPlayers() {
		return PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
	}

    private Participant GetPlayer(string participantId)
    {
        return PlayGamesPlatform.Instance.RealTime.GetParticipant(participantId);
    }

    /// <summary>
    /// Returns -1 before SetupGame has filled Players, or when the sender isn't in it. Callers drop
    /// messages with a negative position.
    /// </summary>
    private int GetPlayerPos(string participantId)
    {
        if (Players == null)
            return -1;
        return Players.IndexOf(GetPlayer(participantId));
    }

    /// <summary>
    /// Master is whoever sits first in the connected list, so every peer reaches the same choice
    /// without a vote. A new master announces itself (77). After a handover (first is false), each
    /// other peer sends its RoundsReceived (76) so the master can find the round they all share.
    /// </summary>
    private void SetMaster(bool first)
    {
        sInstance.MasterPlayer = GetMyPos() == 0;
        if (sInstance.MasterPlayer)
        {
            BroadCastImMaster();
            MasterID = MyParticipantId;
        }
        if (!first && !sInstance.MasterPlayer) {
            BroadCastLastReceivedRound();
        }
    }

    private void SetMaster()
    {
        SetMaster(false);
    }

    /// <summary>
    /// Rewinds the send index to the lowest count any peer reported, tells peers to adopt it (78),
    /// then clears the handover tallies. Example: if peers report 17 and 18, RoundsSent becomes 17,
    /// and the next top-up resends from index 17.
    /// </summary>
    private void SetMasterValues(){
        RoundsSent = MinLastRoundReceived;
        BroadCastNewLastRoundReceived();

        MinLastRoundReceived = 0;
        LastRoundReceived = 0;
    }
 
	/// <summary>
	/// Runs once on connection. The master marks itself ready, sends the settings (time 0 in quick
	/// games), locks the sliders, sends the opening rounds and calls AmIReady. Other players only
	/// record the roster and wait for messages 73 and 72.
	/// </summary>
	private void SetupGame() {
        MPMenu.instance.MPStartText.text = "Connected!";

		mMPState = MPState.SettingUp;
		Players = GetPlayers ();

        ReadyPlayers = new bool[4];
        DonePlayers = new bool[4];

        // Own position in the connected list, reused as this player's score slot.
        scoreIndex = Players.IndexOf(GetSelf());

        if (quickGame) 
        {
            SetMaster(true);
        }
		else if(sInstance.MasterPlayer) {
            BroadCastImMaster();
            MasterID = MyParticipantId;
		}
        // Appends the other players' names to whatever the label already holds.
        string temp = MPMenu.instance.Participants.text;
        for (int i = 0; i < Players.Count; i++)
        {
            if (Players[i].ParticipantId != MyParticipantId)
                temp += ", " + Players[i].DisplayName;
        }
        MPMenu.instance.Participants.text = temp;

        if (sInstance.MasterPlayer) 
		{
			mMPState = MPState.HostingLobby;

			mSetupState = MPState.HostingLobby;
			mRoundsState = MPState.HostingLobby;

            ReadyPlayers[Players.IndexOf(GetSelf())] = true;
            BroadCastGamesSettings(GameSettings.instance.MultyPlayerDifficulty, (quickGame ? 0 : GameSettings.instance.MultyPlayerTime), TileSets.GetIndex(GameSettings.instance.MultyPlayerTileSet), ColorSets.GetIndex(GameSettings.instance.MultyPlayerColorSet));

            //Update UI
            MPMenu.instance.TileSetText.text = "Tile Set:\n" + TileSets.GetSet(GameSettings.instance.MultyPlayerTileSet).Name;
            MPMenu.instance.ColorSetText.text = "Color Set:\n" + ColorSets.GetSet(GameSettings.instance.MultyPlayerColorSet).Name;

            MPMenu.instance.ColorSetSlider.interactable = false;
            MPMenu.instance.TileSetSlider.interactable = false;
            MPMenu.instance.DifficultySlider.interactable = false;
            MPMenu.instance.GameTimeSlider.interactable = false;

            mSetupState = MPState.Finished;

            BroadCastHostGamesRounds(GameSettings.instance.MultyPlayerDifficulty);

            mRoundsState = MPState.Finished;

			// Both stages were set to Finished above, so the master reports ready at once.
			AmIReady ();
		}
	}

  

	/// <summary>
	/// Setup only runs on success; a failed room just stays Failed.
	/// </summary>
	public void OnRoomConnected(bool success) {
        if (success) {
            mMPState = MPState.Playing;
            SetupGame();
		} else {
			mMPState = MPState.Failed;
		}
	}

	public void OnPeersConnected(string[] participantIds) {
    }

	public void OnParticipantLeft(Participant participant) {
	}

	/// <summary>
	/// A room left before the match reached Finished is marked Aborted. CleanUp then leaves the
	/// room if this is still the live instance.
	/// </summary>
	public void OnLeftRoom()
	{
		if (mMPState != MPState.Finished)
		{
			mMPState = MPState.Aborted;

		}
		if (sInstance != null)
		{
			CleanUp();
		}
	}

    /// <summary>
    /// Every leaver is reported to GameControls. If the master left, a new one is elected from the
    /// remaining connected list.
    /// </summary>
    public void OnPeersDisconnected(string[] participantIds) {
        foreach (string participantId in participantIds)
        {
            GameControls.MPPlayerLeftGame(participantId);
            if (participantId == MasterID)
            {
                SetMaster();
            }
        }
    }


    /// <summary>
    /// Leaving the room and clearing sInstance happen only while an instance is live, so a second
    /// call only resets the counters.
    /// </summary>
    public void CleanUp()
    {
        if (sInstance != null)
        {
            PlayGamesPlatform.Instance.RealTime.LeaveRoom();
            mMPState = MPState.Disconnected;
            sInstance = null;
        }

        RoundsSent = 0;
        RoundsReceived = 0;
        LastRoundReceived = 0;
        MinLastRoundReceived = 0;
        MasterID = string.Empty;

        mRoomSetupProgress = 0.0f;
        mFinishRank = 0;
        showingWaitingRoom = false;
        masterPlayer = false;
        quickGame = false;
        scoreIndex = 0;
    }

	private bool showingWaitingRoom = false;

	/// <summary>
	/// Shows the platform waiting room once per instance, and never for quick games.
	/// </summary>
	public void OnRoomSetupProgress(float percent) {
		mRoomSetupProgress = percent;
		if (!showingWaitingRoom && !quickGame)
		{
			showingWaitingRoom = true;
			PlayGamesPlatform.Instance.RealTime.ShowWaitingRoomUI();
		}
	}

    /// <summary>
    /// Byte 0 carries the data version and is not checked; byte 1 selects the handler. Each case
    /// checks the length it reads, and unknown types are ignored.
    /// </summary>
    public void OnRealTimeMessageReceived (bool isReliable, string senderId, byte[] data)
	{
		if (data == null || data.Length < 2)
			return;
		switch (data[1]) 
		{
		// Score increment: a 32-bit int at bytes 2-5, added to the sender's total.
		case 65:
			if (data.Length < 6) break;
			MPScore.instance.AddScore (senderId, BitConverter.ToInt32(data, 2));
			break;
		// Keep-alive: records when the sender was last heard from.
		case 66:
			GameControls.LastPing [senderId] = Time.time;
			break;
		// Final score: marks the sender done and sets its total. Once every connected slot is
		// done, the game-over scores are refreshed.
		case 70:
			if (data.Length < 6) break;
			int donePos = GetPlayerPos (senderId);
			if (donePos < 0 || donePos >= DonePlayers.Length) break;
			DonePlayers [donePos] = true;
			MPScore.instance.UpdateScore (senderId, BitConverter.ToInt32(data, 2));
			if (AllSame (DonePlayers, true)) 
			{
				UIMPGameOver.instance.UpdateScores();
			}
			break;
        // Start signal from the master; the master itself starts in BroadCastTimeToPlay instead.
        case 71:
            if (sInstance.MasterPlayer) break;
            StartGame();
            break;
        // Opening round: byte 2 is its index and the payload starts at byte 3. The fifteenth
        // arrival finishes the rounds stage, matching the fifteen the master sends.
        case 72:
            if (data.Length < 3) break;
            string round = RoundsGenerator.DeSerializeString(data, 3);
            RoundsReceived++;
            GameSettings.instance.AddMPRound(data[2], round);
            if (RoundsReceived == 15) {
                mRoundsState = MPState.Finished;
                AmIReady();
            }
            break;
        // Settings from the master: difficulty, time, and tile and color set indexes, which are
        // bounds-checked before lookup. The sender is taken as master, and the settings stage is
        // finished.
        case 73:
            if (data.Length < 6) break;
            if (data[4] >= TileSets.AllSets.Count() || data[5] >= ColorSets.AllSets.Count()) break;
            MasterID = senderId;
            GameSettings.instance.MultyPlayerDifficulty = data[2];
            GameSettings.instance.MultyPlayerTime = data[3];
            GameSettings.instance.MultyPlayerTileSet = TileSets.AllSets[(int)data[4]].Name;
            GameSettings.instance.MultyPlayerColorSet = ColorSets.AllSets[(int)data[5]].Name;

            //Update UI
            MPMenu.instance.TileSetText.text = "Tile Set:\n" + TileSets.GetSet(GameSettings.instance.MultyPlayerTileSet).Name;
            MPMenu.instance.ColorSetText.text = "Color Set:\n" + ColorSets.GetSet(GameSettings.instance.MultyPlayerColorSet).Name;

            mSetupState = MPState.Finished;
            AmIReady();
            break;
        // Handover report, handled only by the master: a peer's round count in two bytes, keeping
        // the lowest. Example: with 20 stored rounds, the minimum seeds at 19. Reports of 17 and
        // 18 leave 17, and with three players the second report triggers SetMasterValues.
        case 76:
            if (!sInstance.MasterPlayer) return;
            if (data.Length < 4) break;
            int lastRound = BitConverter.ToInt16(data, 2);
            if (MinLastRoundReceived == 0) {
                MinLastRoundReceived = GameSettings.instance.MultyPlayerRounds.Count(x => x != null) -1;
            }
            Debug.Log("MinLasROund " + MinLastRoundReceived);
            LastRoundReceived++;
            Debug.Log ("LastRoundReceived " + LastRoundReceived + " from " + senderId);
            MinLastRoundReceived = lastRound < MinLastRoundReceived ? lastRound : MinLastRoundReceived;
            Debug.Log("New MinLasROund " + lastRound + " " + MinLastRoundReceived + " from " + senderId);
            Players = GetPlayers();
            if (LastRoundReceived == Players.Count - 1)
            {
                SetMasterValues();
            }
            break;
        // Master announcement: only records the sender's id.
        case 77:
            MasterID = senderId;
            break;
        // New round count from the master after a handover. Peers overwrite RoundsReceived with it
        // so later top-ups line up.
        case 78:
            if (sInstance.MasterPlayer) break;
            if (data.Length < 4) break;
            Debug.Log("***** Received: New round received: " + BitConverter.ToInt16(data, 2));
            RoundsReceived = BitConverter.ToInt16(data, 2);
            break;
        // Ready report. When the master sees every connected slot ready, it starts the match.
        case 80:
			int readyPos = GetPlayerPos (senderId);
			if (readyPos < 0 || readyPos >= ReadyPlayers.Length) break;
			ReadyPlayers [readyPos] = true;
			if (sInstance.MasterPlayer && AllSame (ReadyPlayers, true)) {
				BroadCastTimeToPlay ();
			}
			break;
        // Top-up round: a 16-bit index at bytes 2-3 and the payload from byte 4, stored at that
        // index.
        case 82:
            if (data.Length < 4) break;
            string round2 = RoundsGenerator.DeSerializeString(data, 4);
            RoundsReceived++;
            GameSettings.instance.AddMPRound(BitConverter.ToInt16(data, 2), round2);
            break;
        default:
            break;
        }
    }

    /// <summary>
    /// The packet is the two header bytes plus the score's four BitConverter bytes, matching the
    /// read in case 65.
    /// </summary>
    public void BroadCastIncrementMyScore(int score)
	{
		List<byte> bytes = new List<byte>(6);
		bytes.Add ((byte)dataVersion);
		bytes.Add ((byte)65);
        bytes.AddRange(BitConverter.GetBytes(score));

        byte[] packet = bytes.ToArray();
		PlayGamesPlatform.Instance.RealTime.SendMessageToAll (true, packet);
    }

    /// <summary>
    /// Only the two header bytes matter, since case 66 reads nothing past byte 1.
    /// </summary>
    public void BroadCastAlivePing()
    {
        byte[] packet = new byte[6];
        packet[0] = dataVersion;
        packet[1] = (byte)66;
        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, packet);
    }

	/// <summary>
	/// Sets its own done slot here; peers set it when case 70 arrives.
	/// </summary>
	public void BroadCastFinalScore(int finalScore)
	{
		List<byte> bytes = new List<byte>(6);
		bytes.Add ((byte)dataVersion);
		bytes.Add ((byte)70);
		bytes.AddRange(BitConverter.GetBytes(finalScore));

		DonePlayers [Players.IndexOf (GetSelf ())] = true;
		byte[] packet = bytes.ToArray();
		PlayGamesPlatform.Instance.RealTime.SendMessageToAll (true, packet);
	}

	/// <summary>
	/// Only the master sends the start signal, and it then starts its own game directly.
	/// </summary>
	private void BroadCastTimeToPlay() {
		if(!sInstance.MasterPlayer)
			return;
        MPMenu.instance.MPStartText.text = "Ready!!!";
        byte[] packet = new byte[2];
		packet[0] = dataVersion;
		packet[1] = (byte) 71;
		PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, packet);
		StartGame ();
	}

    /// <summary>
    /// Sends fifteen rounds with one-byte indexes 0-14 and stores each one locally, so the master's
    /// list matches what peers build in case 72. RoundsSent ends at 15, the index of the first
    /// top-up.
    /// </summary>
    private void BroadCastHostGamesRounds(int diff)
    {
        if (!sInstance.MasterPlayer)
            return;
        byte[] packet;
        for (int i = 0; i < 15; i++)
        {
            byte[] bytes = RoundsGenerator.GenerateRound(diff);
            packet = new byte[bytes.Length + 3];
            packet[0] = dataVersion;
            packet[1] = (byte)72;
            packet[2] = (byte)i;
            bytes.CopyTo(packet, 3);
            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, packet);
            RoundsSent++;
            GameSettings.instance.AddMPRound(i, RoundsGenerator.DeSerializeString(bytes, 0));
        }
    }
    /// <summary>
    /// Shared buffer, rewritten on each call. Each value is cast to one byte, so values above 255
    /// wrap.
    /// </summary>
    byte[] gameSetupPacket = new byte[6];
    private void BroadCastGamesSettings(int diff, int gTime, int tS, int cS)
    {
        if (!sInstance.MasterPlayer)
            return;
        gameSetupPacket[0] = dataVersion;
        gameSetupPacket[1] = (byte)73;
        gameSetupPacket[2] = (byte)diff;
        gameSetupPacket[3] = (byte)gTime;
        gameSetupPacket[4] = (byte)tS;
        gameSetupPacket[5] = (byte)cS;

        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, gameSetupPacket);
    }

    /// <summary>
    /// Non-masters only. The count is cast to 16 bits to fit bytes 2-3.
    /// </summary>
    private void BroadCastLastReceivedRound()
    {
        if(sInstance.MasterPlayer)
			return;
		byte[] packet = new byte[4];
		packet[0] = dataVersion;
		packet[1] = (byte)76;
        BitConverter.GetBytes((short)RoundsReceived).CopyTo(packet, 2);

        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, packet);
    }

    private void BroadCastImMaster()
    {
        if (!sInstance.MasterPlayer)
            return;
        byte[] packet = new byte[2];
        packet[0] = dataVersion;
        packet[1] = (byte)77;

        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, packet);
    }

    /// <summary>
    /// Carries the rewound RoundsSent, which peers adopt in case 78.
    /// </summary>
    private void BroadCastNewLastRoundReceived()
    {
        if (!sInstance.MasterPlayer)
            return;
        byte[] packet = new byte[4];
        packet[0] = dataVersion;
        packet[1] = (byte)78;
        BitConverter.GetBytes((short)RoundsSent).CopyTo(packet, 2);

        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, packet);
    }

    /// <summary>
    /// Sent by every player once both setup stages are done.
    /// </summary>
    private void BroadCastReadyToPlay()
    {
        byte[] packet = new byte[2];
        packet[0] = dataVersion;
        packet[1] = (byte)80;
        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, packet);
    }

    /// <summary>
    /// Tops up rounds five at a time up to 600. The index is sent in two bytes, as the round counts
    /// of messages 76 and 78 are, so it does not wrap past 255.
    /// </summary>
    public void BroadCastGamesRounds()
    {
        if (!sInstance.MasterPlayer)
            return;
        if (RoundsSent >= 600)
            return;
        byte[] packet;
        for (int i = 0; i < 5; i++)
        {
            byte[] bytes = RoundsGenerator.GenerateRound(GameSettings.instance.MultyPlayerDifficulty);
            packet = new byte[bytes.Length + 4];
            packet[0] = dataVersion;
            packet[1] = (byte)82;
            // The index is written before RoundsSent increments, so the five rounds get
            // consecutive indexes, e.g. 15 to 19 on the first call.
            BitConverter.GetBytes((short)RoundsSent).CopyTo(packet, 2);
            bytes.CopyTo(packet, 4);
            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, packet);
            GameSettings.instance.AddMPRound(RoundsSent, RoundsGenerator.DeSerializeString(bytes, 0));
            RoundsSent++;
        }
    }

    /// <summary>
    /// Checks only the first Players.Count entries, one per connected player, so unused slots are
    /// ignored.
    /// </summary>
    public bool AllSame(bool[] arr, bool state)
    {
        for (int i = 0; i < Players.Count; i++)
        {
            if (arr[i] != state)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Shows the board and hands control to GameControls. Peers reach this from case 71, the master
    /// from BroadCastTimeToPlay.
    /// </summary>
    private void StartGame()
    {
        MPMenu.instance.GameBoardContainer.SetActive(true);
        
        GameControls.MPReady = true;
        MPMenu.instance.IsActive = false;
        
        GameControls.StartMultiPlayerGame();
        mMPState = MPState.Playing;
    }

    /// <summary>
    /// Called when either setup stage finishes. Only the call that finds both done marks this
    /// player ready and sends 80, whichever stage arrives last.
    /// </summary>
    private void AmIReady()
    {
        if (mRoundsState == MPState.Finished && mSetupState == MPState.Finished)
        {
            ReadyPlayers[Players.IndexOf(GetSelf())] = true;
            BroadCastReadyToPlay();
        }
    }

    public int scoreIndex = 0;
    private bool masterPlayer;
    public bool quickGame;
}

/*
 * Plays multiplayer matches against simulated peers in the platform's real-time room. Peers are
 * added by id, their packets are delivered and handled in the next frame, and each packet the game
 * sends is kept in Room.Sent. A packet's second byte is its type; scores are 32-bit integers and
 * round indexes 16-bit integers, both read from offset 2. With peer z1 the local player hosts and
 * with a1 it does not, so the ids choose the side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Multiplayer over the room stand-in, with simulated peers (issue 7).</summary>
public class MultiPlayerTests : GameTest
{
	static RealTimeClient Room { get { return PlayGamesPlatform.Instance.RealTime; } }

	static List<byte[]> Sent (byte type)
	{
		// Returns every sent packet of one type in send order, with the type read from index 1.
		return Room.Sent.Where (p => p [1] == type).ToList ();
	}

	static void Deliver (string peer, params byte[] packet)
	{
		Room.Deliver (peer, packet);
		Engine.Frame ();
	}

	static void OpenLobby (params string[] peers)
	{
		// The player signs in first; each peer's display name is its id in upper case, so z1
		// appears as Z1.
		PlayGamesPlatform.Instance.Authenticate (success => { });
		Load ("Game Board MultiPlayer");
		foreach (string peer in peers)
			Room.AddPeer (peer, peer.ToUpper ());
	}

	/// <summary>The player hosts a quick game with the peers, who report ready; the match counts down.</summary>
	static void HostMatch (params string[] peers)
	{
		OpenLobby (peers);
		Click ("Quick Game");
		Click ("MPStartButton");
		foreach (string peer in peers)
			Deliver (peer, 1, 80);
		Wait (3.5f);
	}

	[Fact]
	public void MultiplayerAsksToSignInThenOpensTheLobby ()
	{
		Load ("Main Menu");
		SceneMainMenu.instance.StartMultiplayer ();
		Assert.Equal ("Google Play Game Login", Dialog ());
		Click ("rightButton");
		Assert.True (Social.localUser.authenticated);
		SceneMainMenu.instance.StartMultiplayer ();
		Engine.Frame ();
		Assert.Equal ("Game Board MultiPlayer", Engine.LoadedScene);

		Engine.Frame ();
		TileSets.GetSet ("Gems").IsUnlocked = true;
		Click ("Invite");
		// Difficulty 2 reads Normal and time 3 reads 180s; the tile set slider's maximum is raised
		// to 1 so the unlocked Gems set can be picked.
		Find ("DifficultySlider").GetComponent<Slider> ().value = 2;
		Find ("GameTimeSlider").GetComponent<Slider> ().value = 3;
		MPMenu.instance.TileSetSlider.maxValue = 1;
		Find ("TileSetSlider").GetComponent<Slider> ().value = 1;
		Assert.Equal (2, GameSettings.instance.MultyPlayerDifficulty);
		Assert.Equal (3, GameSettings.instance.MultyPlayerTime);
		Assert.Equal ("Gems", GameSettings.instance.MultyPlayerTileSet);
		Assert.Equal (new[] { "Difficulty:\nNormal", "Game Time:\n180s", "Tile Set:\nGems" },
			new[] { MPMenu.instance.DifficultyText.text, MPMenu.instance.GameTimeText.text, MPMenu.instance.TileSetText.text });
	}

	[Fact]
	public void AQuickGameHostSendsSettingsAndRoundsThenPlaysThem ()
	{
		OpenLobby ("z1");
		Click ("Quick Game");
		Click ("MPStartButton");
		// Before the peer answers, the host has sent one type 73 packet, fifteen type 72 rounds
		// and one type 80; a single type 71 follows the peer's type 80.
		Assert.Equal (new[] { 1, 15, 1, 0 }, new[] { Sent (73).Count, Sent (72).Count, Sent (80).Count, Sent (71).Count });
		Deliver ("z1", 1, 80);
		Assert.Single (Sent (71));
		Wait (3.5f);

		Assert.True (Grid.instance.IsReady && Selector.instance.IsReady);
		MPRound first = GameSettings.instance.MultyPlayerRounds [0];
		Assert.Equal (first.GridTiles.Select (t => t [0]), Grid.instance.tiles.Select (t => t.GetComponent<GridTile> ().Color));
		ClearRound ();
		Wait (0.5f);
		Assert.Equal (1, GameControls.MPCurrentRound);
		Assert.Same (GameSettings.instance.MultyPlayerRounds [1], GameSettings.instance.CurrentMPround);
		Wait (4);
		Assert.True (Sent (82).Count >= 5);
		Deliver ("z1", 1, 66);
		// With RoundsSent at 300, four seconds later the last type 82 packet carries index 304 at
		// offset 2 and the serialized text of stored round 304 at offset 4.
		MPManager.Instance.RoundsSent = 300;
		Wait (4);
		byte[] last = Sent (82).Last ();
		Assert.Equal (304, BitConverter.ToInt16 (last, 2));
		Assert.Equal (GameSettings.instance.MultyPlayerRounds [304].rawRound, RoundsGenerator.DeSerializeString (last, 4));
	}

	[Fact]
	public void APlayerWhoIsNotTheHostTakesTheHostsSettingsAndRounds ()
	{
		OpenLobby ("a1");
		Click ("Quick Game");
		Click ("MPStartButton");
		Assert.Empty (Sent (73));
		// As non-host the player sends no settings; the host's type 73 packet sets difficulty 1,
		// and each type 72 packet carries its round index in the third byte.
		Deliver ("a1", 1, 73, 1, 0, 0, 0);
		Assert.Equal (1, GameSettings.instance.MultyPlayerDifficulty);
		List<string> rounds = new List<string> ();
		for (byte i = 0; i < 15; i++) {
			byte[] round = RoundsGenerator.GenerateRound (1);
			rounds.Add (RoundsGenerator.DeSerializeString (round, 0));
			Deliver ("a1", new byte[] { 1, 72, i }.Concat (round).ToArray ());
		}
		Assert.Single (Sent (80));
		// Bytes 44 and 1 give the 16-bit index 44 + 1 × 256 = 300, so this extra round is stored
		// at 300; type 71 then starts the match.
		Deliver ("a1", new byte[] { 1, 82, 44, 1 }.Concat (RoundsGenerator.GenerateRound (1)).ToArray ());
		Assert.NotNull (GameSettings.instance.MultyPlayerRounds [300]);
		Deliver ("a1", 1, 71);
		Wait (3.5f);
		Assert.True (Grid.instance.IsReady);
		Assert.Equal (rounds [0], GameSettings.instance.CurrentMPround.rawRound);
		Assert.Equal (16, Grid.instance.tiles.Count);
	}

	[Fact]
	public void AnInvitationIsAcceptedInTheLobby ()
	{
		PlayGamesPlatform.Instance.Authenticate (success => { });
		Load ("Main Menu");
		PlayGamesPlatform.Instance.ReceiveInvitation ("b1", "Bob");
		Assert.Equal ("Invitation", Dialog ());
		Click ("rightButton");
		Engine.Frame ();
		Engine.Frame ();
		Assert.True (Room.Connected);
		Assert.False (MPManager.Instance.MasterPlayer);
		Assert.Equal ("You, Bob", MPMenu.instance.Participants.text);
	}

	[Fact]
	public void ScoresGoToThePeersAndSilentPlayersAreDropped ()
	{
		HostMatch ("y1", "z1");
		Tap (RightTiles ().First ().gameObject);
		// Each tap's score goes out as type 65; z1's 1000 outranks it, so the player shows 2nd and
		// GetRank gives 1 for z1.
		Assert.Equal (GameControls.GameScore, BitConverter.ToInt32 (Sent (65).Last (), 2));
		Deliver ("z1", new byte[] { 1, 65 }.Concat (BitConverter.GetBytes (1000)).ToArray ());
		Assert.Equal ("2nd", MPScore.instance.MyRank.text);
		Assert.Equal (1, MPScore.instance.GetRank ("z1"));

		// Only y1 keeps sending type 66 for twelve seconds, so z1 is dropped from LastPing and its
		// score shows as --, while the player sends its own type 66 packets.
		for (int i = 0; i < 12; i++) {
			Deliver ("y1", 1, 66);
			Wait (1);
		}
		Assert.Equal (new[] { "y1" }, GameControls.LastPing.Keys);
		Assert.Equal ("--", MPScore.instance.PlayersScores [MPScore.instance.mPlayersID.IndexOf ("z1")].text);
		Assert.True (Sent (66).Count >= 5);

		// With the last peer gone the match ends with no winner, and 2.5 s later the manager is
		// gone and the lobby menu is back.
		Room.Disconnect ("y1");
		Engine.Frame ();
		Assert.Contains ("All Players are gone!\n No Winner this time!!", Texts ());
		Wait (2.5f);
		Assert.Null (MPManager.Instance);
		Assert.True (MPMenu.instance.IsActive);
	}

	[Fact]
	public void AHostThatLeavesIsReplacedByTheNextPlayer ()
	{
		OpenLobby ("a1", "z1");
		Click ("Quick Game");
		Click ("MPStartButton");
		Assert.False (MPManager.Instance.MasterPlayer);
		// When host a1 leaves, the local player becomes host, and one type 77 packet has been
		// sent.
		Deliver ("a1", 1, 77);
		Room.Disconnect ("a1");
		Assert.True (MPManager.Instance.MasterPlayer);
		Assert.Single (Sent (77));
	}

	[Fact]
	public void GameOverRanksThePlayersAndCountsTheWin ()
	{
		HostMatch ("z1");
		RunOutTheGameTimer ();
		ClearRound ();
		Wait (0.5f);
		// The final score goes out once as type 70, and the result waits for the peer's own type
		// 70.
		Assert.Equal (GameControls.GameScore, BitConverter.ToInt32 (Sent (70).Single (), 2));
		Assert.True (UIMPGameOver.instance.Waiting.activeSelf);

		// Z1's 5 loses to the player's score, so the win is counted in TotalMPwin and posted as 1
		// to the MPTotal leaderboard.
		Deliver ("z1", 1, 70, 5, 0, 0, 0);
		Assert.True (UIMPGameOver.instance.Win.activeSelf);
		Assert.Equal ("1st", UIMPGameOver.instance.RankText.text);
		Assert.Equal (new[] { "Z1", "2nd", "5" }, new[] { UIMPGameOver.instance.Names [0].text, UIMPGameOver.instance.Ranks [0].text, UIMPGameOver.instance.Scores [0].text });
		Assert.Equal (1, GameSettings.instance.TotalMPwin);
		Assert.Equal (1, PlayGamesPlatform.Instance.Scores [GameSettings.instance.LeaderboardID ["MPTotal"]]);

		Click ("Main Menu");
		Engine.Frame ();
		Assert.False (Room.Connected);
		Assert.True (MPMenu.instance.IsActive);
	}

	[Fact]
	public void APlayerWhoLeavesNeitherRanksNorHoldsUpTheResult ()
	{
		HostMatch ("y1", "z1");
		Deliver ("y1", new byte[] { 1, 65 }.Concat (BitConverter.GetBytes (2000)).ToArray ());
		Deliver ("z1", new byte[] { 1, 65 }.Concat (BitConverter.GetBytes (5)).ToArray ());
		RunOutTheGameTimer ();
		ClearRound ();
		Wait (0.5f);
		// z1's final 1000 replaces its earlier 5; y1, which sent 2000, is awaited until it
		// disconnects, is then left out of the ranking, and the result is a loss.
		Deliver ("z1", new byte[] { 1, 70 }.Concat (BitConverter.GetBytes (1000)).ToArray ());
		Assert.True (UIMPGameOver.instance.Waiting.activeSelf);

		Room.Disconnect ("y1");
		Engine.Frame ();
		Assert.False (UIMPGameOver.instance.Waiting.activeSelf);
		Assert.Equal ("2nd", UIMPGameOver.instance.RankText.text);
		Assert.Equal (new[] { "Z1", "1st", "1000" }, new[] { UIMPGameOver.instance.Names [0].text, UIMPGameOver.instance.Ranks [0].text, UIMPGameOver.instance.Scores [0].text });
		Assert.False (UIMPGameOver.instance.PContainers [1].activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("TotalMPLost"));
	}

	[Fact]
	public void MatchPointsUseTheRoundsSets ()
	{
		OpenLobby ("a1");
		Click ("Quick Game");
		Click ("MPStartButton");
		Deliver ("a1", 1, 73, 4, 0, 0, 0);
		// Round 0 shows Cards, the others Outline: one tile of a kind to take.
		for (byte i = 0; i < 15; i++)
			Deliver ("a1", new byte[] { 1, 72, i }.Concat (RoundsGenerator.SerializeString ((i == 0 ? "0:22" : "0:0") + ";" + new string ('0', 32) + ";4:00:1")).ToArray ());
		Deliver ("a1", 1, 71);
		Wait (3.5f);
		ClearRound ();
		int cards = GameControls.GameScore;
		Wait (0.5f);
		ClearRound ();
		// The Cards round scored more than the Outline round added to the total.
		Assert.True (cards > GameControls.GameScore - cards);
	}

	[Fact]
	public void ThePauseOverlayShowsTheRankAndQuittingIsALoss ()
	{
		HostMatch ("z1");
		// The debug overlay shows the player as host and the pause overlay ranks them 1st; leaving
		// through Main Menu counts a loss and leaves the room.
		Assert.Equal ("True", DebugMP.instance.IsMasterText.text);
		Tap (Find ("Pause Button"));
		Engine.Frame ();
		Assert.Equal ("1st", UIMPPause.instance.RankText.text);
		Click ("Main Menu");
		Click ("rightButton");
		Engine.Frame ();
		Assert.Equal (1, PlayerPrefs.GetInt ("TotalMPLost"));
		Assert.False (Room.Connected);
	}
}

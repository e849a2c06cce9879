// Stand-in for the play-games plug-in (a sign-in service and a game server cannot be had here): the
// local player signs in, reported achievements and scores are kept in memory, saved games are kept
// as bytes by name in a folder, and RealTime is a room holding the local player and the peers that
// the host adds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        /// <summary>Makes this platform the one behind UnityEngine.Social.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        /// <summary>Stand-in switch for a sign-in that the service refuses; only tests set it.</summary>
        public bool RefuseSignIn;

        bool signedIn;
        InvitationReceivedDelegate invitationDelegate;
        public readonly HashSet<string> UnlockedAchievements = new HashSet<string>();
        public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        public readonly RealTimeClient RealTime = new RealTimeClient();
        public readonly SavedGameClient SavedGame = new SavedGameClient();

        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get { return signedIn; } }
        /// <summary>
        /// Once signed in, the name is always "Player" in this stub, while the plugin gives the
        /// signed-in account's display name.
        /// </summary>
        public string userName { get { return signedIn ? "Player" : string.Empty; } }

        public void Authenticate(Action<bool> callback)
        {
            signedIn = !RefuseSignIn;
            callback(signedIn);
        }

        public void SignOut() { signedIn = false; }

        public void RegisterInvitationDelegate(InvitationReceivedDelegate deleg) { invitationDelegate = deleg; }

        public Achievement GetAchievement(string achievementId)
        {
            return new Achievement { Id = achievementId, IsUnlocked = UnlockedAchievements.Contains(achievementId) };
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            // Only a progress of 100 or more has any effect here; the plugin also reveals an
            // achievement at 0 and records partial progress on incremental ones.
            if (signedIn && progress >= 100) UnlockedAchievements.Add(achievementID);
            callback(signedIn);
        }

        /// <summary>A leaderboard keeps the player's best score.</summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            // This stub always keeps the highest score, whereas the service ranks by each
            // leaderboard's own ordering, which can put lower scores first.
            if (signedIn && (!Scores.ContainsKey(board) || Scores[board] < score)) Scores[board] = score;
            callback(signedIn);
        }

        /// <summary>
        /// This stub only logs the unlocked IDs, where the plugin opens the service's achievements
        /// screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
            Debug.Log("[Achievements] unlocked: " + string.Join(", ", UnlockedAchievements));
        }

        /// <summary>
        /// This stub only logs the best scores, where the plugin opens the service's leaderboard
        /// screen.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            Debug.Log("[Leaderboards] " + string.Join(", ", Scores.Select(s => s.Key + " = " + s.Value)));
        }

        /// <summary>A peer invites the local player to a room; the game's delegate decides.</summary>
        public void ReceiveInvitation(string inviterId, string inviterName)
        {
            Invitation invitation = new Invitation("invitation-" + inviterId, new Participant(inviterId, inviterName));
            RealTime.invitations[invitation.InvitationId] = invitation.Inviter;
            if (invitationDelegate != null)
                invitationDelegate(invitation, false);
        }
    }

    /// <summary>Saved games: one file of bytes per name, readable and writable once signed in.</summary>
    public class SavedGameClient
    {
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "saves");

        public void ReadBinaryData(string name, DataSource source, Action<bool, byte[]> callback)
        {
            string path = Path.Combine(Folder, name);
            if (!PlayGamesPlatform.Instance.authenticated || !File.Exists(path)) callback(false, null);
            else callback(true, File.ReadAllBytes(path));
        }

        public void WriteBinaryData(string name, byte[] data, Action<bool> callback)
        {
            if (!PlayGamesPlatform.Instance.authenticated) { callback(false); return; }
            Directory.CreateDirectory(Folder);
            File.WriteAllBytes(Path.Combine(Folder, name), data);
            callback(true);
        }
    }

    /// <summary>
    /// The real-time room. It connects once it holds the opponents asked for, at the earliest on the
    /// frame after the call that opens it; the host adds peers, delivers their packets and
    /// disconnects them; sent packets are printed.
    /// </summary>
    public class RealTimeClient
    {
        readonly List<Participant> peers = new List<Participant>();
        public readonly List<byte[]> Sent = new List<byte[]>();
        internal readonly Dictionary<string, Participant> invitations = new Dictionary<string, Participant>();
        RealTimeMultiplayerListener listener;
        bool connected;
        uint needed;

        public bool Connected { get { return connected; } }

        public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener) { Open(listener, minOpponents); }
        public void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener) { Open(listener, minOpponents); }
        public void AcceptFromInbox(RealTimeMultiplayerListener listener) { Open(listener, 1); }
        /// <summary>The inviter's room: the inviter is in it.</summary>
        public void AcceptInvitation(string invitationId, RealTimeMultiplayerListener listener)
        {
            Participant inviter;
            if (invitations.TryGetValue(invitationId, out inviter) && !peers.Contains(inviter)) peers.Add(inviter);
            Open(listener, 1);
        }

        void Open(RealTimeMultiplayerListener roomListener, uint minOpponents)
        {
            listener = roomListener;
            connected = false;
            needed = minOpponents;
            listener.OnRoomSetupProgress(20f);
            Engine.NextFrame.Add(TryConnect);
        }

        void TryConnect()
        {
            if (connected || listener == null || peers.Count < needed) return;
            connected = true;
            listener.OnRoomSetupProgress(100f);
            listener.OnRoomConnected(true);
        }

        public Participant GetSelf() { return new Participant("me", Social.localUser.userName); }

        public Participant GetParticipant(string participantId)
        {
            return participantId == "me" ? GetSelf() : peers.FirstOrDefault(p => p.ParticipantId == participantId);
        }

        public List<Participant> GetConnectedParticipants()
        {
            List<Participant> all = connected ? new List<Participant>(peers) : new List<Participant>();
            all.Add(GetSelf());
            return all.OrderBy(p => p.ParticipantId, StringComparer.Ordinal).ToList();
        }

        public void ShowWaitingRoomUI() { Debug.Log("[Room] waiting room: " + string.Join(", ", peers.Select(p => p.DisplayName))); }

        /// <summary>
        /// No packet reaches any peer in this stub: each is copied into Sent and printed, where the
        /// plugin sends it to the room's other participants.
        /// </summary>
        public void SendMessageToAll(bool reliable, byte[] data)
        {
            Sent.Add((byte[])data.Clone());
            Debug.Log("[Room] sent " + BitConverter.ToString(data).Replace('-', ' '));
        }

        public void LeaveRoom()
        {
            RealTimeMultiplayerListener left = listener;
            listener = null;
            connected = false;
            peers.Clear();
            if (left != null) left.OnLeftRoom();
        }

        public Participant AddPeer(string participantId, string displayName)
        {
            Participant p = new Participant(participantId, displayName);
            if (peers.Contains(p)) return p;
            peers.Add(p);
            if (connected) listener.OnPeersConnected(new[] { participantId });
            else TryConnect();
            return p;
        }

        public void Deliver(string senderId, byte[] data)
        {
            if (connected) listener.OnRealTimeMessageReceived(true, senderId, data);
        }

        public void Disconnect(string participantId)
        {
            Participant p = GetParticipant(participantId);
            if (p == null) return;
            peers.Remove(p);
            if (!connected) return;
            listener.OnParticipantLeft(p);
            listener.OnPeersDisconnected(new[] { participantId });
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class Achievement
    {
        public string Id { get; set; }
        public bool IsUnlocked { get; set; }
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Participant
    {
        public Participant(string participantId, string displayName)
        {
            ParticipantId = participantId;
            DisplayName = displayName;
        }

        public string ParticipantId { get; private set; }
        public string DisplayName { get; private set; }

        public override bool Equals(object obj) { Participant p = obj as Participant; return p != null && p.ParticipantId == ParticipantId; }
        public override int GetHashCode() { return ParticipantId.GetHashCode(); }
    }

    public class Invitation
    {
        public Invitation(string invitationId, Participant inviter)
        {
            InvitationId = invitationId;
            Inviter = inviter;
        }

        public string InvitationId { get; private set; }
        public Participant Inviter { get; private set; }
    }

    public interface RealTimeMultiplayerListener
    {
        void OnRoomSetupProgress(float percent);
        void OnRoomConnected(bool success);
        void OnLeftRoom();
        void OnParticipantLeft(Participant participant);
        void OnPeersConnected(string[] participantIds);
        void OnPeersDisconnected(string[] participantIds);
        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
    }
}

// Stand-in for Ultimate Mobile's game service (UM_GameServiceManager): Connect and Disconnect raise the
// events with a local player (LocalPlayer, host-settable); submitted scores are kept per leaderboard
// (each player's best) and loaded as ranked lists on the next frame; achievements unlocked and UIs shown are recorded.
// Other players' scores and the friends are set by the host (PostScore, Friends).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum UM_TimeSpan { ALL_TIME }
public enum UM_CollectionType { GLOBAL, FRIENDS }

public class UM_Player
{
	public string PlayerId;
	public string Name;
	public Texture2D BigPhoto;
	public event Action<Texture2D> BigPhotoLoaded;

	public UM_Player(string id, string name) { PlayerId = id; Name = name; }

	public void LoadBigPhoto()
	{
		BigPhoto = new Texture2D(100, 100);
		if (BigPhotoLoaded != null) BigPhotoLoaded(BigPhoto);
	}

	public void ResetDelegate() { BigPhotoLoaded = null; }
}

public class UM_Score
{
	public UM_Player Player;
	public long LongScore;
	public int Rank;
}

public class UM_Leaderboard
{
	internal readonly Dictionary<UM_Player, long> best = new Dictionary<UM_Player, long>();
	internal int loadedCount;

	List<UM_Score> Ranked(UM_CollectionType collection)
	{
		UM_Player me = UM_GameServiceManager.LocalPlayer;
		int rank = 0;
		return best.Where(p => collection == UM_CollectionType.GLOBAL || p.Key == me || UM_GameServiceManager.Friends.Contains(p.Key))
			.OrderByDescending(p => p.Value)
			.Select(p => new UM_Score { Player = p.Key, LongScore = p.Value, Rank = ++rank }).ToList();
	}

	public List<UM_Score> GetScoresList(UM_TimeSpan span, UM_CollectionType collection)
	{
		return Ranked(collection).Take(loadedCount).ToList();
	}

	// The local player's score; Rank -1 and score 0 when the player has none.
	public UM_Score GetCurrentPlayerScore(UM_TimeSpan span, UM_CollectionType collection)
	{
		UM_Player me = UM_GameServiceManager.LocalPlayer;
		return Ranked(collection).FirstOrDefault(s => s.Player == me) ?? new UM_Score { Player = me, LongScore = 0, Rank = -1 };
	}
}

public class UM_LeaderboardResult
{
	public UM_Leaderboard Leaderboard;
	public SA.Common.Models.Error Error;
	public bool IsSucceeded { get { return Error == null; } }
	public bool IsFailed { get { return Error != null; } }
}

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
	public static event Action OnPlayerConnected;
	public static event Action OnPlayerDisconnected;
	public static event Action<UM_LeaderboardResult> ActionScoreSubmitted;
	public static event Action<UM_LeaderboardResult> ActionScoresListLoaded;

	// Set by the host.
	public static UM_Player LocalPlayer = new UM_Player("local-player", "Player");
	public static List<UM_Player> Friends = new List<UM_Player>();
	// Kept and recorded.
	public static readonly Dictionary<string, UM_Leaderboard> Leaderboards = new Dictionary<string, UM_Leaderboard>();
	public static readonly List<string> UnlockedAchievements = new List<string>();
	public static readonly List<string> ShownUIs = new List<string>();

	public UM_Player Player { get; private set; }

	static UM_GameServiceManager()
	{
		Host.Resetting += () =>
		{
			OnPlayerConnected = null; OnPlayerDisconnected = null; ActionScoreSubmitted = null; ActionScoresListLoaded = null;
			Leaderboards.Clear(); UnlockedAchievements.Clear(); ShownUIs.Clear();
		};
	}

	public static UM_Leaderboard GetLeaderboard(string id)
	{
		if (!Leaderboards.ContainsKey(id)) Leaderboards[id] = new UM_Leaderboard();
		return Leaderboards[id];
	}

	// Keeps the player's best score on the leaderboard.
	public static void PostScore(string leaderboardId, UM_Player player, long score)
	{
		UM_Leaderboard board = GetLeaderboard(leaderboardId);
		if (!board.best.TryGetValue(player, out long old) || score > old) board.best[player] = score;
	}

	public void Connect()
	{
		Player = LocalPlayer;
		if (OnPlayerConnected != null) OnPlayerConnected();
	}

	public void Disconnect()
	{
		Player = null;
		if (OnPlayerDisconnected != null) OnPlayerDisconnected();
	}

	public void SubmitScore(string leaderboardId, long score)
	{
		PostScore(leaderboardId, LocalPlayer, score);
		if (ActionScoreSubmitted != null) ActionScoreSubmitted(new UM_LeaderboardResult { Leaderboard = GetLeaderboard(leaderboardId) });
	}

	// Both lists are ranked from the top here: the player's own score is read with GetCurrentPlayerScore.
	public void LoadPlayerCenteredScores(string leaderboardId, int maxResults, UM_TimeSpan span, UM_CollectionType collection)
	{
		LoadTopScores(leaderboardId, maxResults, span, collection);
	}

	// Answers on the next frame, as callers set their UI up after asking.
	public void LoadTopScores(string leaderboardId, int maxResults, UM_TimeSpan span, UM_CollectionType collection)
	{
		StartCoroutine(AnswerScores(GetLeaderboard(leaderboardId), maxResults));
	}

	IEnumerator AnswerScores(UM_Leaderboard board, int maxResults)
	{
		yield return null;
		board.loadedCount = maxResults;
		if (ActionScoresListLoaded != null) ActionScoresListLoaded(new UM_LeaderboardResult { Leaderboard = board });
	}

	public void UnlockAchievement(string id) { UnlockedAchievements.Add(id); }

	public void ShowAchievementsUI() { ShownUIs.Add("achievements"); }

	public void ShowLeaderBoardUI(string id) { ShownUIs.Add("leaderboard " + id); }
}

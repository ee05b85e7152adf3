// Stand-in for the sign-in and games service (GooglePlayGames, GooglePlayGames.BasicApi). It
// signs in a local player, keeps the achievements and the best score of each leaderboard that
// are reported to it, in memory by id, and answers with them on the next frame, as the server's
// answer comes later. A leaderboard's screen is printed.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build ()
			{
				return new PlayGamesClientConfiguration ();
			}
		}
	}

	public enum LeaderboardStart
	{
		TopScores
	}

	public enum LeaderboardCollection
	{
		Public
	}

	public enum LeaderboardTimeSpan
	{
		AllTime
	}

	public class LeaderboardScoreData
	{
		public IScore[] Scores { get; internal set; }
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static bool DebugLogEnabled;
		static PlayGamesPlatform instance;
		bool signedIn;
		readonly Dictionary<string, double> achievements = new Dictionary<string, double> ();
		readonly Dictionary<string, long> bestScores = new Dictionary<string, long> ();

		public static PlayGamesPlatform Instance { get { return instance; } }

		/// <summary>The service lives as long as the app: a second call keeps what it holds.</summary>
		public static void InitializeInstance (PlayGamesClientConfiguration configuration)
		{
			if (instance == null)
				instance = new PlayGamesPlatform ();
		}

		public static PlayGamesPlatform Activate ()
		{
			InitializeInstance (null);
			Social.Active = instance;
			return instance;
		}

		public ILocalUser localUser { get { return this; } }

		public bool authenticated { get { return signedIn; } }

		public string id { get { return "local-player"; } }

		public void Authenticate (Action<bool> callback)
		{
			Player.Answer (this, () => {
				signedIn = true;
				callback (true);
			});
		}

		public void ReportProgress (string achievementID, double progress, Action<bool> callback)
		{
			Player.Answer (this, () => {
				if (signedIn)
					achievements [achievementID] = Math.Max (progress, achievements.GetValueOrDefault (achievementID));
				callback (signedIn);
			});
		}

		public void ReportScore (long score, string board, Action<bool> callback)
		{
			Player.Answer (this, () => {
				if (signedIn)
					bestScores [board] = Math.Max (score, bestScores.GetValueOrDefault (board));
				callback (signedIn);
			});
		}

		IScore[] Scores (string board)
		{
			return bestScores.TryGetValue (board, out long best) ? new IScore[] { new Score (best, id) } : new IScore[0];
		}

		public void LoadScores (string board, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
		{
			Player.Answer (this, () => callback (new LeaderboardScoreData { Scores = Scores (board).Take (rowCount).ToArray () }));
		}

		public void ShowLeaderboardUI (string board)
		{
			IScore[] scores = Scores (board);
			Console.WriteLine ("[games] leaderboard " + board + ": " + (scores.Length == 0 ? "no scores" : string.Join (", ", scores.Select (s => s.userID + " " + s.value))));
		}

		class Score : IScore
		{
			public Score (long value, string userID)
			{
				this.value = value;
				this.userID = userID;
			}

			public long value { get; }
			public string userID { get; }
		}
	}
}

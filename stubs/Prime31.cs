// Stand-in for the Prime31 Facebook and Play Game Services plug-ins, which need a phone and the
// services' servers: sign-in always succeeds, a share needs a session, and each leaderboard keeps
// its best score in memory. Play Game Services answer on the next frame, as the plug-in does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
	public class P31Error
	{
		public string message;
	}

	public static class FacebookManager
	{
		public static Action<P31Error> loginFailedEvent, shareDialogFailedEvent;
		public static Action sessionOpenedEvent;
		public static Action<string> shareDialogSucceededEvent;
	}

	public static class FacebookAndroid
	{
		static bool initialised, session;

		public static void init(bool printDebugLog) => initialised = true;
		public static bool isSessionValid() => session;

		public static void loginWithReadPermissions(string[] permissions)
		{
			// Login succeeds at once, with no dialog, whenever init came first; the real plug-in
			// reports the result through these events later, after the Facebook login flow.
			session = initialised;
			if (session)
				FacebookManager.sessionOpenedEvent?.Invoke();
			else
				FacebookManager.loginFailedEvent?.Invoke(new P31Error { message = "Facebook is not initialised" });
		}

		public static void showFacebookShareDialog(Dictionary<string, object> parameters)
		{
			if (!session)
			{
				FacebookManager.shareDialogFailedEvent?.Invoke(new P31Error { message = "No Facebook session" });
				return;
			}
			Debug.Log("Facebook share: " + parameters["contentURL"]);
			FacebookManager.shareDialogSucceededEvent?.Invoke(null);
		}

		internal static void Reset()
		{
			initialised = session = false;
			FacebookManager.loginFailedEvent = FacebookManager.shareDialogFailedEvent = null;
			FacebookManager.sessionOpenedEvent = null;
			FacebookManager.shareDialogSucceededEvent = null;
		}
	}

	public static class GPGManager
	{
		public static Action<string> authenticationSucceededEvent, authenticationFailedEvent;
		public static Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
		public static Action<string, string> submitScoreFailedEvent;
	}

	public static class PlayGameServices
	{
		static bool signedIn;
		static readonly Dictionary<string, long> boards = new Dictionary<string, long>();

		public static bool isSignedIn() => signedIn;

		public static void authenticate() => Engine.posted.Add(() =>
		{
			signedIn = true;
			GPGManager.authenticationSucceededEvent?.Invoke("player");
		});

		public static void submitScore(string leaderboardId, long score, string metadata)
		{
			if (string.IsNullOrEmpty(leaderboardId))
			{
				Engine.posted.Add(() => GPGManager.submitScoreFailedEvent?.Invoke(leaderboardId, "No leaderboard id"));
				return;
			}
			// Scores stay only in memory, best per board, and the leaderboard UI is replaced by a
			// log line.
			boards[leaderboardId] = Math.Max(score, boards.TryGetValue(leaderboardId, out var best) ? best : 0);
			Engine.posted.Add(() => GPGManager.submitScoreSucceededEvent?.Invoke(leaderboardId, new Dictionary<string, object> { { "score", score } }));
		}

		public static void showLeaderboards() => Debug.Log("Leaderboards:" + string.Concat(boards.Select(b => " " + b.Key + " = " + b.Value)));

		internal static void Reset()
		{
			signedIn = false;
			boards.Clear();
			GPGManager.authenticationSucceededEvent = GPGManager.authenticationFailedEvent = null;
			GPGManager.submitScoreSucceededEvent = null;
			GPGManager.submitScoreFailedEvent = null;
		}
	}
}

// Stand-in for the Facebook SDK (Facebook.Unity): a plain local sign-in. The host sets the local
// user and the friends (FB.LocalUser, FB.Friends); the graph API answers "/me", "/me/friends?limit=N",
// pictures (a blank texture) and a "me/scores" post from them. Callbacks are called at once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST }

	public interface IResult { string Error { get; } string RawResult { get; } bool Cancelled { get; } }
	public interface ILoginResult : IResult { }
	public interface IGraphResult : IResult { Texture2D Texture { get; } }
	public interface IShareResult : IResult { }
	public interface IAppInviteResult : IResult { }

	class Result : ILoginResult, IGraphResult, IShareResult, IAppInviteResult
	{
		public string Error { get; set; }
		public string RawResult { get; set; }
		public bool Cancelled { get; set; }
		public Texture2D Texture { get; set; }
	}

	public class FBUser
	{
		public string id;
		public string name;
		public FBUser(string id, string name) { this.id = id; this.name = name; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; internal set; }
		public IEnumerable<string> Permissions { get; internal set; }
	}

	public static class FB
	{
		// Set by the host.
		public static FBUser LocalUser = new FBUser("1000", "Local Player");
		public static List<FBUser> Friends = new List<FBUser>();
		// Recorded.
		public static int SharesDone, InvitesDone;

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get; private set; }

		static FB()
		{
			Host.Resetting += () => { IsInitialized = false; IsLoggedIn = false; AccessToken.CurrentAccessToken = null; SharesDone = 0; InvitesDone = 0; };
		}

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		/// <summary>
		/// Empty in this stub; the Facebook SDK logs an app activation event here.
		/// </summary>
		public static void ActivateApp() { }

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			// Login in this stub always succeeds at once, with no dialog, so the result is never
			// cancelled and has no error; in the SDK the user can cancel it.
			IsLoggedIn = true;
			AccessToken.CurrentAccessToken = new AccessToken { UserId = LocalUser.id, Permissions = permissions.ToList() };
			if (callback != null) callback(new Result { RawResult = "{\"user_id\":\"" + LocalUser.id + "\"}" });
		}

		public static void LogOut()
		{
			IsLoggedIn = false;
			AccessToken.CurrentAccessToken = null;
		}

		public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription,
			Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
		{
			// The target, link, texts and picture are ignored and no share dialog appears; the
			// share is only counted, and the callback always reports a post.
			SharesDone++;
			if (callback != null) callback(new Result { RawResult = "{\"id\":\"post\"}" });
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
		{
			var result = new Result();
			string path = query.TrimStart('/');
			string queryString = "";
			int queryStart = path.IndexOf('?');
			if (queryStart >= 0) { queryString = path.Substring(queryStart + 1); path = path.Substring(0, queryStart); }
			Dictionary<string, string> parameters = queryString.Split('&').Where(a => a.Contains('='))
				.ToDictionary(a => a.Substring(0, a.IndexOf('=')), a => a.Substring(a.IndexOf('=') + 1));

			if (!IsLoggedIn)
				result.Error = "Not logged in";
			else if (path == "me")
				result.RawResult = JsonSerializer.Serialize(new { id = LocalUser.id, name = LocalUser.name });
			else if (path == "me/friends")
			{
				int limit = parameters.ContainsKey("limit") ? int.Parse(parameters["limit"]) : Friends.Count;
				result.RawResult = JsonSerializer.Serialize(new { data = Friends.Take(limit).Select(f => new { id = f.id, name = f.name }) });
			}
			else if (path.EndsWith("/picture"))
			{
				result.Texture = new Texture2D(int.Parse(parameters["width"]), int.Parse(parameters["height"]));
				result.RawResult = "";
			}
			else if (path == "me/scores" && method == HttpMethod.POST)
				result.RawResult = "{\"success\":true}";
			else
				result.Error = "Unknown query " + query;

			if (callback != null) callback(result);
		}

		public static class Mobile
		{
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
			{
				InvitesDone++;
				if (callback != null) callback(new Result { RawResult = "{\"didComplete\":true}" });
			}
		}
	}
}

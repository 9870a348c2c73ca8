// Stand-in for the game's own server (the PHP scripts at TG_MobileManager.basePhpUrl): a plain HTTP
// server on 127.0.0.1 that keeps what is posted in memory and answers in the forms src/ parses.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

public static class GameServer
{
	// Settings the host sets.
	public static List<string> ShareImageUrls;
	public static string CurrentVersion;          // null: UpdateToNewVersionAndroid answers "none"
	public static string UpdateText;
	public static bool ForceUpdate;
	public static string UpdateLink;

	// What was posted.
	public static readonly Dictionary<string, string> BestDistances = new Dictionary<string, string>(); // fbID -> bestDistance
	public static readonly Dictionary<string, string> DeviceIds = new Dictionary<string, string>();     // deviceID -> os
	public static readonly Dictionary<string, string> SavedData = new Dictionary<string, string>();     // playerID -> data
	static readonly object gate = new object();

	static HttpListener listener;
	static string baseUrl;

	public static string Start()
	{
		lock (gate)
		{
			if (baseUrl != null) return baseUrl;
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			baseUrl = "http://127.0.0.1:" + port + "/";
			listener = new HttpListener();
			listener.Prefixes.Add(baseUrl);
			listener.Start();
			Task.Run(Serve);
			return baseUrl;
		}
	}

	public static void Clear()
	{
		lock (gate) { BestDistances.Clear(); DeviceIds.Clear(); SavedData.Clear(); }
	}

	static async Task Serve()
	{
		while (true)
		{
			HttpListenerContext ctx = await listener.GetContextAsync();
			string body;
			using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
			NameValueCollection form = HttpUtility.ParseQueryString(body);
			string path = ctx.Request.Url.AbsolutePath;
			string answer;
			int status = 200;
			lock (gate) answer = Answer(path.Substring(path.LastIndexOf('/') + 1), form);
			if (answer == null) { status = 404; answer = "not found"; }
			byte[] bytes = Encoding.UTF8.GetBytes(answer);
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = "text/plain; charset=utf-8";
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}
	}

	static string Answer(string page, NameValueCollection form)
	{
		switch (page)
		{
			case "": return "ok"; // the base URL itself, for a connection check
			case "GetShareImages.php": return string.Join(",", ShareImageUrls);
			case "GetBestDistances.php":
				return string.Join(",", (form["allIds"] ?? "").Split(',')
					.Select(id => BestDistances.TryGetValue(id, out string d) ? d : "0"));
			case "InsertOrModifyBestDistance.php":
				BestDistances[form["fbID"] ?? ""] = form["bestDistance"] ?? "0";
				return "ok";
			case "UpdateToNewVersionAndroid.php":
				if (CurrentVersion == null || CurrentVersion == form["version"]) return "none";
				return JsonSerializer.Serialize(new Dictionary<string, object> {
					{ "updateText", UpdateText }, { "currentVersion", CurrentVersion },
					{ "forceUpdate", ForceUpdate }, { "linkToUpdate", UpdateLink } });
			case "InsertOrModifyDeviceID.php":
				string old = form["oldDeviceID"];
				if (!string.IsNullOrEmpty(old)) DeviceIds.Remove(old);
				DeviceIds[form["deviceID"] ?? ""] = form["os"] ?? "";
				return "ok";
			case "SaveData.php": // for TG_DataFunction.SaveOnline
				SavedData[form["playerID"] ?? ""] = form["data"] ?? "";
				return "ok";
			case "LoadData.php": // for TG_DataFunction.LoadOnline
				return SavedData.TryGetValue(form["playerID"] ?? "", out string data) ? data : "none";
		}
		return null;
	}
}

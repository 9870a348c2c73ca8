// Stand-in for Unity's WWW and WWWForm: a real HTTP request (GET, or POST of the form as
// application/x-www-form-urlencoded) started at construction and completed in the background; a coroutine
// that yields it waits until it is done (at most 10 s, so a frame loop faster than real time does not race
// the answer). Only this machine (127.0.0.1 / localhost) is reachable.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });

		readonly Task request;
		volatile bool done;
		string failure;
		byte[] data = new byte[0];

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			request = Task.Run(async () =>
			{
				try
				{
					var uri = new Uri(url);
					if (!uri.IsLoopback) throw new HttpRequestException("only 127.0.0.1 is reachable here: " + uri.Host);
					HttpResponseMessage response = form == null ? await client.GetAsync(uri)
						: await client.PostAsync(uri, new FormUrlEncodedContent(form.fields));
					data = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				catch (Exception e) { failure = e.Message; }
				done = true;
			});
		}

		public override bool keepWaiting { get { request.Wait(TimeSpan.FromSeconds(10)); return !done; } }
		public string error { get { return failure; } }
		public string text { get { return Encoding.UTF8.GetString(data); } }

		// The response as an image (undecoded: see Texture2D.LoadImage), or null when it is empty.
		public Texture2D texture
		{
			get
			{
				var tex = new Texture2D(2, 2);
				return tex.LoadImage(data) ? tex : null;
			}
		}
	}
}

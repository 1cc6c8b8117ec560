// Stand-in for Unity's engine: WWW and WWWForm. Local files (file:// and the registered local prefixes) and HTTP
// to the game server stand-in (the registered server prefixes) at Driver.ServerAddress / GAME_SERVER.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(CultureInfo.InvariantCulture)); }
	}

	public sealed class WWW
	{
		public static List<string> LocalPrefixes = new List<string>();
		public static List<string> ServerPrefixes = new List<string>();
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

		internal Task task;
		internal volatile bool published;
		byte[] data = new byte[0];
		string err;
		AudioClip audioClip;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			task = Task.Run(() => Fetch(url, form));
			Driver.requests.Add(this);
		}

		// Inside a frame a request counts as done from the frame after it ended (the driver waits for it), so runs repeat.
		public bool isDone { get { return Driver.inFrame ? published : task.IsCompleted; } }
		/// <summary>
		/// Progress jumps from 0 to 1 with nothing between, while Unity's rises as the download
		/// goes on.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? err : null; } }
		public byte[] bytes { get { return isDone ? data : new byte[0]; } }

		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}

		public Texture2D texture { get { return Texture2D.Decode(bytes); } }

		// MP3 decoded with NLayer into interleaved float samples.
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
		{
			// threeD, stream and audioType are ignored and the data is always decoded as MP3,
			// while Unity decodes the audio type it is given.
			if (audioClip != null) return audioClip;
			task.Wait(TimeSpan.FromSeconds(30));
			var samples = new List<float>();
			int channels = 1, frequency = 44100;
			try
			{
				var mp = new NLayer.MpegFile(new MemoryStream(data));
				channels = mp.Channels;
				frequency = mp.SampleRate;
				var buf = new float[4096 * channels];
				int n;
				while ((n = mp.ReadSamples(buf, 0, buf.Length)) > 0)
					for (int i = 0; i < n; i++) samples.Add(buf[i]);
			}
			catch (Exception e)
			{
				Debug.LogError("GetAudioClip: " + e.Message);
			}
			audioClip = new AudioClip("", samples.ToArray(), channels, frequency);
			return audioClip;
		}

		void Fetch(string url, WWWForm form)
		{
			try
			{
				string rest, local = Match(url, LocalPrefixes, "file://"), server = Match(url, ServerPrefixes, null);
				if (local != null && (server == null || local.Length >= server.Length))
				{
					rest = url.Substring(local.Length);
					if (File.Exists(rest)) data = File.ReadAllBytes(rest);
					else err = "Couldn't open file " + rest;
					return;
				}
				if (server == null) { err = "Cannot resolve destination host"; return; }
				rest = url.Substring(server.Length);
				string addr = Driver.ServerAddress;
				if (string.IsNullOrEmpty(addr)) addr = Environment.GetEnvironmentVariable("GAME_SERVER");
				if (string.IsNullOrEmpty(addr)) addr = "http://127.0.0.1:8080";
				addr = addr.TrimEnd('/') + "/" + rest.TrimStart('/');
				using (HttpResponseMessage r = form == null ? http.GetAsync(addr).Result : http.PostAsync(addr, new FormUrlEncodedContent(form.fields)).Result)
				{
					byte[] body = r.Content.ReadAsByteArrayAsync().Result;
					if ((int)r.StatusCode >= 400) err = (int)r.StatusCode + " " + r.ReasonPhrase;
					else data = body;
				}
			}
			catch (Exception e)
			{
				data = new byte[0];
				err = (e is AggregateException && e.InnerException != null ? e.InnerException : e).Message;
			}
		}

		static string Match(string url, List<string> prefixes, string always)
		{
			string best = always != null && url.StartsWith(always, StringComparison.Ordinal) ? always : null;
			foreach (var p in prefixes.ToArray())
				if (!string.IsNullOrEmpty(p) && url.StartsWith(p, StringComparison.Ordinal) && (best == null || p.Length > best.Length)) best = p;
			return best;
		}
	}
}

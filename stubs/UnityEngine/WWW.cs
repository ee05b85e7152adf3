// Stand-in for the game engine's WWW and WWWForm: a real HTTP request (a form is posted),
// running in the background; a coroutine that yields it resumes when it is done. error is set
// when the request fails.
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>> ();

		public void AddField (string fieldName, string value)
		{
			fields.Add (new KeyValuePair<string, string> (fieldName, value));
		}
	}

	public class WWW
	{
		readonly Task request;
		string body;
		string failure;

		public WWW (string url, WWWForm form)
		{
			request = Task.Run (async () => {
				try {
					using var client = new HttpClient ();
					HttpResponseMessage response = await client.PostAsync (url, new FormUrlEncodedContent (form.fields));
					body = await response.Content.ReadAsStringAsync ();
					if (!response.IsSuccessStatusCode)
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				} catch (System.Exception e) {
					failure = e.Message;
				}
			});
		}

		/// <summary>While the request is out, each look waits up to a frame's time, as a frame on the phone lasts.</summary>
		public bool isDone { get { return request.Wait ((int)(Player.FrameTime * 1000)); } }

		public string error { get { return isDone ? failure : null; } }

		public string data { get { return isDone ? body : null; } }
	}
}

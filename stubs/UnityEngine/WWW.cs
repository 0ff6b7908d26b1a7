// Stand-in for the Unity engine's WWW and WWWForm: the constructor posts the form (form-urlencoded) with .NET's
// HttpClient and waits for the answer. HttpClient's standard proxy setting (http_proxy, or HttpClient.DefaultProxy)
// decides where the request goes.
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public class WWW
	{
		/// <summary>The answer's body; empty on failure.</summary>
		public string text { get; private set; }
		/// <summary>Null on success, else the failure's message.</summary>
		public string error { get; private set; }

		public WWW(string url, WWWForm form)
		{
			text = "";
			try
			{
				using (HttpClient client = new HttpClient())
				using (HttpResponseMessage answer = client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result)
				{
					if (answer.IsSuccessStatusCode) text = answer.Content.ReadAsStringAsync().Result;
					else error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
				}
			}
			catch (System.Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}
	}
}

// Stand-in for the UniShare social plug-in (Facebook sign-in and post). There is no network: a
// post without a session answers Cancel, Authorize opens a local session, a post with a session
// answers Success, and GetUserInfo answers with the session's profile, all through the same
// callbacks the service uses. A local session has an id and no profile names. Json.JsonReader
// hands on to LitJson.
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace UniShare
{
	public enum PlatformType { Facebook, Twitter }
	public enum ReturnType { Success, Failure, Cancel }

	public class ResponseResult
	{
		public ReturnType returnType;
		public string commandType;
		public string description;
		public ResponseResult(ReturnType returnType, string commandType, string description)
		{
			this.returnType = returnType; this.commandType = commandType; this.description = description;
		}
	}

	public class Facebook
	{
		public delegate void CallBack(ResponseResult result);
		public delegate void OauthCallBack(PlatformType platform, bool success);

		static Facebook shared;
		public static Facebook instance { get { return shared ?? (shared = new Facebook()); } }

		public readonly string METHOD_ME = "me";
		public readonly string METHOD_FEED = "me/feed";
		public event CallBack OnCallBack;
		public event OauthCallBack OnOauthCallBack;

		string session;
		/// <summary>The posts made in this session, newest last.</summary>
		public readonly List<string> posts = new List<string>();

		static Facebook() { Engine.StaticResets.Add(() => shared = null); }

		public void Authorize()
		{
			session = System.Guid.NewGuid().ToString("N");
			Debug.Log("Facebook: signed in");
			if (OnOauthCallBack != null) OnOauthCallBack(PlatformType.Facebook, true);
		}

		public void ShareWithImage(string message, string title, string link, string description, string caption, string imageUrl)
		{
			if (session == null) { Answer(ReturnType.Cancel, METHOD_FEED, "not signed in"); return; }
			posts.Add(message);
			Debug.Log("Facebook: posted \"" + message + "\" with " + link);
			Answer(ReturnType.Success, METHOD_FEED, "{\"id\":\"" + posts.Count + "\"}");
		}

		public void GetUserInfo()
		{
			if (session == null) { Answer(ReturnType.Failure, METHOD_ME, "not signed in"); return; }
			Answer(ReturnType.Success, METHOD_ME, JsonMapper.ToJson(new Dictionary<string, string> { { "id", session } }));
		}

		void Answer(ReturnType type, string command, string description)
		{
			if (OnCallBack != null) OnCallBack(new ResponseResult(type, command, description));
		}
	}
}

namespace UniShare.Json
{
	public static class JsonReader
	{
		public static T Deserialize<T>(string json)
		{
			if (typeof(T) != typeof(Dictionary<string, object>)) return JsonMapper.ToObject<T>(json);
			var result = new Dictionary<string, object>();
			JsonData data = JsonMapper.ToObject(json);
			foreach (string key in data.Keys) result[key] = data[key] == null ? null : data[key].ToString();
			return (T)(object)result;
		}
	}
}

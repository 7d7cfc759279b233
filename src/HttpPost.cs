/*
 * Sends a leaderboard update to a web service as a JSON POST, in one of two ways. Start runs as a
 * Unity coroutine: it builds a fixed Request, serializes it with JsonParser, posts it through WWW,
 * and logs either the reply or the error with the response headers. GetResponseData posts any JSON
 * string synchronously with HttpWebRequest and returns the body as text. The two paths share
 * nothing but the url field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using jalriNor.Datas.Json;
using System.Text;
using System.Net;
using jalriNor.Cs;

public class HttpPost : MonoBehaviour {
	[System.Serializable]
	public class User {
		public string user_id;
		public int user_score = 0;
	}

	[System.Serializable]
	public class Request {
		public string action;
		public User  user= null;
	}

	public string url = "https://leaderboard.example/sniper_shot_api/leaderboard";
	
	string json = "{\"action\": \"set_user_rank\", \"user\": {\"user_id\": \"123456\", \"user_score\": 100}}";
	
		
	// Use this for initialization
	IEnumerator Start () 
	{
		Request request = new Request ();
		request.action = "set_user_rank";
		User user = new User ();
		user.user_id = "123456";
		user.user_score = 100;
		request.user = user;
		Debug.Log (JsonParser.ObjectToJson (request));
		// Encoding.ASCII turns any non-ASCII character in the serialized JSON into '?' before it
		// is sent.
		byte[] data = Encoding.ASCII.GetBytes (JsonParser.ObjectToJson (request).ToCharArray());
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "application/json");
		headers.Add("Allow", "GET");
		WWW www = new WWW(url, data, headers);

		// Yielding the WWW suspends the coroutine until the request completes, so error and text
		// are filled in below.
		yield return www;
		
		if (www.error == null) {
			Debug.Log("WWW Ok!: " + www.text);
		} else {
			Debug.Log("WWW Error: "+ www.error);
			foreach(var key in www.responseHeaders) {
				Debug.Log("Header: "+key);
			}
		}
		
		Debug.Log ("done");
	}

	public string GetResponseData(string json, string url)
    {
        byte[] data = Encoding.UTF8.GetBytes(json);

        HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url);
        webrequest.Method = "POST";
        webrequest.ContentLength = data.Length;
        webrequest.ContentType = "application/json";

        Stream requestStream = webrequest.GetRequestStream();
        requestStream.Write(data, 0, data.Length);
        requestStream.Dispose();

        webrequest.Timeout = 1000 * 90;
        webrequest.Headers.Set("Pragma", "no-cache");
        // GetResponse blocks the calling thread until the reply arrives; an error status surfaces
        // as a WebException, not as returned text.
        HttpWebResponse response = (HttpWebResponse)webrequest.GetResponse();
        Stream stream = response.GetResponseStream();
        StreamReader readStr = new StreamReader(stream, Encoding.UTF8);
        string responseText = readStr.ReadToEnd();
        stream.Dispose();
        readStr.Dispose();
        return responseText;
    }
}

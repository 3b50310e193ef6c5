using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// A Request on its way to the server over WWW: posts the request's JSON with the session token and
/// holds the answer. Yield on www in a coroutine until it is done.
/// </summary>
public class WWWRequest
{
    public readonly Request request;
    public readonly WWW www;

    public WWWRequest(Request request, string serverAddress, string token)
    {
        this.request = request;
        var headers = new Dictionary<string, string>();
        headers["Content-Type"] = "application/json";
        if (!string.IsNullOrEmpty(token))
        {
            headers["X-Token"] = token;
        }
        www = new WWW(serverAddress + request.url, Encoding.UTF8.GetBytes(request.ToJson()), headers);
    }

    public bool isDone
    {
        get { return www.isDone; }
    }

    /// <summary>
    /// Null when the server answered; the transport error or the server's error text otherwise.
    /// </summary>
    public string error
    {
        get
        {
            if (!string.IsNullOrEmpty(www.error)) return string.IsNullOrEmpty(www.text) ? www.error : www.text;
            return null;
        }
    }

    public string text
    {
        get { return www.text; }
    }
}

// Stand-in for the WeChat Work (企业微信) API, used because WeChat cannot be reached from here. An
// HttpListener on 127.0.0.1 (a free port; Url is the base address to save as WeixinUrl) answers
// the two calls the data layer makes, GET /cgi-bin/gettoken?corpid=..&corpsecret=.. and
// POST /cgi-bin/message/send?access_token=.., as the real API does, and keeps every request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace WeChatStandIn
{
    public sealed class WeChatServer : IDisposable
    {
        public const string Token = "stand-in-token";
        private readonly HttpListener listener = new HttpListener();

        /// <summary>
        /// The requests received, each as its path and query, a line break, and its body.
        /// </summary>
        public readonly List<string> Received = new List<string>();

        public string Url { get; private set; }

        public WeChatServer()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            listener.BeginGetContext(Answer, null);
        }

        private void Answer(IAsyncResult ar)
        {
            HttpListenerContext c;
            try { c = listener.EndGetContext(ar); }
            catch (Exception) { return; }
            listener.BeginGetContext(Answer, null);
            HttpListenerRequest q = c.Request;
            lock (Received) Received.Add(q.Url.PathAndQuery + "\n" + new StreamReader(q.InputStream, Encoding.UTF8).ReadToEnd());
            string reply = "{\"errcode\":40014,\"errmsg\":\"invalid access_token\"}";
            if (q.Url.AbsolutePath == "/cgi-bin/gettoken")
                reply = string.IsNullOrEmpty(q.QueryString["corpid"]) || string.IsNullOrEmpty(q.QueryString["corpsecret"]) ? "{\"errcode\":40013,\"errmsg\":\"invalid corpid\"}"
                    : "{\"errcode\":0,\"errmsg\":\"ok\",\"access_token\":\"" + Token + "\",\"expires_in\":7200}";
            else if (q.Url.AbsolutePath == "/cgi-bin/message/send" && q.QueryString["access_token"] == Token)
                reply = "{\"errcode\":0,\"errmsg\":\"ok\"}";
            byte[] b = Encoding.UTF8.GetBytes(reply);
            c.Response.ContentType = "application/json; charset=utf-8";
            c.Response.OutputStream.Write(b, 0, b.Length);
            c.Response.Close();
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}

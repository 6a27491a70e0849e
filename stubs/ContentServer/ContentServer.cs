// Stand-in for the content server that the scripts call over HTTP: answers the API requests from a JSON data file
// and every other path (media) with one blank placeholder PNG, since the art is missing.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

public class ContentServer {
	static readonly string[] keys = { "request", "testuser_id", "from_entity", "from_id", "to_entity", "to_id", "relationship" };
	readonly JsonObject data;
	readonly HttpListener listener = new HttpListener();

	public ContentServer(string dataPath) {
		data = JsonNode.Parse(File.ReadAllText(dataPath)).AsObject();
	}

	// Usage: ContentServer [data.json] ; serves on http://127.0.0.1:5080/
	public static void Main(string[] args) {
		string path = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "data.json");
		string prefix = "http://127.0.0.1:5080/";
		new ContentServer(path).Start(prefix);
		Console.WriteLine("Serving " + path + " on " + prefix);
		Thread.Sleep(Timeout.Infinite);
	}

	public void Start(string prefix) {
		listener.Prefixes.Add(prefix);
		listener.Start();
		new Thread(() => {
			while (listener.IsListening) {
				try { Answer(listener.GetContext()); } catch (Exception) { }
			}
		}) { IsBackground = true }.Start();
	}

	public void Stop() { listener.Close(); }

	void Answer(HttpListenerContext context) {
		byte[] body;
		if (context.Request.Url.AbsolutePath != "/api") {
			body = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "blank.png"));
			context.Response.ContentType = "image/png";
		} else {
			JsonNode answer;
			lock (data) answer = Api(context.Request.QueryString);
			if (answer == null) context.Response.StatusCode = 404;
			body = Encoding.UTF8.GetBytes(answer == null ? "{\"error\":\"not found\"}" : answer.ToJsonString());
			context.Response.ContentType = "application/json";
		}
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}

	// The answer to one API request, or null when there is nothing to answer.
	JsonNode Api(NameValueCollection q) {
		switch (q["request"]) {
			case "getModel":
				return Record(q["entity"], q["id"]);
			case "getRelatedItems":
				JsonArray items = new JsonArray();
				foreach (JsonObject relation in Relations(q)) {
					JsonObject item = Record(q["to_entity"], (string)relation["to_id"]).AsObject();
					foreach (var field in relation["fields"].AsObject()) item[field.Key] = field.Value.DeepClone();
					items.Add(item);
				}
				return new JsonObject { ["items"] = items };
			case "getPlottedImages":
				return data["plots"][q["id"] ?? ""]?.DeepClone() ?? new JsonArray();
			case "updateRelatedItemFields":
				JsonObject found = Relations(q).FirstOrDefault(r => (string)r["to_id"] == q["to_id"]);
				if (found == null) return null;
				foreach (string key in q.AllKeys.Where(k => k != null && !keys.Contains(k))) found["fields"][key] = q[key];
				return found["fields"].DeepClone();
		}
		return null;
	}

	JsonNode Record(string entity, string id) {
		return data[entity ?? ""]?[id ?? ""]?.DeepClone();
	}

	IEnumerable<JsonObject> Relations(NameValueCollection q) {
		return data["relations"].AsArray().Select(r => r.AsObject()).Where(r => new[] { "from_entity", "from_id", "to_entity", "relationship" }
			.All(k => (string)r[k] == q[k]));
	}
}

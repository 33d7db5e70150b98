// Plain stand-in for the game's level server (not the real one): answers OnlineManager's requests
// (flo/themelist-version/, flo/themelist-data/, flo/mixpanel-token/, flo/num-stages/) in its reply
// form "lyne_success[:]<int>[:]<payload>", serving the ThemeList XML in themelist.xml.
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Xml.Linq;

public static class LevelServer
{
	const string Success = "lyne_success";
	const string Sep = "[:]";

	/// <summary>Starts answering on http://127.0.0.1:port/ in the background; Stop() the listener to end.</summary>
	public static HttpListener Start(int port, string themeListPath)
	{
		string xml = File.ReadAllText(themeListPath).Trim();
		XElement root = XElement.Parse(xml);
		int version = (int)root.Element("_theme_list_version");
		int[] sets = (root.Element("_week_day_num_sets")?.Elements().Select(e => (int)e) ?? Enumerable.Empty<int>()).ToArray();

		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Task.Run(async () =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = await listener.GetContextAsync(); }
				catch (Exception) { break; }
				try { Answer(ctx, version, xml, sets); }
				catch (Exception e) { Console.Error.WriteLine("[LevelServer] " + e.Message); }
			}
		});
		return listener;
	}

	static void Answer(HttpListenerContext ctx, int version, string xml, int[] sets)
	{
		string path = ctx.Request.Url.AbsolutePath.Trim('/');
		NameValueCollection form = ReadForm(ctx.Request);
		string reply;
		switch (path)
		{
			case "flo/themelist-version":
				reply = Success + Sep + version;
				break;
			case "flo/themelist-data":
				reply = Success + Sep + version + Sep + xml;
				break;
			case "flo/mixpanel-token":
				// 0: analytics off. A token is made only when the request asks for one.
				string token = form["req_token"] == "true" ? Guid.NewGuid().ToString("N") : string.Empty;
				reply = Success + Sep + "0" + Sep + token;
				break;
			case "flo/num-stages":
				reply = Success + Sep + StagesFor(form["lyne_date"], sets);
				break;
			default:
				reply = null;
				break;
		}
		Console.WriteLine("[LevelServer] " + ctx.Request.HttpMethod + " /" + path + (reply == null ? " -> 404" : ""));
		byte[] body = new UTF8Encoding(false).GetBytes(reply ?? "not found");
		ctx.Response.StatusCode = reply == null ? 404 : 200;
		ctx.Response.ContentType = "text/plain; charset=utf-8";
		ctx.Response.ContentLength64 = body.Length;
		ctx.Response.OutputStream.Write(body, 0, body.Length);
		ctx.Response.Close();
	}

	static NameValueCollection ReadForm(HttpListenerRequest request)
	{
		if (!request.HasEntityBody) return new NameValueCollection();
		using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
			return HttpUtility.ParseQueryString(reader.ReadToEnd());
	}

	// Sets for the day of the posted date ("ddMMyyyy", Monday = 0), from the served list.
	static int StagesFor(string date, int[] sets)
	{
		DateTime day;
		if (!DateTime.TryParseExact(date ?? string.Empty, "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out day))
			day = DateTime.Now;
		int id = ((int)day.DayOfWeek + 6) % 7;
		return id < sets.Length ? sets[id] : 1;
	}
}

public static class Program
{
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8000;
		string path = Path.Combine(AppContext.BaseDirectory, "themelist.xml");
		HttpListener listener = LevelServer.Start(port, path);
		Console.WriteLine("[LevelServer] listening on http://127.0.0.1:" + port + "/ (Ctrl+C stops)");
		ManualResetEvent stop = new ManualResetEvent(false);
		Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
		stop.WaitOne();
		listener.Stop();
	}
}

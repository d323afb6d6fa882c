// Score server stand-in: the game's leaderboard web server can't be had, so this small HTTP server on 127.0.0.1
// answers what the scripts ask (startGame, setScore, getScores, getRank) from the scores it keeps with their time.
// The requests come through http_proxy, so the request line holds the full URL; its host is not looked at.
// Usage: scoreserver PORT [FILE], FILE keeping the scores between runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class ScoreServer
{
    readonly TcpListener listener;
    readonly string file;
    readonly List<(DateTime at, string user, int score)> scores = new List<(DateTime, string, int)>();
    public readonly List<string> started = new List<string>();

    public static void Main(string[] args)
    {
        new ScoreServer(int.Parse(args[0]), args.Length > 1 ? args[1] : null);
        Thread.Sleep(Timeout.Infinite);
    }

    public ScoreServer(int port, string file)
    {
        this.file = file;
        if (File.Exists(file))
            foreach (var record in File.ReadAllLines(file).Select(l => l.Split('\t')))
                scores.Add((new DateTime(long.Parse(record[0]), DateTimeKind.Utc), record[1], int.Parse(record[2])));
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

    void Serve()
    {
        while (true)
            using (var client = listener.AcceptTcpClient())
            using (var stream = client.GetStream())
            {
                var reader = new StreamReader(stream);
                var request = reader.ReadLine()?.Split(' ');
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                if (request == null || request.Length < 2) continue;
                var body = Encoding.UTF8.GetBytes(Answer(request[1]));
                stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
                stream.Write(body);
            }
    }

    string Answer(string url)
    {
        var query = new Dictionary<string, string>();
        foreach (var pair in url.Substring(url.IndexOf('?') + 1).Split('&').Select(p => p.Split('=', 2)))
            query[pair[0]] = pair.Length > 1 ? WebUtility.UrlDecode(pair[1]) : "";
        string Arg(string name) => query.TryGetValue(name, out var value) ? value : "";
        int.TryParse(Arg("highscore"), out int highscore);
        var now = DateTime.UtcNow;
        double days = Arg("range") == "day" ? 1 : Arg("range") == "week" ? 7 : double.MaxValue;
        var inRange = scores.Where(s => (now - s.at).TotalDays < days);
        switch (Arg("function"))
        {
            case "startGame":
                started.Add(Arg("username"));
                Console.WriteLine("score server: " + Arg("username") + " started a game");
                return "";
            case "setScore":
                scores.Add((now, Arg("username"), highscore));
                if (file != null) File.AppendAllText(file, now.Ticks + "\t" + Arg("username") + "\t" + highscore + "\n");
                return "";
            case "getScores":
                int.TryParse(Arg("numScores"), out int count);
                return string.Join("|", inRange.OrderByDescending(s => s.score).Take(count).Select((s, i) => (i + 1) + "&" + s.user + "&" + s.score));
            case "getRank":
                return (1 + inRange.Count(s => s.score > highscore)).ToString();
        }
        return "";
    }
}

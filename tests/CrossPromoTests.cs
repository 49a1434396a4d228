/*
 * Tests the cross-promo feature against a LocalServer that answers on a loopback port, which the
 * game reaches through the GAME_CROSSPROMO_LINK environment variable. Each test fills the server's
 * Files map, starts the game on a fresh device folder and steps frames with RunUntil until a log
 * line, a file or a request count appears. The server records every request path, so the tests can
 * check which downloads the game repeats across restarts. Dispose clears the variable and closes
 * the listener, which ends the serving thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CrossPromoTests
{
    // A real 4x2 JPEG.
    private static readonly byte[] Jpeg = Convert.FromBase64String(
        "/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDABALDA4MChAODQ4SERATGCgaGBYWGDEjJR0oOjM9PDkzODdASFxOQERXRTc4UG1RV19iZ2hnPk1xeXBkeFxlZ2P/wAALCAACAAQBAREA/8QAFAABAAAAAAAAAAAAAAAAAAAAAP/EABQQAQAAAAAAAAAAAAAAAAAAAAD/2gAIAQEAAD8AP//Z");

    /// <summary>
    /// The path the game requests for the games list. ServeGames stores the list under this key,
    /// and the tests compare recorded requests against it.
    /// </summary>
    private const string ListPath = "/GRAndroid/" + Scenes.CrossPromoTitleFile;

    // The first start downloads the list and images; the next start picks a game, shows it, opens its store page.
    // A refused entry whose image never downloads leaves the others showing and asks for nothing again.
    [Fact]
    public void DownloadedGamesAreShownOnTheNextStart()
    {
        // Disposing the server at the end of the block resets the link variable and stops the
        // listener thread before the next test.
        using (LocalServer server = new LocalServer())
        {
            server.ServeGames(Game("SkyRacer", 1f, 1), "{\"GameName\": \"NoId\", \"Probability\": 0.5, \"Version\": 1}");
            // A key with a null value makes Serve answer 404. Without the key, any .jpg path would
            // get the default Jpeg instead.
            server.Files["/GRAndroid/images/FullScreenNoId.jpg"] = null;
            string device = TestKit.NewDevice();
            TestKit.Start();
            RunUntil(() => TestKit.Log.ToString().Contains("404 Not Found : FullScreenNoId.jpg"));
            Assert.True(File.Exists(Path.Combine(device, "IconSkyRacer.jpg")));
            Assert.Contains("CrossPromo: JSON Error : True:False:True:True", TestKit.Log.ToString());

            // Only requests from the second start are counted. Expecting just ListPath at 372
            // shows that the cached images are not downloaded again.
            server.Requests.Clear();
            GameHost.Stop();
            TestKit.Start();
            // The extra second of frames after the first request lets any further request reach
            // the list before the equality check.
            RunUntil(() => server.Requests.Count == 1);
            EngineHost.Run(1f);
            Assert.Equal(new[] { ListPath }, server.Requests);
            Assert.NotNull(GameObject.Find("CrossPromoFullScreen"));
            Assert.Contains("CrossPromo : parsing problem True :: False", TestKit.Log.ToString());
            Assert.Equal("id.SkyRacer", UnityEngine.Object.FindObjectOfType<CustomAdsManager>().GetButtonGameId());
            // Width 4 is the width of the 4x2 Jpeg that Serve returns for image paths not in
            // Files.
            Assert.Equal(4, GameObject.Find("CrossPromoButton").GetComponent<Image>().sprite.texture.width);
            TestKit.Do("click CrossPromoButton", "click CrossPromoClose");
            Assert.Contains("OpenURL: market://details?id=id.SkyRacer", TestKit.Log.ToString());
            Assert.Null(GameObject.Find("CrossPromoFullScreen"));
        }
    }

    [Fact]
    public void OnlyChangedOrFailedGamesDownloadAgainAndAMissingImageClearsTheCache()
    {
        using (LocalServer server = new LocalServer())
        {
            server.ServeGames(Game("A", 0.5f, 1), Game("B", 0.5f, 1));
            string device = TestKit.NewDevice();
            TestKit.Start();
            RunUntil(() => File.Exists(Path.Combine(device, "IconB.jpg")));

            // Only B's version rises, from 1 to 2. The expected requests are the list plus both of
            // B's images in that order, and nothing for A.
            server.ServeGames(Game("A", 0.5f, 1), Game("B", 0.5f, 2));
            server.Files["/GRAndroid/images/FullScreenB.jpg"] = null;
            server.Requests.Clear();
            GameHost.Stop();
            TestKit.Start();
            RunUntil(() => server.Requests.Count == 3);
            EngineHost.Run(1f);
            Assert.Equal(new[] { ListPath, "/GRAndroid/images/FullScreenB.jpg", "/GRAndroid/images/IconB.jpg" }, server.Requests);

            // The image that failed is asked for again on the next start.
            server.Files.Remove("/GRAndroid/images/FullScreenB.jpg");
            server.Requests.Clear();
            GameHost.Stop();
            TestKit.Start();
            // Only checks that the failed FullScreenB.jpg is among the five requests, not their
            // order.
            RunUntil(() => server.Requests.Count == 5);
            EngineHost.Run(1f);
            Assert.Contains("/GRAndroid/images/FullScreenB.jpg", server.Requests);

            // Removing one cached icon makes the next start log the clearing and show no button.
            // It then downloads again, which brings IconA.jpg back.
            File.Delete(Path.Combine(device, "IconA.jpg"));
            server.Requests.Clear();
            GameHost.Stop();
            TestKit.Start();
            Assert.Contains("CrossPromo: clearing bc path doesnt exists", TestKit.Log.ToString());
            Assert.Null(GameObject.Find("CrossPromoButton"));
            RunUntil(() => server.Requests.Count == 5 && File.Exists(Path.Combine(device, "IconB.jpg")));
            Assert.True(File.Exists(Path.Combine(device, "IconA.jpg")));
        }
    }

    [Fact]
    public void ImageNamesOutsidePersistentDataAreRefused()
    {
        using (LocalServer server = new LocalServer())
        {
            // The game name goes into the image file name, which the log at 430 shows as
            // FullScreen + name + .jpg. The test checks that nothing was written one folder above
            // the device folder.
            server.ServeGames(Game("/../../Escape", 1f, 1));
            string device = TestKit.NewDevice();
            TestKit.Start();
            RunUntil(() => TestKit.Log.ToString().Contains("CrossPromo: invalid image file name FullScreen/../../Escape.jpg"));
            Assert.False(File.Exists(Path.Combine(device, "..", "Escape.jpg")));
        }
    }

    // The pick sums the weights in ascending order up to a random value: weights 0.1 and 0.9 pick A about once in ten.
    [Fact]
    public void TheGameIsPickedByWeight()
    {
        using (LocalServer server = new LocalServer())
        {
            server.ServeGames(Game("A", 0.1f, 1), Game("B", 0.9f, 1));
            string device = TestKit.NewDevice();
            // Seeding the stored list and all four images lets the start show a game without
            // downloading anything.
            PlayerPrefs.SetString("CROSSPROMO_GAMES_INFO_JSON_STRING", System.Text.Encoding.UTF8.GetString(server.Files[ListPath]));
            foreach (string name in new[] { "FullScreenA", "IconA", "FullScreenB", "IconB" })
            {
                File.WriteAllBytes(Path.Combine(device, name + ".jpg"), Jpeg);
            }
            PlayerPrefs.Save();
            TestKit.Start();
            CustomAdsManager ads = UnityEngine.Object.FindObjectOfType<CustomAdsManager>();
            // Each instantiated manager makes its own pick. With 400 picks and a weight of 0.1, A
            // is expected about 40 times, and the range 15 to 75 allows for chance.
            int picksOfA = Enumerable.Range(0, 400).Count(i => UnityEngine.Object.Instantiate(ads).FullScreenAdsGameName == "FullScreenA");
            Assert.InRange(picksOfA, 15, 75);
        }
    }

    [Fact]
    public void HttpRequestReportsEachOutcome()
    {
        using (LocalServer server = new LocalServer())
        {
            server.Files["/ok"] = Jpeg;
            // An empty body with status 200 is reported as EMPTY_RESPONSE. A missing path has no
            // entry and is not a .jpg, so it gets a 404, which is reported as OTHER with that
            // status text.
            server.Files["/empty"] = new byte[0];
            TestKit.StartNew();
            HttpRequest request = new GameObject("Request").AddComponent<HttpRequest>();
            Assert.Equal(HttpRequest.RequestError.NONE, Send(request, server.Link + "ok", 60f));
            Assert.Equal(Jpeg, request.p_fileData);
            Assert.Equal(HttpRequest.RequestError.EMPTY_RESPONSE, Send(request, server.Link + "empty", 60f));
            Assert.Equal(HttpRequest.RequestError.OTHER, Send(request, server.Link + "missing", 60f));
            Assert.Equal("404 Not Found", request.p_errorMessage);
            // Serve never answers "/slow", so the one-second timeout yields TIMEOUT.
            Assert.Equal(HttpRequest.RequestError.TIMEOUT, Send(request, server.Link + "slow", 1f));
        }
    }

    /// <summary>
    /// The callback is set before sending so that a finish during SendRequest is still seen. The
    /// same request object is reused, and p_error holds the outcome of the latest send.
    /// </summary>
    private static HttpRequest.RequestError Send(HttpRequest request, string url, float timeout)
    {
        bool finished = false;
        request.OnRequestFinished = () => finished = true;
        request.SendRequest(url, timeout);
        RunUntil(() => finished);
        return request.p_error;
    }

    private static string Game(string name, float probability, int version)
    {
        // InvariantCulture writes 0.5 with a dot in every locale, which keeps the JSON valid.
        // GameID becomes "id." plus the name, as asserted at 375.
        return "{\"GameName\": \"" + name + "\", \"GameID\": \"id." + name + "\", \"HaveIcon\": true, \"Probability\": "
            + probability.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", \"Version\": " + version + "}";
    }

    // Frames at a few times real pace, so local answers arrive within the game's timeouts.
    private static void RunUntil(Func<bool> done)
    {
        // A wall-clock cap of 15 seconds. If the condition never holds, the assert after the loop
        // fails instead of the loop hanging.
        DateTime end = DateTime.UtcNow.AddSeconds(15);
        while (!done() && DateTime.UtcNow < end)
        {
            EngineHost.Step();
            // The short sleep gives the listener thread real time to answer between frames.
            Thread.Sleep(2);
        }
        Assert.True(done());
    }

    /// <summary>
    /// The cross-promo folder on a loopback port of its own (the container's CrossPromoLink points
    /// at it while it lives): the games list, any .jpg, "/slow" never answers, the rest is 404.
    /// </summary>
    private sealed class LocalServer : IDisposable
    {
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public readonly List<string> Requests = new List<string>();
        public readonly string Link;
        private readonly HttpListener listener = new HttpListener();

        public LocalServer()
        {
            // Binding to port 0 makes the OS choose a free port. The probe is then stopped so the
            // HttpListener can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Link = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(Link);
            listener.Start();
            Environment.SetEnvironmentVariable("GAME_CROSSPROMO_LINK", Link);
            // A background thread does not keep the test process alive after the tests finish.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void ServeGames(params string[] games)
        {
            // The list is a JSON array of the given entries, for example [A,B] from two Game
            // strings.
            Files[ListPath] = System.Text.Encoding.UTF8.GetBytes("[" + string.Join(",", games) + "]");
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    // GetContext blocks until a request arrives. Once the listener is closed it
                    // throws, and the catch ends the loop.
                    HttpListenerContext context = listener.GetContext();
                    string path = context.Request.Url.AbsolutePath;
                    // Requests is locked while a path is added, and the paths are appended in
                    // arrival order.
                    lock (Requests)
                    {
                        Requests.Add(path);
                    }
                    byte[] body;
                    if (!Files.TryGetValue(path, out body) && path.EndsWith(".jpg"))
                    {
                        body = Jpeg;
                    }
                    if (path == "/slow")
                    {
                        // The path is recorded but the response is never written or closed, so the
                        // client waits until its own timeout.
                        continue;
                    }
                    // A null body, whether from an explicit null entry or an unknown non-image
                    // path, gives a 404 with an empty body.
                    context.Response.StatusCode = body != null ? 200 : 404;
                    context.Response.OutputStream.Write(body ?? new byte[0], 0, body != null ? body.Length : 0);
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
                // The listener was stopped.
            }
        }

        public void Dispose()
        {
            // Clearing the variable keeps later starts from reaching a closed port. Closing the
            // listener makes GetContext throw, which ends Serve.
            Environment.SetEnvironmentVariable("GAME_CROSSPROMO_LINK", null);
            listener.Close();
        }
    }
}

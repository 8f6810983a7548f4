// Stand-in for the game's server (not the real one): the console start of GameServer.
int port = int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out int p) ? p : 8765;
var server = new GameServer(port, Path.Combine(AppContext.BaseDirectory, "server-data.json"));
server.Start();
Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + "/ (Ctrl+C to stop)");

var stop = new ManualResetEventSlim();
Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
// Closing stdin stops it too, unless stdin is /dev/null (started in the background).
if (new FileInfo("/proc/self/fd/0").LinkTarget != "/dev/null")
	new Thread(() => { while (Console.In.ReadLine() != null) { } stop.Set(); }) { IsBackground = true }.Start();
stop.Wait();
server.Stop();

/*
 * Checks bought hints end to end. A GoodsServer on a free loopback port holds the counts, and
 * PLAYER_WEB_HOSTS points the game's web host at it. The player runs a script of taps, either in a
 * fresh process through PlayerRun or in this process through IsolatedGame when a game static must
 * be set first. Post talks to the same server directly, to seed a count before a run or to read
 * back what the game uploaded. Assertions match printed lines such as the hint label and each web
 * request with its reply.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>
/// Bought hints: the virtual-goods server (its stand-in, in this process, on a free loopback
/// port) and in-app billing, played from the player.
/// </summary>
public class GoodsTests
{
	/// <summary>
	/// PlayerPrefs entries written before a run so the hint label shows only a stored count; the
	/// new-install run in Bought_hints_are_read_from_the_server_at_start_and_written_when_used
	/// reads x7 where the server holds 2.
	/// </summary>
	private const string NO_FREE_HINTS = "i firstrundata 1;i hintids 0";
	/// <summary>
	/// Waits past the loading scene, opens level 1, closes its instructions and lists the screen,
	/// whose hint label the tests read as x followed by the count.
	/// </summary>
	private const string LEVEL_1 = "wait 4;tap btnPlay;tap btnLvl1;tap instructionPopup/btnExit;screen;";
	private const string GOODS = "http://127.0.0.1:{0}/unity3d/live/virtualgoods/";

	/// <summary>
	/// Binding port 0 lets the system choose an unused loopback port, which is released for the
	/// server or, in one test, left with nothing listening.
	/// </summary>
	private static int FreePort()
	{
		TcpListener l_listener = new TcpListener(IPAddress.Loopback, 0);
		l_listener.Start();
		int l_port = ((IPEndPoint)l_listener.LocalEndpoint).Port;
		l_listener.Stop();
		return l_port;
	}

	private static GoodsServer StartServer(out int p_port)
	{
		p_port = FreePort();
		GoodsServer l_server = new GoodsServer("127.0.0.1:" + p_port);
		l_server.Start();
		return l_server;
	}

	private static Dictionary<string, string> Hosts(int p_port)
	{
		// Only the host name is redirected: the player still logs the original host in its web
		// lines, as the regex in the no-server test relies on.
		return new Dictionary<string, string> { { "PLAYER_WEB_HOSTS", "games.example=127.0.0.1:" + p_port } };
	}

	/// <summary>
	/// Posts a form to the goods server as the game does.
	/// </summary>
	private static string Post(int p_port, string p_page, string p_form)
	{
		using (HttpClient l_client = new HttpClient())
		{
			StringContent l_body = new StringContent(p_form, Encoding.UTF8, "application/x-www-form-urlencoded");
			// Blocking on Result makes each call finish before the test's next step, so a seeded
			// count is stored before the player starts.
			return l_client.PostAsync(string.Format(GOODS, p_port) + p_page, l_body).Result.Content.ReadAsStringAsync().Result;
		}
	}

	[Fact]
	public void Buying_a_pack_asks_billing_for_its_product_and_ends_unpaid_with_the_count_unchanged()
	{
		// With no server and the paid flag unset, each of the three pack taps reaches billing and
		// fails unpaid, so the label stays at x5 and nothing is uploaded.
		string l_output = PlayerRun.Play("wait 4;tap btnBuyHint;tap btnBuyPack1Hints;tap btnBuyPack2Hints;tap btnBuyPack3Hints;tap buyHintPopup/btnExit;" + LEVEL_1 + "quit");

		Assert.Contains("[log] IABAndroid.init YOUR_IN_APP_BILLING_PUBLIC_KEY -> billing supported", l_output);
		Assert.Contains("[log] IABAndroid.purchaseProduct matchstick_buy_5_hints -> purchase failed (unpaid)", l_output);
		Assert.Contains("[log] IABAndroid.purchaseProduct matchstick_buy_10_hints -> purchase failed (unpaid)", l_output);
		Assert.Contains("[log] IABAndroid.purchaseProduct matchstick_buy_25_hints -> purchase failed (unpaid)", l_output);
		Assert.Contains("label (24,14 48x21) \"x5\"", l_output);
		Assert.DoesNotContain("upload.php", l_output);
	}

	[Fact]
	public void Paid_purchases_add_4_8_and_18_bought_hints_and_upload_the_new_count()
	{
		int l_port;
		GoodsServer l_server = StartServer(out l_port);
		IsolatedGame l_game = new IsolatedGame();
		// The paid flag is a static of the game copy loaded by IsolatedGame, so it is set before
		// Play and the run stays in this process to see it.
		l_game.Type("IABAndroid").GetField("answerPaid").SetValue(null, true);
		string l_output = l_game.Play("wait 4;tap btnBuyHint;tap btnBuyPack1Hints;tap btnBuyPack2Hints;tap btnBuyPack3Hints;tap buyHintPopup/btnExit;" + LEVEL_1 + "quit",
			PlayerRun.Prefs(NO_FREE_HINTS), Hosts(l_port));
		string l_stored = Post(l_port, "download.php", "sid=268435462&phoneid=device-0001");
		l_server.Stop();

		// Each paid pack uploads the running total: 4, then 4 + 8 = 12, then 12 + 18 = 30, which
		// the later download also returns.
		Assert.Contains("vid=12321&qty=4 -> \"OK\"", l_output);
		Assert.Contains("vid=12321&qty=12 -> \"OK\"", l_output);
		Assert.Contains("vid=12321&qty=30 -> \"OK\"", l_output);
		Assert.Contains("label (24,14 48x21) \"x30\"", l_output);
		Assert.Equal("12321,30\n", l_stored);
	}

	[Fact]
	public void Bought_hints_are_read_from_the_server_at_start_and_written_when_used()
	{
		int l_port;
		GoodsServer l_server = StartServer(out l_port);
		// Seeds the server with 3 before the player starts, so the run reads 3 and, after one hint
		// is shown, uploads 3 - 1 = 2.
		Post(l_port, "upload.php", "sid=268435462&phoneid=device-0001&vid=12321&qty=3");
		string l_first = PlayerRun.Play(LEVEL_1 + "tap btnShowHint;tap showHintPopup/btnExit;quit", PlayerRun.Prefs(NO_FREE_HINTS), Hosts(l_port));
		string l_stored = Post(l_port, "download.php", "sid=268435462&phoneid=device-0001");
		// Null prefs gives a fresh PlayerPrefs file, unlike the first run's NO_FREE_HINTS entries.
		string l_newInstall = PlayerRun.Play(LEVEL_1 + "quit", null, Hosts(l_port));
		l_server.Stop();

		Assert.Contains("download.php sid=268435462&phoneid=device-0001 -> \"12321,3\\n\"", l_first);
		Assert.Contains("label (24,14 48x21) \"x3\"", l_first);
		Assert.Contains("upload.php sid=268435462&phoneid=device-0001&vid=12321&qty=2 -> \"OK\"", l_first);
		Assert.Equal("12321,2\n", l_stored);
		Assert.Contains("label (24,14 48x21) \"x7\"", l_newInstall);
	}

	[Fact]
	public void Without_the_server_the_count_stored_on_the_device_is_used()
	{
		string l_output = PlayerRun.Play(LEVEL_1 + "quit", PlayerRun.Prefs(NO_FREE_HINTS + ";i 12321 2"), Hosts(FreePort()));

		// With nothing listening, the download reply logged does not start with a quote, and the
		// label falls back to the device's stored 12321 entry of 2.
		Assert.Matches(@"\[web\] POST http://games.example/unity3d/live/virtualgoods/download.php .* -> [^""]", l_output);
		Assert.Contains("label (24,14 48x21) \"x2\"", l_output);
	}

	[Fact]
	public void Server_reply_keeps_the_first_line_of_a_repeated_id_and_skips_lines_without_a_comma()
	{
		int l_port = FreePort();
		HttpListener l_server = new HttpListener();
		l_server.Prefixes.Add("http://127.0.0.1:" + l_port + "/");
		l_server.Start();
		// Answers only the first request, with id 12321 twice (4, then 9), a line without a comma
		// and another id; the thread is a background one so it cannot keep the process alive.
		new Thread(() =>
		{
			HttpListenerContext l_context = l_server.GetContext();
			byte[] l_reply = Encoding.UTF8.GetBytes("12321,4\nno comma here\n12321,9\n7,1\n");
			l_context.Response.OutputStream.Write(l_reply, 0, l_reply.Length);
			l_context.Response.Close();
		}) { IsBackground = true }.Start();
		string l_output = PlayerRun.Play(LEVEL_1 + "quit", PlayerRun.Prefs(NO_FREE_HINTS), Hosts(l_port));
		l_server.Close();

		// x4 shows the first 12321 line is kept, and no exception line shows the comma-less line
		// is skipped.
		Assert.Contains("label (24,14 48x21) \"x4\"", l_output);
		Assert.DoesNotContain("[exception]", l_output);
	}
}

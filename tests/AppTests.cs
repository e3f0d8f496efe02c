/*
 * Drives the app end to end: galmera and PhoneHost run as separate dotnet processes on one free
 * port, which the phone uses as its http_proxy. Each test types taps into the phone's standard
 * input and checks fragments of the screen dumps it printed, the indent showing nesting under the
 * frame.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace pelreRen.Tests
{
    public class AppTests
    {
        /// <summary>
        /// Port 0 lets the OS choose a free port, which is released at once so galmera can bind it.
        /// </summary>
        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static Process Start(string project, string args, int port)
        {
            // Maps the test output folder to the stub's, e.g. .../tests/bin/Debug/... becomes
            // .../stubs/galmera/bin/Debug/... plus galmera.dll, assuming forward slashes.
            var dll = AppContext.BaseDirectory.Replace("/tests/bin/", $"/stubs/{project}/bin/") + project + ".dll";
            var info = new ProcessStartInfo("dotnet", $"{dll} {args}") { RedirectStandardInput = true, RedirectStandardOutput = true };
            info.Environment["http_proxy"] = $"http://127.0.0.1:{port}";
            return Process.Start(info);
        }

        // Starts galmera (over www, else its own folder; none when server is false) and the app as the README does, types the taps and returns what the phone showed.
        static string Run(string taps, string www = "", bool server = true)
        {
            var port = FreePort();
            // With server false nothing listens on the port, so the phone's requests through the
            // proxy fail to connect.
            using var galmera = server ? Start("galmera", $"{port} {www}", port) : null;
            // Waiting for galmera's first line, printed after Start, makes sure it listens before
            // the phone sends anything.
            galmera?.StandardOutput.ReadLine();
            using var phone = Start("PhoneHost", "", port);
            phone.StandardInput.Write(taps);
            // Closing stdin makes the host's ReadLine return null after the last tap, so its loop
            // ends and the process exits.
            phone.StandardInput.Close();
            var screen = phone.StandardOutput.ReadToEnd();
            phone.WaitForExit();
            galmera?.Kill();
            return screen;
        }

        static string Www(string ping)
        {
            var www = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(www, "ping.htm"), ping);
            return www;
        }

        [Fact]
        public void Start_ShowsIntroPageWithStartAndAbout()
        {
            var screen = Run("");
            Assert.Contains("\n  intropage ", screen);
            Assert.Contains("Button StartPlayButton \"Start\" Opacity=1 HitTest=True", screen);
            Assert.Contains("TextBlock TxtConnectivity \"\"", screen);
            Assert.Contains("AppBar About", screen);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void WrongReplyOrNoServer_ShowsErrorAndDimsStart(bool server)
        {
            // With server true galmera answers ping.htm with this text; with false nothing answers
            // at all.
            var screen = Run("Start\n", Www("1X3456ABCDEF"), server);
            Assert.Contains("TxtConnectivity \"Connectivity error. Please check your internet connection and then press Start.\"", screen);
            Assert.Contains("Button StartPlayButton \"Start\" Opacity=0.2 HitTest=False", screen);
            Assert.DoesNotContain("MainPage", screen);
        }

        [Fact]
        public void StartAfterGoodReply_ShowsQuestionPageLoaded()
        {
            var screen = Run("Start\n");
            // Asserts look only from the first MainPage line on; if it never shows, IndexOf gives
            // -1 and Substring throws.
            var main = screen.Substring(screen.IndexOf("\n  MainPage "));
            Assert.Contains("Rectangle mask1 \"\" Opacity=1 HitTest=True ZIndex=-1", main);
            Assert.Contains("WebBrowser webframe \"\" Opacity=1 HitTest=True ZIndex=0 Source=http://www.galmera.example/question_wp.aspx Loaded=True", main);
        }

        [Fact]
        public void QuestionPageMissing_KeepsMaskUp()
        {
            // Only ping.htm exists here, so question_wp.aspx gets 404, GetStringAsync throws and
            // the browser stays unloaded.
            var screen = Run("Start\n", Www("123456ABCDEF"));
            var main = screen.Substring(screen.IndexOf("\n  MainPage "));
            Assert.Contains("Rectangle mask1 \"\" Opacity=1 HitTest=True ZIndex=1", main);
            Assert.Contains("Source=http://www.galmera.example/question_wp.aspx Loaded=False", main);
        }

        [Fact]
        public void AboutFeedback_ShowsMail()
        {
            // About matches the app bar button by its text, and the Feedback button has no name,
            // hence the two spaces in the dump.
            var screen = Run("About\nFeedback\n");
            Assert.Contains("\n  about ", screen);
            Assert.Contains("Button  \"Feedback\"", screen);
            Assert.Contains("To: contact@galmera.example\nSubject: galmera embedded feedback\nBody: hello world\n", screen);
        }
    }
}

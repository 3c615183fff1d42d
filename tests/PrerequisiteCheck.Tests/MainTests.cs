/*
 * Drives the prerequisite dialog end to end: each test writes vendor lines into a temporary state
 * file that GPU_STATE points the availability query at, opens the form, and pumps Windows Forms
 * events until the GPU information label has text. Controls and URL fields of Main are private and
 * are reached by name through reflection, so renaming one breaks these tests. The assertions cover
 * visible rows, layout, link data, the fix-status poll timer, the show-at-login registry value and
 * the OK button. The state file is reread on every query, so rewriting it partway through a test
 * is seen by the next poll.
 */
#region

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DVDVideoSoft.Utils;
using Microsoft.Win32;
using Xunit;
using Timer = System.Windows.Forms.Timer;

#endregion

namespace PrerequisiteCheck.Tests
{
    /// <summary>
    /// Drives the dialog as the program joins it: the state file that the engine stand-in reads,
    /// the form shown and its events pumped until the first tick has drawn the report.
    /// </summary>
    public class MainTests : IDisposable
    {
        #region Helpers

        /// <summary>
        /// Covers instance and static non-public members, so one set of flags finds both the
        /// control fields and the static URL fields.
        /// </summary>
        private const BindingFlags _Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// GetTempFileName creates an empty file, so a test that opens with no lines gets
        /// kNoGPUsFound for every vendor.
        /// </summary>
        private readonly string m_StatePath = Path.GetTempFileName();
        private Main m_Form;

        public MainTests()
        {
            // The variable is process-wide; xUnit builds a fresh instance for each test and runs a
            // class's tests one after another, so each test reads its own file.
            Environment.SetEnvironmentVariable("GPU_STATE", m_StatePath);
        }

        public void Dispose()
        {
            m_Form.Dispose();
            File.Delete(m_StatePath);
        }

        private void Open(params string[] a_Lines)
        {
            // Written before the form is built, so the very first availability query already sees
            // these lines.
            File.WriteAllLines(m_StatePath, a_Lines);
            m_Form = new Main();
            m_Form.Show();
            // An empty information label means the report has not been drawn yet; after five
            // seconds the test fails here rather than asserting against a half-drawn form.
            Assert.True(Pump(() => Get<Label>("_Label_GpuInformation").Text.Length > 0, 5000));
        }

        /// <summary>
        /// Pumps the form's events until the condition holds or the time is up.
        /// </summary>
        private static bool Pump(Func<bool> a_Until, int a_Milliseconds)
        {
            Stopwatch l_Watch = Stopwatch.StartNew();
            while (!a_Until() && l_Watch.ElapsedMilliseconds < a_Milliseconds)
            {
                // The test thread owns the form but runs no message loop, so DoEvents is what lets
                // the form's timer ticks and paints happen.
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // Checked once more after the loop, so a condition met during the last sleep still
            // counts; false only when still unmet at the deadline.
            return a_Until();
        }

        private T Get<T>(string a_Name)
        {
            // GetField returns null for an unknown name, so a misspelt field shows up as a
            // NullReferenceException.
            return (T) typeof (Main).GetField(a_Name, _Private).GetValue(m_Form);
        }

        private static string Url(string a_Name)
        {
            // The URL fields are static, hence the null target.
            return (string) typeof (Main).GetField(a_Name, _Private).GetValue(null);
        }

        /// <summary>
        /// Presses and releases the mouse on the link's first characters, and returns what the
        /// click threw.
        /// </summary>
        private Exception Click(string a_LinkName)
        {
            LinkLabel l_Link = Get<LinkLabel>(a_LinkName);
            // X = 4 and half the height put the pointer on the first characters of the text; a
            // label 23 pixels high gets Y = 11.
            MouseEventArgs l_Args = new MouseEventArgs(MouseButtons.Left, 1, 4, l_Link.Height / 2, 0);
            try
            {
                // The handlers are protected, so they are invoked by reflection; Invoke dispatches
                // virtually, so LinkLabel's overrides run, and anything they throw arrives wrapped
                // in TargetInvocationException.
                typeof (Control).GetMethod("OnMouseDown", _Private).Invoke(l_Link, new object[] { l_Args });
                typeof (Control).GetMethod("OnMouseUp", _Private).Invoke(l_Link, new object[] { l_Args });
            }
            catch (TargetInvocationException l_Exception)
            {
                return l_Exception.InnerException;
            }
            return null;
        }

        #endregion

        #region The readiness report

        [Fact]
        public void Report_OutdatedNvidiaDrivers_ShowsTheDriverRowAndItsLink()
        {
            Open("kGpu_CUDA kNoDriverFound");

            Label l_Status = Get<Label>("_Label_HardwareAccelStatus");
            Assert.Contains("NVIDIA", Get<Label>("_Label_GpuInformation").Text);
            Assert.Contains("NVIDIA graphics drivers are out of date", l_Status.Text);
            Assert.True(Get<LinkLabel>("_Label_HardwareAccelInfo").Visible);
            Assert.False(Get<Label>("_Label_CodecStatus").Visible);
            // Ties the form's height to the bottom of the status row plus a fixed 153 pixels;
            // moving the controls below that row changes this number.
            Assert.Equal(l_Status.Bottom + 153, m_Form.Height);
        }

        /// <summary>
        /// AMD stays ready in every case and only NVIDIA's answer varies: kReady keeps NVIDIA,
        /// while kNoGPUsFound, kUnsupported and kUnknown hand the choice to AMD.
        /// </summary>
        [Theory]
        [InlineData("kGpu_CUDA kReady|kGpu_ATI kReady", "NVIDIA")]
        [InlineData("kGpu_CUDA kNoGPUsFound|kGpu_ATI kReady", "AMD")]
        [InlineData("kGpu_CUDA kUnsupported|kGpu_ATI kReady", "AMD")]
        [InlineData("kGpu_CUDA kUnknown|kGpu_ATI kReady", "AMD")]
        public void Vendor_NvidiaWinsUnlessItHasNoUsableGpu(string a_State, string a_Vendor)
        {
            Open(a_State.Split('|'));

            Assert.Contains(a_Vendor + " graphics drivers", Get<Label>("_Label_HardwareAccelStatus").Text);
        }

        /// <summary>
        /// The optional rows, in the order of the expected flags.
        /// </summary>
        private static readonly string[] s_Rows = {
            "_Label_HardwareAccelStatus", "_Label_HardwareAccelInfo", "_Label_CodecStatus",
            "_Label_AmdCodecPackInfo", "_Label_KLiteStatus", "_Label_CodecPackLocation",
            "_Label_KLite64Note", "_PictureBox_KLiteStatus"
        };

        /// <summary>
        /// Each flag lines up with s_Rows; for kNoKLite, "10101101" shows GPU status, codec status,
        /// K-Lite status, the codec pack link and the picture box. With an empty file both vendors
        /// answer kNoGPUsFound and all eight rows hide.
        /// </summary>
        [Theory]
        [InlineData("", "00000000")]
        [InlineData("kGpu_CUDA kNoGPUsFound|kGpu_ATI kNoAmdCodecs", "10110000")]
        [InlineData("kGpu_ATI kNoKLite", "10101101")]
        [InlineData("kGpu_ATI kNoKLite32", "10101111")]
        [InlineData("kGpu_CUDA kReady", "10000000")]
        [InlineData("kGpu_ATI kReady", "10101001")]
        public void Rows_EachStateShowsItsRowsUncoveredInsideTheForm(string a_State, string a_Shown)
        {
            Open(a_State.Split('|'));

            AssertRows(a_Shown);
        }

        /// <summary>
        /// Checks which optional rows show, and that every shown control lies uncovered inside
        /// the form.
        /// </summary>
        private void AssertRows(string a_Shown)
        {
            Assert.Equal(a_Shown, string.Concat(s_Rows.Select(a_Name => Get<Control>(a_Name).Visible ? "1" : "0")));
            // Only the form's top-level controls are compared; anything nested inside a container
            // is not checked.
            Control[] l_Shown = m_Form.Controls.Cast<Control>().Where(a_Control => a_Control.Visible).ToArray();
            foreach (Control l_Control in l_Shown)
            {
                // Bounds are in client coordinates, so each shown control must fit inside the
                // client rectangle starting at the origin.
                Assert.True(new Rectangle(Point.Empty, m_Form.ClientSize).Contains(l_Control.Bounds), l_Control.Name);
                foreach (Control l_Other in l_Shown.Where(a_Other => a_Other != l_Control))
                    Assert.False(l_Control.Bounds.IntersectsWith(l_Other.Bounds), l_Control.Name + " covers " + l_Other.Name);
            }
        }

        [Theory]
        [InlineData("kGpu_CUDA kNoDriverFound", "_NvidiaCheckDriversUrl")]
        [InlineData("kGpu_ATI kNoDriverFound", "_AmdDriverDownloaderUrl")]
        public void DriverLink_CarriesTheChosenVendorsUrl(string a_State, string a_Url)
        {
            Open(a_State);

            // Expects exactly one link on the label, whose LinkData is that vendor's URL.
            Assert.Equal(new object[] { Url(a_Url) },
                Get<LinkLabel>("_Label_HardwareAccelInfo").Links.Cast<LinkLabel.Link>().Select(a_Link => a_Link.LinkData));
        }

        #endregion

        #region Links, show at login and OK

        // Process.Start can't open a URL under Mono on Linux: it throws Win32Exception, which the
        // click tests expect.

        [Fact]
        public void FixLink_PollsUntilTheStateChanges()
        {
            Open("kGpu_CUDA kNoDriverFound");
            Timer l_Poll = Get<Timer>("_Timer_CheckFixStatus");

            Assert.IsType<Win32Exception>(Click("_Label_HardwareAccelInfo"));
            // While the file is unchanged the timer must keep running; Pump returning false here
            // means it never stopped.
            Assert.False(Pump(() => !l_Poll.Enabled, 1500));
            Assert.True(Get<LinkLabel>("_Label_HardwareAccelInfo").Visible);

            // Rewriting the file is what the next poll reads as the user's fix.
            File.WriteAllLines(m_StatePath, new[] { "kGpu_CUDA kReady" });
            Assert.True(Pump(() => !l_Poll.Enabled, 3000));
            Assert.False(Get<LinkLabel>("_Label_HardwareAccelInfo").Visible);
            Assert.Contains("up to date", Get<Label>("_Label_HardwareAccelStatus").Text);
        }

        [Fact]
        public void FixLink_PollToNotSupportedLeavesTheGpuRowAlone()
        {
            Open("kGpu_ATI kNoKLite32");
            // Click catches the exception from opening the page, so only the polling matters here.
            Click("_Label_CodecPackLocation");

            File.WriteAllLines(m_StatePath, new[] { "kGpu_ATI kUnsupported" });
            Assert.True(Pump(() => !Get<Timer>("_Timer_CheckFixStatus").Enabled, 3000));
            // Once the poll reads kUnsupported, every optional row is expected hidden, the GPU
            // status included.
            AssertRows("00000000");
        }

        [Theory]
        [InlineData("kGpu_ATI kNoAmdCodecs", "_Label_AmdCodecPackInfo", "_AmdCodecPackUrl")]
        [InlineData("kGpu_ATI kNoKLite", "_Label_CodecPackLocation", "_FreeCodecPackUrl")]
        public void CodecLinks_OpenTheirPageAndStartPolling(string a_State, string a_Link, string a_Url)
        {
            Open(a_State);

            Assert.IsType<Win32Exception>(Click(a_Link));
            Assert.Equal(Url(a_Url), Get<LinkLabel>(a_Link).Links[0].LinkData);
            // Polling starts even though opening the page threw.
            Assert.True(Get<Timer>("_Timer_CheckFixStatus").Enabled);
        }

        [Fact]
        public void LearnAboutLink_OpensItsPageWithoutPolling()
        {
            Open("kGpu_CUDA kNoDriverFound");

            Assert.IsType<Win32Exception>(Click("_Label_LearnAbout"));
            Assert.Equal(Url("_LearnAboutUrl"), Get<LinkLabel>("_Label_LearnAbout").Links[0].LinkData);
            Assert.False(Get<Timer>("_Timer_CheckFixStatus").Enabled);
        }

        [Fact]
        public void ShowAtLogin_WritesTheChoiceToTheRegistry()
        {
            Open();
            CheckBox l_Box = Get<CheckBox>("_CheckBox_ShowAtLogin");

            // Setting Checked raises the change handler at once, so the registry holds the new
            // value on the next line.
            l_Box.Checked = true;
            Assert.Equal(1, ReadShowAtLogin());
            l_Box.Checked = false;
            Assert.Equal(0, ReadShowAtLogin());
        }

        private static object ReadShowAtLogin()
        {
            // Reads the real current-user hive of the machine running the tests; the DWORD comes
            // back as a boxed int, compared by value with 1 and 0.
            using (RegistryKey l_Key = Registry.CurrentUser.OpenSubKey(Programs.GetRegKey(Programs.ID.FreeStudio)))
            {
                return l_Key.GetValue("ShowPrerequisiteForm");
            }
        }

        [Fact]
        public void Ok_StopsPollingAndClosesTheForm()
        {
            Open("kGpu_CUDA kNoDriverFound");
            // The click starts the poll, so OK is tested against a timer that is running.
            Click("_Label_HardwareAccelInfo");

            Get<Button>("_Button_Ok").PerformClick();
            Assert.False(Get<Timer>("_Timer_CheckFixStatus").Enabled);
            // Closing takes effect only as events are processed, hence the pump.
            Assert.True(Pump(() => !m_Form.Visible, 2000));
        }

        #endregion
    }
}

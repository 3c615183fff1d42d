/*
 * Shows a fixed dialog that reports whether GPU-accelerated transcoding can be used on this
 * machine and what is still missing. After the form loads, a one-shot timer runs UpdateUi, which
 * probes the CUDA transcoder and then the ATI one, records the chosen transcoder and its
 * availability in two fields, and passes that availability to UpdateAvailability.
 * UpdateAvailability fills, shows, hides and vertically centres the status rows for that state,
 * then resizes the form. Clicking a driver or codec link opens it in the browser and starts a
 * one-second poll that queries the same transcoder again and redraws the form once the result
 * changes. The login checkbox writes its state to the registry.
 */
#region

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.Utils;
using DVDVideoSoft.VideoFileToIPOD_EXTERN;
using PrerequisiteCheck.Properties;

#endregion

// ReSharper disable InconsistentNaming
namespace PrerequisiteCheck
{
    /// <summary>
    /// All layout changes go through UpdateAvailability, and the only state shared between handlers
    /// is m_eCurrentTranscoder and m_eTranscoderAvailability.
    /// </summary>
    public class Main : DvsMain
    {
        #region Constructors

        /// <summary>
        /// InitializeComponent must run first because it creates the link labels whose first link
        /// gets a URL below.
        /// </summary>
        public Main()
        {
            InitializeComponent();

            // The driver link gets its URL once the vendor is known; these links have one each.
            _Label_AmdCodecPackInfo.Links[0].LinkData = _AmdCodecPackUrl;
            _Label_CodecPackLocation.Links[0].LinkData = _FreeCodecPackUrl;
            _Label_LearnAbout.Links[0].LinkData = _LearnAboutUrl;
        }

        #endregion

        #region Private Methods

        #region Event Handlers

        /// <summary>
        /// Run the prerequisite check once the form is shown
        /// </summary>
        private void OnTimer_UiUpdate_Tick(Object p_Sender, EventArgs p_EventArgs)
        {
            // Disabling the timer first makes the check run once per enable. Otherwise it would
            // repeat every interval, and each run would add another link to the driver label.
            _Timer_UiUpdate.Enabled = false;

            // Do prerequisite check
            UpdateUi();
        }

        /// <summary>
        /// Check hardware acceleration prerequisites
        /// </summary>
        /// <returns>True if everything is ready</returns>
        private bool UpdateUi()
        {
            // Reset so that if neither probe is accepted, the texts and the later poll use
            // kGpu_None.
            m_eCurrentTranscoder = EGpuTranscoder.kGpu_None;
            m_eTranscoderAvailability = SystemHelper.GetTranscoderAvailability(EGpuTranscoder.kGpu_CUDA);
            // CUDA is chosen for any result except the three not-supported ones. For example,
            // kNoDriverFound still selects CUDA, so the driver-update row and its link appear.
            if (
                (SystemHelper.ETranscoderAvailability.kNoGPUsFound != m_eTranscoderAvailability)
                && (SystemHelper.ETranscoderAvailability.kUnsupported != m_eTranscoderAvailability)
                && (SystemHelper.ETranscoderAvailability.kUnknown != m_eTranscoderAvailability)
                )
            {
                m_eCurrentTranscoder = EGpuTranscoder.kGpu_CUDA;
                // The link starts at character 0 and spans as many characters as the URL string
                // has. LinkData carries the URL that OnLinkLabel_DownloadDrivers_Click opens.
                _Label_HardwareAccelInfo.Links.Add(
                    0,
                    _NvidiaCheckDriversUrl.Length,
                    _NvidiaCheckDriversUrl
                );
            }
            else
            {
                // ATI is probed only when CUDA was not accepted. Its test does not exclude
                // kNoGPUsFound, so that result still selects ATI and adds the link, while
                // UpdateAvailability draws the not-supported layout for it.
                m_eTranscoderAvailability = SystemHelper.GetTranscoderAvailability(EGpuTranscoder.kGpu_ATI);
                if (m_eTranscoderAvailability != SystemHelper.ETranscoderAvailability.kUnsupported
                    && m_eTranscoderAvailability != SystemHelper.ETranscoderAvailability.kUnknown)
                {
                    m_eCurrentTranscoder = EGpuTranscoder.kGpu_ATI;
                    _Label_HardwareAccelInfo.Links.Add(
                        0,
                        _AmdDriverDownloaderUrl.Length,
                        _AmdDriverDownloaderUrl
                    );
                }
            }
            // The stored availability is compared against later polls in
            // OnTimer_CheckFixStatus_Tick, so it must be set before the refresh timer can start.
            UpdateAvailability(m_eTranscoderAvailability);
            // True only for kReady; every other state, including a partly usable setup, gives
            // false.
            return SystemHelper.ETranscoderAvailability.kReady == m_eTranscoderAvailability;
        }

        /// <summary>
        /// Fills the support template with one vendor name when the transcoder is kGpu_ATI, and
        /// with the other name for any other value, including kGpu_None.
        /// </summary>
        private string GetInformationText()
        {
            return string.Format(StringResources.GpuAccelerationIsSupported_template,
                m_eCurrentTranscoder == EGpuTranscoder.kGpu_ATI ? "AMD" : "NVIDIA");
        }

        /// <summary>
        /// Bottom of the given label plus a margin: 118 px when _Label_CodecPackInfo is empty, 153
        /// px otherwise. For example, a bottom of 200 with empty info text gives 318; a form
        /// already 320 high differs by only 2, so it keeps its height.
        /// </summary>
        private void UpdateFormHeight(Label a_Label)
        {
            int l_Height = a_Label.Bottom + (string.IsNullOrEmpty(_Label_CodecPackInfo.Text) ? 118 : 153);

            // No need to resize because height will change less then 4 pixels
            // in other words: it doesn't require DPI adjusments
            if (Math.Abs(l_Height - Height) > 4)
                Height = l_Height;
        }

        /// <summary>
        /// NOTE: If we add extra information text control or remove it
        /// then we need to change this function
        /// </summary>
        private void UpdateAvailability(SystemHelper.ETranscoderAvailability a_Availability)
        {
            // Titles are set on every call, so each redraw triggered by a poll sets them again.
            Text = StringResources.GpuPrerequisiteCheck;
            _Label_AccelerationHeader.Text = StringResources.PrerequisiteCheck;

            // Each case sets the visibility of every status row itself, so the result does not
            // depend on the previous layout. Any unlisted value reaches default and leaves the
            // form as it was.
            switch (a_Availability)
            {
                case SystemHelper.ETranscoderAvailability.kNoGPUsFound:
                case SystemHelper.ETranscoderAvailability.kUnsupported:
                case SystemHelper.ETranscoderAvailability.kUnknown:
                {
                    // l_Offset nudges the warning icon vertically: +1 px above 96 DPI, -4 px at or
                    // below it.
                    int l_Offset;
                    // A poll can reach this from a layout that auto-sized the label to one line;
                    // the not-supported text wraps in the label's designed box.
                    _Label_GpuInformation.AutoSize = false;
                    _Label_GpuInformation.Size = new Size(432, 28);
                    if (dpiX > 96f)
                    {
                        _Label_GpuInformation.Text = string.Format("{0} {1}", StringResources.GpuAccelerationNotSupported, StringResources.AccelerationNotAvailable);
                        l_Offset = 1;
                    }
                    else
                    {
                        _Label_GpuInformation.Text = string.Format("{0} {1}", StringResources.GpuAccelerationNotSupported, StringResources.AccelerationNotAvailable);
                        l_Offset = -4;
                    }

                    _PictureBox_GpuInformation.Image = Resources.Warning;
                    // Centres the icon on the label, then applies the offset. For example, a 32 px
                    // icon beside the 28 px label gives (32-28)/2 = 2, so the icon top is the
                    // label top - 2 + l_Offset.
                    _PictureBox_GpuInformation.Top = _Label_GpuInformation.Top
                        - (_PictureBox_GpuInformation.Height - _Label_GpuInformation.Height) / 2 + l_Offset;

                    // Every row below the GPU line is hidden, so the form is sized from the GPU
                    // label alone.
                    _Label_HardwareAccelStatus.Visible = false;
                    _Label_HardwareAccelInfo.Visible = false;
                    _PictureBox_HardwareAccelStatus.Visible = false;
                    _Label_CodecStatus.Visible = false;
                    _Label_AmdCodecPackInfo.Visible = false;
                    _PictureBox_CodecStatus.Visible = false;
                    _Label_KLiteStatus.Visible = false;
                    _Label_CodecPackLocation.Visible = false;
                    _PictureBox_KLiteStatus.Visible = false;
                    _Label_KLite64Note.Visible = false;
                    // Clearing this text makes UpdateFormHeight use the smaller 118 px margin.
                    _Label_CodecPackInfo.Text = "";

                    UpdateFormHeight(_Label_GpuInformation);
                    break;
                }

                // The GPU is supported but the drivers are not up to date. The driver row warns
                // and shows the link that UpdateUi attached for the chosen vendor.
                case SystemHelper.ETranscoderAvailability.kNoDriverFound:
                    _Label_GpuInformation.AutoSize = true;
                    _Label_GpuInformation.Text = GetInformationText();
                    _PictureBox_GpuInformation.Image = Resources.Ok;

                    _Label_HardwareAccelStatus.Text = string.Format(StringResources.DriversNotUpToDate_template, m_eCurrentTranscoder == EGpuTranscoder.kGpu_ATI ? "AMD" : "NVIDIA");
                    _Label_HardwareAccelStatus.Visible = true;
                    _Label_HardwareAccelInfo.Visible = true;
                    _PictureBox_HardwareAccelStatus.Image = Resources.Warning;
                    _PictureBox_HardwareAccelStatus.Visible = true;
                    // Integer division truncates toward zero, so an odd height difference leaves
                    // the icon up to half a pixel higher than centre.
                    _PictureBox_HardwareAccelStatus.Top = _Label_HardwareAccelStatus.Top
                        - (_PictureBox_HardwareAccelStatus.Height - _Label_HardwareAccelStatus.Height) / 2;

                    _Label_CodecStatus.Visible = false;
                    _Label_AmdCodecPackInfo.Visible = false;
                    _PictureBox_CodecStatus.Visible = false;
                    _Label_KLiteStatus.Visible = false;
                    _Label_CodecPackLocation.Visible = false;
                    _PictureBox_KLiteStatus.Visible = false;
                    _Label_KLite64Note.Visible = false;

                    UpdateFormHeight(_Label_HardwareAccelStatus);
                    break;

                // Drivers are fine but the codec row warns and shows the codec-pack link set in
                // the constructor. The third row stays hidden, so the form ends below the codec
                // row.
                case SystemHelper.ETranscoderAvailability.kNoAmdCodecs:
                    _Label_GpuInformation.AutoSize = true;
                    _Label_GpuInformation.Text = GetInformationText();
                    _PictureBox_GpuInformation.Image = Resources.Ok;

                    _Label_HardwareAccelStatus.Text = string.Format(StringResources.DriversUpToDate_template,
                        m_eCurrentTranscoder == EGpuTranscoder.kGpu_ATI ? "AMD" : "NVIDIA");
                    _Label_HardwareAccelStatus.Visible = true;
                    _Label_HardwareAccelInfo.Visible = false;
                    _PictureBox_HardwareAccelStatus.Image = Resources.Ok;
                    _PictureBox_HardwareAccelStatus.Visible = true;
                    _PictureBox_HardwareAccelStatus.Top = _Label_HardwareAccelStatus.Top
                        - (_PictureBox_HardwareAccelStatus.Height - _Label_HardwareAccelStatus.Height) / 2;

                    // The template receives _FreeCodecPackUrl as its only argument.
                    _Label_CodecStatus.Text = string.Format(StringResources.CodecPackOutOfDate_template, _FreeCodecPackUrl);
                    _Label_CodecStatus.Visible = true;
                    _Label_AmdCodecPackInfo.Visible = true;
                    _PictureBox_CodecStatus.Image = Resources.Warning;
                    _PictureBox_CodecStatus.Visible = true;
                    _PictureBox_CodecStatus.Top = _Label_CodecStatus.Top
                        - (_PictureBox_CodecStatus.Height - _Label_CodecStatus.Height) / 2;

                    _Label_KLiteStatus.Visible = false;
                    _Label_CodecPackLocation.Visible = false;
                    _PictureBox_KLiteStatus.Visible = false;
                    _Label_KLite64Note.Visible = false;

                    UpdateFormHeight(_Label_CodecStatus);
                    break;

                // Both states share the three-row layout with the third row warning. Only
                // kNoKLite32 adds the extra note.
                case SystemHelper.ETranscoderAvailability.kNoKLite:
                case SystemHelper.ETranscoderAvailability.kNoKLite32:
                    _Label_GpuInformation.AutoSize = true;
                    _Label_GpuInformation.Text = GetInformationText();
                    _PictureBox_GpuInformation.Image = Resources.Ok;

                    _Label_HardwareAccelStatus.Text = string.Format(StringResources.DriversUpToDate_template, m_eCurrentTranscoder == EGpuTranscoder.kGpu_ATI ? "AMD" : "NVIDIA");
                    _Label_HardwareAccelStatus.Visible = true;
                    _Label_HardwareAccelInfo.Visible = false;
                    _PictureBox_HardwareAccelStatus.Image = Resources.Ok;
                    _PictureBox_HardwareAccelStatus.Visible = true;
                    _PictureBox_HardwareAccelStatus.Top = _Label_HardwareAccelStatus.Top
                        - (_PictureBox_HardwareAccelStatus.Height - _Label_HardwareAccelStatus.Height) / 2;

                    _Label_CodecStatus.Text = string.Format(StringResources.CodecPackUpToDate_template, _FreeCodecPackUrl);
                    _Label_CodecStatus.Visible = true;
                    _Label_AmdCodecPackInfo.Visible = false;
                    _PictureBox_CodecStatus.Image = Resources.Ok;
                    _PictureBox_CodecStatus.Visible = true;
                    _PictureBox_CodecStatus.Top = _Label_CodecStatus.Top
                        - (_PictureBox_CodecStatus.Height - _Label_CodecStatus.Height) / 2;

                    _Label_KLiteStatus.Text = string.Format(StringResources.CodecPackOutOfDate_template, _FreeCodecPackUrl);
                    _Label_KLiteStatus.Visible = true;
                    _Label_CodecPackLocation.Visible = true;

                    if (a_Availability == SystemHelper.ETranscoderAvailability.kNoKLite32)
                    {
                        _Label_KLite64Note.Visible = true;
                        _Label_KLite64Note.Text = StringResources.KLite64Note;
                        // The note is placed directly under the bottom edge of _Label_KLiteStatus,
                        // aligned to its left edge.
                        _Label_KLite64Note.Location = new Point(_Label_KLiteStatus.Left,
                            _Label_KLiteStatus.Top + _Label_KLiteStatus.Height);
                    }
                    else
                    {
                        _Label_KLite64Note.Visible = false;
                    }

                    _PictureBox_KLiteStatus.Image = Resources.Warning;
                    _PictureBox_KLiteStatus.Visible = true;
                    _PictureBox_KLiteStatus.Top = _Label_KLiteStatus.Top
                        - (_PictureBox_KLiteStatus.Height - _Label_KLiteStatus.Height) / 2;

                    // The form height is measured from _Label_KLiteStatus, not from the note.
                    UpdateFormHeight(_Label_KLiteStatus);
                    break;

                // Every row shows the OK icon. The codec and third rows are visible only for
                // kGpu_ATI, so the CUDA layout has just the GPU and driver rows.
                case SystemHelper.ETranscoderAvailability.kReady:
                    _Label_GpuInformation.AutoSize = true;
                    _Label_GpuInformation.Text = GetInformationText();
                    _PictureBox_GpuInformation.Image = Resources.Ok;

                    _Label_HardwareAccelStatus.Text = string.Format(StringResources.DriversUpToDate_template,  m_eCurrentTranscoder == EGpuTranscoder.kGpu_ATI ? "AMD" : "NVIDIA");
                    _Label_HardwareAccelStatus.Visible = true;
                    _Label_HardwareAccelInfo.Visible = false;
                    _PictureBox_HardwareAccelStatus.Image = Resources.Ok;
                    _PictureBox_HardwareAccelStatus.Visible = true;
                    _PictureBox_HardwareAccelStatus.Top = _Label_HardwareAccelStatus.Top
                        - (_PictureBox_HardwareAccelStatus.Height - _Label_HardwareAccelStatus.Height) / 2;

                    _Label_CodecStatus.Text = string.Format(StringResources.CodecPackUpToDate_template, _FreeCodecPackUrl);
                    // The text is filled even when the row stays hidden, so it is already current
                    // if a later state shows it.
                    _Label_CodecStatus.Visible = m_eCurrentTranscoder == EGpuTranscoder.kGpu_ATI;
                    _Label_AmdCodecPackInfo.Visible = false;
                    _PictureBox_CodecStatus.Image = Resources.Ok;
                    _PictureBox_CodecStatus.Visible = m_eCurrentTranscoder == EGpuTranscoder.kGpu_ATI;
                    _PictureBox_CodecStatus.Top = _Label_CodecStatus.Top
                        - (_PictureBox_CodecStatus.Height - _Label_CodecStatus.Height) / 2;

                    _Label_KLiteStatus.Text = string.Format(StringResources.CodecPackUpToDate_template, _FreeCodecPackUrl);
                    _Label_KLiteStatus.Visible = m_eCurrentTranscoder == EGpuTranscoder.kGpu_ATI;
                    _Label_CodecPackLocation.Visible = false;
                    _Label_KLite64Note.Visible = false;
                    _PictureBox_KLiteStatus.Image = Resources.Ok;
                    _PictureBox_KLiteStatus.Visible = m_eCurrentTranscoder == EGpuTranscoder.kGpu_ATI;
                    _PictureBox_KLiteStatus.Top = _Label_KLiteStatus.Top
                        - (_PictureBox_KLiteStatus.Height - _Label_KLiteStatus.Height) / 2;

                    // This resets the margin in UpdateFormHeight to 118 px for the ready layout.
                    _Label_CodecPackInfo.Text = "";

                    // The form bottom follows the last visible row: the third row for ATI, the
                    // driver row otherwise.
                    UpdateFormHeight(m_eCurrentTranscoder == EGpuTranscoder.kGpu_ATI
                        ? _Label_KLiteStatus
                        : _Label_HardwareAccelStatus);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Runs every 1000 ms once a link click has started the timer, querying the transcoder that
        /// UpdateUi chose.
        /// </summary>
        private void OnTimer_CheckFixStatus_Tick(Object p_Sender, EventArgs p_EventArgs)
        {
            // Counts ticks since polling began; it is reset to zero when a change is found.
            m_nSkipRefreshs++;

            SystemHelper.ETranscoderAvailability l_Availability
                = SystemHelper.GetTranscoderAvailability(m_eCurrentTranscoder);

            // Unchanged results keep the timer running and leave the form untouched.
            if (m_eTranscoderAvailability == l_Availability)
                return;

            // The timer stops after the first change it sees. Watching for a further change needs
            // another link click to restart it.
            _Timer_CheckFixStatus.Stop();
            m_nSkipRefreshs = 0;
            UpdateAvailability(l_Availability);
            // Stored after drawing, so the next poll compares against what is now displayed.
            m_eTranscoderAvailability = l_Availability;
        }

        /// <summary>
        /// The Ok button is both AcceptButton and CancelButton, so Enter and Esc end the
        /// application through this handler as well.
        /// </summary>
        private void OnButton_Ok_Click(Object p_Sender, EventArgs p_EventArgs)
        {
            // Stopping the poll first keeps ticks from querying and redrawing while the
            // application shuts down.
            _Timer_CheckFixStatus.Stop();
            Application.Exit();
        }

        private void OnForm_Load(Object p_Sender, EventArgs p_EventArgs)
        {
            // Called with null; no other culture handling appears in this form.
            locMgr.ApplyCultureForAll(null);
            // Records the designed height before any call to UpdateFormHeight changes it.
            m_nForm_Initial_Height = Height;
            // Enabling the timer here defers the check until the message loop runs after Load,
            // instead of running it inside the Load handler.
            _Timer_UiUpdate.Enabled = true;
        }

        private void OnCheckBox_ShowAtLogin_CheckedChanged(Object p_Sender, EventArgs p_EventArgs)
        {
            // Writes 1 when checked and 0 when unchecked, under the program's registry key, in the
            // value named by ShowPrerequisiteForm.
            Regedit.WriteValue(
                false,
                Programs.GetRegKey(Programs.ID.FreeStudio),
                DVDVideoSoft.AppFxApi.Defs.PN.ShowPrerequisiteForm.ToString(),
                _CheckBox_ShowAtLogin.Checked ? 1 : 0);
        }

        #endregion

        #region Links handlers

        /// <summary>
        /// Open default browser with the driver download page
        /// </summary>
        private void OnLinkLabel_DownloadDrivers_Click(Object p_Sender, LinkLabelLinkClickedEventArgs p_LinkClickedEventArgs)
        {
            // Polling starts before the browser opens, so a driver installed from that page is
            // noticed within about a second of the availability changing.
            _Timer_CheckFixStatus.Start();
            OpenUrl(p_LinkClickedEventArgs.Link.LinkData as string);
        }

        private void OnLinkLabel_LearnAbout_Click(Object p_Sender, LinkLabelLinkClickedEventArgs p_EventArgs)
        {
            // Unlike the other link handlers, this one does not start the poll, since it only
            // opens an information page.
            OpenUrl(p_EventArgs.Link.LinkData as string);
        }

        private void OnLinkLabel_FreeCodecPackAbout_Click(Object p_Sender,
            LinkLabelLinkClickedEventArgs p_LinkClickedEventArgs)
        {
            // Starts the poll like the driver link, so installing the codec pack updates the form.
            _Timer_CheckFixStatus.Start();
            OpenUrl(p_LinkClickedEventArgs.Link.LinkData as string);
        }

        /// <summary>
        /// Open default browser with HTML page related to AMD hadrware
        /// </summary>
        private void OnLinkLabel_LearnAboutAmdCodecPack_Click(Object p_Sender, LinkLabelLinkClickedEventArgs p_EventArgs)
        {
            // Starts the poll like the other install links.
            _Timer_CheckFixStatus.Start();
            OpenUrl(p_EventArgs.Link.LinkData as string);
        }

        #endregion

        private void OpenUrl(string a_Url)
        {
            // On .NET Framework, Process.Start with a URL string goes through the shell, so the
            // default browser opens the page.
            Process.Start(a_Url);
        }

        /// <summary>
        /// Designer setup: ApplyResources sets localized text, position and size for each control.
        /// Both timers join components so Dispose releases them. Only the poll timer gets an
        /// explicit 1000 ms interval; the startup timer keeps the WinForms default.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof (Main));
            _Label_GpuInformation = new Label();
            _Label_HardwareAccelStatus = new Label();
            _Label_CodecStatus = new Label();
            _Label_AmdCodecPackInfo = new LinkLabel();
            _Label_HardwareAccelInfo = new LinkLabel();
            _Label_Separator1 = new Label();
            _Button_Ok = new Button();
            _Timer_UiUpdate = new Timer(components);
            _Timer_CheckFixStatus = new Timer(components);
            _Label_AccelerationHeader = new Label();
            _Label_Separator2 = new Label();
            _Label_LearnAbout = new LinkLabel();
            _Label_CodecPackInfo = new Label();
            _PictureBox_CodecStatus = new PictureBox();
            _PictureBox_HardwareAccelStatus = new PictureBox();
            _PictureBox_GpuInformation = new PictureBox();
            _CheckBox_ShowAtLogin = new CheckBox();
            _PictureBox_KLiteStatus = new PictureBox();
            _Label_CodecPackLocation = new LinkLabel();
            _Label_KLiteStatus = new Label();
            _Label_KLite64Note = new Label();
            ((ISupportInitialize) _PictureBox_CodecStatus).BeginInit();
            ((ISupportInitialize) _PictureBox_HardwareAccelStatus).BeginInit();
            ((ISupportInitialize) _PictureBox_GpuInformation).BeginInit();
            ((ISupportInitialize) _PictureBox_KLiteStatus).BeginInit();
            SuspendLayout();
            // 
            // _Label_GpuInformation
            // 
            resources.ApplyResources(_Label_GpuInformation, "_Label_GpuInformation");
            _Label_GpuInformation.Name = "_Label_GpuInformation";
            // 
            // _Label_HardwareAccelStatus
            // 
            resources.ApplyResources(_Label_HardwareAccelStatus, "_Label_HardwareAccelStatus");
            _Label_HardwareAccelStatus.Name = "_Label_HardwareAccelStatus";
            // 
            // _Label_CodecStatus
            // 
            resources.ApplyResources(_Label_CodecStatus, "_Label_CodecStatus");
            _Label_CodecStatus.Name = "_Label_CodecStatus";
            // 
            // _Label_AmdCodecPackInfo
            // 
            resources.ApplyResources(_Label_AmdCodecPackInfo, "_Label_AmdCodecPackInfo");
            _Label_AmdCodecPackInfo.LinkColor = Color.FromArgb(0, 157, 226);
            _Label_AmdCodecPackInfo.Name = "_Label_AmdCodecPackInfo";
            _Label_AmdCodecPackInfo.TabStop = true;
            _Label_AmdCodecPackInfo.LinkClicked += OnLinkLabel_LearnAboutAmdCodecPack_Click;
            // 
            // _Label_HardwareAccelInfo
            // 
            resources.ApplyResources(_Label_HardwareAccelInfo, "_Label_HardwareAccelInfo");
            _Label_HardwareAccelInfo.LinkColor = Color.FromArgb(0, 157, 226);
            _Label_HardwareAccelInfo.Name = "_Label_HardwareAccelInfo";
            _Label_HardwareAccelInfo.TabStop = true;
            _Label_HardwareAccelInfo.LinkClicked += OnLinkLabel_DownloadDrivers_Click;
            // 
            // _Label_Separator1
            // 
            resources.ApplyResources(_Label_Separator1, "_Label_Separator1");
            _Label_Separator1.BackColor = Color.FromArgb(238, 240, 242);
            _Label_Separator1.Name = "_Label_Separator1";
            // 
            // _Button_Ok
            // 
            resources.ApplyResources(_Button_Ok, "_Button_Ok");
            _Button_Ok.DialogResult = DialogResult.Cancel;
            _Button_Ok.Name = "_Button_Ok";
            _Button_Ok.UseVisualStyleBackColor = true;
            _Button_Ok.Click += OnButton_Ok_Click;
            // 
            // _Timer_UiUpdate
            // 
            _Timer_UiUpdate.Tick += OnTimer_UiUpdate_Tick;
            // 
            // _Timer_CheckFixStatus
            // 
            _Timer_CheckFixStatus.Interval = 1000;
            _Timer_CheckFixStatus.Tick += OnTimer_CheckFixStatus_Tick;
            // 
            // _Label_AccelerationHeader
            // 
            resources.ApplyResources(_Label_AccelerationHeader, "_Label_AccelerationHeader");
            _Label_AccelerationHeader.Name = "_Label_AccelerationHeader";
            // 
            // _Label_Separator2
            // 
            resources.ApplyResources(_Label_Separator2, "_Label_Separator2");
            _Label_Separator2.BackColor = Color.FromArgb(238, 240, 242);
            _Label_Separator2.Name = "_Label_Separator2";
            // 
            // _Label_LearnAbout
            // 
            resources.ApplyResources(_Label_LearnAbout, "_Label_LearnAbout");
            _Label_LearnAbout.LinkColor = Color.FromArgb(0, 157, 226);
            _Label_LearnAbout.Name = "_Label_LearnAbout";
            _Label_LearnAbout.TabStop = true;
            _Label_LearnAbout.LinkClicked += OnLinkLabel_LearnAbout_Click;
            // 
            // _Label_CodecPackInfo
            // 
            resources.ApplyResources(_Label_CodecPackInfo, "_Label_CodecPackInfo");
            _Label_CodecPackInfo.Name = "_Label_CodecPackInfo";
            // 
            // _PictureBox_CodecStatus
            // 
            _PictureBox_CodecStatus.BackColor = Color.Transparent;
            _PictureBox_CodecStatus.Image = Resources.Ok;
            resources.ApplyResources(_PictureBox_CodecStatus, "_PictureBox_CodecStatus");
            _PictureBox_CodecStatus.Name = "_PictureBox_CodecStatus";
            _PictureBox_CodecStatus.TabStop = false;
            // 
            // _PictureBox_HardwareAccelStatus
            // 
            _PictureBox_HardwareAccelStatus.BackColor = Color.Transparent;
            _PictureBox_HardwareAccelStatus.Image = Resources.Warning;
            resources.ApplyResources(_PictureBox_HardwareAccelStatus, "_PictureBox_HardwareAccelStatus");
            _PictureBox_HardwareAccelStatus.Name = "_PictureBox_HardwareAccelStatus";
            _PictureBox_HardwareAccelStatus.TabStop = false;
            // 
            // _PictureBox_GpuInformation
            // 
            _PictureBox_GpuInformation.BackColor = Color.Transparent;
            _PictureBox_GpuInformation.Image = Resources.Ok;
            resources.ApplyResources(_PictureBox_GpuInformation, "_PictureBox_GpuInformation");
            _PictureBox_GpuInformation.Name = "_PictureBox_GpuInformation";
            _PictureBox_GpuInformation.TabStop = false;
            // 
            // _CheckBox_ShowAtLogin
            // 
            resources.ApplyResources(_CheckBox_ShowAtLogin, "_CheckBox_ShowAtLogin");
            _CheckBox_ShowAtLogin.Name = "_CheckBox_ShowAtLogin";
            _CheckBox_ShowAtLogin.UseVisualStyleBackColor = true;
            _CheckBox_ShowAtLogin.CheckedChanged += OnCheckBox_ShowAtLogin_CheckedChanged;
            // 
            // _PictureBox_KLiteStatus
            // 
            _PictureBox_KLiteStatus.BackColor = Color.Transparent;
            _PictureBox_KLiteStatus.Image = Resources.Ok;
            resources.ApplyResources(_PictureBox_KLiteStatus, "_PictureBox_KLiteStatus");
            _PictureBox_KLiteStatus.Name = "_PictureBox_KLiteStatus";
            _PictureBox_KLiteStatus.TabStop = false;
            // 
            // _Label_CodecPackLocation
            // 
            resources.ApplyResources(_Label_CodecPackLocation, "_Label_CodecPackLocation");
            _Label_CodecPackLocation.LinkColor = Color.FromArgb(0, 157, 226);
            _Label_CodecPackLocation.Name = "_Label_CodecPackLocation";
            _Label_CodecPackLocation.TabStop = true;
            _Label_CodecPackLocation.LinkClicked += OnLinkLabel_FreeCodecPackAbout_Click;
            // 
            // _Label_KLiteStatus
            // 
            resources.ApplyResources(_Label_KLiteStatus, "_Label_KLiteStatus");
            _Label_KLiteStatus.Name = "_Label_KLiteStatus";
            // 
            // _Label_KLite64Note
            // 
            resources.ApplyResources(_Label_KLite64Note, "_Label_KLite64Note");
            _Label_KLite64Note.Name = "_Label_KLite64Note";
            // 
            // Main
            // 
            AcceptButton = _Button_Ok;
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            CancelButton = _Button_Ok;
            resources.ApplyResources(this, "$this");
            Controls.Add(_Label_KLite64Note);
            Controls.Add(_CheckBox_ShowAtLogin);
            Controls.Add(_Button_Ok);
            Controls.Add(_Label_CodecPackLocation);
            Controls.Add(_Label_LearnAbout);
            Controls.Add(_Label_HardwareAccelInfo);
            Controls.Add(_Label_AmdCodecPackInfo);
            Controls.Add(_PictureBox_KLiteStatus);
            Controls.Add(_PictureBox_CodecStatus);
            Controls.Add(_PictureBox_HardwareAccelStatus);
            Controls.Add(_PictureBox_GpuInformation);
            Controls.Add(_Label_Separator2);
            Controls.Add(_Label_AccelerationHeader);
            Controls.Add(_Label_Separator1);
            Controls.Add(_Label_CodecStatus);
            Controls.Add(_Label_HardwareAccelStatus);
            Controls.Add(_Label_GpuInformation);
            Controls.Add(_Label_KLiteStatus);
            Controls.Add(_Label_CodecPackInfo);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "$this";
            Load += OnForm_Load;
            ((ISupportInitialize) _PictureBox_CodecStatus).EndInit();
            ((ISupportInitialize) _PictureBox_HardwareAccelStatus).EndInit();
            ((ISupportInitialize) _PictureBox_GpuInformation).EndInit();
            ((ISupportInitialize) _PictureBox_KLiteStatus).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #region Private Data

        // Non-translated text for urls and technical names
        private const string _AmdDriverDownloaderUrl = "http://www2.ati.com/drivers/auto/amddriverdownloader.exe";
        /// <summary>
        /// URLs are kept out of the resources: each is used as LinkData on a link label or passed
        /// as a format argument to a status template.
        /// </summary>
        private const string _NvidiaCheckDriversUrl = "http://www.nvidia.com/Download/Scan.aspx?lang=en-us";
        private const string _AmdCodecPackUrl = "http://www2.ati.com/drivers/12-6_vista_win7_32-64_xcode.exe";
        private const string _FreeCodecPackUrl = "http://www.freecodecs.example/r/FreeCodecPack.html";
        private const string _LearnAboutUrl = "http://www.freecodecs.example/r/GpuAcceleration.html";

        /// <summary>
        /// Stays kGpu_None until UpdateUi accepts a probe. Both the vendor texts and the poll read
        /// it.
        /// </summary>
        private EGpuTranscoder m_eCurrentTranscoder;
        /// <summary>
        /// This holds the last availability that was displayed, and is used by
        /// OnTimer_CheckFixStatus_Tick to detect change.
        /// </summary>
        private SystemHelper.ETranscoderAvailability m_eTranscoderAvailability;

        /// <summary>
        /// Incremented on each poll tick and reset to zero when the availability changes.
        /// </summary>
        int m_nSkipRefreshs;
        /// <summary>
        /// Set in OnForm_Load from the height produced by the designer resources.
        /// </summary>
        int m_nForm_Initial_Height;

        /// <summary>
        /// Owns the two timers so that Dispose frees them along with the form.
        /// </summary>
        private IContainer components;
        private Label _Label_GpuInformation;
        private Label _Label_HardwareAccelStatus;
        private Label _Label_CodecStatus;
        private LinkLabel _Label_AmdCodecPackInfo;
        private LinkLabel _Label_HardwareAccelInfo;
        private Label _Label_Separator1;
        private Button _Button_Ok;
        /// <summary>
        /// Enabled only in OnForm_Load and disabled on its first tick.
        /// </summary>
        private Timer _Timer_UiUpdate;
        /// <summary>
        /// Started by the install link clicks and stopped by the first detected change or by the Ok
        /// button.
        /// </summary>
        private Timer _Timer_CheckFixStatus;
        private Label _Label_AccelerationHeader;
        private Label _Label_Separator2;
        private LinkLabel _Label_LearnAbout;
        private PictureBox _PictureBox_GpuInformation;
        private PictureBox _PictureBox_HardwareAccelStatus;
        private PictureBox _PictureBox_CodecStatus;
        private Label _Label_CodecPackInfo;
        private CheckBox _CheckBox_ShowAtLogin;
        private PictureBox _PictureBox_KLiteStatus;
        private LinkLabel _Label_CodecPackLocation;
        private Label _Label_KLiteStatus;
        private Label _Label_KLite64Note;
        #endregion

        #region Protected Methods

        /// <summary>
        /// Disposes the component container, which holds the timers, only when called with
        /// disposing true, then lets the base form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
// ReSharper restore InconsistentNaming

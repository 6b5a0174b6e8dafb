/*
 * Hosts two interchangeable controls, a device list and a per-device configuration page, in the
 * lower right panel, showing one at a time by visibility and switching the action buttons to
 * match. A DataController created in the Load handler holds the configuration data and is given
 * both controls and the form, so most handlers need Load to have run first. The controls report
 * title, data and connection changes through events, which enable or disable Reset, Apply and
 * Finish. A column of device pictures on the side panel shows the supported device types, with the
 * selected type highlighted and the others grayed. The action buttons are repositioned whenever
 * the status strip paints or resizes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Resources;
using static Calrito.EDIC.ConfigIF.edicconf7;
using Calrito.EDIC.ConfigCtls;
using Calrito.EDIC.ConfigData;


namespace Calrito.EDIC.ConfigMan 
{
    public partial class EDICConfigMan : Form
    {
        /// <summary>
        /// Fixed switches: with ValidationResultBarEnabled false the status bar colouring is
        /// skipped, with ExtraApplicationInformationEnabled false the side panel draws no rotated
        /// text, and with SelectedImageWithSizedPresentationEnabled false the selection is shown by
        /// a colour bar rather than by resizing pictures.
        /// </summary>
        protected readonly bool ValidationResultBarEnabled = false;
        protected readonly bool ExtraApplicationInformationEnabled = false;
        protected readonly bool GrayscalingDevicesEnabled = true;
        protected readonly bool SelectedImageWithSizedPresentationEnabled = false;
        /// <summary>
        /// Null until ConfigManForm_Load runs; RefreshData, the button handlers and the closing
        /// handler all dereference it.
        /// </summary>
        protected DataController dataController_;
        /// <summary>
        /// PrepareButtons picks the button layout from this control's exact runtime type, and F5
        /// refresh only works while it is EdicListCtl.
        /// </summary>
        protected BaseCtl currentControl_;
        protected bool initialized_ = false;
        /// <summary>
        /// Device pictures in top-to-bottom order; PrepareSupportedDevicesPresentation rebuilds
        /// this list and leaves out unsupported types.
        /// </summary>
        protected List<PictureBox> deviceImages_ = new List<PictureBox>();
        /// <summary>
        /// The designer declares EdicListCtl and ConfigCtl but does not create them, so they are
        /// built here after InitializeComponent, docked into the same panel and subscribed to. The
        /// cursor is restored in finally even if setup throws.
        /// </summary>
        public EDICConfigMan() {
            Cursor = Cursors.AppStarting;
            try {
                InitializeComponent();
                EdicListCtl = new EDICListCtl();
                ConfigCtl = new ConfigBaseCtl();
                EdicListCtl.BackColor = Color.Transparent;
                EdicListCtl.Dock = DockStyle.Fill;
                EdicListCtl.Location = new System.Drawing.Point(0, 0);
                EdicListCtl.Name = "EdicListCtl";
                EdicListCtl.Size = new System.Drawing.Size(564, 425);
                EdicListCtl.TabIndex = 1;
                EdicListCtl.DeviceTitleChanged += new System.EventHandler(this.BaseCtl_DeviceTitleChanged);
                EdicListCtl.DataChanged += new System.EventHandler<DataChangedEventArgs>(this.BaseCtl_DataChanged);
                ConfigCtl.BackColor = Color.FromArgb(156, 182, 194);
                ConfigCtl.Dock = DockStyle.Fill;
                ConfigCtl.Location = new System.Drawing.Point(0, 0);
                ConfigCtl.Name = "ConfigCtl";
                ConfigCtl.Size = new System.Drawing.Size(564, 425);
                ConfigCtl.TabIndex = 0;
                ConfigCtl.DeviceTitleChanged += new System.EventHandler(this.BaseCtl_DeviceTitleChanged);
                ConfigCtl.DataChanged += new System.EventHandler<DataChangedEventArgs>(this.BaseCtl_DataChanged);
                ConfigCtl.DeviceConnectionChanged += new System.EventHandler<DeviceConnectionChangedEventArgs>(this.BaseCtl_DeviceConnectionChanged);
                // Both controls share this panel; only their Visible flags decide which one the
                // user sees.
                this.HorizontalLayoutSc.Panel2.Controls.Add(EdicListCtl);
                this.HorizontalLayoutSc.Panel2.Controls.Add(ConfigCtl);
                PrepareSupportedDevicesPresentation();
                // Overrides the designer fonts so all four action buttons use the configuration
                // control's font.
                ResetBtn.Font = ConfigCtl.GlobalBtnFont;
                ApplyBtn.Font = ConfigCtl.GlobalBtnFont;
                FinishBtn.Font = ConfigCtl.GlobalBtnFont;
                CancelCloseBtn.Font = ConfigCtl.GlobalBtnFont;
            }
            finally {
                Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Tags each picture with an ImageInformation that pairs a device type with its standard
        /// image, then hides the pictures whose type is not in DataController.DeviceTypesToPresent
        /// and restacks the rest without gaps.
        /// </summary>
        private void PrepareSupportedDevicesPresentation() {
            List<ConfigIF.edicconf7.EdicType> devices = DataController.DeviceTypesToPresent;
            Device1pic.Tag = new ImageInformation(EdicType.EDICwlan, Properties.Resources.EDICwlan_Freigestellt_mit_Rand_100px_hoch);
            Device2pic.Tag = new ImageInformation(EdicType.EDICengine, Properties.Resources.VAS505X_Freigestellt_mit_Rand_100px_hoch);
            Device3pic.Tag = new ImageInformation(EdicType.EDICusb, Properties.Resources.EDICusb_Freigestellt_mit_Rand_100px_hoch);
            Device4pic.Tag = new ImageInformation(EdicType.EDICblue, Properties.Resources.EDICblue_Freigestellt_mit_Rand_100px_hoch);
            Device5pic.Tag = new ImageInformation(EdicType.EDICpci, Properties.Resources.EDICpci_Freigestellt_mit_Rand_100px_hoch);
            Device6pic.Tag = new ImageInformation(EdicType.EDIC, Properties.Resources.EDICcard2_Freigestellt_mit_Rand_100px_hoch);
            // Spacing taken from the designer layout: Device2pic at 82 minus Device1pic at 20
            // gives 62 pixels between pictures.
            int topGap = Device2pic.Top - Device1pic.Top;
            int topStart = Device1pic.Top;
            deviceImages_ = new List<PictureBox> {
                Device1pic,
                Device2pic,
                Device3pic,
                Device4pic,
                Device5pic,
                Device6pic
            };
            // Removals are collected first because removing from deviceImages_ inside its own
            // foreach would throw.
            List<PictureBox> deviceImagesToRemove = new List<PictureBox>();
            foreach (PictureBox pic in deviceImages_) {
                ImageInformation info = (pic.Tag as ImageInformation);
                if (!devices.Contains(info.EdicType)) {
                    deviceImagesToRemove.Add(pic);
                }
                else {
                    // Records the picture's current location and size; this rectangle is used as
                    // the unselected size when sized presentation is on.
                    info.BaseRectangle = new Rectangle(pic.Location, pic.Size);
                }
            }
            foreach (PictureBox pic in deviceImagesToRemove) {
                pic.Visible = false;
                pic.Left = pic.Left + 500; // move out of screen
                deviceImages_.Remove(pic);
            }
            // Restacks only when something was removed; with three pictures left they move to tops
            // 20, 82 and 144.
            if (deviceImages_.Count < 6) {
                for (int i = 0; i < deviceImages_.Count; i++) {
                    PictureBox pic = deviceImages_[i];
                    if (0 == i) {
                        pic.Top = topStart;
                    }
                    else {
                        pic.Top = topStart + i * topGap;
                    }
                }
            }
            // IndicatorPic is the highlight bar placed behind the selected picture; it starts
            // hidden at the panel's left edge.
            IndicatorPic.BackColor = CalritoColors.MediumLight;
            IndicatorPic.Left = 0;
            IndicatorPic.Visible = false;
        }
        /// <summary>
        /// Reloads the controller's data, rebuilds the list from it and updates title, pictures and
        /// header. The finally block also restores the cursor that ResetBtn_Click set to wait.
        /// </summary>
        public void RefreshData() {
            try {
                Cursor = Cursors.WaitCursor;
                dataController_.RefreshData();
                EdicListCtl.Initialize(dataController_.ConfigurationData);
                PresentInformation();
            }
            finally {
                Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// InstallationMode is not read; this overload only swaps visibility and buttons and does
        /// not call ConfigCtl.Initialize.
        /// </summary>
        public void ActivateConfigDialog(bool InstallationMode) {
            EdicListCtl.Visible = false;
            ConfigCtl.Visible = true;
            currentControl_ = ConfigCtl;
            PrepareButtons();
        }
        /// <summary>
        /// The device is loaded into the configuration control before it is shown, so the page has
        /// data when it becomes visible.
        /// </summary>
        public void ActivateConfigDialog(ConfigData.EDIC Edic) {
            ConfigCtl.Initialize(Edic);
            SwitchDisplayedControl(ConfigCtl);
        }
        /// <summary>
        /// Data is refreshed before switching so the list is current when it appears.
        /// </summary>
        public void ActivateEDICList() {
            RefreshData();
            SwitchDisplayedControl(EdicListCtl);
        }
        /// <summary>
        /// The enum's default value counts as no selection: then every picture shows its standard
        /// image. Otherwise the matching picture shows its standard image and is highlighted, and
        /// all others are grayed.
        /// </summary>
        protected void PresentSelectedDeviceType(EdicType EdicType) {
            bool NoSelection = EdicType.Equals(default(EdicType));
            // Invalidating makes the panel's paint handler recentre the pictures after their sizes
            // or images change.
            VerticalLayoutSc.Panel2.Invalidate();
            IndicatorPic.Visible = false;
            foreach (PictureBox pic in deviceImages_) {
                ImageInformation info = (pic.Tag as ImageInformation);
                if (null != info) {
                    if (NoSelection || info.EdicType.Equals(EdicType)) {
                        pic.Image = info.StandardImage;
                        if (this.SelectedImageWithSizedPresentationEnabled) {
                            Rectangle pictureRectToUse ;
                            if (NoSelection) {
                                pictureRectToUse = info.BaseRectangle;
                            }
                            else {
                                pictureRectToUse = info.GetScaledRect(ImageInformation.SelectRatio);
                            }
                            pic.Size = pictureRectToUse.Size;
                            pic.Location = pictureRectToUse.Location;
                        }
                        else {
                            // With no selection the picture blends into the panel; with one, the
                            // bar is stretched to the full panel width at the picture's height and
                            // the picture is brought in front of it in the bar's colour.
                            if (NoSelection) {
                                pic.BackColor = VerticalLayoutSc.Panel2.BackColor;
                            }
                            else {
                                IndicatorPic.Width = VerticalLayoutSc.Panel2.Width;
                                IndicatorPic.Top = pic.Top;
                                IndicatorPic.Height = pic.Height;
                                IndicatorPic.Visible = true;
                                pic.BackColor = IndicatorPic.BackColor;
                                pic.BringToFront();
                            }
                        }
                        // Debug mode only: a thumbnail 40 pixels wide with proportional height
                        // goes on the header label; an image 100 by 56 gives 56 * 40 / 100 = 22 in
                        // integer arithmetic.
                        if (Program.DebugMode()) {
                            if (NoSelection) {
                                DialogInformationLbl.Image = null;
                            }
                            else {
                                int newWidth = 40;
                                Image.GetThumbnailImageAbort myCallback = new Image.GetThumbnailImageAbort(ThumbnailCallback);
                                int newHeight = info.StandardImage.Height * newWidth / info.StandardImage.Width;
                                DialogInformationLbl.Image = info.StandardImage.GetThumbnailImage(newWidth,newHeight,myCallback, IntPtr.Zero);
                            }
                        }
                        // DeviceImage_Click reads Active to turn the selection off on a second
                        // click of the same picture.
                        info.Active = !NoSelection;
                    }
                    else {
                        // Non-matching pictures lose any highlight colour and are marked inactive.
                        pic.Image = info.GrayedImage;
                        if (this.SelectedImageWithSizedPresentationEnabled) {
                            Rectangle pictureRectToUse = info.GetScaledRect(ImageInformation.BackgroundRatio);
                            pic.Size = pictureRectToUse.Size;
                            pic.Location = pictureRectToUse.Location;
                        }
                        pic.BackColor = VerticalLayoutSc.Panel2.BackColor;
                        info.Active = false;
                    }
                }
            }
        }
        /// <summary>
        /// GetThumbnailImage requires an abort callback; returning false means it never asks to
        /// abort.
        /// </summary>
        private bool ThumbnailCallback() {
            return false;
        }
        protected void HandleCommandLine() {
            int commandLength = Environment.CommandLine.Length;
        }
        /// <summary>
        /// Uses an exact type match, so only ConfigBaseCtl itself gets the configuration buttons.
        /// Reset starts disabled until BaseCtl_DeviceConnectionChanged reports a connection. The
        /// Tag, not the text, is what CancelCloseBtn_Click tests to choose between cancelling and
        /// closing.
        /// </summary>
        protected void PrepareButtons() {
            if (object.ReferenceEquals(currentControl_.GetType(), typeof(ConfigBaseCtl))) {
                ResetBtn.Visible = true;
                ResetBtn.Enabled = false;
                ApplyBtn.Visible = true;
                ApplyBtn.Enabled = false; // activated, when changes are made
                FinishBtn.Visible = true;
                FinishBtn.Enabled = true; // deactivaded, when changes error are found on the page
                CancelCloseBtn.Visible = true;
                CancelCloseBtn.Enabled = true;
                CancelCloseBtn.Text = "Cancel";
                CancelCloseBtn.Tag = "Cancel";
            }
            else {
                ResetBtn.Visible = false;
                ApplyBtn.Visible = false;
                FinishBtn.Visible = false;
                CancelCloseBtn.Visible = true;
                CancelCloseBtn.Enabled = true;
                CancelCloseBtn.Text = "Close";
                CancelCloseBtn.Tag = "Close";
            }
        }
        /// <summary>
        /// Returns at once while the switch is off; otherwise the status label shows only when the
        /// data is invalid.
        /// </summary>
        protected void PresentErrorOfChangedDeviceData(bool Valid) {
            if (!ValidationResultBarEnabled)
                return;
            toolStripStatusLabel2.Visible = !Valid;
            if (Valid) {
                toolStripStatusLabel2.BackColor = Color.LimeGreen;
            }
            else
                toolStripStatusLabel2.BackColor = Color.Red;
        }
        /// <summary>
        /// The window title joins the controller's title and driver information. The controller's
        /// selected device decides which picture is highlighted, and EDIC_NONE clears the highlight
        /// when nothing is selected.
        /// </summary>
        protected void PresentInformation() {
            this.Text = dataController_.WindowTitle + " - " + dataController_.DriverInformation;
            VerticalLayoutSc.Panel2.Refresh();
            if (null != dataController_.SelectedEdic)
                PresentSelectedDeviceType(dataController_.SelectedEdic.Type);
            else
                PresentSelectedDeviceType(EdicType.EDIC_NONE);
            DialogInformationLbl.Text = dataController_.DialogInformation;
            dataController_.OnDeviceTitleChange(EdicListCtl, new EventArgs()); // inform data controller about changed device title
        }
        /// <summary>
        /// Apply stays enabled only when ApplyChanges failed, so the user can retry. Both the list
        /// and the configuration page are refreshed from the new data.
        /// </summary>
        protected void ApplyBtn_Click(object sender, EventArgs e) {
            bool success = dataController_.ApplyChanges();
            RefreshData();
            ConfigCtl.RefreshData();
            ApplyBtn.Enabled = !success;
            FinishBtn.Enabled = true;
        }
        /// <summary>
        /// Cancel stops the configuration control's background work with a timeout of one tick (100
        /// ns) while the exclusive-access flag is set. The flag is cleared in finally even if
        /// stopping throws, and the list is then shown. Close disposes the controller and closes
        /// the form.
        /// </summary>
        protected void CancelCloseBtn_Click(object sender, EventArgs e) {
            if (null != CancelCloseBtn.Tag && (CancelCloseBtn.Tag as string).Equals("Cancel")) {
                try 
                {
                    ConfigCtl.ExclusiveHardwareAccessActive = true;
                    ConfigCtl.StopAsyncOperations(new TimeSpan(1L));
                }
                finally 
                {
                    ConfigCtl.ExclusiveHardwareAccessActive = false;
                }
                ActivateEDICList();
            }
            else {
                dataController_.Dispose();
                this.Close();
            }
        }
        protected void BaseCtl_DeviceTitleChanged(object sender, EventArgs e) {
            dataController_.OnDeviceTitleChange(sender, e);
            PresentInformation();
        }
        /// <summary>
        /// Apply needs data that is both changed and valid, Finish only valid data; an unchanged
        /// valid page leaves Apply off and Finish on.
        /// </summary>
        protected void BaseCtl_DataChanged(object sender, DataChangedEventArgs e) {
            ApplyBtn.Enabled = (e.Changed && e.Valid);
            FinishBtn.Enabled = e.Valid;
            PresentErrorOfChangedDeviceData(e.Valid);
        }
        /// <summary>
        /// Reset is only usable while the configured device is reported as connected.
        /// </summary>
        protected void BaseCtl_DeviceConnectionChanged(object sender, DeviceConnectionChangedEventArgs e) {
            ResetBtn.Enabled = e.Connected;
        }
        /// <summary>
        /// The configuration control is shut down before the controller it works with is disposed.
        /// </summary>
        protected void ConfigManForm_FormClosing(object sender, FormClosingEventArgs e) {
            ConfigCtl.ShutDown();
            dataController_.Dispose();
        }
        /// <summary>
        /// Centres the logo and creates the controller, linking it to both controls and to the form
        /// before any data is loaded. The list's action requests are routed to the controller, and
        /// then the list is activated, which loads data. initialized_ becomes true only if all of
        /// this succeeds.
        /// </summary>
        protected void ConfigManForm_Load(object sender, EventArgs e) {
            try {
                Cursor = Cursors.AppStarting;
                LogoPic.Left = (VerticalLayoutSc.Panel2.ClientSize.Width - LogoPic.Width) / 2;
                HandleCommandLine();
                dataController_ = new DataController();
                dataController_.MasterControl = EdicListCtl;
                dataController_.DetailControl = ConfigCtl;
                dataController_.Manager = this;
                EdicListCtl.ActionRequested += new EventHandler<ActionRequestEventArgs>(dataController_.OnActionRequested);
                ActivateEDICList();
                initialized_ = true;
            }
            finally {
                Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Repaints the hosted control panel after the form size changes.
        /// </summary>
        protected void ConfigManForm_Resize(object sender, EventArgs e) {
            HorizontalLayoutSc.Panel2.Refresh();
        }
        protected void ConfigManForm_Shown(object sender, EventArgs e) {
        }
        /// <summary>
        /// Clicks act only in debug mode: clicking the active picture clears the selection, and
        /// clicking any other selects its device type.
        /// </summary>
        protected void DeviceImage_Click(object sender, EventArgs e) {
            if (Program.DebugMode()) {
                if (((sender as Control).Tag as ImageInformation).Active)
                    PresentSelectedDeviceType(EdicType.EDIC_NONE);
                else
                    PresentSelectedDeviceType(((sender as Control).Tag as ImageInformation).EdicType);
            }
        }
        /// <summary>
        /// Unlike Apply, this saves through the configuration control. On success it returns to the
        /// list; on failure Apply is enabled and Finish stays available for another try.
        /// </summary>
        protected void FinishBtn_Click(object sender, EventArgs e) {
            bool changesApplied = ConfigCtl.ApplyChanges();
            if (changesApplied)
                ActivateEDICList();
            else {
                ApplyBtn.Enabled = !changesApplied;
                FinishBtn.Enabled = true;
            }
        }
        /// <summary>
        /// Any control whose exact type is not EDICListCtl makes the configuration page visible.
        /// </summary>
        protected void SwitchDisplayedControl(BaseCtl ControlToDisplay) {
            bool showDeviceListCtl = (ControlToDisplay.GetType().Equals(typeof(EDICListCtl)));
            EdicListCtl.Visible = showDeviceListCtl;
            ConfigCtl.Visible = (!showDeviceListCtl);
            currentControl_ = ControlToDisplay;
            PrepareButtons();
        }
        /// <summary>
        /// Resets the device selected in the list. On success the wait cursor is cleared by
        /// RefreshData's finally; on failure it is cleared here.
        /// </summary>
        protected void ResetBtn_Click(object sender, EventArgs e) {
            Cursor = Cursors.WaitCursor;
            bool success =dataController_.ResetDevice(EdicListCtl.SelectedEdic);
            if (success) {
                RefreshData();
                ConfigCtl.RefreshData();
            }
            else
                Cursor = Cursors.Default;
        }
        /// <summary>
        /// Centres every control whose exact type is PictureBox: a panel 124 wide and a picture 100
        /// wide give (124 - 100) / 2 = 12. An empty BaseRectangle is filled from the picture's
        /// current bounds.
        /// </summary>
        private void VerticalLayoutSc_Panel2_Paint(object sender, PaintEventArgs e) {
            foreach (Control control in VerticalLayoutSc.Panel2.Controls) {
                if (control.GetType().Equals(typeof(PictureBox))) // PictureBox supports scaling by itself !!!
                {
                    int left = (sender as Panel).Width - control.Width;
                    left = left / 2;
                    control.Left = left;
                }
            }
            foreach (PictureBox pic in deviceImages_) {
                if (default(Rectangle).Equals((pic.Tag as ImageInformation).BaseRectangle)) {
                    (pic.Tag as ImageInformation).BaseRectangle = new Rectangle(pic.Location, pic.Size);
                }
                if (ExtraApplicationInformationEnabled) {
                    pic.Visible = false;
                }
            }
            // Draws the application information as vertical text in 24 point italic Arial,
            // stopping 20 pixels above the logo. A second line is drawn one font height left of
            // centre, and the first line starts at the centre.
            if (ExtraApplicationInformationEnabled) {
                Graphics g = e.Graphics;
                float fontSize = 24F;

                FontFamily fontFamily = new FontFamily("Arial");
                Font arial24I = new Font("Arial", fontSize, FontStyle.Italic, GraphicsUnit.Point, 0, true);
                // Because the text runs vertically, the font's line height serves as the column
                // width.
                float fontWidth = arial24I.GetHeight();

                StringFormat rotatedTextStyle = new StringFormat();
                SolidBrush whiteBrush = new SolidBrush(Color.WhiteSmoke);

                rotatedTextStyle.FormatFlags = StringFormatFlags.DirectionVertical;
                rotatedTextStyle.Alignment = StringAlignment.Center;

                SplitterPanel spl = sender as SplitterPanel;
                float boxTop = 10F;

                if (dataController_.AppInformation.Contains(Environment.NewLine)) {
                    // RemoveEmptyEntries keeps blank lines out of the parts, so only lines with
                    // text are drawn.
                    string[] appInfos = dataController_.AppInformation.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                    string info = "";
                    float boxLeft = 0;
                    float width = fontWidth;
                    float height = LogoPic.Top - 20;
                    if (1 < appInfos.Length) {
                        info = appInfos[1];
                        boxLeft = spl.ClientSize.Width / 2F - fontWidth;
                        RectangleF boundingBox = new RectangleF(boxLeft, boxTop, width, height);
                        g.DrawString(
                            info,
                            arial24I,
                            whiteBrush,
                            boundingBox,
                            rotatedTextStyle);
                    }
                    info = appInfos[0];
                    boxLeft = spl.ClientSize.Width / 2F;
                    RectangleF boundingBoxOld = new RectangleF(boxLeft, boxTop, width, height);
                    g.DrawString(
                       info,
                        arial24I,
                        whiteBrush,
                        boundingBoxOld,
                        rotatedTextStyle);
                }
                else {
                    // Single-line text is drawn in one column centred on the panel.
                    float boxLeft = (spl.ClientSize.Width - fontWidth) / 2F;
                    float width = fontWidth;
                    float height = LogoPic.Top - 20;
                    RectangleF boundingBox = new RectangleF(boxLeft, boxTop, width, height);
                    g.DrawString(
                       dataController_.AppInformation,
                        arial24I,
                        whiteBrush,
                        boundingBox,
                        rotatedTextStyle);
                }
            }
        }
        private void PrintPicData(PictureBox pic, Point center, string info) {
        }

        /// <summary>
        /// Both resize and paint reposition the buttons so they follow the status strip.
        /// </summary>
        private void statusStrip1_Resize(object sender, EventArgs e) {
            PositionActionButtons();
        }
        /// <summary>
        /// Delta is the current gap between Finish and Cancel: 588 - 486 - 96 = 6, reused between
        /// each pair. With client width 698 and Panel2.Left 574, the offset is (698 - 574 - 96) / 2
        /// = 14, giving Cancel at 588, Finish at 486, Apply at 384 and Reset at 208. The top is 471
        /// + (55 - 40) / 2 = 478, centring the buttons on the strip.
        /// </summary>
        private void PositionActionButtons() {
            int Delta = CancelCloseBtn.Left - FinishBtn.Left - FinishBtn.Width;
            int pointY = (this.ClientRectangle.Width - this.VerticalLayoutSc.Panel2.Left-this.CancelCloseBtn.Width) / 2;
            int right = statusStrip1.Width;
            int top = statusStrip1.Top + (statusStrip1.Height - ResetBtn.Height) / 2;
            CancelCloseBtn.Location = new Point(right-pointY-CancelCloseBtn.Width, top);
            FinishBtn.Location = new Point(CancelCloseBtn.Left - Delta - FinishBtn.Width , top);
            ApplyBtn.Location = new Point(FinishBtn.Left - Delta - ApplyBtn.Width , top);
            ResetBtn.Location = new Point(ApplyBtn.Left - Delta - ResetBtn.Width , top);
        }

		private void statusStrip1_Paint(object sender, PaintEventArgs e) {
            PositionActionButtons();
        }

        /// <summary>
        /// KeyPreview on the form lets it see F5 before the focused control. The refresh only runs
        /// with no modifier keys and while the list is shown.
        /// </summary>
        private void EDICConfigMan_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode.Equals(Keys.F5) && e.Modifiers.Equals(Keys.None) && currentControl_.Equals(EdicListCtl)) {
                RefreshData();
            }
        }
    }
}

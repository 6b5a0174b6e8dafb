/*
 * Presents one device's hardware parameters as editors and writes the user's changes back.
 * Initialize records the device and calls RefreshData, which starts a background loader and puts
 * it in a static list shared by every page. When the loader finishes, HardwareParametersLoaded
 * takes it off that list and, if it still belongs to the shown device, calls PresentParameters,
 * which builds editors for either the USB/Bluetooth or the WLAN parameter class. Each editor's
 * change event runs ValuesEdited, which checks the values and reports them through DataChanged.
 * ApplyChanges checks again before writing, and after a failure it sets keepEdits_ so that the
 * next read does not discard the user's input.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Calrito.EDIC.ConfigData;
using static Calrito.EDIC.ConfigIF.edicconf7;

namespace Calrito.EDIC.ConfigCtls
{
    /// <summary>
    /// The page on which one device is configured: it reads the device's hardware parameters in
    /// the background, offers them for editing, checks them against the rules of the library's
    /// parameter classes and writes them.
    /// </summary>
    public class ConfigBaseCtl : BaseCtl
    {
        /// <summary>
        /// How long a queued driver operation may take from StartTiming on.
        /// </summary>
        public static readonly TimeSpan ReconnectTimeout = new TimeSpan(0, 2, 0);

        /// <summary>
        /// The hardware parameter loaders of all pages, queued so that one reads at a time.
        /// </summary>
        protected static List<HWParamLoader> loaders_ = new List<HWParamLoader>();
        protected static readonly Font globalBtnFont_ = new Font("Arial", 14.25F);

        /// <summary>
        /// The device shown; while it is null, RefreshData returns at once.
        /// </summary>
        protected ConfigData.EDIC edic_;
        /// <summary>
        /// The parameters the editors were built from and are compared against; null when nothing
        /// readable was read, in which case ApplyChanges returns true and ValuesEdited reports no
        /// errors.
        /// </summary>
        protected HardwareParameter hwParams_;
        /// <summary>
        /// Set only by ShutDown; once it is true, RefreshData starts nothing and finished loaders
        /// no longer present their parameters.
        /// </summary>
        protected bool shutDown_;
        /// <summary>
        /// True while BuildEditors creates controls, so the change events raised during the build
        /// do not run CheckValues on a half-built set of editors.
        /// </summary>
        protected bool building_;
        /// <summary>
        /// Set by a failed ApplyChanges so the next PresentParameters keeps the user's editors
        /// instead of rebuilding them; Initialize and each PresentParameters clear it.
        /// </summary>
        protected bool keepEdits_;
        /// <summary>
        /// Start of the ReconnectTimeout span; callers reset it with StartTiming before
        /// ReconnectBluetoothDevice, otherwise the span counts from construction or from the last
        /// start.
        /// </summary>
        protected DateTime timingStart_ = DateTime.Now;

        protected Label deviceLbl_ = new Label();
        protected Label statusLbl_ = new Label();
        protected Label errorLbl_ = new Label();
        /// <summary>
        /// Two columns: AddEditor adds a label and then its editor, so each row pairs a caption
        /// with its control.
        /// </summary>
        protected TableLayoutPanel editors_ = new TableLayoutPanel();

        /// <summary>
        /// Only the editors built for the current parameter class are meaningful; the other set is
        /// null or left from an earlier build, so CheckValues and CopyWlanValues touch only the set
        /// that matches hwParams_.
        /// </summary>
        protected NumericUpDown buzzerNum_, powerOffNum_, channelNum_, subnetNum_, bufferTimeNum_;
        protected TextBox btNameTxt_, pinTxt_, ssidTxt_, keyTxt_, dhcpNameTxt_, ipTxt_, gatewayTxt_;
        protected ComboBox secModeCmb_, topologyCmb_, securityCmb_;
        protected CheckBox wlanActiveChk_, keyHexChk_, dhcpChk_, bufferingChk_;

        /// <summary>
        /// PresentParameters raises this with true only when the parameters were read with status
        /// OK and the device has an active host connection.
        /// </summary>
        public event EventHandler<DeviceConnectionChangedEventArgs> DeviceConnectionChanged;

        public ConfigBaseCtl()
        {
            // Labels and editors stack top-down without wrapping; AutoScroll adds scroll bars when
            // the editors are taller than the page.
            FlowLayoutPanel page = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown,
                WrapContents = false, AutoScroll = true, Padding = new Padding(10) };
            deviceLbl_.Font = new Font("Arial", 11.25F, FontStyle.Bold);
            errorLbl_.ForeColor = Color.DarkRed;
            foreach (Label lbl in new[] { deviceLbl_, statusLbl_, errorLbl_ })
            {
                lbl.AutoSize = true;
                // A height of 0 leaves the height free, so auto-sized labels wrap long status and
                // error texts at 520 pixels instead of growing wider.
                lbl.MaximumSize = new Size(520, 0);
            }
            deviceLbl_.Name = "DeviceLbl";
            statusLbl_.Name = "StatusLbl";
            errorLbl_.Name = "ErrorLbl";
            editors_.Name = "Editors";
            editors_.ColumnCount = 2;
            editors_.AutoSize = true;
            page.Controls.AddRange(new Control[] { deviceLbl_, statusLbl_, editors_, errorLbl_ });
            Controls.Add(page);
        }

        /// <summary>
        /// While this is set, RefreshData starts no read, so no loader touches the hardware during
        /// another exclusive operation.
        /// </summary>
        public bool ExclusiveHardwareAccessActive { get; set; }

        public Font GlobalBtnFont
        {
            get { return globalBtnFont_; }
        }

        /// <summary>
        /// Shows the device and starts reading its hardware parameters.
        /// </summary>
        public void Initialize(ConfigData.EDIC Edic)
        {
            edic_ = Edic;
            hwParams_ = null;
            // A new device drops any edits kept from a failed apply.
            keepEdits_ = false;
            editors_.Controls.Clear();
            errorLbl_.Text = "";
            // The device id on the first line, then each host connection on its own line, indented
            // four spaces.
            deviceLbl_.Text = Edic.EdicId + Environment.NewLine
                + string.Join(Environment.NewLine, Edic.HostConnections.Select(h => "    " + h));
            RefreshData();
        }

        /// <summary>
        /// Reads the device's hardware parameters again, in the background.
        /// </summary>
        public void RefreshData()
        {
            if (null == edic_ || shutDown_ || ExclusiveHardwareAccessActive)
                return;
            presentDeviceInformation("Reading the hardware parameters ...", false);
            HWParamLoader loader = edic_.GetHWParamLoader();
            // The loader gets the shared list; in this class every access to that list is made
            // under HWParamLoader.LockObj.
            loader.BackgroundWorkerList = loaders_;
            loader.HardwareParametersLoaded += HardwareParametersLoaded;
            lock (HWParamLoader.LockObj)
            {
                // Listed under the lock because HardwareParametersLoaded removes loaders and
                // StopAsyncOperations copies the list, possibly at the same time.
                loaders_.Add(loader);
            }
            // Started only after it is listed, so StopAsyncOperations can find and cancel it.
            loader.RunWorkerAsync();
        }

        /// <summary>
        /// Cancels the running loaders and waits for them at most Timeout, while their completion
        /// goes on being handled.
        /// </summary>
        public void StopAsyncOperations(TimeSpan Timeout)
        {
            List<HWParamLoader> running;
            lock (HWParamLoader.LockObj)
            {
                // A copy is taken under the lock because HardwareParametersLoaded removes loaders
                // from loaders_ during the wait below.
                running = new List<HWParamLoader>(loaders_);
            }
            foreach (HWParamLoader loader in running)
                loader.Cancel();
            // With a zero Timeout, as ShutDown passes, the loop body never runs and the method
            // returns right after cancelling.
            DateTime end = DateTime.Now + Timeout;
            while (running.Any(l => l.IsBusy) && DateTime.Now < end)
            {
                // Handles queued messages, including the loaders' completion events, so
                // HardwareParametersLoaded can run while this method waits.
                Application.DoEvents();
                // Sleeping 10 ms between checks keeps the wait from spinning at full CPU.
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Stops the loaders for good; the page reads nothing more.
        /// </summary>
        public void ShutDown()
        {
            // Set before the stop, so a loader that completes during it no longer presents
            // anything.
            shutDown_ = true;
            StopAsyncOperations(TimeSpan.Zero);
        }

        public void presentDeviceInformation(string Text, bool Warning)
        {
            statusLbl_.Text = Text;
            statusLbl_.ForeColor = Warning ? Color.DarkRed : Color.Black;
            // Repaints at once, so the text appears even while the UI thread stays busy in a long
            // step such as ReconnectBluetoothDevice.
            statusLbl_.Refresh();
        }

        public void StartTiming()
        {
            timingStart_ = DateTime.Now;
        }

        /// <summary>
        /// Continues the driver's queued operation until its handle is 0; fails when the driver
        /// reports a failure or a cancellation, or when it takes longer than ReconnectTimeout.
        /// </summary>
        public bool ReconnectBluetoothDevice(ref uint QueuedFunctionHandle)
        {
            // Each round checks the status, then the time, then continues; the handle returned by
            // Continue overwrites the caller's variable. A handle that is already 0 skips the loop
            // and reports success.
            while (0 != QueuedFunctionHandle)
            {
                Status status = ConfigurationData.GetContinueStatus(QueuedFunctionHandle);
                if (Status.FunctionFailed == status || Status.FunctionCancelled == status)
                {
                    presentDeviceInformation("The device couldn't be reconnected: " + status, true);
                    return false;
                }
                // For example, a check made 121 s after StartTiming exceeds the two minutes and
                // fails, even if the driver is still working.
                if (DateTime.Now - timingStart_ > ReconnectTimeout)
                {
                    presentDeviceInformation("The device didn't reconnect in time.", true);
                    return false;
                }
                QueuedFunctionHandle = ConfigurationData.Continue(QueuedFunctionHandle);
            }
            presentDeviceInformation("The device is reconnected.", false);
            return true;
        }

        /// <summary>
        /// Writes the edited values; false when they are invalid or the driver refuses them.
        /// </summary>
        public bool ApplyChanges()
        {
            // With no parameters read there is nothing to write, which counts as success.
            if (null == hwParams_)
                return true;
            bool changed;
            List<string> errors = CheckValues(out changed);
            // Invalid values give false; valid but unchanged values give true without any call to
            // the driver.
            if (0 < errors.Count || !changed)
                return 0 == errors.Count;

            string failure = null;
            HardwareParsUSBBlue usbBlue = hwParams_ as HardwareParsUSBBlue;
            if (null != usbBlue)
            {
                uint result = usbBlue.SetParameters(edic_, (ushort)buzzerNum_.Value, (ushort)powerOffNum_.Value,
                    btNameTxt_.Text, pinTxt_.Text, (ushort)secModeCmb_.SelectedItem);
                if ((uint)Status.OK != result)
                    failure = string.IsNullOrEmpty(usbBlue.ErrorLog) ? "The driver refused the values: " + (Status)result : usbBlue.ErrorLog.Trim();
            }
            else
            {
                // The WLAN path copies the editors into the device's current parameter object and
                // writes that object.
                HardwareParsEWLAN wlan = (HardwareParsEWLAN)edic_.HWParameter;
                CopyWlanValues(wlan);
                uint result = wlan.SetParameters();
                if ((uint)Status.OK != result)
                    failure = "The driver refused the values: " + (Status)result;
                else
                {
                    // The network connection is added only after the parameters were written; a
                    // failure here also counts and keeps the edits.
                    Status added = edic_.AddNetIPConnection();
                    if (Status.OK != added)
                        failure = "The device's network address couldn't be added: " + added;
                }
            }
            // A failure keeps the edits for the next read; a success lets the next read rebuild
            // the editors from the new values.
            keepEdits_ = (null != failure);
            presentDeviceInformation(failure ?? "The changes were applied.", null != failure);
            return null == failure;
        }

        protected void HardwareParametersLoaded(object sender, EventArgs e)
        {
            HWParamLoader loader = (HWParamLoader)sender;
            lock (HWParamLoader.LockObj)
            {
                // Taken off the shared list under the same lock that RefreshData uses to add it.
                loaders_.Remove(loader);
            }
            loader.Dispose();
            // Results of cancelled loaders and of loaders for a device shown earlier are dropped,
            // so a slow read cannot overwrite a newer page.
            if (!loader.IsCanceled && !shutDown_ && loader.Edic == edic_)
                PresentParameters();
        }

        protected void PresentParameters()
        {
            HardwareParameter read = edic_.HasHardwareParameters ? edic_.HWParameter : null;
            bool readable = (null != read && Status.OK == read.Status);
            // After a failed apply the edits stay, compared with the values read now when there are.
            bool keep = keepEdits_ && null != hwParams_ && (!readable || read.GetType() == hwParams_.GetType());
            if (!keep)
                BuildEditors(readable ? read : null);
            else if (readable)
                hwParams_ = read;
            keepEdits_ = false;
            if (null == read)
                presentDeviceInformation("This device has no hardware parameters to set.", false);
            else if (!readable)
                presentDeviceInformation("The hardware parameters couldn't be read: " + read.Status, true);
            else
                presentDeviceInformation("", false);
            DeviceConnectionChanged?.Invoke(this, new DeviceConnectionChangedEventArgs(readable && null != edic_.ActiveHostConnection));
            // Called directly, so the error label and DataChanged reflect the new editors or the
            // new comparison values.
            ValuesEdited(this, EventArgs.Empty);
        }

        protected void BuildEditors(HardwareParameter Read)
        {
            building_ = true;
            hwParams_ = Read;
            editors_.SuspendLayout();
            // Without readable parameters no editors are added, and the page shows only its
            // labels.
            editors_.Controls.Clear();
            HardwareParsUSBBlue usbBlue = Read as HardwareParsUSBBlue;
            HardwareParsEWLAN wlan = Read as HardwareParsEWLAN;
            if (null != usbBlue)
            {
                buzzerNum_ = AddNumber("Buzzer time [s]", usbBlue.TimerBuzzerMax, usbBlue.TimerBuzzer);
                powerOffNum_ = AddNumber("Power off time [s]", usbBlue.TimerPowerOffMax, usbBlue.TimerPowerOff);
                btNameTxt_ = AddText("Bluetooth device name", usbBlue.DeviceName);
                pinTxt_ = AddText("PIN", usbBlue.Pin);
                // AddChoice appends the read mode if it is missing from the list, so a mode
                // outside these values can still be shown.
                secModeCmb_ = AddChoice("Security mode", new object[] { (ushort)1, (ushort)2, (ushort)3, (ushort)131 }, usbBlue.SecurityMode);
            }
            else if (null != wlan)
            {
                wlanActiveChk_ = AddCheck("WLAN active", wlan.WLANActive);
                ssidTxt_ = AddText("SSID", wlan.SSID);
                topologyCmb_ = AddChoice("Topology", Enum.GetValues(typeof(Topology)).Cast<object>().ToArray(), wlan.Topology);
                // The maximum is raised to the read channel, so NumericUpDown accepts the read
                // value even when it exceeds the reported maximum.
                channelNum_ = AddNumber("Radio channel", Math.Max(wlan.MaximumChannel, wlan.RadioChannel), wlan.RadioChannel, 1);
                // The choices come from the library's list of security details, the same list
                // CheckValues uses to look up the rules.
                securityCmb_ = AddChoice("Security level", new EDICWLANSecurityDetails().Select(d => (object)d.SecurityLevel).ToArray(), wlan.SecurityLevel);
                keyTxt_ = AddText("Key", wlan.PIN);
                keyHexChk_ = AddCheck("Key is hexadecimal", wlan.PINIsHex);
                dhcpChk_ = AddCheck("DHCP", wlan.UseDHCP);
                dhcpNameTxt_ = AddText("DHCP name", wlan.DHCPName);
                ipTxt_ = AddText("IPv4 address", wlan.IPv4AddressString);
                gatewayTxt_ = AddText("Gateway", wlan.GatewayIPv4AddressString);
                subnetNum_ = AddNumber("Subnet bits", 31, wlan.SubnetBitcount);
                bufferingChk_ = AddCheck("Buffering", wlan.BufferingIsEnabled);
                // The upper limit is ten times the valid maximum, or the read value if that is
                // larger, so out-of-range input is accepted by the control and reported by
                // CheckValues.
                bufferTimeNum_ = AddNumber("Buffer time [s]", Math.Max(HardwareParsEWLAN.MaxBufferTime * 10, wlan.BufferTime), wlan.BufferTime);
            }
            editors_.ResumeLayout();
            building_ = false;
        }

        /// <summary>
        /// Checks the edited values and tells whether they differ from those read.
        /// </summary>
        protected List<string> CheckValues(out bool Changed)
        {
            List<string> errors = new List<string>();
            Changed = false;
            HardwareParsUSBBlue usbBlue = hwParams_ as HardwareParsUSBBlue;
            HardwareParsEWLAN wlan = hwParams_ as HardwareParsEWLAN;
            if (null != usbBlue)
            {
                CheckTimer(errors, "buzzer", buzzerNum_.Value, usbBlue.TimerBuzzerMin, usbBlue.TimerBuzzerMax);
                CheckTimer(errors, "power off", powerOffNum_.Value, usbBlue.TimerPowerOffMin, usbBlue.TimerPowerOffMax);
                if (btNameTxt_.Text.Length > HardwareParsUSBBlue.MaxNameLength)
                    errors.Add("The Bluetooth device name may have at most " + HardwareParsUSBBlue.MaxNameLength + " characters.");
                if (pinTxt_.Text.Length > HardwareParsUSBBlue.MaxPINLength)
                    errors.Add("The PIN may have at most " + HardwareParsUSBBlue.MaxPINLength + " characters.");
                // Any field that differs from the read values marks the page as changed.
                Changed = usbBlue.TimerBuzzer != buzzerNum_.Value || usbBlue.TimerPowerOff != powerOffNum_.Value
                    || usbBlue.DeviceName != btNameTxt_.Text || usbBlue.Pin != pinTxt_.Text
                    || usbBlue.SecurityMode != (ushort)secModeCmb_.SelectedItem;
            }
            else if (null != wlan)
            {
                EDICWLANSecurityDetail detail = new EDICWLANSecurityDetails()[(Sec_Enc_Auth)securityCmb_.SelectedItem];
                Topology topology = (Topology)topologyCmb_.SelectedItem;
                // Any topology other than ad hoc is checked against the infrastructure flag.
                var needed = (Topology.TOP_ADHOC == topology) ? EDICWLANSecurityDetail.eSupportedTopology.AdHoc : EDICWLANSecurityDetail.eSupportedTopology.Infrastructure;
                string key = keyTxt_.Text;
                // A bit test: the error is added when the level's supported topologies lack the
                // needed flag.
                if (0 == (detail.SupportedTopologies & needed))
                    errors.Add(detail.LevelDescription + " is not available with " + topology + ".");
                // Without security the key is not checked at all.
                if (Sec_Enc_Auth.SEA_NONE != detail.SecurityLevel)
                {
                    // For example, with a hex key size of 10, the key "12AB" fails on its length
                    // and "12AB34CD5G" fails on the character G.
                    if (keyHexChk_.Checked && (key.Length != detail.HexKeySize || !key.All(Uri.IsHexDigit)))
                        errors.Add("The key must have " + detail.HexKeySize + " hexadecimal digits.");
                    if (!keyHexChk_.Checked && (key.Length < detail.MinPassPhraseSize || key.Length > detail.MaxPassPhraseSize))
                        errors.Add("The key must have " + detail.MinPassPhraseSize + " to " + detail.MaxPassPhraseSize + " characters.");
                }
                if (dhcpChk_.Checked && 0 == dhcpNameTxt_.Text.Length)
                    errors.Add("DHCP needs a DHCP name.");
                // Fixed addressing needs both addresses to parse; with DHCP on, they are not
                // checked.
                if (!dhcpChk_.Checked && (null == ParseAddress(ipTxt_.Text) || null == ParseAddress(gatewayTxt_.Text)))
                    errors.Add("The IPv4 address and the gateway must be four numbers from 0 to 255, such as 127.0.0.5.");
                if (bufferingChk_.Checked && (bufferTimeNum_.Value < HardwareParsEWLAN.MinBufferTime || bufferTimeNum_.Value > HardwareParsEWLAN.MaxBufferTime))
                    errors.Add("The buffer time must be from " + HardwareParsEWLAN.MinBufferTime + " to " + HardwareParsEWLAN.MaxBufferTime + " seconds.");
                // The edits are written into a copy, so the read parameters stay unchanged while
                // CompareTo decides whether anything differs.
                HardwareParsEWLAN edited = new HardwareParsEWLAN(wlan);
                CopyWlanValues(edited);
                Changed = (0 != edited.CompareTo(wlan));
            }
            return errors;
        }

        protected void CopyWlanValues(HardwareParsEWLAN Target)
        {
            Target.WLANActive = wlanActiveChk_.Checked;
            Target.SSID = ssidTxt_.Text;
            Target.Topology = (Topology)topologyCmb_.SelectedItem;
            Target.RadioChannel = (uint)channelNum_.Value;
            Target.SecurityLevel = (Sec_Enc_Auth)securityCmb_.SelectedItem;
            Target.SetPIN(keyTxt_.Text, keyHexChk_.Checked);
            Target.PINIsValid = (0 < keyTxt_.Text.Length);
            Target.UseDHCP = dhcpChk_.Checked;
            Target.DHCPName = dhcpNameTxt_.Text;
            // Text that does not parse leaves the target's address as it was; ApplyChanges can
            // reach this with such text only while DHCP is on.
            Target.IPv4Address = ParseAddress(ipTxt_.Text) ?? Target.IPv4Address;
            Target.GatewayIPv4Address = ParseAddress(gatewayTxt_.Text) ?? Target.GatewayIPv4Address;
            Target.SubnetBitcount = (uint)subnetNum_.Value;
            Target.BufferingIsEnabled = bufferingChk_.Checked;
            // With buffering off, the time is written as 0, whatever the editor shows.
            Target.BufferTime = bufferingChk_.Checked ? (uint)bufferTimeNum_.Value : 0;
        }

        protected void ValuesEdited(object sender, EventArgs e)
        {
            if (building_)
                return;
            bool changed = false;
            // Without parameters there are no errors and nothing changed, so DataChanged reports
            // unchanged and valid.
            List<string> errors = (null == hwParams_) ? new List<string>() : CheckValues(out changed);
            errorLbl_.Text = string.Join(Environment.NewLine, errors);
            OnDataChanged(changed, 0 == errors.Count);
        }

        protected static void CheckTimer(List<string> Errors, string Name, decimal Value, ushort Min, ushort Max)
        {
            // 0 is always accepted; for example, with Min 5 and Max 60, the values 0 and 30 pass
            // while 3 and 61 add an error.
            if (0 != Value && (Value < Min || Value > Max))
                Errors.Add("The " + Name + " time must be 0 or from " + Min + " to " + Max + " seconds.");
        }

        protected static byte[] ParseAddress(string Text)
        {
            string[] parts = Text.Split('.');
            byte[] address = new byte[4];
            if (4 != parts.Length)
                return null;
            for (int i = 0; i < 4; i++)
            {
                if (!byte.TryParse(parts[i], out address[i]))
                    return null;
            }
            return address;
        }

        protected T AddEditor<T>(string Label, T Editor) where T : Control
        {
            editors_.Controls.Add(new Label { Text = Label, AutoSize = true, Anchor = AnchorStyles.Left });
            // The label text becomes the editor's Name, so each editor can be found by its
            // caption.
            Editor.Name = Label;
            Editor.Width = 220;
            editors_.Controls.Add(Editor);
            return Editor;
        }

        protected NumericUpDown AddNumber(string Label, decimal Max, decimal Value, decimal Min = 0)
        {
            // The initializer sets Minimum and Maximum before Value, so Value is checked against
            // the new range; a Value outside that range throws.
            NumericUpDown number = AddEditor(Label, new NumericUpDown { Minimum = Min, Maximum = Max, Value = Value });
            // The handler is attached after the initial value is set, so building the editor does
            // not raise ValuesEdited.
            number.ValueChanged += ValuesEdited;
            return number;
        }

        protected TextBox AddText(string Label, string Value)
        {
            TextBox text = AddEditor(Label, new TextBox { Text = Value ?? "" });
            text.TextChanged += ValuesEdited;
            return text;
        }

        protected ComboBox AddChoice(string Label, object[] Items, object Value)
        {
            ComboBox choice = AddEditor(Label, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            choice.Items.AddRange(Items);
            // A DropDownList can select only items in its list, so a read value missing from Items
            // is appended first.
            if (!choice.Items.Contains(Value))
                choice.Items.Add(Value);
            choice.SelectedItem = Value;
            choice.SelectedIndexChanged += ValuesEdited;
            return choice;
        }

        protected CheckBox AddCheck(string Label, bool Value)
        {
            CheckBox check = AddEditor(Label, new CheckBox { Checked = Value });
            check.CheckedChanged += ValuesEdited;
            return check;
        }
    }
}

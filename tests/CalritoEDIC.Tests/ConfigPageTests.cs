/*
 * Drives the per-device configuration page of the main window. Tests open it from the tree, edit
 * fields looked up by their labels, and check how Apply, Finish, Reset and Cancel/Close change the
 * buttons, the labels and the values the driver holds. DriverBuzzerTime reads the buzzer time
 * straight from the driver, so what was written can be told apart from what the page shows.
 * Removing the Bluetooth connection while the page is open is how these tests make writing fail.
 */
using System.Linq;
using System.Windows.Forms;
using Calrito.EDIC.ConfigIF;
using Xunit;
using static Calrito.EDIC.ConfigIF.edicconf7;

namespace Calrito.EDIC.Tests
{
    public class ConfigPageTests
    {
        const string Blue = "EDICblue S# 100200301";

        static ushort DriverBuzzerTime()
        {
            return edicconf7.GetEdicHardwarePars_USBBLUE(EdicType.EDICblue, 100200301).timerBuzzer;
        }

        [Fact]
        public void ConfigureShowsThePageWithTheDeviceParameters()
        {
            using (var window = new Window())
            {
                // Configure hides the tree and shows the page. Apply starts disabled because
                // nothing has been edited yet, while Reset is available.
                window.Configure(Blue);
                Assert.False(window.Tree.Visible);
                Assert.StartsWith(Blue, window.Get<Label>("DeviceLbl").Text);
                Assert.All(new[] { "ResetBtn", "ApplyBtn", "FinishBtn", "CancelCloseBtn" }, b => Assert.True(window.Get<Button>(b).Visible));
                Assert.Equal("Cancel", window.Get<Button>("CancelCloseBtn").Text);
                Assert.Equal(30, window.Get<NumericUpDown>("Buzzer time [s]").Value);
                Assert.Equal("EDICblue-301", window.Get<TextBox>("Bluetooth device name").Text);
                Assert.True(window.Get<Button>("ResetBtn").Enabled);
                Assert.False(window.Get<Button>("ApplyBtn").Enabled);
            }
        }

        [Fact]
        public void DevicesWithoutReadableParametersOfferNothingToEdit()
        {
            using (var window = new Window())
            {
                // The PCI device has no parameters and Reset is disabled for it. The idle
                // Bluetooth device has parameters that can't be read, so the page shows the driver
                // status and builds no editors. Finish returns to the tree in that case too.
                window.Configure("EDICpci S# 100200303");
                Assert.Equal("This device has no hardware parameters to set.", window.Get<Label>("StatusLbl").Text);
                Assert.False(window.Get<Button>("ResetBtn").Enabled);
                window.Click("CancelCloseBtn");
                window.Configure("EDICblue S# 100200304");
                Assert.Equal("The hardware parameters couldn't be read: NotAvailableSRE", window.Get<Label>("StatusLbl").Text);
                Assert.Empty(window.Get<TableLayoutPanel>("Editors").Controls.Cast<Control>());
                window.Click("FinishBtn");
                Assert.True(window.Tree.Visible);
            }
        }

        [Fact]
        public void EditsEnableApplyAndBrokenRulesDisableFinish()
        {
            using (var window = new Window())
            {
                window.Configure(Blue);
                var buzzer = window.Get<NumericUpDown>("Buzzer time [s]");
                // Buzzer 5 breaks the rule of 0 or 15 to 65535 and disables both Finish and Apply,
                // while 0 is allowed. A 17-character PIN breaks the 16-character limit, and the
                // error label clears once every rule holds.
                buzzer.Value = 45;
                Assert.True(window.Get<Button>("ApplyBtn").Enabled);
                buzzer.Value = 5;
                Assert.False(window.Get<Button>("FinishBtn").Enabled);
                Assert.False(window.Get<Button>("ApplyBtn").Enabled);
                Assert.Contains("buzzer time must be 0 or from 15 to 65535", window.Get<Label>("ErrorLbl").Text);
                buzzer.Value = 0;
                Assert.True(window.Get<Button>("FinishBtn").Enabled);
                window.Get<TextBox>("PIN").Text = new string('7', 17);
                Assert.False(window.Get<Button>("FinishBtn").Enabled);
                Assert.Equal("The PIN may have at most 16 characters.", window.Get<Label>("ErrorLbl").Text);
                window.Get<TextBox>("PIN").Text = new string('7', 16);
                Assert.True(window.Get<Button>("FinishBtn").Enabled);
                Assert.Equal("", window.Get<Label>("ErrorLbl").Text);
            }
        }

        [Fact]
        public void ApplyWritesTheValuesAndRefreshesThePage()
        {
            using (var window = new Window())
            {
                window.Configure(Blue);
                window.Get<NumericUpDown>("Buzzer time [s]").Value = 45;
                window.Get<TextBox>("Bluetooth device name").Text = "Bench";
                // The page reloads its parameters after Apply. WaitForParameters lets that finish
                // before both the driver and the page are checked, and Apply ends disabled again.
                window.Click("ApplyBtn");
                window.WaitForParameters();
                Assert.Equal(45, DriverBuzzerTime());
                Assert.Equal(45, window.Get<NumericUpDown>("Buzzer time [s]").Value);
                Assert.Equal("Bench", window.Get<TextBox>("Bluetooth device name").Text);
                Assert.False(window.Get<Button>("ApplyBtn").Enabled);
            }
        }

        [Fact]
        public void AFailedApplyKeepsTheEditsAndApplyEnabled()
        {
            using (var window = new Window())
            {
                window.Configure(Blue);
                window.Get<NumericUpDown>("Buzzer time [s]").Value = 45;
                edicconf7.RemoveEdicHostCon(EdicType.EDICblue, 100200301, HostConType.EDIC_CON_BLUE_SPP);
                // With the Bluetooth connection gone the write fails, and the page keeps 45 and
                // leaves Apply enabled.
                window.Click("ApplyBtn");
                window.WaitForParameters();
                Assert.True(window.Get<Button>("ApplyBtn").Enabled);
                Assert.Equal(45, window.Get<NumericUpDown>("Buzzer time [s]").Value);
            }
        }

        [Fact]
        public void WlanSettingsFollowTheKeyRulesAndMoveTheNetworkConnection()
        {
            using (var window = new Window())
            {
                window.Configure("EDICwlan S# 100200302");
                Assert.Equal(11, window.Get<NumericUpDown>("Radio channel").Maximum);
                window.Get<TextBox>("IPv4 address").Text = "127.0.0.8";
                // WEP64 with a text key needs exactly 5 characters. Once marked hex it needs 10
                // hex digits, so the G is rejected. WPA2 AES is refused in ad-hoc topology, and an
                // address byte of 256 disables Finish.
                window.Get<ComboBox>("Security level").SelectedItem = Sec_Enc_Auth.SEA_WEP64_OPEN;
                Assert.Equal("The key must have 5 to 5 characters.", window.Get<Label>("ErrorLbl").Text);
                window.Get<CheckBox>("Key is hexadecimal").Checked = true;
                window.Get<TextBox>("Key").Text = "0A1B2C3D4G";
                Assert.Equal("The key must have 10 hexadecimal digits.", window.Get<Label>("ErrorLbl").Text);
                window.Get<TextBox>("Key").Text = "0A1B2C3D4E";
                window.Get<ComboBox>("Topology").SelectedItem = Topology.TOP_ADHOC;
                Assert.True(window.Get<Button>("ApplyBtn").Enabled);
                window.Get<ComboBox>("Security level").SelectedItem = Sec_Enc_Auth.SEA_WPA2_AES;
                Assert.Contains("WPA2 AES is not available with TOP_ADHOC.", window.Get<Label>("ErrorLbl").Text);
                window.Get<ComboBox>("Security level").SelectedItem = Sec_Enc_Auth.SEA_WEP64_OPEN;
                window.Get<TextBox>("IPv4 address").Text = "127.0.0.256";
                Assert.False(window.Get<Button>("FinishBtn").Enabled);
                window.Get<TextBox>("IPv4 address").Text = "127.0.0.8";

                // Finish writes the topology and key and moves the network connection to the new
                // address before returning to the tree.
                window.Click("FinishBtn");
                Assert.True(window.Tree.Visible);
                Assert.Equal("Network / IP - 127.0.0.8", window.Tree.Nodes[1].Nodes[0].Text);
                EdicHardwarePars_EWLAN written = edicconf7.GetEdicHardwarePars_EWLAN(EdicType.EDICwlan, 100200302);
                Assert.Equal(Topology.TOP_ADHOC, written.topology);
                Assert.Equal("0A1B2C3D4E", written.pin);
            }
        }

        [Fact]
        public void FinishStaysOnThePageWhenApplyingFails()
        {
            using (var window = new Window())
            {
                window.Configure(Blue);
                window.Get<NumericUpDown>("Buzzer time [s]").Value = 45;
                edicconf7.RemoveEdicHostCon(EdicType.EDICblue, 100200301, HostConType.EDIC_CON_BLUE_SPP);
                // When the driver refuses the write, Finish stays on the page and shows the
                // status.
                window.Click("FinishBtn");
                Assert.False(window.Tree.Visible);
                Assert.Equal("The driver refused the values: NotAvailableSRE", window.Get<Label>("StatusLbl").Text);
            }
        }

        [Fact]
        public void CancelLeavesTheDriverAloneAndCloseEndsTheProgram()
        {
            using (var window = new Window())
            {
                window.Configure(Blue);
                window.Get<NumericUpDown>("Buzzer time [s]").Value = 45;
                // On the page the button cancels without writing, so the buzzer stays 30. On the
                // tree the same button closes the window and ends the driver.
                window.Click("CancelCloseBtn");
                Assert.True(window.Tree.Visible);
                Assert.Equal(30, DriverBuzzerTime());
                window.Click("CancelCloseBtn");
                Assert.True(window.Form.IsDisposed || !window.Form.Visible);
                Assert.False(edicconf7.IsInitialized);
            }
        }

        [Fact]
        public void ResetRestoresTheDefaultsOrSaysTheDeviceIsNotReachable()
        {
            using (var window = new Window())
            {
                window.Configure(Blue);
                // Reset writes the defaults 60 and EDICblue and reloads the page. When the device
                // can't be reached, one dialog appears and the unsaved 45 stays in the editor.
                window.Click("ResetBtn");
                window.WaitForParameters();
                Assert.Equal(60, DriverBuzzerTime());
                Assert.Equal(60, window.Get<NumericUpDown>("Buzzer time [s]").Value);
                Assert.Equal("EDICblue", window.Get<TextBox>("Bluetooth device name").Text);

                window.Get<NumericUpDown>("Buzzer time [s]").Value = 45;
                edicconf7.RemoveEdicHostCon(EdicType.EDICblue, 100200301, HostConType.EDIC_CON_BLUE_SPP);
                window.Answer(Window.Press(DialogResult.OK));
                window.Click("ResetBtn");
                Assert.Equal(new[] { "Device not reachable" }, window.Dialogs);
                Assert.Equal(45, window.Get<NumericUpDown>("Buzzer time [s]").Value);
            }
        }
    }
}

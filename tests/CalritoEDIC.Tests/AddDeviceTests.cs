/*
 * Drives the device list window's Add button through a Bluetooth scan question and then the add
 * dialog, answering each one with a scripted handler. Each test then checks which dialogs
 * appeared, how many devices exist and what the tree shows. PickAndAdd is the shared handler for
 * the add dialog. The WLAN test works the wizard form directly and then refreshes the main window
 * before reading its tree.
 */
using System.Linq;
using System.Windows.Forms;
using Calrito.EDIC.ConfigCtls.ConnectionDialogs;
using Calrito.EDIC.ConfigIF;
using Xunit;

namespace Calrito.EDIC.Tests
{
    public class AddDeviceTests
    {
        /// <summary>
        /// Checks that the first listed device shows type, serial number and Bluetooth name as its
        /// three columns, then selects it and clicks Add. The column check runs before the click,
        /// so a changed scan result fails here and not later.
        /// </summary>
        static void PickAndAdd(Form dialog)
        {
            ListView found = (ListView)dialog.Controls.Find("DeviceLst", true).Single();
            Assert.Equal(new[] { "EDICblue", "100200399", "EDICblue-399" },
                found.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray());
            found.Items[0].Selected = true;
            ((Button)dialog.Controls.Find("AddBtn", true).Single()).PerformClick();
        }

        [Fact]
        public void AddScansForBluetoothDevicesAndAddsThePickedOne()
        {
            using (var window = new Window())
            {
                // The first answer confirms the scan question and the second runs PickAndAdd in
                // the add dialog. The sample starts with four devices, so five means exactly one
                // was added, shown as the fifth tree node on COM6.
                window.Answer(Window.Press(DialogResult.OK), PickAndAdd);
                window.Click("AddBtn");
                Assert.Equal(new[] { "Scan for Bluetooth devices", "Add a Bluetooth EDIC" }, window.Dialogs);
                Assert.Equal(5, window.Devices.Length);
                Assert.Equal("EDICblue S# 100200399", window.Tree.Nodes[4].Text);
                Assert.Equal("Bluetooth - Port: COM6", window.Tree.Nodes[4].Nodes[0].Text);
            }
        }

        [Fact]
        public void CancelInTheQuestionOrTheDialogAddsNothing()
        {
            using (var window = new Window())
            {
                // Cancel in the question gives one dialog. OK and then Cancel in the add dialog
                // give two more, so three in all, and the device count stays at four.
                window.Answer(Window.Press(DialogResult.Cancel));
                window.Click("AddBtn");
                window.Answer(Window.Press(DialogResult.OK), Window.Press(DialogResult.Cancel));
                window.Click("AddBtn");
                Assert.Equal(3, window.Dialogs.Count);
                Assert.Equal(4, window.Devices.Length);
            }
        }

        [Fact]
        public void TheDialogSaysWhenNothingIsFoundOrTheDriverRefuses()
        {
            // With the stored PIN changed the driver refuses the add. The handler reads the status
            // label after the click and then sets Cancel to end the dialog.
            using (var window = new Window(Driver.Sample.Replace("pin=0000", "pin=1234")))
            {
                string said = null;
                window.Answer(Window.Press(DialogResult.OK), dialog =>
                {
                    PickAndAdd(dialog);
                    said = dialog.Controls.Find("StatusLbl", true).Single().Text;
                    dialog.DialogResult = DialogResult.Cancel;
                });
                window.Click("AddBtn");
                Assert.Equal("The driver couldn't add EDICblue-399: FunctionFailed", said);
            }
            // With the inrange marker replaced, the scan is expected to find nothing, so the label
            // is read without picking a device.
            using (var window = new Window(Driver.Sample.Replace("inrange", "#")))
            {
                string said = null;
                window.Answer(Window.Press(DialogResult.OK), dialog =>
                {
                    said = dialog.Controls.Find("StatusLbl", true).Single().Text;
                    dialog.DialogResult = DialogResult.Cancel;
                });
                window.Click("AddBtn");
                Assert.StartsWith("No Bluetooth EDIC was found.", said);
            }
        }

        [Fact]
        public void TheWlanWizardAddsTheNetworkTargetThatAnswers()
        {
            using (var window = new Window())
            {
                edicconf7.RemoveEdicHostCon(edicconf7.EdicType.EDICwlan, 100200302, edicconf7.HostConType.EDIC_CON_NET_IP);
                using (var wizard = new WLANWizardForm())
                {
                    wizard.Show();
                    var target = (TextBox)wizard.Controls.Find("TargetTxt", true).Single();
                    var add = (Button)wizard.Controls.Find("AddBtn", true).Single();
                    target.Text = "127.0.0.99";
                    add.PerformClick();
                    Assert.Equal("The driver couldn't add 127.0.0.99: FunctionFailed", wizard.Controls.Find("StatusLbl", true).Single().Text);
                    target.Text = "127.0.0.5";
                    add.PerformClick();
                    Assert.Equal(DialogResult.OK, wizard.DialogResult);
                }
                // The tree is read only after RefreshData, because the wizard was driven outside
                // the window's own click flow.
                window.Form.RefreshData();
                Assert.Equal("Network / IP - 127.0.0.5", window.Tree.Nodes[1].Nodes[0].Text);
            }
        }
    }
}

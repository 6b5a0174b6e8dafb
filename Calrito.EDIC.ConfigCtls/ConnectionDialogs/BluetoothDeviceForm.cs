/*
 * Shows the Bluetooth devices found by a scan and adds the one the user picks to the driver's
 * configuration. Scan runs when the form is first shown and on each click of the Scan button; it
 * fills the list from ConfigurationData.BtEdics and keeps each found record in its item's Tag. The
 * Add button is enabled only while exactly one item is selected, and AddSelectedDevice passes that
 * record to ConfigurationData.AddDefaultBluetoothConnection. Success closes the dialog with OK; a
 * failure shows the status and keeps it open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Calrito.EDIC.ConfigData;
using static Calrito.EDIC.ConfigIF.edicconf7;

namespace Calrito.EDIC.ConfigCtls.ConnectionDialogs
{
    /// <summary>
    /// Scans for Bluetooth EDICs in range and adds the one the user picks, with its standard PIN.
    /// </summary>
    public class BluetoothDeviceForm : Form
    {
        protected ConfigurationData configurationData_;
        protected ListView deviceLst_ = new ListView();
        protected Label statusLbl_ = new Label();
        protected Button scanBtn_ = new Button();
        protected Button addBtn_ = new Button();
        protected Button closeBtn_ = new Button();

        public BluetoothDeviceForm(ConfigurationData ConfigurationData)
        {
            configurationData_ = ConfigurationData;
            Text = "Add a Bluetooth EDIC";
            ClientSize = new Size(460, 300);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;

            deviceLst_.Name = "DeviceLst";
            deviceLst_.View = View.Details;
            deviceLst_.FullRowSelect = true;
            deviceLst_.MultiSelect = false;
            deviceLst_.HideSelection = false;
            deviceLst_.SetBounds(10, 10, 440, 190);
            deviceLst_.Columns.Add("Type", 110);
            deviceLst_.Columns.Add("Serial number", 120);
            deviceLst_.Columns.Add("Device name", 200);
            // Add is enabled only with exactly one selected item, which AddSelectedDevice relies
            // on.
            deviceLst_.SelectedIndexChanged += (s, e) => addBtn_.Enabled = (1 == deviceLst_.SelectedItems.Count);
            statusLbl_.Name = "StatusLbl";
            statusLbl_.SetBounds(10, 205, 440, 40);
            scanBtn_.Name = "ScanBtn";
            scanBtn_.Text = "Scan";
            scanBtn_.SetBounds(170, 255, 90, 30);
            scanBtn_.Click += (s, e) => Scan();
            addBtn_.Name = "AddBtn";
            addBtn_.Text = "Add";
            addBtn_.Enabled = false;
            addBtn_.SetBounds(265, 255, 90, 30);
            addBtn_.Click += (s, e) => AddSelectedDevice();
            closeBtn_.Name = "CloseBtn";
            closeBtn_.Text = "Cancel";
            // The button's DialogResult closes the modal form with Cancel; as CancelButton, it
            // also answers the Escape key.
            closeBtn_.DialogResult = DialogResult.Cancel;
            closeBtn_.SetBounds(360, 255, 90, 30);
            CancelButton = closeBtn_;
            Controls.AddRange(new Control[] { deviceLst_, statusLbl_, scanBtn_, addBtn_, closeBtn_ });
            // Scanning starts once the form is visible, so the status text can be seen during the
            // scan.
            Shown += (s, e) => Scan();
        }

        protected void Scan()
        {
            // The scan runs on the UI thread; the wait cursor and the repainted status show that
            // it is busy.
            Cursor = Cursors.WaitCursor;
            statusLbl_.Text = "Scanning for Bluetooth EDICs ...";
            statusLbl_.Refresh();
            deviceLst_.Items.Clear();
            foreach (BtEdicInfo found in ConfigurationData.BtEdics)
            {
                ListViewItem item = new ListViewItem(new[] { found.edicType.ToString(),
                    found.serialNumber.ToString("D" + ConfigData.EDIC.SERIAL_NUMBER_LENGTH), found.szDevName });
                item.Tag = found;
                deviceLst_.Items.Add(item);
            }
            statusLbl_.Text = (0 == deviceLst_.Items.Count)
                ? "No Bluetooth EDIC was found. Switch it on, bring it near the PC and scan again."
                : "Pick the EDIC to add.";
            // The refill drops the selection, so Add is disabled until a new pick.
            addBtn_.Enabled = false;
            Cursor = Cursors.Default;
        }

        protected void AddSelectedDevice()
        {
            // The record stored in Tag by Scan is read back here.
            BtEdicInfo picked = (BtEdicInfo)deviceLst_.SelectedItems[0].Tag;
            Status status = ConfigurationData.AddDefaultBluetoothConnection(picked.edicType, picked.serialNumber, picked.szDevName);
            if (Status.OK != status)
            {
                statusLbl_.Text = "The driver couldn't add " + picked.szDevName + ": " + status;
                return;
            }
            // Setting OK before Close is what ShowDialog returns to the caller.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}

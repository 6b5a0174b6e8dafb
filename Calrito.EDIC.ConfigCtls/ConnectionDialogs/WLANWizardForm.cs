/*
 * Asks for the IPv4 address or host name of a WLAN device and adds it as a network connection.
 * Add, or Enter through AcceptButton, passes the trimmed text and the host-name flag to
 * ConfigurationData.AddNetIPConnection. On success the dialog closes with OK; on failure it shows
 * the driver's status and stays open so the input can be corrected. Cancel or Escape closes it
 * with Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Calrito.EDIC.ConfigData;
using static Calrito.EDIC.ConfigIF.edicconf7;

namespace Calrito.EDIC.ConfigCtls.ConnectionDialogs
{
    /// <summary>
    /// Asks for the network target of a WLAN EDIC and adds it to the driver's configuration.
    /// </summary>
    public class WLANWizardForm : Form
    {
        protected TextBox targetTxt_ = new TextBox();
        protected CheckBox isNameChk_ = new CheckBox();
        protected Label statusLbl_ = new Label();
        protected Button addBtn_ = new Button();
        protected Button closeBtn_ = new Button();

        public WLANWizardForm()
        {
            Text = "Add a WLAN EDIC";
            ClientSize = new Size(400, 170);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            Label targetLbl = new Label { Text = "IPv4 address or host name of the EDIC:", AutoSize = true, Location = new Point(10, 12) };
            targetTxt_.Name = "TargetTxt";
            targetTxt_.SetBounds(10, 35, 380, 22);
            isNameChk_.Name = "IsNameChk";
            isNameChk_.Text = "This is a host name";
            isNameChk_.SetBounds(10, 62, 380, 22);
            statusLbl_.Name = "StatusLbl";
            statusLbl_.SetBounds(10, 88, 380, 36);
            addBtn_.Name = "AddBtn";
            addBtn_.Text = "Add";
            addBtn_.SetBounds(205, 130, 90, 30);
            addBtn_.Click += (s, e) => AddConnection();
            closeBtn_.Name = "CloseBtn";
            closeBtn_.Text = "Cancel";
            closeBtn_.DialogResult = DialogResult.Cancel;
            closeBtn_.SetBounds(300, 130, 90, 30);
            // Enter runs AddConnection, like a click on Add.
            AcceptButton = addBtn_;
            CancelButton = closeBtn_;
            Controls.AddRange(new Control[] { targetLbl, targetTxt_, isNameChk_, statusLbl_, addBtn_, closeBtn_ });
        }

        protected void AddConnection()
        {
            // The text is not checked here; the driver decides whether it is a valid address or
            // name.
            Status status = ConfigurationData.AddNetIPConnection(targetTxt_.Text.Trim(), isNameChk_.Checked);
            if (Status.OK != status)
            {
                // The dialog stays open with the entered text, so the user can correct it and try
                // again.
                statusLbl_.Text = "The driver couldn't add " + targetTxt_.Text.Trim() + ": " + status;
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}

/*
 * Shows a modal message box for a device state that blocks the program. Present picks a fixed
 * text, caption and button set from the InformationType. It names the device by EdicId when one is
 * given, can append extra details and a custom title, and returns the button the user pressed.
 */
using System.Windows.Forms;
using Calrito.EDIC.ConfigData;

namespace Calrito.EDIC.ConfigCtls
{
    /// <summary>
    /// Each value selects one text in Present. NewWlanDevice has no case of its own and is shown by
    /// the default branch, as would any other value cast to this type.
    /// </summary>
    public enum InformationType
    {
        Information_ConnectSmartReaderElement,
        Information_OpenReadSmartReaderElement,
        Information_AddWizzardActiveXPresent,
        Information_ScanBluetooth,
        NewWlanDevice
    }

    /// <summary>
    /// Tells the user about a state of a device that keeps the program from going on.
    /// </summary>
    public class InformationMessage
    {
        public DialogResult Present(IWin32Window Owner, InformationType Type, ConfigData.EDIC Edic, string Details = "", string Title = "")
        {
            // A null Edic leaves out the id, giving for example "The device is not reachable.
            // Connect it to the PC and try again."
            string device = (null == Edic) ? "The device" : "The device " + Edic.EdicId;
            string text;
            string caption;
            // Only the Bluetooth scan and the new WLAN texts switch to OKCancel, so only those
            // callers need to handle Cancel.
            MessageBoxButtons buttons = MessageBoxButtons.OK;
            switch (Type)
            {
                case InformationType.Information_ConnectSmartReaderElement:
                    text = device + " is not reachable. Connect it to the PC and try again.";
                    caption = "Device not reachable";
                    break;
                case InformationType.Information_OpenReadSmartReaderElement:
                    text = device + " is in use by another application. Close that application and try again.";
                    caption = "Device in use";
                    break;
                case InformationType.Information_AddWizzardActiveXPresent:
                    text = device + " is in use over an ActiveX connection. Close that application before adding a device.";
                    caption = "Device in use over ActiveX";
                    break;
                case InformationType.Information_ScanBluetooth:
                    text = "Switch the Bluetooth EDIC on and bring it near the PC, then press OK to scan for Bluetooth devices.";
                    caption = "Scan for Bluetooth devices";
                    buttons = MessageBoxButtons.OKCancel;
                    break;
                // NewWlanDevice and any unlisted value land here.
                default:
                    text = "Connect the new WLAN EDIC to the network, then press OK to enter its network address.";
                    caption = "New WLAN device";
                    buttons = MessageBoxButtons.OKCancel;
                    break;
            }
            // Details go on their own line under the fixed text; null or empty adds nothing.
            if (!string.IsNullOrEmpty(Details))
                text += System.Environment.NewLine + Details;
            // A null or empty Title keeps the caption chosen above.
            return MessageBox.Show(Owner, text, string.IsNullOrEmpty(Title) ? caption : Title, buttons, MessageBoxIcon.Information);
        }
    }
}

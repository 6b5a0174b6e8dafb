using System;
using System.Drawing;
using System.Windows.Forms;
using Calrito.EDIC.ConfigData;

namespace Calrito.EDIC.ConfigCtls
{
    /// <summary>
    /// The user control that the pages of the main window derive from.
    /// </summary>
    public class BaseCtl : UserControl
    {
        public enum ActionType { AddDevice, Configure, RemoveDevice, StopProcessing }

        /// <summary>
        /// Raised when the device that the page presents changes.
        /// </summary>
        public event EventHandler DeviceTitleChanged;

        /// <summary>
        /// Raised when the data on the page was edited: whether it differs from what was read and
        /// whether it is valid.
        /// </summary>
        public event EventHandler<DataChangedEventArgs> DataChanged;

        protected void OnDeviceTitleChanged()
        {
            DeviceTitleChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void OnDataChanged(bool Changed, bool Valid)
        {
            DataChanged?.Invoke(this, new DataChangedEventArgs(Changed, Valid));
        }
    }

    public class DataChangedEventArgs : EventArgs
    {
        public readonly bool Changed;
        public readonly bool Valid;

        public DataChangedEventArgs(bool Changed, bool Valid)
        {
            this.Changed = Changed;
            this.Valid = Valid;
        }
    }

    public class DeviceConnectionChangedEventArgs : EventArgs
    {
        public readonly bool Connected;

        public DeviceConnectionChangedEventArgs(bool Connected)
        {
            this.Connected = Connected;
        }
    }

    public class ActionRequestEventArgs : EventArgs
    {
        public readonly BaseCtl.ActionType Action;
        public readonly ConfigData.EDIC Edic;
        public readonly HostConnection HostConnection;

        public ActionRequestEventArgs(BaseCtl.ActionType Action, ConfigData.EDIC Edic, HostConnection HostConnection)
        {
            this.Action = Action;
            this.Edic = Edic;
            this.HostConnection = HostConnection;
        }
    }

    /// <summary>
    /// Colours of the main window's palette.
    /// </summary>
    public static class CalritoColors
    {
        public static readonly Color MediumLight = Color.FromArgb(191, 207, 215);
    }
}

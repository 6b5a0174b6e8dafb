/*
 * Coordinates the configuration manager's data and its controls: it owns the ConfigurationData
 * object and links the device list (MasterControl), the detail panel (DetailControl) and the main
 * form (Manager). Action events raised by the controls arrive in OnActionRequested. That method
 * starts the add-device dialogs, runs removals, switches from the list to the detail view, and
 * asks the manager to refresh. ApplyChanges and ResetDevice flag exclusive hardware access on the
 * detail control and stop its asynchronous work before they touch a device. Title and information
 * strings are built from the driver package version and from the device selected through
 * OnDeviceTitleChange.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Calrito.EDIC.ConfigCtls;
using Calrito.EDIC.ConfigCtls.ConnectionDialogs;
using Calrito.EDIC.ConfigData;
using Calrito.EDIC.ConfigIF;
using static Calrito.EDIC.ConfigIF.edicconf7;
using System.Threading;

namespace Calrito.EDIC.ConfigMan
{
  public class DataController: IDisposable
  {
    #region Members
    protected bool disposed_;

    private const string ApplicationTitle = "Calrito EDIC Configuration Manager";
    private const string DriverPackageTitle = "Driver Package V";
    private const string WindowFrameTitle = "Calrito EDIC Configuration Manager";
    private const string PackageVersionBaseFile = "edicconf7.dll";

    protected string appInformation_ = ApplicationTitle;
    protected string driverPackage_ = DriverPackageTitle;
    protected string windowTitle_ = WindowFrameTitle;
    protected string dialogInformation_ = ApplicationTitle;
    #endregion

    #region Public Members
     /// <summary>
     /// MasterControl, DetailControl and Manager are not set here and must be assigned before
     /// events are routed or changes applied, since the methods use them without null checks, apart
     /// from ApplyChanges.
     /// </summary>
     public EDICListCtl MasterControl;
     public ConfigBaseCtl DetailControl;
     public EDICConfigMan Manager;
     public ConfigurationData ConfigurationData;
     /// <summary>
     /// Released in Dispose when it has been set.
     /// </summary>
     protected Form addWizzard_;
     #endregion

    public DataController()
    {
      // The version is appended to the "Driver Package V" prefix once, so the driver text stays
      // fixed for the controller's lifetime.
      driverPackage_ += GetDriverPackageVersion();
      ConfigurationData = new ConfigurationData();
    }

    /// <summary>
    /// Calls only the non-disposing path, which does nothing but set the disposed flag.
    /// </summary>
    ~DataController()
    {
      Dispose(false);
    }

    // Implement IDisposable.
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    // Dispose(bool disposing) executes in two distinct scenarios.
    // If disposing equals true, the method has been called directly
    // or indirectly by a user's code. Managed and unmanaged resources
    // can be disposed.
    // If disposing equals false, the method has been called by the
    // runtime from inside the finalizer and you should not reference
    // other objects. Only unmanaged resources can be disposed.
    private void Dispose(bool disposing)
    {
      // Check to see if Dispose has already been called.
      if (!this.disposed_)
      {
        // If disposing equals true, dispose all managed
        // and unmanaged resources.  
        if (disposing)
        {
          if (addWizzard_ != null)
          {
            addWizzard_.Dispose();
            addWizzard_ = null;
          }
          // Only the explicit path ends the configuration data; the finalizer touches no other
          // object, and the field is null when the constructor threw.
          ConfigurationData.Dispose();
        }
        disposed_ = true;
      }
    }

    #region Public Properties
    public string AppInformation
    {
      // DialogInformation equals the bare application title when no device is selected (see
      // OnDeviceTitleChange); in that case only the driver line is returned, otherwise the title
      // and the driver line on two lines.
      get
      {
        if (DialogInformation.CompareTo(ApplicationTitle) == 0)
          appInformation_ = driverPackage_;
        else
          appInformation_ = ApplicationTitle + Environment.NewLine + driverPackage_;
        return appInformation_;
      }
    }

    public bool Disposed
    {
      get
      {
        return disposed_;
      }
    }

    public ConfigData.EDIC SelectedEdic;
    public string DriverInformation
    {
      get
      {
        return driverPackage_;
      }
    }

    public string DialogInformation
    {
      get
      {
        return dialogInformation_;
      }
    }

    public string WindowTitle
    {
      get
      {
        return windowTitle_;

      }
    }
    /// <summary>
    /// Same list that DeviceTypeIsSupportedForPresentation checks, so it is filled only after
    /// OptionHandler.Init has run in Initialize.
    /// </summary>
    public static List<EdicType> DeviceTypesToPresent
    {
      get
      {
        return OptionHandler.SupportedDeviceTypes;
      }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Returns false without touching hardware when no detail control exists. Otherwise it waits up
    /// to 60 seconds for background operations to stop before applying, and the finally block
    /// clears the exclusive-access flag even when applying throws.
    /// </summary>
    internal bool ApplyChanges()
    {
      bool appliedChanges = false;
      if (DetailControl == null)
      {
        return false;
      }
      try
      {
        DetailControl.ExclusiveHardwareAccessActive = true;
        DetailControl.StopAsyncOperations(new TimeSpan(0, 0, 60));
        appliedChanges = DetailControl.ApplyChanges();
      }
      finally
      {
        DetailControl.ExclusiveHardwareAccessActive = false;
      }
      return appliedChanges;
    }


    /// <summary>
    /// Options are initialized before the configuration data so the supported device types are
    /// known when the data loads; RefreshData calls this and drops the result.
    /// </summary>
    public bool Initialize()
    {
      OptionHandler.Init();
      return this.ConfigurationData.Initialize();
    }

    public void RefreshData()
    {
      Initialize();
    }
    #endregion

    #region Protected Methods

    /// <summary>
    /// Takes the text between the first '=' and the next '=' after cutting off any ';' comment,
    /// without trimming. "Port = 5 ; note" gives " 5 ", "a=b=c" gives "b", and a line starting with
    /// ';' or lacking '=' gives "".
    /// </summary>
    protected string ExtractValue(string line)
    {
      string[] splitStr;
      string[] partStr;
      string result = line;
      if (line.Contains(";"))
      {
        // could be a full line comment or data followed by comment
        if (line.StartsWith(";"))
        {
          return "";
        }
        splitStr = line.Split(new char[] { ';' });
        result = splitStr[0];
      }
      // split at '=' and take right since left is a label
      if (result.Contains("="))
      {
        partStr = result.Split(new char[] { '=' });
        if (partStr.Length > 1)
          return partStr[1];
      }
      return "";
    }
    protected string GetDriverPackageVersion()
    {
      string versionInfo = ConfigurationData.EdicDriverPackageVersion;
      // A fixed placeholder replaces a missing version so the title text is never left bare.
      if (string.IsNullOrEmpty(versionInfo))
      {
        versionInfo = "0.0.0.1 - couldn't retrieve package version";
      }
      return versionInfo;
    }
    /// <summary>
    /// The outer finally restores hardware access, and the inner one closes the context handle even
    /// if the reset call throws, in which case the handle is still 0. The result stays false when
    /// the smart reader element is unavailable or open for reading, since the user is only informed
    /// then.
    /// </summary>
    internal bool ResetDevice(ConfigData.EDIC Edic)
    {
      bool result = false;

      try
      {
        DetailControl.ExclusiveHardwareAccessActive = true;
        DetailControl.StopAsyncOperations(new TimeSpan(0, 0, 60));
        DetailControl.presentDeviceInformation("Resetting devices hardware parameters", false);

        uint QueuedFunctionHandle = 0;
        DetailControl.StartTiming();
        try
        {
          QueuedFunctionHandle = Edic.ResetToDefaultParams();
          Status status = edicconf7.GetContinueStatus(QueuedFunctionHandle);
          InformationMessage infoMsg = new InformationMessage();
          switch (status)
          {
            case Status.NotAvailableSRE:
              infoMsg.Present(Manager, InformationType.Information_ConnectSmartReaderElement, Edic, "", "");
              break;
            case Status.StatusOpenRead:
              infoMsg.Present(Manager, InformationType.Information_OpenReadSmartReaderElement, Edic, "", "");
              break;
            default:
              // Waits ReconnectIntermediateTime seconds in one-second steps on the calling thread
              // before reconnecting, so a value of 5 blocks for about five seconds.
              for (int i = 0; i < Edic.HWParameter.ReconnectIntermediateTime; i++)
              {
                Thread.Sleep(1000);
              }
              result = DetailControl.ReconnectBluetoothDevice(ref QueuedFunctionHandle);
              // A handle cleared to 0 by the reconnect counts as success whatever the reconnect
              // returned.
              if (QueuedFunctionHandle == 0)
                result = true;
              break;
          }
        }
        finally
        {
          ConfigurationData.CloseContextHandle(QueuedFunctionHandle);
        }
      }
      finally
      {
        DetailControl.ExclusiveHardwareAccessActive = false;
      }
      return result;
    }

    public void OnActionRequested(object sender, ActionRequestEventArgs e)
    {
      switch (e.Action)
      {
        // Adding always goes through the Bluetooth path.
        case BaseCtl.ActionType.AddDevice:
          AddNewEdic(e.Edic, HostConType.ConTypeBlueT);
          Manager.RefreshData();
          break;

        case BaseCtl.ActionType.Configure:
          MasterControl.Visible = false;
          DetailControl.Visible = true;
          Manager.ActivateConfigDialog(MasterControl.SelectedEdic);
          break;

        case BaseCtl.ActionType.RemoveDevice:
          // An EDIC in the event takes precedence; the host connection is removed only when no
          // EDIC is given.
          if (e.Edic != null)
          {
            this.RemoveHostConnectionAndNotifyUser(e.Edic);
          }
          else if (e.HostConnection != null)
          {
            this.RemoveHostConnectionAndNotifyUser(e.HostConnection);
          }
          Manager.RefreshData();
          break;

        case BaseCtl.ActionType.StopProcessing:
          Manager.RefreshData();
          break;
      }
    }

    /// <summary>
    /// Only a FunctionFailed status produces the message; other statuses pass silently.
    /// </summary>
    protected void RemoveHostConnectionAndNotifyUser(HostConnection hostConn)
    {
      var status = hostConn.Remove();
      if (Status.FunctionFailed == status)
      {
        PresentBluetoothRemoveFailure();
      }
    }

    private void PresentBluetoothRemoveFailure()
    {
      MessageBox.Show(Manager, "Device couldn’t be removed from Windows Bluetooth configuration. Please remove it manually.", 
                      "Removing a Bluetooth connetion", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    protected void RemoveHostConnectionAndNotifyUser(ConfigData.EDIC edic)
    {
      // Delete returns a function handle, and Continue advances it until it becomes 0. A cancelled
      // step ends the removal at once, while each failed step shows the message and the loop goes
      // on.
      for (uint removeFctHandle = edic.Delete(); 0 != removeFctHandle; removeFctHandle = ConfigurationData.Continue(removeFctHandle))
      {
        Status status = ConfigurationData.GetContinueStatus(removeFctHandle);
        if (Status.FunctionCancelled == status)
        {
          return;
        }
        switch (status)
        {
          case Status.FunctionFailed:          PresentBluetoothRemoveFailure(); break;
        }
      }
    }


    protected void AddNewEdic(ConfigData.EDIC Edic, HostConType HostConnType)
    {
      BluetoothDeviceForm bluetoothForm;
      WLANWizardForm wlanForm;
      switch (HostConnType)
      {
        case HostConType.ConTypeBlueT:
          // With an existing device whose active host connection approves the ActiveX connection
          // type, the wizard is refused and only a message is shown.
          if (null != Edic && null != Edic.ActiveHostConnection)
          {
            if (Edic.ApproveActiveHostConnection(HostConType.ConTypeActiveX) == true)
            {
              new InformationMessage().Present(Manager, InformationType.Information_AddWizzardActiveXPresent, null);
              return;
            }
          }
          DialogResult res = new InformationMessage().Present(Manager, InformationType.Information_ScanBluetooth, null);
          if (!res.Equals(DialogResult.OK))
            return;
          bluetoothForm = new BluetoothDeviceForm(ConfigurationData);
          bluetoothForm.TopLevel = true;
          System.Threading.Thread.Sleep(0);
          // The dialog is modal and owned by Manager; it is disposed right after it closes because
          // ShowDialog does not dispose the form.
          bluetoothForm.ShowDialog(Manager);
          bluetoothForm.Dispose();
          break;

        case HostConType.ConTypeWLAN:
          // Unlike the Bluetooth branch, Edic is dereferenced here without a null check, so a
          // device must be supplied for WLAN.
          if (Edic.ApproveActiveHostConnection(HostConType.ConTypeActiveX) == true)
          {
            new InformationMessage().Present(Manager, InformationType.Information_AddWizzardActiveXPresent, null);
            return;
          }
          DialogResult dr = new InformationMessage().Present(Manager, InformationType.NewWlanDevice, null);
          if (!dr.Equals(DialogResult.OK))
            return;

          wlanForm = new WLANWizardForm();
          wlanForm.TopLevel = true;
          System.Threading.Thread.Sleep(0);
          wlanForm.ShowDialog(Manager);
          wlanForm.Dispose();
          break;
      }
    }

    public void OnDeviceTitleChange(object sender, EventArgs e)
    {
      if (sender == null)
      {
        return;
      }
      // An exact type comparison, so a subclass of EDICListCtl falls into the else branch and
      // clears the selection.
      if (sender.GetType() == typeof(Calrito.EDIC.ConfigCtls.EDICListCtl))
      {
        if (null != (sender as EDICListCtl).SelectedEdic)
        {
          // This text replaces the bare title, which makes AppInformation switch to its two-line
          // form.
          dialogInformation_ = "Device: " + (sender as EDICListCtl).SelectedNodeName;
          SelectedEdic = (sender as EDICListCtl).SelectedEdic;
        }
        else
        {
          dialogInformation_ = ApplicationTitle;
          SelectedEdic = null;
        }
      }
      else
      {
        dialogInformation_ = ApplicationTitle;
        SelectedEdic = null;
      }
    }
    #endregion

    #region Auxilliary Methods
    /// <summary>
    /// Creates the configuration data only when it is missing and ignores the result of Initialize.
    /// </summary>
    protected void PrepareConfigData()
    {
      if (this.ConfigurationData == null)
        this.ConfigurationData = new ConfigurationData();
      ConfigurationData.Initialize();
    }
    internal static bool DeviceTypeIsSupportedForPresentation(EdicType edicType)
    {
      return OptionHandler.SupportedDeviceTypes.Contains(edicType);
    }
    #endregion

  }
}

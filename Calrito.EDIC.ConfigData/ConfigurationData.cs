#region System Namespaces

using System;
using System.Reflection;
using System.Collections.Generic;
using System.Threading;

#endregion System Namespaces

#region Type Aliases

using HostConType   = Calrito.EDIC.ConfigIF.edicconf7.HostConType;
using Status        = Calrito.EDIC.ConfigIF.edicconf7.Status;

#endregion Type Aliases


#region Calrito Namespaces

using Calrito.EDIC.ConfigIF;
using Calrito.EDIC.ConfigData;

#endregion Calrito Namespaces

namespace Calrito.EDIC.ConfigData {
    public class ConfigurationData : IDisposable {
		
		#region static fields

		/// <summary>
		/// Lock used to synchronize access to the list of all EDICs and their driver pars.
		/// </summary>
		public static object ConfigDataAccessLock = new object();

		#endregion static fields


		#region private fields

		/// <summary>
		/// Stores the handle to the snapshot of local EDICs. 
		/// It is delivered by edicconf7.FindEdics().
		/// The snapshot must be closed by calling edicconf7.CloseHFINDEDICS()
		/// </summary>
		/// <seealso cref="Calrito.EDIC.ConfigIF.edicconf7.FindEdics"/>
		/// <seealso cref="Calrito.EDIC.ConfigIF.edicconf7.CloseHFINDEDICS"/>
		protected IntPtr snapshot_ = IntPtr.Zero;

		/// <summary>
		/// container to store the EDICs available on the local computer.
		/// </summary>
		/// <seealso cref="Calrito.EDIC.ConfigData.EDIC"/>
		protected List<EDIC> edics_ = new List<EDIC>();

		#endregion private fields

		#region public properties

		static public string EdicDriverPackageVersion {
			get {
				return edicconf7.GetEdicDriverPackageVersionString();
			}
		}

		/// <summary>
		/// gets the list of all known EDICs and their driver parameters
		/// </summary>
		public List<EDIC> EDICs {
			get {
				return edics_;
			}
		}

		/// <summary>
		/// Property to find all available Bluetooth EDICs.
		/// </summary>
		public static List<edicconf7.BtEdicInfo> BtEdics {
			get {
				IntPtr Snapshot             = IntPtr.Zero;
				List<edicconf7.BtEdicInfo> FoundEdics = new List<edicconf7.BtEdicInfo>();
				try {
					// find Bluetooth devices
					Snapshot = edicconf7.FindBtEdics(10000);
					if (Snapshot.Equals(IntPtr.Zero)) {
						// A zero handle skips the loop, and the finally block sees the zero handle
						// and closes nothing.
						return FoundEdics;		// return empty list if nothing has been found
					}
					// iterate over found Bluetooth EDICs
					uint NumEdics = edicconf7.GetNumBtEdics(Snapshot);
					for (uint Idx = 0; Idx < NumEdics; Idx++) {
						edicconf7.BtEdicInfo EdicParameter = edicconf7.GetBtEdicInfo(Snapshot, Idx);
						// Only entries reporting status 1 are returned; other statuses are
						// dropped.
						if (EdicParameter.status.Equals(1u /*BT_EDICSTATUS_AVAILABLE*/)) {
							FoundEdics.Add(EdicParameter);
						}
					}
				}
				finally {
					// Closed here even when GetBtEdicInfo throws partway through the loop.
					if (!Snapshot.Equals(IntPtr.Zero)) {
						edicconf7.CloseHBtFind(Snapshot);
					}
				}
				return FoundEdics;
			}
		}


		/// <summary>
		/// Property to find all available COM interfaces
		/// </summary>
		public List<edicconf7.PortInfo> COMPorts {
			get {
				IntPtr Snapshot			 = IntPtr.Zero;
				List<edicconf7.PortInfo> FoundPorts = new List<edicconf7.PortInfo>();
				try {
					// find COM interfaces
					Snapshot = edicconf7.FindCOMPorts();
					if (Snapshot.Equals(IntPtr.Zero)) {
						return FoundPorts;		// return empty list if nothing has been found
					}
					// iterate over found COM ports
					uint NumPorts = edicconf7.GetNumComPorts(Snapshot);
					for (uint Idx = 0; Idx < NumPorts; Idx++) {
						edicconf7.PortInfo PortParameter = edicconf7.GetComPortInfo(Snapshot, Idx);
						// Only ports reporting status 1 are returned.
						if (PortParameter.status.Equals(1u /*COMPORT_AVAILABLE*/)) {
							FoundPorts.Add(PortParameter);
						}
					}
				}
				finally {
					if (!Snapshot.Equals(IntPtr.Zero)) {
						edicconf7.CloseHCOMPORTINFO(Snapshot);
					}
				}
				return FoundPorts;
			}
		}

		public static bool IsInitialized {
			get {
				return edicconf7.IsInitialized;
			}
		}
		#endregion public properties

		#region De-/Constructor

		~ConfigurationData() {
			Dispose(false);
		}


		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// edicconf7 state is static and shared, so ending it here also ends it for every other
		/// ConfigurationData instance. Only an explicit Dispose ends it, never the finalizer of an
		/// instance that was left undisposed.
		/// </summary>
		private void Dispose(bool disposing) {
			if (disposing && edicconf7.IsInitialized) {
				End();
			}
		}

		#endregion De-/Constructor

		#region public non-static methods

		public bool Initialize() {
			bool Success = false;

			// Cleared first so repeated calls replace the list instead of appending duplicates.
			if (edics_.Count > 0) {
				edics_.Clear();
			}
			try {
				Success = LoadData();
			}
			catch (DllNotFoundException) {
            }
			catch (Exception ) {
            }
            return Success;
		}

		/// <summary>
		/// Dispose the EDIC configuration object and EDICCONFIG library
		/// </summary>
		public void End() {
			edicconf7.End();
		}


		static public Status AddBluetoothConnection(string ComPort, bool RemoveConflicts) {

			edicconf7.EdicDriverPars_blue_spp NewBtParams = new edicconf7.EdicDriverPars_blue_spp();
			// Status 1 is set before the native add; the port string is passed as given.
			NewBtParams.status = 1;
			NewBtParams.szComPort = ComPort;

			return edicconf7.AddEdicBluetoothHostCon(NewBtParams, RemoveConflicts);
		}


		/// <summary>
		/// Has effect only on S7-EDIC modules.
		/// </summary>
		/// <param name="SerialNumber"></param>
		/// <param name="BluetoothDeviceName"></param>
		/// <param name="PIN"></param>
		/// <returns></returns>
		static public Status AddBluetoothConnection(
			uint SerialNumber, 
			string BluetoothDeviceName, 
			string PIN) {

			// Always passes true, so conflicting EDICs are always removed with this overload.
			return edicconf7.AddEdicBluetoothHostCon_BTAPI(SerialNumber, BluetoothDeviceName, PIN, 0, true);
		}

		static public Status AddBluetoothConnection(
			uint SerialNumber, 
			string BluetoothDeviceName, 
			string PIN, 
			bool RemoveConflictingEdics) {

			return edicconf7.AddEdicBluetoothHostCon_BTAPI(SerialNumber, BluetoothDeviceName, PIN, 0, RemoveConflictingEdics);
		}


		static public Status AddDefaultBluetoothConnection(
			edicconf7.EdicType EdicType,
			uint SerialNumber,
			string BluetoothDeviceName) {

			// The PIN is derived from type and serial number. Through the three-argument overload,
			// conflicting EDICs are removed.
			string PIN = HardwareParsUSBBlue.GenerateStdPin(EdicType, SerialNumber);

			return AddBluetoothConnection(
				SerialNumber,
				BluetoothDeviceName,
				PIN );
		}


		/// <summary>
		/// Add a Network / Ethernet connection to configuration
		/// </summary>
		/// <param name="TargetID"></param>
		/// <param name="IsName"></param>
		/// <returns></returns>
		static public Status AddNetIPConnection(string TargetID, bool IsName) {
			Status stat = (Status)1;
			uint attempts = 2;
			do {
				// stat still holds its initial value of 1 on the first pass, so the sleep runs
				// only before a retry.
				if ((Status)1 != stat) {
					System.Threading.Thread.Sleep(500);
				}
				stat = edicconf7.AddEdicNetIPHostCon(new edicconf7.EdicDriverPars_net_ip(TargetID, IsName), true);
			} while ((--attempts > 0) && ((-2147483615 == (int)stat) || (-2147483616 == (int)stat)));

			return stat;
		}

		static public bool CheckForBluetoothDevice(ref edicconf7.BtEdicInfo BtIdent) {
			// Reset first so a status of 1 left over from the caller cannot report a match.
			BtIdent.status = UInt32.MaxValue;

			uint I = 0;
			// Uses a fresh Bluetooth search through BtEdics.
			foreach (edicconf7.BtEdicInfo Btedic in BtEdics) {
				I++;
				// A match needs both the serial number and the device name. The first match stops
				// the search.
				if (Btedic.serialNumber == BtIdent.serialNumber) {
					if (BtIdent.szDevName.Equals(Btedic.szDevName)) {
						BtIdent.status = 1;			//BT_EDICSTATUS_AVAILABLE;
						break;
					}
				}
			}
			return (BtIdent.status.Equals( 1u /*BT_EDICSTATUS_AVAILABLE*/));
		}

		/// <summary>
		/// Closes the given continue context handle.
		/// </summary>
		/// <param name="contextHandle"></param>
		static public void CloseContextHandle(uint contextHandle) {
			edicconf7.CloseContinueContext(contextHandle);
		}

		/// <summary>
		/// Continues the operation belonging to the given context handle.
		/// </summary>
		/// <param name="contextHandle"></param>
		/// <returns></returns>
		static public uint Continue(uint contextHandle) {
			return edicconf7.Continue(contextHandle);
		}

		public EDIC FindConflictingHostConnection(edicconf7.EdicType EdicType, uint SerialNumber, string ComPort) {

			// Builds an EDIC from the arguments alone; no configuration is searched.
			return new EDIC(EdicType, SerialNumber, new edicconf7.EdicDriverPars_blue_spp( ComPort));
		}

		/// <summary>
		/// Get the current status of the operation belonging to the given context handle.
		/// </summary>
		/// <param name="contextHandle"></param>
		/// <returns></returns>
		static public edicconf7.Status GetContinueStatus(uint contextHandle) {

			return edicconf7.GetContinueStatus(contextHandle);
		}

		static public edicconf7.HardwareParType GetEdicHardwareParameterType(edicconf7.EdicType EdicType) {

			return edicconf7.GetEdicHardwareParType(EdicType);
		}

		static public UInt32 GetSerialNumberBehindBluetoothConnection(string ComPort) {

			edicconf7.EdicDriverPars_blue_spp BtEdicParam = default(edicconf7.EdicDriverPars_blue_spp);
			edicconf7.EdicType EdicType           = 0;						// is an output value
			UInt32 CurrentEdicSerialNumber        = 0;						// is an output value.
			// The input parameter is marked available with status 1, and only the port is filled
			// in.
			BtEdicParam.status                    = 1; //BT_EDICSTATUS_AVAILABLE;
			BtEdicParam.szComPort                 = ComPort;

			// The returned status is not used. If the call writes nothing to the output, the
			// result stays 0.
			edicconf7.GetSerialNumberBluetoothHostCon(BtEdicParam, ref EdicType, ref CurrentEdicSerialNumber);

			return CurrentEdicSerialNumber;
		}

		public Status RemoveHostConnection(
			EDIC Edic,
			HostConType HostConnectionType ) {

			// Uses only the type and serial number of the given EDIC, plus the connection type.
			return edicconf7.RemoveEdicHostCon(Edic.Type, Edic.SerialNumber, HostConnectionType );
		}

		#endregion public non-static methods

		#region protected methods


		/// <summary>
		/// The list lock covers the whole snapshot read, from FindEdics through CloseHFINDEDICS.
		/// Another loader cannot see driver pars from a half-finished load.
		/// </summary>
		protected bool LoadData() {

			// load EDIC configuration only if there were no errors during initializing
			// -> otherwise regular error messages that can be read can not be generated
			bool retVal = false;
			try {

                // A library that is already initialized counts as a successful start.
                retVal = edicconf7.IsInitialized || edicconf7.Init();
               
					// loading edic info's need to be synchronized, otherwise thrashed driver
					// pars might be loaded in the time span between two triggers
				lock(ConfigDataAccessLock) {
					try {

						snapshot_ = edicconf7.FindEdics();
						// No snapshot shuts the native library down through End(), so a later
						// Initialize starts with Init again.
						if (IntPtr.Zero == snapshot_) {
							End();
							return false;
						}
						uint numEdics = edicconf7.GetNumEdics(snapshot_);
						for (uint idx = 0; idx < numEdics; ++idx) {
							try {
								// An EDIC that fails to construct is skipped, so edics_ can end up
								// with fewer entries than numEdics.
								edics_.Add(new EDIC(snapshot_, idx));
							}
							catch (Exception ) {
								// couldn't create one EDIC is uninteresting : continue loading the other ones.
							}
						}
					}
					finally {
						edicconf7.CloseHFINDEDICS(snapshot_);
					}
				}
			}
			catch(DllNotFoundException ) {
				retVal = false;
			}
			catch(Exception ) {
				retVal = false;
			}
			return retVal;
		}

		#endregion protected methods
	}


	/// <summary>
	/// some global utility functions
	/// </summary>
	class RunTimeTools {

		private static bool debugEvaluated_ = false;
		private static bool debugMode_ = false;

		public static bool DebugMode() {
			// Evaluated once and then cached in static fields; later calls return the cached
			// value.
			if (!debugEvaluated_) {
				try {
					// Determine the AssemblyConfigurationAttribute for the current executable's assembly
					Assembly LocalExecutingAssembly = Assembly.GetExecutingAssembly();
					// GetCustomAttribute returns null when the attribute is absent. The
					// dereference below then throws, and the catch falls back to debug mode.
					AssemblyConfigurationAttribute ConfigAttribute = (AssemblyConfigurationAttribute)AssemblyConfigurationAttribute.GetCustomAttribute(LocalExecutingAssembly, typeof(AssemblyConfigurationAttribute));
					// Only the exact string "Debug" counts; any other configuration name means
					// non-debug.
					debugMode_ = ConfigAttribute.Configuration == "Debug";
				}
				catch (Exception) {
					// if anything is wrong - assume debug mode
					debugMode_ = true;
				}
				debugEvaluated_ = true;
			}
			return debugMode_;
		}

		/// <summary>
		/// Determines whether the executing assembly was built in the "Debug" configuration.
		/// </summary>
		/// <returns></returns>
		public static bool DebugModeOfCaller() {

			// Shares the cache with DebugMode, but has no catch, so a missing attribute throws to
			// the caller.
			if (!debugEvaluated_) {
				// Determine the AssemblyConfigurationAttribute for the current executable's assembly
				Assembly LocalExecutingAssembly = Assembly.GetExecutingAssembly();
				AssemblyConfigurationAttribute ConfigAttribute = (AssemblyConfigurationAttribute)AssemblyConfigurationAttribute.GetCustomAttribute(LocalExecutingAssembly, typeof(AssemblyConfigurationAttribute));
				debugMode_ = ConfigAttribute.Configuration == "Debug";
			}
			return debugMode_;
		}
	}

	#region driver pars with PCI
	//-------------------------------------------------------------------
	/*! 
	\browsable false
	*/
	public class DriverParsPCI : DriverParameter {

		/// <summary>
		/// private data fields 
		/// </summary>
		protected edicconf7.EdicDriverPars_pci edp_ = new edicconf7.EdicDriverPars_pci();

		public override string MainConnectionParams {
			get{
				return "see details";
			}
		}
		
		public uint IoPortBase {
			get{
				return edp_.ioPortBase;
			}
		}

		public uint IRQ {
			get{
				return edp_.irq;
			}
		}

		public uint MemBase {
			get{
				return edp_.memBase;
			}
		}

		public uint MemSize {
			get{
				return edp_.memSize;
			}
		}

		// constructors
		public DriverParsPCI ()  {
			edp_.ioPortBase = 0;
			edp_.irq        = 0;
			edp_.memBase    = 0;
			edp_.memSize    = 0;
			// A new PCI object starts as installed (status 1) with all resources 0 until loaded.
			edp_.status     = 1;
			connectionType_ = HostConType.CLASSIC_PCI;
			connectionName_ = "PCI";
		}

		// loading driver pars, read the device specific data,
		// and get the error status
		public override bool LoadConnectionInfo( EDIC Edic, IntPtr EdicInfo, uint ConnectionIndex ) {

			// A zero EdicInfo is rejected before any native call.
			if(EdicInfo.Equals(IntPtr.Zero)) {
				throw new ArgumentException ("Couldn't load connection data without valid reference", "EdicInfo");
			}

			if(0 > ConnectionIndex) {
				throw new ArgumentException ("Couldn't load connection data without valid index", "ConnectionIndex");
			}

			edicconf7.EdicDriverPars_pci DriverPars = new edicconf7.EdicDriverPars_pci();
			try {
				DriverPars = edicconf7.GetEdicDriverPars_pci(EdicInfo, ConnectionIndex);
				// Not installed: parameters reset to defaults, only the status kept, marked loaded
				// but not initialized.
				if(DriverPars.status.Equals(256u /*EDIC_NOT_INSTALLED*/)) {
					edp_ = new edicconf7.EdicDriverPars_pci();
					// set status bit to non installed edic
					edp_.status = DriverPars.status; 
					isLoaded_ = true;
					isInitialized_ = false;
				}
				else if (DriverPars.status.Equals(1u /*EDIC_INSTALLED*/)) {
					edp_ = DriverPars;
					isLoaded_ = true;
					isInitialized_ = true;
				}
			} 
			catch(Exception ) {
			}

			return isLoaded_;
		}


		public override uint GetValueCount() {
			// Counts the public fields of the parameter struct. GetValue indexes the same
			// GetFields result, so valid indices run from 0 to count minus 1.
			return (UInt32)this.edp_.GetType().GetFields().Length;
		}

		public override string GetValue(uint Index) {
			// Index must be below GetValueCount; each value is rendered with ToString.
			return (this.edp_.GetType().GetFields())[Index].GetValue(this.edp_).ToString();
		} 


		//-------------------------------------------
		public override Status Status {
			get{
				return edp_.Status;
			}
		}
	
	} // end class driver pars pci

	#endregion driver pars with pci


	#region DriverParsBluetoothSPP
	//-------------------------------------------------------------------
	/*! 
	\browsable false
	\visible true
	Driver parameter for bluetooth. Holds the com port used.
	*/

	public class DriverParsBluetoothSPP : DriverParameter {

		/// <summary>
		/// private data fields 
		/// </summary>
		protected edicconf7.EdicDriverPars_blue_spp edp_ = new edicconf7.EdicDriverPars_blue_spp();
		protected readonly bool isConfigurable_ = true;

		public override bool IsConfigurable {
			get {
				return isConfigurable_;
			}
		}
		
		public override string MainConnectionParams {
			get {
				if( edp_.status.Equals( 256u /*EDIC_NOT_INSTALLED*/)) {
					return "not installed";
				}
				else {
					return String.Format("Port: {0}", edp_.szComPort);
				}
			}
		}

		public string ComPort {
			get {
				return edp_.szComPort;
			}
		}

		//-------------------------------------------------------------------
		/*! Constructor
		Initialize status and type
		*/
		public DriverParsBluetoothSPP() {
			// initialize driver parameter
			// part of base class
			edp_.status = UInt32.MaxValue;
			edp_.szComPort = "";

			// specialized class
			connectionType_ = HostConType.BLUETOOTH_SPP;
			connectionName_ = "Bluetooth";
		}

		public override bool LoadConnectionInfo( EDIC Edic, IntPtr EdicInfo, uint ConnectionIndex ) {

			if(EdicInfo.Equals( IntPtr.Zero)) {
				throw new ArgumentException( "Couldn't load connection data without valid reference", "EdicInfo");
			}

			if(0 > ConnectionIndex) {
				throw new ArgumentException( "Couldn't load connection data without valid index", "ConnectionIndex" );
			}

			edicconf7.EdicDriverPars_blue_spp DriverPars = new edicconf7.EdicDriverPars_blue_spp();
			try {
				DriverPars = edicconf7.GetEdicDriverPars_blue_spp(EdicInfo, ConnectionIndex);
				// Not installed: the port is reset to empty along with everything else, and
				// MainConnectionParams then reports "not installed".
				if(DriverPars.status.Equals( 256u /*EDIC_NOT_INSTALLED*/)) {
					edp_ = new edicconf7.EdicDriverPars_blue_spp();
					// set status bit to non installed edic
					edp_.status = DriverPars.status; 
					edp_.szComPort = "";
					isLoaded_ = true;
					isInitialized_ = false;
				}
				else if (DriverPars.status.Equals(1u /*EDIC_INSTALLED*/)) {
					edp_ = DriverPars;
					isLoaded_ = true;
					isInitialized_ = true;
				}
			} catch(Exception) { 
				// e.g ArgumentException, TypeInitializationException, DllNotFound and so on
			}
			return isLoaded_;
		}


		public override uint GetValueCount() {
			return (uint)this.edp_.GetType().GetFields().Length;
		}

		public override string GetValue(uint Index) {
			return (this.edp_.GetType().GetFields())[Index].GetValue(this.edp_).ToString();
		} 

		//-------------------------------------------
		/*! Getter / Setter

		*/
		public override Status Status {
			get {
				return edp_.Status;
			}
		}
	} // end class driver pars bluetooth

	#endregion DriverParsBluetoothSPP

	#region driver pars with USB
	/*! 
	\browsable false
	*/
	public class DriverParsUSB : DriverParameter {

		/// <summary>
		/// private data fields 
		/// </summary>
		protected edicconf7.EdicDriverPars_usb edp_ = new  edicconf7.EdicDriverPars_usb();

		// implement interface
		public override string MainConnectionParams {
			get{
				return "";
			}
		}
		
		public uint NumChannels {
			get{
				return edp_.numChannels;
			}
		}

		/// <summary>
		/// constructor
		/// </summary>
		public DriverParsUSB ()  {
			edp_.numChannels = 0;
			// A new USB object starts as installed (status 1) with zero channels until loaded.
			edp_.status      = 1;
			connectionType_ = HostConType.CLASSIC_USB;
			connectionName_ = "USB";
		}

		// implement interface
		public override bool LoadConnectionInfo( EDIC Edic, IntPtr EdicInfo, uint ConnectionIndex ) {
			if(EdicInfo.Equals( IntPtr.Zero)) {
				throw new ArgumentException ("Couldn't load connection data without valid reference", "EdicInfo");
			}

			if(0 > ConnectionIndex) {
				throw new ArgumentException ("Couldn't load connection data without valid index", "ConnectionIndex");
			}

			edicconf7.EdicDriverPars_usb DriverPars = new edicconf7.EdicDriverPars_usb();
			try {
				DriverPars = edicconf7.GetEdicDriverPars_usb(EdicInfo, ConnectionIndex);
				// Not installed: numChannels is reset to 0, only the status is kept.
				if(DriverPars.status.Equals( 256u /*EDIC_NOT_INSTALLED*/)) {
					edp_ = new edicconf7.EdicDriverPars_usb();
					// set status bit to non installed edic
					edp_.status = DriverPars.status; 
					isLoaded_ = true;
					isInitialized_ = false;
				}
				else if (DriverPars.status.Equals(1u /*EDIC_INSTALLED*/)) {
					edp_ = DriverPars;
					isLoaded_ = true;
					isInitialized_ = true;
				}

			} 
			catch(Exception ) {
			}
			return isLoaded_;
		}


		// implement interface
		public override uint GetValueCount() {
			return (UInt32)this.edp_.GetType().GetFields().Length;
		}

		// implement interface
		public override string GetValue(uint Index) {
			return (this.edp_.GetType().GetFields())[Index].GetValue(this.edp_).ToString();
		} 


		//-------------------------------------------
		// implement interface
		public override Status Status {
			get{
				return edp_.Status;
			}
		}
	} // end  class driver pars usb
		#endregion driver pars with usb
}

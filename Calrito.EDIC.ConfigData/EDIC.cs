/*
 * Represents one EDIC device read through edicconf7. Each constructor opens a device info handle,
 * either by Bluetooth conflict lookup or by snapshot index. LoadEDICInformation then copies the
 * serial number and type, builds the host connection list from the connection types the device
 * supports, and initializes each entry; the handle is closed afterwards. Most members call
 * CheckInitialized and throw until that load has finished. Hardware parameters are created lazily
 * and can be cleared and rebuilt. Equality uses type and serial number, while ordering compares
 * EdicId strings.
 */
using System;
using System.Collections.Generic;
using Calrito.EDIC.ConfigIF;
using static Calrito.EDIC.ConfigIF.edicconf7;

namespace Calrito.EDIC.ConfigData
{
    public class EDIC : IComparable
    {
        /// <summary>
        /// Used as the padding width in SerialNumberString; for example, serial 1234 becomes
        /// "000001234". EdicId pads to the same width through its own format string.
        /// </summary>
        public const int SERIAL_NUMBER_LENGTH = 9;

        /// <summary>
        /// EDIC type
        /// </summary>
        protected EdicType type_;

        /// <summary>
        /// Interface to hardware parameter if any, depending on the type
        /// </summary>
        protected HardwareParameter hwParam_;
        /// <summary>
        /// Interface to hardware parameter for change recognition
        /// </summary>
        protected HardwareParameter hwParamNext_;

        /// <summary>
        /// EDIC serial number
        /// </summary>
        protected uint serialNumber_;

        /// <summary>
        /// Host connection list
        /// </summary>
        protected List<HostConnection> hostConns_ = new List<HostConnection>();

        /// <summary>
        /// Flag to indicate whether hardware parameters are available
        /// </summary>
        protected bool hasHardwareParameters_;
        /// <summary>
        /// Caches the HasHardwareParameters result after its first evaluation; ClearHWParams does
        /// not reset it.
        /// </summary>
        protected bool hardwareParametersEvaluated_;
        protected bool hasHardwareParameterChanges_;
        /// <summary>
        /// Set only at the end of LoadEDICInformation, so any failure before that point leaves the
        /// instance unusable through the checked members.
        /// </summary>
        protected bool isInitialized_;



        /// <summary>
        /// Returns the first connection flagged active in the list loaded at construction, or null
        /// when there is none; it does not query the device again, unlike
        /// GetCurrentActiveHostConnection.
        /// </summary>
        public HostConnection ActiveHostConnection
        {
            get
            {
                CheckInitialized("ActiveHostConnection");

                foreach (HostConnection hostConn in HostConnections)
                    if (true == hostConn.IsActiveConnection)
                        return hostConn;

                return null;
            }
        }

        public string EdicId
        {
            get
            {
                CheckInitialized("EdicId");

                // The format yields, for example, "<type> S# 000001234" for serial 1234. A serial
                // of 0 or UInt32.MaxValue gives "<type> - invalid serialnumber", because {1} is
                // then absent. An undefined type value is shown as its number after "undefined
                // EDIC type No.". CompareTo relies on this string, so changing the format changes
                // sort order and device matching.
                string typeFormat = "S# {1,9:D9}";

                if (UInt32.MaxValue == serialNumber_ || 0 == serialNumber_)
                    typeFormat = "- invalid serialnumber";

                string edicType = "{0} " + typeFormat;

                if (false == Enum.IsDefined(typeof(EdicType), type_))
                    edicType = "undefined EDIC type No. {0} " + typeFormat;

                return string.Format(edicType, type_, serialNumber_);
            }
        }

        public HardwareParameter HWParameter
        {
            get
            {
                CheckInitialized("HWParameter");

                // The parameter object is created on first access from the type mapping and bound
                // to this EDIC; later calls return the same object until ClearHWParams runs.
                if (null == hwParam_)
                {
                    hwParam_ = HardwareParameter.CreateInstance(HardwareParameter.GetHardwareParameterType(type_));

                    hwParam_.Initialize(this);
                }

                return hwParam_;
            }
        }

        public HardwareParType HardwareParameterType
        {
            get
            {
                CheckInitialized("HardwareParameterType");

                // Uses the type of the existing object when there is one; otherwise it derives the
                // type from the EDIC type without creating the parameter object.
                if (null != hwParam_)
                    return hwParam_.HardwareParameterType;

                return HardwareParameter.GetHardwareParameterType(type_);
            }
        }

        /// <summary>
        /// Indicates whether the hardware parameter object of the EDIC device
        /// is of any hardware parameter type.
        /// </summary>
        public bool HasHardwareParameters
        {
            get
            {
                CheckInitialized("HasHardwareParameters");

                // The first call forces creation through HWParameter; every later call returns the
                // cached flag.
                if (false == hardwareParametersEvaluated_)
                {
                    HardwareParameter hwPar = HWParameter;

                    if (null != hwPar)
                        hasHardwareParameters_ = (HardwareParType.EDIC_PAR_NONE != hwPar.HardwareParameterType);
                    else
                        hasHardwareParameters_ = false;

                    hardwareParametersEvaluated_ = true;
                }

                return hasHardwareParameters_;
            }
        }

        public bool HasHardwareParameterChanged
        {
            get
            {
                CheckInitialized("HasHardwareParameterChanged");

                // True exactly when hwParamNext_ holds an object.
                return (null != hwParamNext_);
            }
        }

        public bool HasManuallyHandledConnection
        {
            get
            {
                CheckInitialized("HasManuallyHandledConnection");

                bool manual = false;

                // Only connections that were initialized from device data count; preloaded but
                // unmatched entries are ignored.
                foreach (HostConnection hostConn in hostConns_)
                {
                    if (hostConn.IsInitialized && hostConn.IsManuallyHandled)
                    {
                        manual = true;

                        break;
                    }
                }

                return manual;
            }
        }

        /// <summary>
        /// The list of available host connection to the EDIC
        /// </summary>
        public List<HostConnection> HostConnections
        {
            get
            {
                CheckInitialized("HostConnections");

                // Returns the internal list itself, so changes a caller makes affect this EDIC.
                return hostConns_;
            }
        }

        /// <summary>
        /// Indicates whether the active host connection of the EDIC device
        /// is a Bluetooth connection.
        /// </summary>
        public bool IsBluetoothConnected
        {
            get
            {
                CheckInitialized("IsBluetoothConnected");

                // ActiveHostConnection is null when no connection is active, and then the EDIC is
                // not Bluetooth connected.
                HostConnection activeHostConnection = ActiveHostConnection;
                return null != activeHostConnection && HostConType.EDIC_CON_BLUE_SPP == activeHostConnection.ConnectionType;
            }
        }

        /// <summary>
        /// The serial number of the EDIC device
        /// </summary>
        public uint SerialNumber
        {
            get
            {
                CheckInitialized("SerialNumber");

                return serialNumber_;
            }
        }

        public string SerialNumberString
        {
            get
            {
                CheckInitialized("SerialNumberString");

                return serialNumber_.ToString("D" + SERIAL_NUMBER_LENGTH);
            }
        }

        /// <summary>
        /// The EDIC device type
        /// </summary>
        public EdicType Type
        {
            // Unlike the other members, this is readable before initialization, which the
            // constructors' error messages rely on.
            get
            {
                return type_;
            }
        }

        public event EventHandler HardwareParametersLoaded;

        public EDIC(EdicType EdicType,
                    uint SerialNumber,
                    EdicDriverPars_blue_spp EdicDriverPars)
        {
            // Rejects EDIC_NONE, an undefined type, serial 0 (the only value of a uint that is at
            // most 0), a driver record whose status is the unloaded marker, and an empty COM port.
            if (EdicType.EDIC_NONE == EdicType
                || true != Enum.IsDefined(typeof(EdicType), EdicType)
                || 0 >= SerialNumber
                || UInt32.MaxValue == EdicDriverPars.status
                || 0 >= EdicDriverPars.szComPort.Length)
            {
                throw new ArgumentException(
                        this.ToString() + ": Couldn't get access to an edic data set with this parameters: "
                        + "EDIC Type: " + EdicType.ToString() + ", SerialNumber: " + SerialNumber.ToString()
                        + ", DriverParameter for Bluetooth: " + EdicDriverPars.ToString());
            }

            // The handle is opened, read and closed in that order; LoadEDICInformation needs the
            // handle to stay open while it reads.
            IntPtr edici = edicconf7.FindConflictBluetoothHostCon(
                EdicType,
                SerialNumber,
                EdicDriverPars);

            LoadEDICInformation(edici);

            edicconf7.CloseHEDICINFO(edici);
        }

        public EDIC(IntPtr Snapshot,
                    uint EdicIndex)
        {
            // A zero handle means no device data at that index, which is reported as a bad
            // argument.
            IntPtr edici = edicconf7.GetEdicInfo(Snapshot, EdicIndex);

            if (IntPtr.Zero == edici)
            {
                throw new ArgumentException(
                        this.ToString() + ": Couldn't get access to an edic data set with this parameters: "
                        + "snapshot handle: " + Snapshot.ToString() + ", EdicIndex: " + EdicIndex.ToString());
            }

            LoadEDICInformation(edici);

            edicconf7.CloseHEDICINFO(edici);
        }

        /// <summary>
        /// Adds a network or internet protocol based host connection to the
        /// EDIC device.
        /// </summary>
        /// <remarks>
        /// Only supported for EDIC devices of type 
        /// <c>Calrito.EDIC.ConfigIF.edicconf7.EdicType.EDIC_II_AB7_WLAN</c>
        /// <see cref="Calrito.EDIC.ConfigIF.edicconf7.EdicType.EDIC_II_AB7_WLAN"/>
        /// and when the duplicated address check succeeds.
        /// </remarks>
        public Status AddNetIPConnection()
        {
            // Only a device whose hardware parameters are of the EWLAN kind qualifies; they are
            // read here if they were never read or were cleared.
            HardwareParsEWLAN hwParams = HWParameter as HardwareParsEWLAN;

            if (null == hwParams)
                throw new InvalidOperationException(
                    String.Format("Called AddNetIPConnection() for an EDIC of wrong type; "
                    + "expected type '{0}', current type '{1}'",
                    EdicType.EDIC_II_AB7_WLAN.ToString(), Type.ToString()));

            // With DHCP the DHCP name is registered as the target; otherwise the IPv4 address
            // string is used. The DHCP flag is passed along either way.
            string address = "";
            if (hwParams.UseDHCP)
            {
                address = hwParams.DHCPName;
            }
            else
            {
                address = hwParams.IPv4AddressString;
            }
            Status status = edicconf7.AddEdicNetIPHostCon(
                new EdicDriverPars_net_ip(address, hwParams.UseDHCP),
                true);

            // After a successful add, only the first network/IP entry is reloaded. If that reload
            // succeeds, every connection of another type has its active flag reset; if it fails,
            // no flags change and the status is still returned.
            if (Status.EC_OKAY == status)
            {
                foreach (HostConnection hostConn in hostConns_)
                {
                    if (HostConType.EDIC_CON_NET_IP == hostConn.ConnectionType)
                    {
                        if (false == hostConn.ReloadData())
                            break;

                        foreach (HostConnection otherHostConn in hostConns_)
						{
							if (HostConType.EDIC_CON_NET_IP != otherHostConn.ConnectionType)
								otherHostConn.ResetActiveConnectionFlag();
						}

						break;
					}
				}
            }

            return status;
        }

        /// <summary>
        /// Asks the EDIC instance whether it may currently reside in active
        /// use via the specified host connection. Calling this method only
        /// makes sense when this instance itself resides in active use.
        /// </summary>
        /// <param name="HostConnectionType">the host connection type</param>
        /// <returns>'true' when the EDIC is active on the specified host connection,
        /// otherwise 'false'</returns>
        public bool ApproveActiveHostConnection(HostConType HostConnectionType)
        {
            // Works on a fresh device scan. If this EDIC is uninitialized or not found, the
            // EDIC_CON_NONE placeholder is compared, so the result is false unless EDIC_CON_NONE
            // itself is asked for.
            HostConnection hostCon = GetCurrentActiveHostConnection();

            return (hostCon.ConnectionType == HostConnectionType);
        }

        protected HostConnection GetCurrentActiveHostConnection()
        {
            // Never returns null; an EDIC_CON_NONE placeholder stands for "no active connection
            // found".
            if (false == isInitialized_)
                return new HostConnection(HostConType.EDIC_CON_NONE);

            IntPtr snapshot = IntPtr.Zero;

            // The snapshot is opened, scanned and closed while
            // ConfigurationData.ConfigDataAccessLock is held.
            lock (ConfigurationData.ConfigDataAccessLock)
            {
                try
                {
                    snapshot = edicconf7.FindEdics();

                    if (IntPtr.Zero == snapshot)
                        return new HostConnection(HostConType.EDIC_CON_NONE);

                    uint nEdics = edicconf7.GetNumEdics(snapshot);

                    for (uint index = 0; index < nEdics; index++)
                    {
                        EDIC edic = null;

                        try
                        {
                            // Each index gets a temporary EDIC; devices that fail to load are
                            // skipped by the empty catch.
                            edic = new EDIC(snapshot, index);

                            // Matches by EdicId string, that is, by type and serial number; once
                            // found, the scan stops even if that device has no active connection.
                            if (0 == edic.CompareTo(this))
                            {
                                HostConnection activeHostCon = edic.ActiveHostConnection;

                                if (null != activeHostCon)
                                    return activeHostCon;

                                break;
                            }
                        }
                        catch (Exception)
                        { }
                    }
                }
                finally
                {
                    // The finally block closes the snapshot on every path, including the early
                    // returns, and also when FindEdics returned zero.
                    edicconf7.CloseHFINDEDICS(snapshot);
                }
            }
            
            return new HostConnection(HostConType.EDIC_CON_NONE);
        }

        /// <summary>
        /// Returns a new list holding the same connection objects, filtered by type; it throws when
        /// uninitialized because it reads HostConnections.
        /// </summary>
        public List<HostConnection> GetHostConnections(HostConType HostConnectionType)
        {
            List<HostConnection> hostConns = new List<HostConnection>();

            foreach (HostConnection hostCon in HostConnections)
            {
                if (HostConnectionType == hostCon.ConnectionType )
                    hostConns.Add(hostCon);
            }

            return hostConns;
        }

        protected void CheckInitialized(string Context)
        {
            if (false == isInitialized_)
            {
                throw new InvalidOperationException(Context + ": This EDIC instance is not yet initialized.");
            }
        }

        protected void LoadEDICInformation(IntPtr edicHandle)
        {
            // Serial number and type must be read before the preload, because
            // PreloadHostConnectionList uses type_ to decide which connections exist.
            serialNumber_ = edicconf7.GetSerialNumber(edicHandle);
            type_ = edicconf7.GetEdicType(edicHandle);

            PreloadHostConnectionList();
            
            uint nHostCon = edicconf7.GetNumHostCons(edicHandle);

            for (uint hostConIndex = 0; hostConIndex < nHostCon; hostConIndex++)
            {
                HostConType conType = edicconf7.GetHostConType(edicHandle, hostConIndex);

                if (HostConType.EDIC_CON_NONE != conType)
                {
                    try
                    {
                        // Each device connection index initializes the preloaded entry of the same
                        // type. An exception is swallowed per index, so one failing connection
                        // does not stop the others.
                        foreach (HostConnection hostCon in hostConns_)
                        {
                            if (conType == hostCon.ConnectionType)
                                hostCon.Initialize(edicHandle, hostConIndex, this);
                        }
                    }
                    catch (Exception)
                    {}
                }
            }

            // Reached only if reading the serial number, type and connection count did not throw.
            isInitialized_ = true;
        }

        protected void PreloadHostConnectionList()
        {
            // This fixed order becomes the order of HostConnections: Bluetooth, network/IP, USB,
            // PCI, then PCMCIA, each only if the device type supports it.
            List<HostConType> preload = new List<HostConType>(5);

            preload.Add(HostConType.EDIC_CON_BLUE_SPP);
            preload.Add(HostConType.EDIC_CON_NET_IP);
            preload.Add(HostConType.EDIC_CON_USB);
            preload.Add(HostConType.EDIC_CON_PCI);      // NOT IN USE yet
            preload.Add(HostConType.EDIC_CON_PCMCIA);   // NOT IN USE yet

            foreach (HostConType hostConType in preload)
            {
                if (edicconf7.IsSupported_EdicHostCon(type_, hostConType))
                    hostConns_.Add(new HostConnection(hostConType));
            }
        }

        /// <summary>
        /// Attempts to delete the EDIC device instance
        /// </summary>
        /// <returns>a status code that indicates the result of the deletion attempt</returns>
        public uint Delete()
        {
            // Removes the device by type and serial number and returns the interop status; this
            // object's fields are left unchanged.
            return edicconf7.RemoveEdic(type_, serialNumber_);
        }

        public void RemoveManualHostConnections()
        {
            // Calls Remove on every connection in the list; it throws when uninitialized because
            // it reads HostConnections.
            foreach (HostConnection hostCon in HostConnections)
            {
                hostCon.Remove();
            }
        }

        public uint ResetToDefaultParams()
        {
            uint result = 0;

            // Reading HWParameter may create the parameter object. EDIC_PAR_NONE and unknown kinds
            // return 0 without a call. The cached hwParam_ is not refreshed here, so
            // ReloadHWParams is needed to read the reset values.
            switch (HWParameter.HardwareParameterType)
            {
                case HardwareParType.EDIC_PAR_NONE: break;

                case HardwareParType.EDIC_PAR_USBBLUE:

                    result = edicconf7.ResetEdicHardwarePars_USBBLUE(Type, SerialNumber);
                    break;

                case HardwareParType.EDIC_PAR_EWLAN:

                    result = edicconf7.ResetEdicHardwarePars_EWLAN(Type, SerialNumber);
                    break;

                default:
                    result = 0;
                    break;
            }

            return result;
        }

        private EDIC()
        {}

        #region IComparable Members

        /// <summary>
        /// Any non-EDIC argument, null included, returns 1 and so sorts before this instance; both
        /// sides must be initialized, because EdicId checks that.
        /// </summary>
        public int CompareTo(Object obj) 
        {
            if (obj is EDIC)
            {
				EDIC edic = (EDIC)obj;

                return EdicId.CompareTo(edic.EdicId);
            }

            return 1;
        }

        #endregion

        #region Operator overloads

        /// <summary>
        /// Two nulls are equal and one null is unequal. Otherwise type and serial number decide,
        /// and SerialNumber throws if either instance is uninitialized.
        /// </summary>
        public static bool operator ==(EDIC a, EDIC b)
        {
            // Test for NULL object(s)
            if (Object.Equals(a, null) || Object.Equals(b, null))
                return Object.Equals(a, b);

            return (a.Type == b.Type && a.SerialNumber == b.SerialNumber);
        }

        public static bool operator !=(EDIC a, EDIC b)
        {
            // Test for NULL object(s)
            if (Object.Equals(a, null) || Object.Equals(b, null))
                return !Object.Equals(a, b);

            return (a.Type != b.Type || a.SerialNumber != b.SerialNumber);
        }

        public override bool Equals(Object obj)
        {
            // A null or non-EDIC argument becomes null in the cast, so the result is false.
            return (obj as EDIC == this);
        }

        public override int GetHashCode()
        {
            // Built from the same two values that == compares, so equal instances hash alike.
            return this.SerialNumber.GetHashCode() + this.Type.GetHashCode();
        }

        #endregion

        protected void OnHardwareParametersLoaded(object sender,
                                                  EventArgs e)
        {
            // The event is raised with this instance as sender, whatever sender was passed in.
            EventHandler handler = HardwareParametersLoaded;

            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        public HardwareParameter ReloadHWParams()
        {
            // Clearing first makes HWParameter build and initialize a new object; the cached
            // HasHardwareParameters flag stays as it was.
            ClearHWParams();

            return this.HWParameter;
        }

        public void ClearHWParams()
        {
            hwParam_ = null;
        }

        public HWParamLoader GetHWParamLoader()
        {
            return HardwareParameter.GetHWParamLoader(this);
        }
    }
}

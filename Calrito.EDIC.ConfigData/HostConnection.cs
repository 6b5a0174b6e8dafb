namespace Calrito.EDIC.ConfigData
{
    /// <summary>
    /// Wraps one host connection type of an EDIC; equality is by connection type and parent EDIC.
    /// </summary>
    public class HostConnection {

        /// <summary>
        /// Types of the driver parameter depend on the connection type
        /// </summary>
        protected DriverParameter driverParam_ = null;

        /// <summary>
        /// result information about active connection (set by host)
        /// </summary>
        protected bool activeConnection_;

        /// <summary>
        /// result information about availability
        /// </summary>
        protected bool isAvailable_;

        /// <summary>
        /// info if the connection can be handled manually using
        /// ConfigData.SetEdicHostConnection
        /// </summary>
        protected bool manualHandling_;

        /// <summary>
        /// valid EDIC instance or null
        /// </summary>
        protected EDIC parentEdic_ = null;

        public bool IsActiveConnection {
            get {
                return activeConnection_;
            }
        }

        public bool IsAvailable {
            get {
                return isAvailable_;
            }
        }

        /// <summary>
        /// Returns the EDIC host connection type 
        /// </summary>
        public Calrito.EDIC.ConfigIF.edicconf7.HostConType ConnectionType {
            get {
                // Only this property guards against a null driver parameter; the other members
                // read it directly.
                if (this.driverParam_ != null) {

                    return this.driverParam_.ConnectionType;
                }
                else {
                    return Calrito.EDIC.ConfigIF.edicconf7.HostConType.Unknown;
                }
            }
        }

        /// <summary>
        /// true when the connection can be configured, otherwise false
        /// </summary>
        public bool IsConfigurable {
            get {
                return this.driverParam_.IsConfigurable;
            }
        }

        /// <summary>
        /// returns true when the connection object is in defined state.
        /// This is set in the initialize call.
        /// </summary>
        public bool IsInitialized {
            get {
                return this.driverParam_.IsInitialized;
            }
        }

        /// <summary>
        /// returns true is the host connection is actually present on pc or EDIC
        /// </summary>
        public bool IsLoaded {
            get {
                return this.driverParam_.IsLoaded;
            }
        }

        /// <summary>
        /// Returns true when the connection can be manually handled and is defined, else false.
        /// </summary>
        public bool IsManuallyHandled {
            get {
                return manualHandling_;
            }
        }

        /// <summary>
        /// Indication if the connection type is valid for the edic or driver type.
        /// When false, there is no such connection type possible for the EDIC.
        /// </summary>
        public bool IsNotPresent {
            get {
                // Compares the raw status with the no-support mask value, so only that exact
                // status counts as not present.
                return ((int)(Calrito.EDIC.ConfigIF.edicconf7.HostConnectionMask.ConMask_NoEDICSupport) ==
                    (int)driverParam_.Status);
            }
        }

        /// <summary>
        /// Get the number of parameters available for this connection
        /// </summary>
        public uint GetParamCount() {
            return this.driverParam_.GetValueCount();
        }

        /// <summary>
        /// Get the parameter value by index
        /// </summary>
        public string GetParamValue(uint Index) {
            return this.driverParam_.GetValue(Index);
        }

        /// <summary>
        /// Get a hex value for the specified parameter with a minimum return string size
        /// </summary>
        public string GetHexParamValue(uint Index, uint StuffingSize) {
            string value = this.driverParam_.GetValue(Index);
            string hexvalue = "";

            try {
                // A value that is not an unsigned decimal number is returned unchanged;
                // StuffingSize is the minimum digit count, e.g. 255 with 4 gives "00FF".
                hexvalue = System.UInt64.Parse(value).ToString("X" + StuffingSize);
            }
            catch (System.Exception) {
                return value;
            }

            return hexvalue;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="ConnectionType"></param>
        public HostConnection(Calrito.EDIC.ConfigIF.edicconf7.HostConType ConnectionType) {

            this.driverParam_ = DriverParameter.CreateInstance(ConnectionType);

        }

        /// <summary>
        /// Get the driver parameter helper object
        /// </summary>
        public DriverParameter GetDriverParameter() {
            return this.driverParam_;
        }

        public bool Initialize(System.IntPtr EdicInfo, uint ConnIndex, EDIC Edic) {
            // The connection is active only when its index equals the index the interface reports
            // as active.
            this.activeConnection_ = ConnIndex.Equals(Calrito.EDIC.ConfigIF.edicconf7.GetActiveHostConIndex(EdicInfo));
            this.parentEdic_ = Edic;
            // Uses the connection type from the driver parameter, so driverParam_ must be set
            // before Initialize.
            this.manualHandling_ = Calrito.EDIC.ConfigIF.edicconf7.CanAdd_EdicHostCon(Edic.Type, ConnectionType);
            this.isAvailable_ = Calrito.EDIC.ConfigIF.edicconf7.GetHostConStatus(EdicInfo, ConnIndex).Equals(Calrito.EDIC.ConfigIF.edicconf7.Status.OK);

            // Connection data loads last, after the flags and parent EDIC are set from the same
            // info handle.
            return this.driverParam_.LoadConnectionInfo(Edic, EdicInfo, ConnIndex);
        }


        /// <summary>        
        /// Reload all local host connection data.
        /// This is especially used to reload the conection parameter after the user manually changed
        /// the host connections.
        /// After calling this, previously obtained host connection objects should no longer
        /// be used!! They may have received down changes or may be deleted
        /// </summary>
        /// <returns>
        /// true for successfull reload within given parameter
        /// </returns>
        internal bool ReloadData() {

            System.IntPtr EdicList = System.IntPtr.Zero;
            bool Success = true;

            // The shared lock keeps other configuration access from running between finding the
            // EDICs and closing their handles.
            lock (ConfigurationData.ConfigDataAccessLock) {

                try { /* for finaly */

                    EdicList = Calrito.EDIC.ConfigIF.edicconf7.FindEdics();
                    if (System.IntPtr.Zero == EdicList) {
                        // The early return still runs the outer finally, so the close call is made
                        // with a zero handle.
                        return false;
                    }

                    uint NumEdics = Calrito.EDIC.ConfigIF.edicconf7.GetNumEdics(EdicList);
                    for (uint EdicIndex = 0; EdicIndex < NumEdics; EdicIndex++) {

                        System.IntPtr EdicInfo = System.IntPtr.Zero;
                        try { /* for finaly */

                            EdicInfo = Calrito.EDIC.ConfigIF.edicconf7.GetEdicInfo(EdicList, EdicIndex);

                            uint edicSerialNumber = Calrito.EDIC.ConfigIF.edicconf7.GetSerialNumber(EdicInfo);
                            Calrito.EDIC.ConfigIF.edicconf7.EdicType edicType = Calrito.EDIC.ConfigIF.edicconf7.GetEdicType(EdicInfo);


                            // Only the EDIC matching both serial number and type of the parent is
                            // used; parentEdic_ must be set by an earlier Initialize.
                            if (this.parentEdic_.SerialNumber.Equals(edicSerialNumber)
                                   && this.parentEdic_.Type.Equals(edicType)) {

                                uint NumHostCons = Calrito.EDIC.ConfigIF.edicconf7.GetNumHostCons(EdicInfo);
                                for (uint ConnIndex = 0; ConnIndex < NumHostCons; ConnIndex++) {

                                    Calrito.EDIC.ConfigIF.edicconf7.HostConType ConType = Calrito.EDIC.ConfigIF.edicconf7.GetHostConType(EdicInfo, ConnIndex);
                                    if (ConType.Equals(this.ConnectionType)) {
                                        try {
                                            // Stops at the first connection of the same type; if
                                            // Initialize throws, the search goes on with the next
                                            // index. A load that fails without throwing fails the
                                            // reload too.
                                            Success &= this.Initialize(EdicInfo, ConnIndex, this.parentEdic_);
                                            /* found, no longer need to look for this */
                                            break;
                                        }
                                        catch (System.Exception) {
                                            Success = false;
                                        }
                                    }
                                }
                                /* found, no longer need to look for this */
                                break;
                            }
                        }
                        catch (System.Exception) {
                            Success = false;
                        }
                        finally {
                            // Each info handle is closed in its own finally, including when the
                            // parent is found and the loop breaks.
                            Calrito.EDIC.ConfigIF.edicconf7.CloseHEDICINFO(EdicInfo);
                        }
                    }
                }
                finally {
                    Calrito.EDIC.ConfigIF.edicconf7.CloseHFINDEDICS(EdicList);
                }
            }
            return Success;
        }

        /// <summary>
        /// remove connection, only possible if IsManuallyHandled is true and IsInitialized is true
        /// </summary>
        public Calrito.EDIC.ConfigIF.edicconf7.Status Remove() {
            // In any other state nothing is removed and OK is still returned, so OK does not prove
            // a removal.
            if (IsInitialized && this.IsManuallyHandled) {
                return Calrito.EDIC.ConfigIF.edicconf7.RemoveEdicHostCon(parentEdic_.Type, parentEdic_.SerialNumber, this.ConnectionType);
            }
            return Calrito.EDIC.ConfigIF.edicconf7.Status.OK;
        }

        /// <summary>
        /// this is for internal use in host only, because edic info knows
        /// the active host connection is needed
        /// </summary>
        public void ResetActiveConnectionFlag() {
            this.activeConnection_ = false;
        }

        /// <summary>
        /// returns a string representation of the 
        /// host connection
        /// </summary>
        public override string ToString() {
            string formatting = @"{0} - {1}";

            if (IsInitialized) {
                if (string.IsNullOrEmpty(driverParam_.MainConnectionParams)) {
                    if (IsConfigurable) {
                        formatting = @"{0} - not configured";
                        return string.Format(formatting, driverParam_.ConnectionName);
                    }
                    else {
                        formatting = @"{0}";
                        return string.Format(formatting, driverParam_.ConnectionName);
                    }

                }
                else {
                    return string.Format(formatting, driverParam_.ConnectionName, driverParam_.MainConnectionParams);
                }
            }
            else {
                if (IsLoaded) {
                    if (IsConfigurable) {
                        formatting = @"{0} - not configured";
                    }
                    else {
                        formatting = @"{0} - not connected";
                    }
                    return string.Format(formatting, driverParam_.ConnectionName);
                }
                else {
                    return @"connection not yet initialized";
                }
            }
        }

        /// <summary>
        /// == override
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        public static bool operator ==(HostConnection a, HostConnection b) {

            // If both are null, return true; if only one is null, return false.
            if (System.Object.Equals(a, null) || System.Object.Equals(b, null)) {
                return System.Object.Equals(a, b);
            }

            // The parent EDICs are compared with their own == operator, by type and serial
            // number.
            return a.ConnectionType == b.ConnectionType && a.parentEdic_ == b.parentEdic_;
        }

        /// <summary>
        /// != override
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        public static bool operator !=(HostConnection a, HostConnection b) {
            // If both are null, return false; if only one is null, return true.
            if (System.Object.Equals(a, null) || System.Object.Equals(b, null)) {
                return !System.Object.Equals(a, b);
            }

            return a.ConnectionType != b.ConnectionType || a.parentEdic_ != b.parentEdic_;
        }

        /// <summary>
        /// eqaul override
        /// </summary>
        /// <param name="obj"></param>
        public override bool Equals(object obj) {
            // A non-HostConnection becomes null and then compares unequal to this instance.
            return obj as HostConnection == this;
        }

        /// <summary>
        /// GetHashCode override
        /// </summary>
        public override int GetHashCode() {
            // Hashes only the connection type, which is consistent with equality because equal
            // objects share that type.
            return this.ConnectionType.GetHashCode();
        }

        /// <summary>
        /// Changes the EDIC Host connection network driver Parameter.
        /// To refresh the Object after changing the connection, please
        /// call EDIC.HostConnections.ReloadData()
        /// </summary>
        public bool ChangeDriverParameter(bool UseDHCP, string DeviceID) {
            // Only Net_IP connections may be changed; other types throw before anything is sent.
            if (!ConnectionType.Equals(Calrito.EDIC.ConfigIF.edicconf7.HostConType.Net_IP)) {
                throw new System.ArgumentException("Invalid edic type to change net ip parameters");
            }

            Calrito.EDIC.ConfigIF.edicconf7.EdicDriverPars_net_ip netParams;
            netParams = new Calrito.EDIC.ConfigIF.edicconf7.EdicDriverPars_net_ip();
            // The DHCP choice is sent as the isName flag, 1 for true and 0 for false.
            netParams.isName = (uint)(UseDHCP ? 1 : 0);
            netParams.szTarget = DeviceID;
            netParams.Status = Calrito.EDIC.ConfigIF.edicconf7.Status.OK;

            Calrito.EDIC.ConfigIF.edicconf7.Status serr = Calrito.EDIC.ConfigIF.edicconf7.ChangeEdicNetIPHostCon(
                this.parentEdic_.Type, this.parentEdic_.SerialNumber, netParams, true);

            // your are advised to reload all data after such a modification
            ReloadData();

            return serr.Equals(Calrito.EDIC.ConfigIF.edicconf7.Status.OK);
        }

    }
}

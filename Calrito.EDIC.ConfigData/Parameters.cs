using System;
using System.Collections.Generic;

namespace Calrito.EDIC.ConfigData
{
    using Calrito.EDIC.ConfigIF;


    /// <summary>
    /// The HardwareParameter is a field container and factory for specialized SDK classes of
    /// Hardware parameters. Inherited classes shall provide data validation methods.
    /// 
    /// When the setting of Hardware parameters is requested, the client shall assure that
    /// the proper instance of this class is obtained. A factory method to create the
    /// desired instance is provided.
    /// 
    /// </summary>
    public class HardwareParameter
    {
        #region Event Interface
        /// <summary>
        /// An event that clients can use to be notified whenever the
        /// hardware parameters have been loaded.
        /// </summary>
        public event EventHandler HardwareParametersLoaded;
        #endregion

        #region Members
        /// <summary>
        /// The specialized Hardware parameter set type
        /// </summary>
        protected edicconf7.HardwareParType hardwareParameterType_;
        /// <summary>
        /// Read-only parameter retaining the reconnect interval for the adhoc device in seconds.
        /// </summary>
        public readonly UInt32 ReconnectIntermediateTime;
        #endregion

        #region Properties
        /// <summary>
        /// Operational/Parametrical status of the device.
        /// </summary>
        virtual public edicconf7.Status Status
        {
            // The base class has no status from a device, so it reports Unknown, which never
            // equals ERC_SUCCESS.
            get { return edicconf7.Status.Unknown; }
        }
        /// <summary>
        /// The actual hardware parameter type (used for static code selection)
        /// </summary>
        public edicconf7.HardwareParType HardwareParameterType
        {
            get { return hardwareParameterType_; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Standard constructur.
        /// </summary>
        public HardwareParameter()
        { }
        /// <summary>
        /// Constructor for a device that needs the given time in seconds to reconnect.
        /// </summary>
        protected HardwareParameter(UInt32 ReconnectIntermediateTime)
        {
            this.ReconnectIntermediateTime = ReconnectIntermediateTime;
        }
        #endregion

        #region delegates

        /// <summary>
        /// Invokes the HardwareParametersLoaded delegate.
        /// </summary>
        protected void OnHardwareParametersLoaded()
        {
            if (HardwareParametersLoaded != null)
                HardwareParametersLoaded(this, new EventArgs());
        }

        #endregion
        #region Public Functions
        /// <summary>
        /// Queries the hardware parameter type based on a EdicType.
        /// </summary>
        /// <param name="TypeOfEdic">Input EdicType.</param>
        /// <returns>Hardware parameter type result.</returns>
        public static edicconf7.HardwareParType GetHardwareParameterType(edicconf7.EdicType TypeOfEdic)
        {
            // The EdicType to HardwareParType mapping is owned by the configuration interface.
            return edicconf7.GetEdicHardwareParType(TypeOfEdic);
        }

        /// <summary>
        /// Creates a instance of a specailized Hardware Parameter class.
        /// </summary>
        /// <param name="HardwareParameterType">Type of special Hardware Parameter</param>
        /// <returns>The instance.</returns>
        public static HardwareParameter CreateInstance(edicconf7.HardwareParType HardwareParameterType)
        {
            HardwareParameter Ret = null;
            // The returned object is uninitialized; Initialize must be called with a device before
            // its fields mean anything.
            switch (HardwareParameterType)
            {
                case edicconf7.HardwareParType.USBBLUE:
                    Ret = new HardwareParsUSBBlue();
                    break;
                case edicconf7.HardwareParType.EWLAN2:
                    Ret = new HardwareParsEWLAN();
                    break;
                case edicconf7.HardwareParType.NONE:
                    Ret = new HardwareParameter();
                    break;
                default:
                    // Any parameter type without a matching class is rejected here rather than
                    // returning null.
                    throw new ArgumentException("Bad parameter for construction of a new hardware parameter set", "HardwareParameterType");
            }
            return Ret;
        }


        /// <summary>
        /// Initialization function for data of derived classes.
        /// </summary>
        /// <param name="Edic">Referenced SDK instance.</param>
        /// <returns>Successful state.</returns>
        virtual public Boolean Initialize(EDIC Edic)
        {
            return true;
        }

        /// <summary>
        /// Supervises status of readout process
        /// </summary>
        /// <param name="Edic">Class ref to tell it what device do parameter readout</param>
        /// <returns>HWParamLoader to supervise readout</returns>
        public static HWParamLoader GetHWParamLoader(EDIC Edic)
        {
            // A null device yields null instead of a loader, so callers must check the result.
            if (null == Edic) return null;

            // The loader is not added to any queue and not started; the caller must fill
            // BackgroundWorkerList and call RunWorkerAsync.
            return new HWParamLoader(Edic);
        }
        /// <summary>
        /// Validator and storage function for derived classes ... to turn content into SDK-Structures.
        /// </summary>
        /// <returns>The SDK status code of the write operation.</returns>
        virtual public UInt32 SetParameters()
        {
            // The base class has nothing to write and reports 0.
            return 0;
        }

        /// <summary>
        /// Returns the string representation of this instance.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }
        #endregion

    }
    /// <summary>
    /// EDIC ExternalWLAN hardware parameters.
    /// </summary>
    public class HardwareParsEWLAN : HardwareParameter, IComparable
    {
        #region Constants
        /// <summary>
        /// Minimum buffer time.
        /// </summary>
        public const UInt32 MinBufferTime = 20;
        /// <summary>
        /// Maximum buffer time.
        /// </summary>
        public const UInt32 MaxBufferTime = 60;
        #endregion
        #region Members
        /// <summary>
        /// Instance counter
        /// </summary>
        protected static UInt32 InstanceCounter_ = 0;
        /// <summary>
        /// Operational/Parametrical status of the device.
        /// </summary>
        protected edicconf7.Status Status_ = 0;
        /// <summary>
        /// The Device Serial Number
        /// </summary>
        protected UInt32 SerialNumber_ = 0;
        //The Devices Edic Type ( behind the hwParams this is just an uint32)
        protected edicconf7.EdicType EdicType_ = 0;
        //the max supported channel for the selected radio domain ( read from device )
        protected UInt32 MaximumChannel_ = 0;
        //Battery is present
        protected Boolean batteryIsPresent_ = false;

        protected edicconf7.EdicHardwarePars_EWLAN hwParams_ = new edicconf7.EdicHardwarePars_EWLAN();
        /// <summary>
        /// Buffering is enabled
        /// </summary>
        public Boolean BufferingIsEnabled = false;
        /// <summary>
        /// Buffer time
        /// </summary>
        public UInt32 BufferTime = 0;
        /// <summary>
        /// WLAN module is present
        /// </summary>
        public Boolean WLANModuleIsPresent = false;
        /// <summary>
        /// WLAN is active
        /// </summary>
        public Boolean WLANActive = false;
        /// <summary>
        /// SSID for connection to access point (infrastructure mode) and logged users it is exclusively used as login name
        /// </summary>
        public String SSID;
        /// <summary>
        /// Network backbone topology setting: Infrastructure, ad hoc
        /// </summary>
        public edicconf7.Topology Topology;

        /// <summary>
        /// The IP address
        /// </summary>
        public Byte[] IPv4Address = new Byte[4];
        /// <summary>
        /// The gateway address
        /// </summary>
        public Byte[] GatewayIPv4Address = new Byte[4];
        /// <summary>
        /// The subnet bit count
        /// </summary>
        public UInt32 SubnetBitcount_ = 24;
        /// <summary>
        /// Radio channel number (1 - 14)
        /// </summary>
        public UInt32 RadioChannel = 7;
        /// <summary>
        /// Security level: WEP64 Open, WEP128 Open, WEP64 Shared etc.
        /// </summary>
        public edicconf7.Sec_Enc_Auth SecurityLevel = 0;
        /// <summary>
        /// Use DHCP (other ip parameters are ignored then)
        /// </summary>
        public Boolean UseDHCP = false;
        /// <summary>
        /// Device name master can attempt to achieve from DNS
        /// </summary>
        public String DHCPName;
        /// <summary>
        /// PIN is valid
        /// </summary>
        public Boolean PINIsValid = false;
        /// <summary>
        /// PIN is a hex value
        /// </summary>
        public Boolean PINIsHex = false;        
        /// <summary>
        /// The key stream that represents the PIN type and value for transfer with the SDK
        /// </summary>
        protected String PIN_;
        #endregion
        #region Properties
        /// <summary>
        /// Read only battery present value
        /// </summary>
        public Boolean BatteryIsPresent
        {
            get { return batteryIsPresent_; }
        }

        /// <summary>
        /// Read/Write Kernel value of instances
        /// </summary>
        public UInt32 InstanceCounter
        {
            get { return InstanceCounter_; }
            set { InstanceCounter_ = value; }
        }
        /// <summary>
        /// Read-only string carrying display form of gateway IP address.
        /// </summary>
        public String GatewayIPv4AddressString
        {
            get
            {
                return String.Format("{0}.{1}.{2}.{3}", GatewayIPv4Address[0],
                                GatewayIPv4Address[1],
                                GatewayIPv4Address[2],
                                GatewayIPv4Address[3]);
            }
        }
        /// <summary>
        /// Read-only access to the SDK internal structure returned by GetEdicHardwarePars_EWLAN
        /// </summary>
        public edicconf7.EdicHardwarePars_EWLAN HWParams
        {
            get { return hwParams_; }
        }
        /// <summary>
        /// Read-only String Variable IPv4 decimal notation.
        /// </summary>
        public String IPv4AddressString
        {
            get
            {
                return String.Format("{0}.{1}.{2}.{3}", IPv4Address[0],
                                IPv4Address[1],
                                IPv4Address[2],
                                IPv4Address[3]);
            }
        }
        /// <summary>
        /// Read-Only property of the maximum legal channel setting.
        /// </summary>
        public UInt32 MaximumChannel
        {
            get
            {
                //fetch attribute
                if (0 == MaximumChannel_)
                {
                    // 0 stands for "not fetched yet", so a device that really reports 0 is asked
                    // again on every read.
                    MaximumChannel_ = edicconf7.GetMaxSupportedRadioChannel_EWLAN(this.EdicType_, this.SerialNumber_);
                }
                return MaximumChannel_;
            }
        }

        /// <summary>
        /// Read-only property of the PIN.
        /// </summary>
        public string PIN
        {
            get { return PIN_; }
        }
        /// <summary>
        /// Read-Only Property retrieving the PIN (coded in either way).
        /// </summary>
        public String PINBaseString
        {
            get
            {
                return PIN_;
            }
        }

        /// <summary>
        /// Overridden Status property.
        /// </summary>
        override public edicconf7.Status Status
        {
            get { return Status_; }
        }

        /// <summary>
        /// Read-Write Subnet Bit Count Parameter.
        /// Guarded write for multiple SDK restrictions. read respectively.
        /// </summary>
        public UInt32 SubnetBitcount
        {
            set
            {
                // value is unsigned, so only the upper bound matters. Values above 31, such as 32,
                // fall back to 24, which is the /24 mask 255.255.255.0.
                if ((0 > value) || (31 < value))
                {
                    SubnetBitcount_ = 24;
                }
                else
                {
                    SubnetBitcount_ = value;
                }
            }
            get
            {
                return SubnetBitcount_;
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Standard Constructor.
        /// </summary>
        public HardwareParsEWLAN()
            : base()
        {
            // The shared counter is incremented with no lock and never decremented.
            InstanceCounter += 1;
            hardwareParameterType_ = edicconf7.HardwareParType.EWLAN2;
        }
        /// <summary>
        /// EQN Support.
        /// </summary>
        /// <param name="Original">Cloning source.</param>
        public HardwareParsEWLAN(HardwareParsEWLAN Original)
        {
            InstanceCounter += 1;
            hardwareParameterType_ = edicconf7.HardwareParType.EWLAN2;

            // hwParams_ is assigned directly, not rebuilt, while the address arrays are copied
            // element by element so that the two objects do not share them.
            this.hwParams_ = Original.hwParams_;
            this.Status_ = Original.Status_;
            this.SerialNumber_ = Original.SerialNumber_;
            this.EdicType_ = Original.EdicType_;
            this.batteryIsPresent_ = Original.BatteryIsPresent;
            this.BufferingIsEnabled = Original.BufferingIsEnabled;
            this.BufferTime = Original.BufferTime;
            this.WLANModuleIsPresent = Original.WLANModuleIsPresent;
            this.WLANActive = Original.WLANActive;
            this.SSID = Original.SSID;
            this.Topology = Original.Topology;
            Original.IPv4Address.CopyTo(this.IPv4Address, 0);
            Original.GatewayIPv4Address.CopyTo(this.GatewayIPv4Address, 0);
            this.SubnetBitcount_ = Original.SubnetBitcount_;
            this.RadioChannel = Original.RadioChannel;
            this.SecurityLevel = Original.SecurityLevel;
            this.UseDHCP = Original.UseDHCP;
            this.DHCPName = Original.DHCPName;
            this.PINIsValid = Original.PINIsValid;
            this.PINIsHex = Original.PINIsHex;
            this.PIN_ = Original.PIN_;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Comparison method ( @see IComparable )
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // Non-EWLAN objects and null sort before this one.
            HardwareParsEWLAN param = obj as HardwareParsEWLAN;
            if (null == param) return 1;

            int ret = 0;
            // Identity fields are compared first; the result is an ordering usable for equality
            // tests between two snapshots.
            ret = (this.SerialNumber_.CompareTo(param.SerialNumber_));
            if (0 != ret) return ret;
            ret = (EdicType_.CompareTo(param.EdicType_));
            if (0 != ret) return ret;
            ret = (Status_.CompareTo(param.Status_));
            if (0 != ret) return ret;
            ret = BatteryIsPresent.CompareTo(param.BatteryIsPresent);
            if (0 != ret) return ret;
            ret = BufferingIsEnabled.CompareTo(param.BufferingIsEnabled);
            if (0 != ret) return ret;
            ret = BufferTime.CompareTo(param.BufferTime);
            if (0 != ret) return ret;
            ret = WLANModuleIsPresent.CompareTo(param.WLANModuleIsPresent);
            if (0 != ret) return ret;
            ret = WLANActive.CompareTo(param.WLANActive);
            if (0 != ret) return ret;
            // SSID, DHCPName and PIN_ must not be null here, or CompareTo throws
            // NullReferenceException; Initialize always sets PIN_, and SSID and DHCPName come from
            // the device.
            ret = SSID.CompareTo(param.SSID);
            if (0 != ret) return ret;
            ret = Topology.CompareTo(param.Topology);
            if (0 != ret) return ret;
            // The address arrays are compared byte by byte in storage order, lowest byte first.
            for (int cc = 0; cc < 4; cc++)
            {
                ret = IPv4Address[cc].CompareTo(param.IPv4Address[cc]);
                if (0 != ret) return ret;
            }
            for (int cc = 0; cc < 4; cc++)
            {
                ret = GatewayIPv4Address[cc].CompareTo(param.GatewayIPv4Address[cc]);
                if (0 != ret) return ret;
            }
            ret = SubnetBitcount_.CompareTo(param.SubnetBitcount_);
            if (0 != ret) return ret;
            ret = RadioChannel.CompareTo(param.RadioChannel);
            if (0 != ret) return ret;
            ret = SecurityLevel.CompareTo(param.SecurityLevel);
            if (0 != ret) return ret;
            ret = UseDHCP.CompareTo(param.UseDHCP);
            if (0 != ret) return ret;
            ret = DHCPName.CompareTo(param.DHCPName);
            if (0 != ret) return ret;
            ret = PINIsValid.CompareTo(param.PINIsValid);
            if (0 != ret) return ret;
            ret = PINIsHex.CompareTo(param.PINIsHex);
            if (0 != ret) return ret;
            ret = PIN_.CompareTo(param.PIN_);
            if (0 != ret) return ret;
            return 0;
        }
        #endregion
        #region Public Overridden Methods
        /// <summary>
        /// Overridden initializer for the member variables.
        /// 
        /// The field Hardware parameters in the device are validated and packaged into the HardwareParameter class.
        /// 
        /// </summary>
        /// <param name="Edic">Instance to a connected device.</param>
        /// <returns>TRUE if the call is successful and transition to active state is granted.</returns>
        public override Boolean Initialize(EDIC Edic)
        {

            // get hardware parameters
            hwParams_ = edicconf7.GetEdicHardwarePars_EWLAN(Edic.Type, Edic.SerialNumber);
            // set variables necessary for further decisions
            SerialNumber_ = Edic.SerialNumber;
            // SerialNumber_ and EdicType_ are set before the status check so that SetParameters
            // and MaximumChannel address the right device even after a failed read.
            EdicType_ = Edic.Type;
            // validate struct members and capsule meaningful members

            if (System.Enum.IsDefined(typeof(edicconf7.Status), hwParams_.status))
            {
                // Undefined status codes map to Unknown so the property never holds an undefined
                // enum value silently.
                Status_ = (edicconf7.Status)System.Enum.ToObject(typeof(edicconf7.Status), hwParams_.status);
            }
            else
            {
                Status_ = edicconf7.Status.Unknown;
            }
            //
            // just go ahead if we are in working state...
            //
            if ((UInt32)edicconf7.Status.ERC_SUCCESS != hwParams_.status)
            {
                // Throws instead of returning false; HWParamLoader catches exactly this type.
                throw new ErrorGettingHardwareParametersException("Tried to create a EDICwlan hardware parameters instance with invalid parameter content");
            }
            // Check battery attribute.
            this.batteryIsPresent_ = (0 != hwParams_.battery_present);

            // just capsule lots of fields.......
            this.BufferingIsEnabled = (0 != hwParams_.buffering_enabled);
            if (this.BufferingIsEnabled)
            {
                // The device's buffer time is kept only while buffering is on; otherwise it is
                // stored as 0, so comparisons do not depend on a stale value.
                this.BufferTime = hwParams_.bufferTime;
            }
            else
            {
                this.BufferTime = 0;
            }
            this.WLANModuleIsPresent = (0 != hwParams_.wlan_module_present);
            this.WLANActive = (0 != hwParams_.wlan_active);
            this.SSID = hwParams_.ssid;


            // An undefined topology from the device falls back to infrastructure.
            if (System.Enum.IsDefined(typeof(edicconf7.Topology), hwParams_.topology))
            {
                this.Topology = hwParams_.topology;
            }
            else
            {
                this.Topology = edicconf7.Topology.TOP_INFRASTRUCTURE;
            }

            SetIpAddress(this.IPv4Address, hwParams_.ip_address);
            SetIpAddress(this.GatewayIPv4Address, hwParams_.gateway_address);

            // Goes through the property setter, so an out-of-range device value becomes 24.
            this.SubnetBitcount = hwParams_.subnet_bitcount;
            this.RadioChannel = hwParams_.radio_channel;
            // An undefined security code falls back to no security, which is valid for every
            // topology.
            if (System.Enum.IsDefined(typeof(edicconf7.Sec_Enc_Auth), hwParams_.sec_enc_auth))
            {
                this.SecurityLevel = hwParams_.sec_enc_auth;
            }
            else
            {
                this.SecurityLevel = edicconf7.Sec_Enc_Auth.SEA_NONE;
            }


            this.UseDHCP = (0 != hwParams_.use_dhcp);
            this.DHCPName = hwParams_.dhcp_name;
            this.PINIsValid = (0 != hwParams_.pin_valid);
            this.PINIsHex = (0 != hwParams_.pin_is_hex);
            if (this.PINIsValid)
            {
                this.PIN_ = hwParams_.pin;
            }
            else
            {
                // An invalid PIN is stored as an empty string, not null, so CompareTo and
                // SetParameters can use it.
                this.PIN_ = "";
            }

            return (edicconf7.Status.ERC_SUCCESS == Status_);
        }

        /// <summary>
        /// Writes Hardware parameters of an external WLAN add-on component to the SDK layer 
        /// and transmits them to the device.
        /// </summary>
        /// <returns>The SDK status code of the write operation.</returns>

        override public UInt32 SetParameters()
        {
            // The status field is forced to success before sending, whatever was read.
            this.hwParams_.status = (UInt32)edicconf7.Status.ERC_SUCCESS;

            this.hwParams_.battery_present = Convert.ToUInt32(this.BatteryIsPresent);

            this.hwParams_.buffering_enabled = Convert.ToUInt32(this.BufferingIsEnabled);
            if (this.BufferingIsEnabled)
            {
                hwParams_.bufferTime = this.BufferTime;
            }
            else
            {
                hwParams_.bufferTime = 0;
            }

            this.hwParams_.wlan_module_present = Convert.ToUInt32(this.WLANModuleIsPresent);
            this.hwParams_.wlan_active = Convert.ToUInt32(this.WLANActive);

            // Strings are cut to at most 260 characters; SSID and DHCPName must not be null or
            // Substring throws.
            this.hwParams_.ssid = this.SSID.Substring(0, Math.Min(this.SSID.Length, 260));

            this.hwParams_.topology = this.Topology;

            // Byte 0 of each array ends up in the lowest byte of the 32-bit value, the same layout
            // SetIpAddress reads.
            this.hwParams_.ip_address = GetIpAddressValue(this.IPv4Address);
            this.hwParams_.gateway_address = GetIpAddressValue(this.GatewayIPv4Address);

            this.hwParams_.subnet_bitcount = this.SubnetBitcount;
            this.hwParams_.radio_channel = this.RadioChannel;
            this.hwParams_.sec_enc_auth = this.SecurityLevel;
            this.hwParams_.use_dhcp = Convert.ToUInt32(this.UseDHCP);
            this.hwParams_.dhcp_name = this.DHCPName.Substring(0, Math.Min(this.DHCPName.Length, 260));
            this.hwParams_.pin_valid = Convert.ToUInt32(this.PINIsValid);
            this.hwParams_.pin_is_hex = Convert.ToUInt32(this.PINIsHex);
            this.hwParams_.pin = this.PIN_;
            // The device is addressed by the type and serial from Initialize or the copy
            // constructor; on a fresh instance both are 0.
            return edicconf7.SetEdicHardwarePars_EWLAN(this.EdicType_, this.SerialNumber_, this.hwParams_);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Function combining PIN storage and PIN Hexdecimal notation flag.
        /// 
        /// This interface method provides a way to set a PIN with its type at the same time with respect.
        /// </summary>
        /// <param name="PIN">New PIN value.</param>
        /// <param name="IsHex">New PIN type.</param>
        public void SetPIN(string PIN, Boolean IsHex)
        {
            // Type and value are set together so that the hex flag always matches the PIN that
            // goes with it; PINIsValid is not changed.
            this.PINIsHex = IsHex;
            this.PIN_ = PIN;
        }
        #endregion
        #region Private methods
        /// <summary>
        /// Function to create a decimal dot notation IP-address from a 32Bit unsigned integer value.
        /// </summary>
        /// <param name="IPv4Address"></param>
        /// <param name="IPAddressBinary"></param>
        private void SetIpAddress(byte[] IPv4Address, UInt32 IPAddressBinary)
        {
            // Only arrays shorter than 3 are rejected; a 3-byte array passes and then throws
            // IndexOutOfRangeException when writing index 3.
            if (3 > IPv4Address.Length)
            {
                throw new ArgumentException("The provided IPv4Address Byte array is too short to contain a valid IPv4 address.");
            }

            // The lowest byte goes first. Example: 0x0101A8C0 gives bytes C0, A8, 01, 01, shown as
            // 192.168.1.1.
            IPv4Address[0] = (Byte)(IPAddressBinary & 0xff);
            IPv4Address[1] = (Byte)((IPAddressBinary >> 8) & 0xff);
            IPv4Address[2] = (Byte)((IPAddressBinary >> 16) & 0xff);
            IPv4Address[3] = (Byte)((IPAddressBinary >> 24) & 0xff);
        }
        /// <summary>
        /// Function to create a 32-bit unsigned integer IPv4-address from a decimal dot notation.
        /// </summary>
        /// <param name="IPv4Address"></param>
        private UInt32 GetIpAddressValue(byte[] IPv4Address)
        {
            // Inverse of SetIpAddress. Example: bytes 192, 168, 1, 1 give 0x0101A8C0.
            return (((UInt32)IPv4Address[3]) << 24) + (((UInt32)IPv4Address[2]) << 16) + (((UInt32)IPv4Address[1]) << 8) + IPv4Address[0];
        }

        #endregion
    }

    /// <summary>
    /// This class stores settings of the hardware as known from the EDIC Portal Tool basically.
    /// </summary>
    #region public class EDICWLANSecurityDetails : List<EDICWLANSecurityDetail>
    public class EDICWLANSecurityDetails : List<EDICWLANSecurityDetail>
    {
        #region Constructor

        public EDICWLANSecurityDetails()
        {
            Init();
        }
        /// <summary>
        /// Fills the list with the supported security levels.
        /// </summary>
        private void Init()
        {
            // Arguments are the level, the display text, the hex key length, and the minimum and
            // maximum passphrase length. WEP 64 takes 10 hex digits or 5 characters, WEP 128 takes
            // 26 or 13, WPA takes 64 hex digits or 8 to 63 characters.
            this.Add(new EDICWLANSecurityDetail(edicconf7.Sec_Enc_Auth.SEA_NONE, "None", 0, 0, 0, EDICWLANSecurityDetail.eSupportedTopology.All));

            this.Add(new EDICWLANSecurityDetail(edicconf7.Sec_Enc_Auth.SEA_WEP64_OPEN, "WEP  64 / Open", 10, 5, 5, EDICWLANSecurityDetail.eSupportedTopology.All));
            this.Add(new EDICWLANSecurityDetail(edicconf7.Sec_Enc_Auth.SEA_WEP64_SHARED, "WEP  64 / Shared", 10, 5, 5, EDICWLANSecurityDetail.eSupportedTopology.All));
            this.Add(new EDICWLANSecurityDetail(edicconf7.Sec_Enc_Auth.SEA_WEP128_OPEN, "WEP 128 / Open", 26, 13, 13, EDICWLANSecurityDetail.eSupportedTopology.All));
            this.Add(new EDICWLANSecurityDetail(edicconf7.Sec_Enc_Auth.SEA_WEP128_SHARED, "WEP 128 / Shared", 26, 13, 13, EDICWLANSecurityDetail.eSupportedTopology.All));

            // WPA levels are offered for infrastructure only, not ad hoc.
            this.Add(new EDICWLANSecurityDetail(edicconf7.Sec_Enc_Auth.SEA_WPA_TKIP, "WPA  TKIP", 64, 8, 63, EDICWLANSecurityDetail.eSupportedTopology.Infrastructure));
            this.Add(new EDICWLANSecurityDetail(edicconf7.Sec_Enc_Auth.SEA_WPA2_TKIP, "WPA2 TKIP", 64, 8, 63, EDICWLANSecurityDetail.eSupportedTopology.Infrastructure));
            this.Add(new EDICWLANSecurityDetail(edicconf7.Sec_Enc_Auth.SEA_WPA2_AES, "WPA2 AES", 64, 8, 63, EDICWLANSecurityDetail.eSupportedTopology.Infrastructure));
        }
        #endregion
        #region Indexer 
        /// <summary>
        /// Indexer for the security level.
        /// </summary>
        /// <param name="sea"></param>
        /// <returns></returns>
        public EDICWLANSecurityDetail this[edicconf7.Sec_Enc_Auth sea]
        {
            get
            {
                // Linear search; the first entry with that level wins, and null is returned for a
                // level not in the list.
                foreach (EDICWLANSecurityDetail SecurityDetail in this)
                {
                    if (SecurityDetail.SecurityLevel.Equals(sea))
                    {
                        return SecurityDetail;
                    }
                }
                return null;
            }
        }
        #endregion
    }
    #endregion
    /// <summary>
    /// Item in the EDICWLANSecurityDetails list.
    /// </summary>
    #region public class EDICWLANSecurityDetail
    public class EDICWLANSecurityDetail
    {
        #region Flags
        /// <summary>
        /// List for Supported Topologies
        /// </summary>
        /// <remarks>
        /// This behaviour can't be altered anytime, it's a module limitation.
        /// </remarks>
        [Flags]
        public enum eSupportedTopology
        {
            /// <summary>
            /// Infrastructure
            /// </summary>
            Infrastructure = 1,
            /// <summary>
            /// Ad hoc networking
            /// </summary>
            AdHoc = 2,
            /// <summary>
            /// All types
            /// </summary>
            All = Infrastructure | AdHoc
        }
        #endregion
        #region Public readonly fields
        /// <summary>
        /// What is in it, clients shall ask for
        /// </summary>
        public readonly edicconf7.Sec_Enc_Auth SecurityLevel;
        /// <summary>
        /// What's on the tag
        /// </summary>
        public readonly string LevelDescription;
        /// <summary>
        /// (WEP Mode) Number of Bytes to be shipped in hexadecimal for valid WEPxxx_xxxx key forms
        /// </summary>
        public readonly UInt32 HexKeySize;
        /// <summary>
        /// (WPA Mode) Minimum length to be shipped for valid input WPAXXX_XXXX key forms
        /// </summary>
        public readonly UInt32 MinPassPhraseSize;
        /// <summary>
        /// (WPA Mode) Maximum length to be shipped for valid input WPAXXX_XXXX key forms
        /// </summary>
        public readonly UInt32 MaxPassPhraseSize;
        /// <summary>
        /// Restriction of applicability : infrastructure - ad hoc -mixed devices
        /// </summary>
        public readonly eSupportedTopology SupportedTopologies;
        #endregion
        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public EDICWLANSecurityDetail(
            edicconf7.Sec_Enc_Auth SecurityLevel,
            String LevelDescription,
            UInt32 HexKeySize,
            UInt32 MinPassPhraseSize,
            UInt32 MaxPassPhraseSize,
            eSupportedTopology SupportedTopologies)
        {
            this.SecurityLevel = SecurityLevel;
            this.LevelDescription = LevelDescription;
            this.HexKeySize = HexKeySize;
            this.MinPassPhraseSize = MinPassPhraseSize;
            this.MaxPassPhraseSize = MaxPassPhraseSize;
            this.SupportedTopologies = SupportedTopologies;
        }

        /// <summary>
        /// Blocked Constructor
        /// </summary>
        private EDICWLANSecurityDetail()
        {
            // Every entry must carry its full key sizes and topology, so the parameterless route
            // is blocked.
            throw new NotSupportedException("Don't create SecurityDetail Instances without the according content!");
        }
        #endregion
    }
    #endregion
}

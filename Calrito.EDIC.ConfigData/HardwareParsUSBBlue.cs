namespace Calrito.EDIC.ConfigData {

    /// <summary>
    /// Edic Hardware Parameters for Type USBBlue
    /// </summary>
    public class HardwareParsUSBBlue : HardwareParameter {
        /// <summary>
        /// thread used for querying the hardware parameters
        /// </summary>
        protected System.Threading.Thread hwParamQuery_;

        /// <summary>
        /// error messages of the last SetParameters call
        /// </summary>
        public string ErrorLog;

        /// <summary>
        /// see Status
        /// </summary>
        public override Calrito.EDIC.ConfigIF.edicconf7.Status Status {
            get {
                // The raw status is only cast when it matches a defined member, so an unknown
                // value from the interface reads as Unknown instead of an undefined enum value.
                if (System.Enum.IsDefined(typeof(Calrito.EDIC.ConfigIF.edicconf7.Status), hwParams_.status)) {
                    return (Calrito.EDIC.ConfigIF.edicconf7.Status)System.Enum.ToObject(typeof(Calrito.EDIC.ConfigIF.edicconf7.Status), hwParams_.status);
                }
                return Calrito.EDIC.ConfigIF.edicconf7.Status.Unknown;
            }
        }

        /// <summary>
        /// The timer used to configure the Buzzer on time behavior
        /// </summary>
        public ushort TimerBuzzer {
            get {
                return hwParams_.timerBuzzer;
            }
        }

        /// <summary>
        /// The minimum configurable Buzzer on time value
        /// </summary>
        public ushort TimerBuzzerMin {
            get {
                // Zero is also accepted by CheckTimerValue as a separate value, so the valid set
                // is 0 plus 15..65535.
                return 15;
            }
        }

        /// <summary>
        /// The maximum configurable Buzzer on time value
        /// </summary>
        public ushort TimerBuzzerMax {
            get {
                // The upper bound check can never reject a ushort timer value.
                return ushort.MaxValue;
            }
        }

        /// <summary>
        /// The timer used to configure the Powwer off time 
        /// behavior (time until the CTL will power off when no Pc com for that time)
        /// </summary>
        public ushort TimerPowerOff {
            get {
                return hwParams_.timerPowerOff;
            }

        }

        /// <summary>
        /// The minimum configurable power off time value
        /// </summary>
        public ushort TimerPowerOffMin {
            get {
                // As with the buzzer timer, zero passes the check as well as 15..65535.
                return 15;
            }
        }

        /// <summary>
        /// The maximum configurable power off time value
        /// </summary>
        public ushort TimerPowerOffMax {
            get {
                return ushort.MaxValue;
            }
        }

        /// <summary>
        /// set when the connection has initial bluetooth parameter set
        /// </summary>
        public bool HasBtParameters {
            get {
                return hwParams_.hasBtPars;
            }
        }

        /// <summary>
        /// Returns the currently configured bluetooth security mode
        /// </summary>
        public ushort SecurityMode {
            get {
                return hwParams_.bt_pars.secMode;
            }

        }

        /// <summary>
        /// Returns the currently configured Passkey.
        /// The length ist edic type specific.
        /// </summary>        
        public string Pin {
            get {
                return hwParams_.bt_pars.szPin;
            }

        }

        /// <summary>
        /// Returns the currently configured Device name.
        /// The length ist edic type specific.
        /// </summary>
        public string DeviceName {
            get {
                return hwParams_.bt_pars.szDevName;
            }

        }

        /// <summary>
        /// The currently configured edic serial number
        /// </summary>
        public uint SerialNumber {
            get {
                return hwParams_.bt_pars.serialNumber;
            }
        }

        // Hardware parameters from interface call
        protected Calrito.EDIC.ConfigIF.edicconf7.EdicHardwarePars_USBBLUE hwParams_ = new Calrito.EDIC.ConfigIF.edicconf7.EdicHardwarePars_USBBLUE();

        /// <summary>
        /// Max allowed device name length initialized with a edic type 
        /// specific value.
        /// </summary>
        public static readonly uint MaxChangeableNameLength = 17;

        /// <summary>
        /// Max allowed PIN length initialized with a edic type 
        /// specific value.
        /// </summary>
        public static readonly uint MaxChangablePINLength = 16;

        /// <summary>
        /// Max allowed device name length initialized with a edic type 
        /// specific value.
        /// </summary>
        public static readonly uint MaxNameLength = 30;

        /// <summary>
        /// Max allowed PIN length initialized with a edic type 
        /// specific value.
        /// </summary>
        public static readonly uint MaxPINLength = MaxChangablePINLength;

        /// <summary>
        /// ctor
        /// </summary>
        public HardwareParsUSBBlue() : base(10) { // CTL specific reconnect time
            hardwareParameterType_ = Calrito.EDIC.ConfigIF.edicconf7.HardwareParType.USBBlue;
        }

        /// <summary>
        /// generates a std pin as u32 string with current edic id
        /// </summary>
        public static string GenerateStdPin(Calrito.EDIC.ConfigIF.edicconf7.EdicType EdicType, uint SerialNumber) {
            // Types not listed in the switch keep this default PIN.
            string pin = "0000";
            switch (EdicType) {
                case Calrito.EDIC.ConfigIF.edicconf7.EdicType.CTL1733:
                case Calrito.EDIC.ConfigIF.edicconf7.EdicType.CTL2000:
                    // Pads the serial number with leading zeros to at least nine digits, e.g. 4711
                    // gives "000004711"; a serial with more digits keeps all of them.
                    pin = SerialNumber.ToString("D" + EDIC.SERIAL_NUMBER_LENGTH);
                    break;
            }

            return pin;
        }

        /// <summary>
        /// generates a std bluetooth name with current edic id
        /// </summary>
        public static string GenerateStdBluetoothName(Calrito.EDIC.ConfigIF.edicconf7.EdicType EdicType) {
            // Types not listed in the switch get an empty name.
            string name = "";
            switch (EdicType) {
                case Calrito.EDIC.ConfigIF.edicconf7.EdicType.MDR1733:
                case Calrito.EDIC.ConfigIF.edicconf7.EdicType.MDR900:
                case Calrito.EDIC.ConfigIF.edicconf7.EdicType.CTL1733:
                    name = EdicType.ToString();
                    break;
            }

            return name;
        }


        /// <summary>
        /// Initializes the Hardware parameters
        /// </summary>
        public override bool Initialize(EDIC Edic) {
            hwParams_ = Calrito.EDIC.ConfigIF.edicconf7.GetEdicHardwarePars_USBBLUE(Edic.Type, Edic.SerialNumber);

            // The interface status is compared as a raw number, so any value other than OK returns
            // false even when it is a defined status.
            return (uint)Calrito.EDIC.ConfigIF.edicconf7.Status.OK == hwParams_.status;
        }

        /// <summary>
        /// Sets the timer values and the device name and passkey.
        /// When the values are invalid (deviatai from the interface) nothing
        /// is set, the reasons are written to ErrorLog.
        /// </summary>
        /// <param name="Edic"></param>
        /// <param name="BuzzerTime"> buzzer on time in seconds</param>
        /// <param name="PowerOffTime">time in seconds until the CTL will turn of if no serial and bluetooth communication is done</param>
        /// <param name="DeviceName">Max 30 characrters Bluetooth device name</param>
        /// <param name="PIN">Bluetooth PIN (max 16 characters)</param>
        /// <param name="SecurityMode">Bluetooth security mode (1, 2, 3 or 131)</param>
        public uint SetParameters(EDIC Edic, ushort BuzzerTime, ushort PowerOffTime, string DeviceName, string PIN, ushort SecurityMode) {
            // ErrorLog is rebuilt on every call, so after a call it holds only that call's errors,
            // each starting with a newline.
            this.ErrorLog = ""; // erase previous result log
            bool error = false;
            if (!CheckTimerValue(BuzzerTime, TimerBuzzerMin, TimerBuzzerMax)) {
                error = true;
                this.ErrorLog += System.Environment.NewLine
                    + @"Invalid BuzzerTime not in range 0, [" + TimerBuzzerMin + ".." + TimerBuzzerMax
                        + @"]: '" + BuzzerTime + @"'";
            }

            if (!CheckTimerValue(PowerOffTime, TimerPowerOffMin, TimerPowerOffMax)) {
                error = true;
                this.ErrorLog += System.Environment.NewLine
                    + @"Invalid PowerOffTime not in range 0, [" + TimerPowerOffMin + ".." + TimerPowerOffMax
                            + @"]: '" + PowerOffTime + @"'";

            }

            // save name and pin, but only when non empty
            if ( (0 < DeviceName.Length) && (0 < PIN.Length) ) {
                if (!CheckString(DeviceName, MaxNameLength)) {
                    error = true;
                    this.ErrorLog += System.Environment.NewLine
                        + @"Invalid DeviceName longer than allowed " + MaxNameLength + @" characters: '" + DeviceName + @"'";
                }

                if (!CheckString(PIN, MaxPINLength)) {
                    error = true;
                    this.ErrorLog += System.Environment.NewLine
                        + @"Invalid Passkey longer than allowed " + MaxPINLength + @" characters: '" + PIN + @"'";
                }


                if (!CheckSecurityMode(SecurityMode)) {
                    error = true;
                    this.ErrorLog += System.Environment.NewLine
                        + @"Invalid SecurityMode: '" + SecurityMode + @"'";
                }
            }

            // All checks run before this return, so every invalid value is logged, not only the
            // first; nothing is sent to the device when any check fails.
            if (error) {
                return (uint)Calrito.EDIC.ConfigIF.edicconf7.Status.Param_Invalid;
            }

            var hwPar = new Calrito.EDIC.ConfigIF.edicconf7.EdicHardwarePars_USBBLUE();

            hwPar.timerBuzzer = BuzzerTime;
            hwPar.timerPowerOff = PowerOffTime;

            // Same condition as the validation block, so only checked Bluetooth values are ever
            // written; otherwise hasBtPars stays at its default.
            if ((0 < DeviceName.Length) && (0 < PIN.Length)) {
                hwPar.hasBtPars = true;
                hwPar.bt_pars.szDevName = DeviceName;
                hwPar.bt_pars.szPin = PIN;
                hwPar.bt_pars.secMode = SecurityMode;
            }
            hwPar.status = (uint)Calrito.EDIC.ConfigIF.edicconf7.Status.OK;

            if (RunTimeTools.DebugModeOfCaller()) {
                // The helper is built only when the caller runs in debug mode; the instance is not
                // used afterwards.
                HardwareParsUSBBlue helper = new HardwareParsUSBBlue(hwPar);
            }

            // The interface status is returned as a raw uint so callers can compare it with Status
            // values.
            return Calrito.EDIC.ConfigIF.edicconf7.SetEdicHardwarePars_USBBLUE(Edic.Type, Edic.SerialNumber, hwPar);
        }

        /// <summary>
        /// initialize a Hw
        /// </summary>
        /// <param name="USBBlueParameter"></param>
        protected HardwareParsUSBBlue(Calrito.EDIC.ConfigIF.edicconf7.EdicHardwarePars_USBBLUE USBBlueParameter) {
            // Used to wrap a parameter set without a device query; the hardware parameter type is
            // not set by this constructor.
            hwParams_ = USBBlueParameter;
        }

        /// <summary>
        /// Checks if the security mode is one of the supported values.
        /// </summary>
        /// <param name="SecurityMode"></param>
        /// <returns> true when ok, otherwise false</returns>
        protected bool CheckSecurityMode(ushort SecurityMode) {
            bool isValid = false;
            // Only 1, 2, 3 and 131 are accepted; every other value fails.
            switch (SecurityMode) {
                case 1:
                case 2:
                case 3:
                case 131:
                    isValid = true;
                    break;
                default:
                    break;
            }

            return isValid;
        }

        /// <summary>
        /// Checks if the data string is valid dependend on the MaxLength value.
        /// </summary>
        /// <param name="Data"></param>
        /// <param name="MaxLength"></param>
        protected bool CheckString(string Data, uint MaxLength) {
            // A null string fails; the length may equal MaxLength, e.g. 30 characters pass against
            // 30 and 31 fail.
            return (Data != null)
                && (!(MaxLength < Data.Length));
        }

        /// <summary>
        /// Checks if the timer value is within range for the edic type.
        /// </summary>
        /// <param name="TimerMin"> minimum time value </param>
        /// <param name="TimerMax"> maximum time value </param>
        /// <returns> true when ok, otherwise false</returns>
        protected bool CheckTimerValue(ushort Time, ushort TimerMin, ushort TimerMax) {
            // Zero always passes regardless of the range; otherwise both bounds are inclusive.
            return (Time == 0)
                || ((Time >= TimerMin) && (!(Time > TimerMax)));
        }

        /// <summary>
        /// Debug output
        /// </summary>
        public override string ToString() {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(hwParams_.GetType().ToString()).AppendLine(": ");
            sb.Append("\t").Append("Status      ").Append(@": '").Append(hwParams_.status.ToString()).AppendLine("'");
            sb.Append("\t").Append("BuzzerTime  ").Append(@": '").Append(hwParams_.timerBuzzer.ToString()).AppendLine("'");
            sb.Append("\t").Append("PowerOffTime").Append(@": '").Append(hwParams_.timerPowerOff.ToString()).AppendLine("'");

            // Without Bluetooth parameters only the flag itself is printed, so the Bluetooth
            // fields are never read when hasBtPars is false.
            if (!hwParams_.hasBtPars) {
                sb.Append("\t").Append("BtPars      ").Append(@": '").Append(hwParams_.hasBtPars.ToString()).AppendLine("'");
            }
            else {
                sb.Append("\t").Append("SerialNumber").Append(@": '").Append(hwParams_.bt_pars.serialNumber.ToString()).AppendLine("'");
                sb.Append("\t").Append("SecurityMode").Append(@": '").Append(hwParams_.bt_pars.secMode.ToString()).AppendLine("'");
                sb.Append("\t").Append("Passkey     ").Append(@": '").Append(hwParams_.bt_pars.szPin.ToString()).AppendLine("'");
                sb.Append("\t").Append("DeviceName  ").Append(@": '").Append(hwParams_.bt_pars.szDevName.ToString()).AppendLine("'");
            }
            return sb.ToString();
        }
    }
}

// Stand-in for the EDIC driver's configuration interface (edicconf7.dll): the types that the
// configuration library and the program use. It is not the driver; see README.
namespace Calrito.EDIC.ConfigIF
{
    public static partial class edicconf7
    {
        public enum EdicType
        {
            EDIC_NONE = 0,
            EDIC = 1,
            EDICengine = 2,
            EDICusb = 3,
            EDICblue = 4,
            EDICpci = 5,
            EDICwlan = 6,
            EDIC_II_AB7_WLAN = 7,
            CTL1733 = 8,
            CTL2000 = 9,
            MDR1733 = 10,
            MDR900 = 11
        }

        public enum HostConType
        {
            EDIC_CON_NONE = 0, Unknown = 0,
            EDIC_CON_PCI = 1, CLASSIC_PCI = 1,
            EDIC_CON_USB = 2, CLASSIC_USB = 2,
            EDIC_CON_PCMCIA = 3,
            EDIC_CON_BLUE_SPP = 4, BLUETOOTH_SPP = 4, ConTypeBlueT = 4,
            EDIC_CON_NET_IP = 5, Net_IP = 5, ConTypeWLAN = 5,
            ConTypeActiveX = 6
        }

        public enum HostConnectionMask
        {
            ConMask_NoEDICSupport = 0x200
        }

        public enum Status : uint
        {
            OK = 0, ERC_SUCCESS = 0, EC_OKAY = 0,
            EC_EMPTY = 2,
            Param_Invalid = 0x80000001,
            FunctionFailed = 0x80000002,
            FunctionCancelled = 0x80000003,
            NotAvailableSRE = 0x80000004,
            StatusOpenRead = 0x80000005,
            Unknown = 0xFFFFFFFF
        }

        public enum HardwareParType
        {
            NONE = 0, EDIC_PAR_NONE = 0,
            USBBLUE = 1, USBBlue = 1, EDIC_PAR_USBBLUE = 1,
            EWLAN2 = 2, EDIC_PAR_EWLAN = 2
        }

        public enum Topology
        {
            TOP_INFRASTRUCTURE = 0,
            TOP_ADHOC = 1
        }

        public enum Sec_Enc_Auth
        {
            SEA_NONE = 0,
            SEA_WEP64_OPEN = 1,
            SEA_WEP64_SHARED = 2,
            SEA_WEP128_OPEN = 3,
            SEA_WEP128_SHARED = 4,
            SEA_WPA_TKIP = 5,
            SEA_WPA2_TKIP = 6,
            SEA_WPA2_AES = 7
        }

        // Driver parameters of one host connection; status: 1 installed, 256 not installed.
        public struct EdicDriverPars_pci
        {
            public uint ioPortBase;
            public uint irq;
            public uint memBase;
            public uint memSize;
            public uint status;
            public Status Status { get { return (Status)status; } set { status = (uint)value; } }
        }

        public struct EdicDriverPars_usb
        {
            public uint numChannels;
            public uint status;
            public Status Status { get { return (Status)status; } set { status = (uint)value; } }
        }

        public struct EdicDriverPars_blue_spp
        {
            public uint status;
            public string szComPort;
            public EdicDriverPars_blue_spp(string ComPort)
            {
                status = 1;
                szComPort = ComPort;
            }
            public Status Status { get { return (Status)status; } set { status = (uint)value; } }
        }

        // Driver parameters with status EC_OKAY or EC_EMPTY.
        public struct EdicDriverPars_net_ip
        {
            public uint isName;
            public uint status;
            public string szTarget;
            public EdicDriverPars_net_ip(string Target, bool IsName)
            {
                isName = IsName ? 1u : 0u;
                status = (uint)Status.EC_OKAY;
                szTarget = Target;
            }
            public Status Status { get { return (Status)status; } set { status = (uint)value; } }
        }

        public struct EdicDriverPars_pcmcia
        {
            public uint irq;
            public uint memBase;
            public uint memSize;
            public uint status;
            public Status Status { get { return (Status)status; } set { status = (uint)value; } }
        }

        public struct BtPars
        {
            public uint serialNumber;
            public ushort secMode;
            public string szPin;
            public string szDevName;
        }

        public struct EdicHardwarePars_USBBLUE
        {
            public uint status;
            public ushort timerBuzzer;
            public ushort timerPowerOff;
            public bool hasBtPars;
            public BtPars bt_pars;
        }

        public struct EdicHardwarePars_EWLAN
        {
            public uint status;
            public uint battery_present;
            public uint buffering_enabled;
            public uint bufferTime;
            public uint wlan_module_present;
            public uint wlan_active;
            public string ssid;
            public Topology topology;
            public uint ip_address;
            public uint gateway_address;
            public uint subnet_bitcount;
            public uint radio_channel;
            public Sec_Enc_Auth sec_enc_auth;
            public uint use_dhcp;
            public string dhcp_name;
            public uint pin_valid;
            public uint pin_is_hex;
            public string pin;
        }

        // A Bluetooth EDIC found in range; status 1 is available.
        public struct BtEdicInfo
        {
            public uint status;
            public EdicType edicType;
            public uint serialNumber;
            public string szDevName;
        }

        // A COM port; status 1 is available, 2 is used by a configured connection.
        public struct PortInfo
        {
            public uint status;
            public string szPortName;
        }
    }
}

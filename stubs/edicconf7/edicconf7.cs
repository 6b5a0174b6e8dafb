// Stand-in for the EDIC driver's configuration interface (edicconf7.dll). It keeps the driver's
// configuration in memory, seeded at Init() from the plain text file that EDICCONF7_DATA names
// (default: edicconf7-data.txt beside this assembly), and works on that state. No device is
// reached: a device is reachable when it has an active host connection in that state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Calrito.EDIC.ConfigIF
{
    public static partial class edicconf7
    {
        class Connection
        {
            public HostConType Type;
            public bool Installed;
            public bool UnpairFails;
            public string Port = "";
            public string Target = "";
            public uint IsName, Channels, IoPort, Irq, MemBase, MemSize;
        }

        class Device
        {
            public EdicType Type;
            public uint Serial;
            public HostConType Active;
            public uint MaxChannel = 13;
            public List<Connection> Connections = new List<Connection>();
            public EdicHardwarePars_USBBLUE Blue;
            public EdicHardwarePars_EWLAN Wlan;

            public Connection Con(HostConType type) { return Connections.FirstOrDefault(c => c.Type == type); }
            public bool Reachable { get { Connection c = Con(Active); return c != null && c.Installed; } }
            public string NetAddress
            {
                get
                {
                    if (0 != Wlan.use_dhcp) return Wlan.dhcp_name;
                    uint a = Wlan.ip_address;
                    return string.Format("{0}.{1}.{2}.{3}", a & 0xff, (a >> 8) & 0xff, (a >> 16) & 0xff, a >> 24);
                }
            }
        }

        class BtDevice
        {
            public EdicType Type;
            public uint Serial;
            public string Name;
            public string Pin = "0000";
        }

        class ComPort
        {
            public string Name;
            public EdicType Type;
            public uint Serial;
        }

        class Operation
        {
            public Queue<Func<Status>> Steps = new Queue<Func<Status>>();
            public Status Status = Status.OK;
        }

        static readonly object sync_ = new object();
        static readonly HostConType[] conOrder_ = { HostConType.EDIC_CON_BLUE_SPP, HostConType.EDIC_CON_NET_IP,
            HostConType.EDIC_CON_USB, HostConType.EDIC_CON_PCI, HostConType.EDIC_CON_PCMCIA };
        static bool initialized_;
        static List<Device> devices_ = new List<Device>();
        static List<BtDevice> inRange_ = new List<BtDevice>();
        static List<ComPort> ports_ = new List<ComPort>();
        static Dictionary<long, object> handles_ = new Dictionary<long, object>();
        static long nextHandle_ = 1;

        public static bool IsInitialized { get { lock (sync_) return initialized_; } }

        static string DataFile
        {
            get
            {
                string file = Environment.GetEnvironmentVariable("EDICCONF7_DATA");
                if (string.IsNullOrEmpty(file))
                    file = Path.Combine(Path.GetDirectoryName(typeof(edicconf7).Assembly.Location), "edicconf7-data.txt");
                return file;
            }
        }

        public static bool Init()
        {
            lock (sync_)
            {
                End();
                if (!File.Exists(DataFile)) return false;
                Device device = null;
                foreach (string raw in File.ReadAllLines(DataFile))
                {
                    string[] words = raw.Split('#')[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length == 0) continue;
                    Dictionary<string, string> v = words.Where(w => w.Contains('='))
                        .ToDictionary(w => w.Substring(0, w.IndexOf('=')), w => w.Substring(w.IndexOf('=') + 1));
                    switch (words[0])
                    {
                        case "edic":
                            device = NewDevice(Parse<EdicType>(words[1]), uint.Parse(words[2]));
                            device.Active = Parse<HostConType>(Get(v, "active", "EDIC_CON_NONE"));
                            device.MaxChannel = uint.Parse(Get(v, "maxchannel", "13"));
                            devices_.Add(device);
                            break;
                        case "con":
                            Connection c = device.Con(Parse<HostConType>(words[1]));
                            c.Installed = true;
                            c.UnpairFails = Get(v, "unpairfails", "0") == "1";
                            c.Port = Get(v, "port", "");
                            c.Target = Get(v, "target", "");
                            c.IsName = uint.Parse(Get(v, "isname", "0"));
                            c.Channels = uint.Parse(Get(v, "channels", "1"));
                            c.IoPort = uint.Parse(Get(v, "ioport", "0"));
                            c.Irq = uint.Parse(Get(v, "irq", "0"));
                            c.MemBase = uint.Parse(Get(v, "membase", "0"));
                            c.MemSize = uint.Parse(Get(v, "memsize", "0"));
                            break;
                        case "usbblue":
                            device.Blue.timerBuzzer = ushort.Parse(Get(v, "buzzer", "0"));
                            device.Blue.timerPowerOff = ushort.Parse(Get(v, "poweroff", "0"));
                            device.Blue.bt_pars.secMode = ushort.Parse(Get(v, "secmode", "2"));
                            device.Blue.bt_pars.szDevName = Get(v, "name", "");
                            device.Blue.bt_pars.szPin = Get(v, "pin", "0000");
                            break;
                        case "ewlan":
                            EdicHardwarePars_EWLAN w = device.Wlan;
                            w.battery_present = uint.Parse(Get(v, "battery", "0"));
                            w.buffering_enabled = uint.Parse(Get(v, "buffering", "0"));
                            w.bufferTime = uint.Parse(Get(v, "buffertime", "0"));
                            w.wlan_active = uint.Parse(Get(v, "wlan", "0"));
                            w.ssid = Get(v, "ssid", "");
                            w.topology = Parse<Topology>(Get(v, "topology", "TOP_INFRASTRUCTURE"));
                            w.ip_address = Address(Get(v, "ip", "0.0.0.0"));
                            w.gateway_address = Address(Get(v, "gateway", "0.0.0.0"));
                            w.subnet_bitcount = uint.Parse(Get(v, "subnet", "24"));
                            w.radio_channel = uint.Parse(Get(v, "channel", "1"));
                            w.sec_enc_auth = Parse<Sec_Enc_Auth>(Get(v, "security", "SEA_NONE"));
                            w.use_dhcp = uint.Parse(Get(v, "dhcp", "0"));
                            w.dhcp_name = Get(v, "dhcpname", w.dhcp_name);
                            w.pin = Get(v, "pin", "");
                            w.pin_valid = w.pin.Length > 0 ? 1u : 0u;
                            w.pin_is_hex = uint.Parse(Get(v, "pinhex", "0"));
                            device.Wlan = w;
                            break;
                        case "inrange":
                            inRange_.Add(new BtDevice { Type = Parse<EdicType>(words[1]), Serial = uint.Parse(words[2]),
                                Name = Get(v, "name", words[1]), Pin = Get(v, "pin", "0000") });
                            break;
                        case "comport":
                            ports_.Add(new ComPort { Name = words[1], Type = Parse<EdicType>(Get(v, "edic", "EDIC_NONE")),
                                Serial = uint.Parse(Get(v, "serial", "0")) });
                            break;
                    }
                }
                initialized_ = true;
                return true;
            }
        }

        public static void End()
        {
            lock (sync_)
            {
                initialized_ = false;
                devices_.Clear();
                inRange_.Clear();
                ports_.Clear();
                handles_.Clear();
            }
        }

        public static string GetEdicDriverPackageVersionString()
        {
            return typeof(edicconf7).Assembly.GetName().Version.ToString();
        }

        #region EDIC types

        public static bool IsSupported_EdicHostCon(EdicType EdicType, HostConType HostConType)
        {
            switch (EdicType)
            {
                case EdicType.EDIC: return HostConType == HostConType.EDIC_CON_PCMCIA;
                case EdicType.EDICpci: return HostConType == HostConType.EDIC_CON_PCI;
                case EdicType.EDICusb: return HostConType == HostConType.EDIC_CON_USB;
                case EdicType.EDICwlan:
                case EdicType.EDIC_II_AB7_WLAN:
                    return HostConType == HostConType.EDIC_CON_NET_IP || HostConType == HostConType.EDIC_CON_USB;
                case EdicType.EDIC_NONE: return false;
                default:
                    return HostConType == HostConType.EDIC_CON_BLUE_SPP || HostConType == HostConType.EDIC_CON_USB;
            }
        }

        // Bluetooth and network connections are the ones a user adds and removes by hand.
        public static bool CanAdd_EdicHostCon(EdicType EdicType, HostConType HostConType)
        {
            return IsSupported_EdicHostCon(EdicType, HostConType)
                && (HostConType == HostConType.EDIC_CON_BLUE_SPP || HostConType == HostConType.EDIC_CON_NET_IP);
        }

        public static HardwareParType GetEdicHardwareParType(EdicType EdicType)
        {
            if (EdicType == EdicType.EDICwlan || EdicType == EdicType.EDIC_II_AB7_WLAN)
                return HardwareParType.EWLAN2;
            return IsSupported_EdicHostCon(EdicType, HostConType.EDIC_CON_BLUE_SPP) ? HardwareParType.USBBLUE : HardwareParType.NONE;
        }

        #endregion

        #region Snapshots of the configured EDICs

        public static IntPtr FindEdics()
        {
            lock (sync_)
                return initialized_ ? NewHandle(devices_.ToList()) : IntPtr.Zero;
        }

        public static uint GetNumEdics(IntPtr Snapshot)
        {
            lock (sync_)
                return (uint)Lookup<List<Device>>(Snapshot).Count;
        }

        public static IntPtr GetEdicInfo(IntPtr Snapshot, uint Index)
        {
            lock (sync_)
            {
                List<Device> list = Lookup<List<Device>>(Snapshot);
                return Index < list.Count ? NewHandle(list[(int)Index]) : IntPtr.Zero;
            }
        }

        public static void CloseHFINDEDICS(IntPtr Snapshot) { Close(Snapshot); }
        public static void CloseHEDICINFO(IntPtr EdicInfo) { Close(EdicInfo); }

        public static uint GetSerialNumber(IntPtr EdicInfo) { lock (sync_) return Lookup<Device>(EdicInfo).Serial; }
        public static EdicType GetEdicType(IntPtr EdicInfo) { lock (sync_) return Lookup<Device>(EdicInfo).Type; }
        public static uint GetNumHostCons(IntPtr EdicInfo) { lock (sync_) return (uint)Lookup<Device>(EdicInfo).Connections.Count; }

        public static HostConType GetHostConType(IntPtr EdicInfo, uint Index)
        {
            lock (sync_) return ConnectionAt(EdicInfo, Index).Type;
        }

        // An index past the connections when the device has no active connection.
        public static uint GetActiveHostConIndex(IntPtr EdicInfo)
        {
            lock (sync_)
            {
                Device device = Lookup<Device>(EdicInfo);
                Connection active = device.Reachable ? device.Con(device.Active) : null;
                return active == null ? uint.MaxValue : (uint)device.Connections.IndexOf(active);
            }
        }

        public static Status GetHostConStatus(IntPtr EdicInfo, uint Index)
        {
            lock (sync_)
                return GetActiveHostConIndex(EdicInfo) == Index ? Status.OK : Status.NotAvailableSRE;
        }

        public static EdicDriverPars_pci GetEdicDriverPars_pci(IntPtr EdicInfo, uint Index)
        {
            lock (sync_)
            {
                Connection c = ConnectionAt(EdicInfo, Index);
                return new EdicDriverPars_pci { ioPortBase = c.IoPort, irq = c.Irq, memBase = c.MemBase, memSize = c.MemSize,
                    status = InstallStatus(c, HostConType.EDIC_CON_PCI) };
            }
        }

        public static EdicDriverPars_usb GetEdicDriverPars_usb(IntPtr EdicInfo, uint Index)
        {
            lock (sync_)
            {
                Connection c = ConnectionAt(EdicInfo, Index);
                return new EdicDriverPars_usb { numChannels = c.Channels, status = InstallStatus(c, HostConType.EDIC_CON_USB) };
            }
        }

        public static EdicDriverPars_blue_spp GetEdicDriverPars_blue_spp(IntPtr EdicInfo, uint Index)
        {
            lock (sync_)
            {
                Connection c = ConnectionAt(EdicInfo, Index);
                return new EdicDriverPars_blue_spp { szComPort = c.Port, status = InstallStatus(c, HostConType.EDIC_CON_BLUE_SPP) };
            }
        }

        public static EdicDriverPars_net_ip GetEdicDriverPars_net_ip(IntPtr EdicInfo, uint Index)
        {
            lock (sync_)
            {
                Connection c = ConnectionAt(EdicInfo, Index);
                return new EdicDriverPars_net_ip { szTarget = c.Target, isName = c.IsName,
                    status = FilledStatus(c, HostConType.EDIC_CON_NET_IP) };
            }
        }

        public static EdicDriverPars_pcmcia GetEdicDriverPars_pcmcia(IntPtr EdicInfo, uint Index)
        {
            lock (sync_)
            {
                Connection c = ConnectionAt(EdicInfo, Index);
                return new EdicDriverPars_pcmcia { irq = c.Irq, memBase = c.MemBase, memSize = c.MemSize,
                    status = FilledStatus(c, HostConType.EDIC_CON_PCMCIA) };
            }
        }

        #endregion

        #region Hardware parameters

        public static EdicHardwarePars_USBBLUE GetEdicHardwarePars_USBBLUE(EdicType EdicType, uint SerialNumber)
        {
            lock (sync_)
            {
                Device device = Reachable(EdicType, SerialNumber, HardwareParType.USBBLUE, out Status status);
                EdicHardwarePars_USBBLUE pars = device == null ? new EdicHardwarePars_USBBLUE() : device.Blue;
                pars.status = (uint)status;
                return pars;
            }
        }

        public static uint SetEdicHardwarePars_USBBLUE(EdicType EdicType, uint SerialNumber, EdicHardwarePars_USBBLUE Pars)
        {
            lock (sync_)
            {
                Device device = Reachable(EdicType, SerialNumber, HardwareParType.USBBLUE, out Status status);
                if (device != null)
                {
                    device.Blue.timerBuzzer = Pars.timerBuzzer;
                    device.Blue.timerPowerOff = Pars.timerPowerOff;
                    if (Pars.hasBtPars)
                    {
                        device.Blue.bt_pars.secMode = Pars.bt_pars.secMode;
                        device.Blue.bt_pars.szPin = Pars.bt_pars.szPin;
                        device.Blue.bt_pars.szDevName = Pars.bt_pars.szDevName;
                    }
                }
                return (uint)status;
            }
        }

        public static uint ResetEdicHardwarePars_USBBLUE(EdicType EdicType, uint SerialNumber)
        {
            return ResetOperation(EdicType, SerialNumber, HardwareParType.USBBLUE);
        }

        public static EdicHardwarePars_EWLAN GetEdicHardwarePars_EWLAN(EdicType EdicType, uint SerialNumber)
        {
            lock (sync_)
            {
                Device device = Reachable(EdicType, SerialNumber, HardwareParType.EWLAN2, out Status status);
                EdicHardwarePars_EWLAN pars = device == null ? new EdicHardwarePars_EWLAN() : device.Wlan;
                pars.status = (uint)status;
                return pars;
            }
        }

        public static uint SetEdicHardwarePars_EWLAN(EdicType EdicType, uint SerialNumber, EdicHardwarePars_EWLAN Pars)
        {
            lock (sync_)
            {
                Device device = Reachable(EdicType, SerialNumber, HardwareParType.EWLAN2, out Status status);
                if (device != null)
                {
                    Pars.wlan_module_present = 1;
                    Pars.battery_present = device.Wlan.battery_present;
                    device.Wlan = Pars;
                }
                return (uint)status;
            }
        }

        public static uint ResetEdicHardwarePars_EWLAN(EdicType EdicType, uint SerialNumber)
        {
            return ResetOperation(EdicType, SerialNumber, HardwareParType.EWLAN2);
        }

        public static uint GetMaxSupportedRadioChannel_EWLAN(EdicType EdicType, uint SerialNumber)
        {
            lock (sync_)
            {
                Device device = Reachable(EdicType, SerialNumber, HardwareParType.EWLAN2, out Status status);
                return device == null ? 0 : device.MaxChannel;
            }
        }

        #endregion

        #region Queued operations

        // Removing starts with undoing the Bluetooth pairing of each Bluetooth connection, which
        // may fail; the device is removed from the configuration all the same.
        public static uint RemoveEdic(EdicType EdicType, uint SerialNumber)
        {
            lock (sync_)
            {
                Device device = FindDevice(EdicType, SerialNumber);
                if (device == null) return 0;
                Operation op = new Operation();
                foreach (Connection c in device.Connections.Where(c => c.Installed && c.Type == HostConType.EDIC_CON_BLUE_SPP))
                    op.Steps.Enqueue(() => c.UnpairFails ? Status.FunctionFailed : Status.OK);
                op.Steps.Enqueue(() => { devices_.Remove(device); return Status.OK; });
                return (uint)(long)NewHandle(op);
            }
        }

        // Runs the next step; returns the handle while steps remain or the last step failed, else 0.
        public static uint Continue(uint ContextHandle)
        {
            lock (sync_)
            {
                Operation op = Find<Operation>(ContextHandle);
                if (op == null || op.Steps.Count == 0) return 0;
                op.Status = op.Steps.Dequeue()();
                return (op.Steps.Count > 0 || op.Status != Status.OK) ? ContextHandle : 0;
            }
        }

        public static Status GetContinueStatus(uint ContextHandle)
        {
            lock (sync_)
            {
                Operation op = Find<Operation>(ContextHandle);
                return op == null ? Status.Unknown : op.Status;
            }
        }

        public static void CloseContinueContext(uint ContextHandle) { Close((IntPtr)ContextHandle); }

        #endregion

        #region Bluetooth and COM ports

        public static IntPtr FindBtEdics(uint Timeout)
        {
            lock (sync_)
            {
                List<BtEdicInfo> found = inRange_.Select(b => new BtEdicInfo { status = 1, edicType = b.Type, serialNumber = b.Serial, szDevName = b.Name }).ToList();
                return found.Count == 0 ? IntPtr.Zero : NewHandle(found);
            }
        }

        public static uint GetNumBtEdics(IntPtr Snapshot) { lock (sync_) return (uint)Lookup<List<BtEdicInfo>>(Snapshot).Count; }
        public static BtEdicInfo GetBtEdicInfo(IntPtr Snapshot, uint Index) { lock (sync_) return Lookup<List<BtEdicInfo>>(Snapshot)[(int)Index]; }
        public static void CloseHBtFind(IntPtr Snapshot) { Close(Snapshot); }

        public static IntPtr FindCOMPorts()
        {
            lock (sync_)
            {
                List<PortInfo> found = ports_.Select(p => new PortInfo { szPortName = p.Name,
                    status = devices_.Any(d => PortOf(d) == p.Name) ? 2u : 1u }).ToList();
                return found.Count == 0 ? IntPtr.Zero : NewHandle(found);
            }
        }

        public static uint GetNumComPorts(IntPtr Snapshot) { lock (sync_) return (uint)Lookup<List<PortInfo>>(Snapshot).Count; }
        public static PortInfo GetComPortInfo(IntPtr Snapshot, uint Index) { lock (sync_) return Lookup<List<PortInfo>>(Snapshot)[(int)Index]; }
        public static void CloseHCOMPORTINFO(IntPtr Snapshot) { Close(Snapshot); }

        public static Status GetSerialNumberBluetoothHostCon(EdicDriverPars_blue_spp Pars, ref EdicType EdicType, ref uint SerialNumber)
        {
            lock (sync_)
            {
                ComPort port = ports_.FirstOrDefault(p => p.Name == Pars.szComPort && p.Serial != 0);
                if (port == null) return Status.FunctionFailed;
                EdicType = port.Type;
                SerialNumber = port.Serial;
                return Status.OK;
            }
        }

        // The info of another configured EDIC that holds a Bluetooth connection on the same port.
        public static IntPtr FindConflictBluetoothHostCon(EdicType EdicType, uint SerialNumber, EdicDriverPars_blue_spp Pars)
        {
            lock (sync_)
            {
                Device other = devices_.FirstOrDefault(d => PortOf(d) == Pars.szComPort && !(d.Type == EdicType && d.Serial == SerialNumber));
                return other == null ? IntPtr.Zero : NewHandle(other);
            }
        }

        // Configures the EDIC that answers behind an existing COM port.
        public static Status AddEdicBluetoothHostCon(EdicDriverPars_blue_spp Pars, bool RemoveConflicts)
        {
            lock (sync_)
            {
                ComPort port = ports_.FirstOrDefault(p => p.Name == Pars.szComPort && p.Serial != 0);
                return port == null ? Status.FunctionFailed : ConnectBluetooth(port, RemoveConflicts);
            }
        }

        // Pairs with an EDIC in range, using the given PIN, on a new COM port (0: the next free one).
        public static Status AddEdicBluetoothHostCon_BTAPI(uint SerialNumber, string DeviceName, string PIN, uint ComPortNumber, bool RemoveConflicts)
        {
            lock (sync_)
            {
                BtDevice found = inRange_.FirstOrDefault(b => b.Serial == SerialNumber && b.Name == DeviceName);
                if (found == null || found.Pin != PIN) return Status.FunctionFailed;
                if (ComPortNumber == 0)
                    ComPortNumber = 1 + ports_.Select(p => uint.TryParse(p.Name.Substring(3), out uint n) ? n : 0).DefaultIfEmpty(0u).Max();
                ComPort port = new ComPort { Name = "COM" + ComPortNumber, Type = found.Type, Serial = found.Serial };
                Status status = ConnectBluetooth(port, RemoveConflicts);
                if (status == Status.OK)
                    ports_.Add(port);
                return status;
            }
        }

        #endregion

        #region Host connections

        // Adds the network connection to the configured EDIC that answers at the target.
        public static Status AddEdicNetIPHostCon(EdicDriverPars_net_ip Pars, bool RemoveConflicts)
        {
            lock (sync_)
            {
                Device device = devices_.FirstOrDefault(d => GetEdicHardwareParType(d.Type) == HardwareParType.EWLAN2
                    && string.Equals(d.NetAddress, Pars.szTarget, StringComparison.OrdinalIgnoreCase));
                if (device == null)
                    return Status.FunctionFailed;
                Status status = ChangeEdicNetIPHostCon(device.Type, device.Serial, Pars, RemoveConflicts);
                if (status == Status.OK)
                    device.Active = HostConType.EDIC_CON_NET_IP;
                return status;
            }
        }

        public static Status ChangeEdicNetIPHostCon(EdicType EdicType, uint SerialNumber, EdicDriverPars_net_ip Pars, bool RemoveConflicts)
        {
            lock (sync_)
            {
                Device device = FindDevice(EdicType, SerialNumber);
                Connection con = device == null ? null : device.Con(HostConType.EDIC_CON_NET_IP);
                if (con == null || !RemoveConflicting(device, HostConType.EDIC_CON_NET_IP, c => c.Target == Pars.szTarget, RemoveConflicts))
                    return Status.FunctionFailed;
                con.Installed = true;
                con.Target = Pars.szTarget;
                con.IsName = Pars.isName;
                return Status.OK;
            }
        }

        // The connection leaves the configuration; a Bluetooth pairing that can't be undone fails.
        public static Status RemoveEdicHostCon(EdicType EdicType, uint SerialNumber, HostConType HostConType)
        {
            lock (sync_)
            {
                Device device = FindDevice(EdicType, SerialNumber);
                Connection con = device == null ? null : device.Con(HostConType);
                if (con == null || !con.Installed) return Status.FunctionFailed;
                Uninstall(device, con);
                return con.UnpairFails ? Status.FunctionFailed : Status.OK;
            }
        }

        #endregion

        #region Helpers

        static Device NewDevice(EdicType type, uint serial)
        {
            Device device = new Device { Type = type, Serial = serial };
            foreach (HostConType t in conOrder_.Where(t => IsSupported_EdicHostCon(type, t)))
                device.Connections.Add(new Connection { Type = t });
            device.Blue.hasBtPars = true;
            device.Blue.bt_pars.serialNumber = serial;
            device.Wlan.wlan_module_present = 1;
            device.Wlan.dhcp_name = type + "-" + serial;
            DefaultHardwarePars(device);
            return device;
        }

        static void DefaultHardwarePars(Device device)
        {
            device.Blue.timerBuzzer = 60;
            device.Blue.timerPowerOff = 900;
            device.Blue.bt_pars.secMode = 2;
            device.Blue.bt_pars.szPin = "0000";
            device.Blue.bt_pars.szDevName = device.Type.ToString();
            string dhcpName = device.Wlan.dhcp_name;
            uint battery = device.Wlan.battery_present;
            device.Wlan = new EdicHardwarePars_EWLAN { wlan_module_present = 1, battery_present = battery, ssid = "",
                subnet_bitcount = 24, radio_channel = 1, use_dhcp = 1, dhcp_name = dhcpName, pin = "" };
        }

        static uint ResetOperation(EdicType EdicType, uint SerialNumber, HardwareParType parType)
        {
            lock (sync_)
            {
                Operation op = new Operation();
                Device device = Reachable(EdicType, SerialNumber, parType, out op.Status);
                if (device != null)
                    op.Steps.Enqueue(() => { DefaultHardwarePars(device); return Status.OK; });
                return (uint)(long)NewHandle(op);
            }
        }

        static Device Reachable(EdicType type, uint serial, HardwareParType parType, out Status status)
        {
            Device device = FindDevice(type, serial);
            status = device == null || GetEdicHardwareParType(type) != parType ? Status.Param_Invalid
                : device.Reachable ? Status.OK : Status.NotAvailableSRE;
            return status == Status.OK ? device : null;
        }

        static Status ConnectBluetooth(ComPort port, bool removeConflicts)
        {
            Device device = FindDevice(port.Type, port.Serial);
            if (device == null)
            {
                device = NewDevice(port.Type, port.Serial);
                BtDevice known = inRange_.FirstOrDefault(b => b.Serial == port.Serial);
                if (known != null) device.Blue.bt_pars.szDevName = known.Name;
            }
            Connection con = device.Con(HostConType.EDIC_CON_BLUE_SPP);
            if (con == null || (con.Installed && con.Port != port.Name && !removeConflicts)
                || !RemoveConflicting(device, HostConType.EDIC_CON_BLUE_SPP, c => c.Port == port.Name, removeConflicts))
                return Status.FunctionFailed;
            con.Installed = true;
            con.Port = port.Name;
            device.Active = HostConType.EDIC_CON_BLUE_SPP;
            if (!devices_.Contains(device)) devices_.Add(device);
            return Status.OK;
        }

        // Other EDICs whose connection of that type matches: removed when allowed, else false.
        static bool RemoveConflicting(Device device, HostConType type, Func<Connection, bool> matches, bool remove)
        {
            foreach (Device other in devices_.Where(d => d != device))
            {
                Connection c = other.Con(type);
                if (c == null || !c.Installed || !matches(c)) continue;
                if (!remove) return false;
                Uninstall(other, c);
            }
            return true;
        }

        static void Uninstall(Device device, Connection con)
        {
            con.Installed = false;
            con.Port = con.Target = "";
            if (device.Active == con.Type) device.Active = HostConType.EDIC_CON_NONE;
        }

        static string PortOf(Device device)
        {
            Connection c = device.Con(HostConType.EDIC_CON_BLUE_SPP);
            return c != null && c.Installed ? c.Port : null;
        }

        static Device FindDevice(EdicType type, uint serial)
        {
            return devices_.FirstOrDefault(d => d.Type == type && d.Serial == serial);
        }

        static Connection ConnectionAt(IntPtr EdicInfo, uint Index)
        {
            List<Connection> cons = Lookup<Device>(EdicInfo).Connections;
            if (Index >= cons.Count) throw new ArgumentException("No host connection with this index", "Index");
            return cons[(int)Index];
        }

        static uint InstallStatus(Connection c, HostConType type)
        {
            return c.Type != type ? (uint)HostConnectionMask.ConMask_NoEDICSupport : c.Installed ? 1u : 256u;
        }

        static uint FilledStatus(Connection c, HostConType type)
        {
            return c.Type != type ? (uint)HostConnectionMask.ConMask_NoEDICSupport
                : (uint)(c.Installed ? Status.EC_OKAY : Status.EC_EMPTY);
        }

        static IntPtr NewHandle(object target)
        {
            handles_[nextHandle_] = target;
            return (IntPtr)nextHandle_++;
        }

        static T Find<T>(long handle) where T : class
        {
            object target;
            handles_.TryGetValue(handle, out target);
            return target as T;
        }

        static T Lookup<T>(IntPtr handle) where T : class
        {
            T target = Find<T>((long)handle);
            if (target == null) throw new ArgumentException("Invalid handle", "handle");
            return target;
        }

        static void Close(IntPtr handle)
        {
            lock (sync_) handles_.Remove((long)handle);
        }

        static T Parse<T>(string name) { return (T)Enum.Parse(typeof(T), name); }

        static string Get(Dictionary<string, string> values, string key, string fallback)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : fallback;
        }

        // Dotted IPv4 text to the driver's value, the first byte in the lowest bits.
        static uint Address(string dotted)
        {
            byte[] b = dotted.Split('.').Select(byte.Parse).ToArray();
            return (uint)(b[0] | b[1] << 8 | b[2] << 16 | b[3] << 24);
        }

        #endregion
    }
}

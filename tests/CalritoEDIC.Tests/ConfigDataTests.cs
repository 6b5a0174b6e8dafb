/*
 * Exercises the configuration data layer over a driver loaded from sample text. It covers loading
 * devices with their host connections and reading, checking and writing hardware parameters for
 * the USB/Bluetooth and WLAN kinds. It also covers reset and delete through continue handles,
 * adding Bluetooth and network connections, queued parameter loaders and loopback pinging. Each
 * test loads its own ConfigurationData in a using block. After writes it calls Reload, so
 * assertions read data loaded after the change and not objects fetched earlier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Calrito.EDIC.ConfigData;
using Calrito.EDIC.ConfigIF;
using Xunit;
using static Calrito.EDIC.ConfigIF.edicconf7;

namespace Calrito.EDIC.Tests
{
    public class ConfigDataTests
    {
        [Fact]
        public void InitializeLoadsEveryEdicWithItsConnections()
        {
            // The sample holds four devices. 100200301 has Bluetooth on COM5 plus USB, and its
            // active connection is manually handled. 100200304 has an unconfigured Bluetooth
            // entry, so it has no active connection and an empty port value.
            using (ConfigurationData config = Driver.Load())
            {
                Assert.Equal(4, config.EDICs.Count);
                ConfigData.EDIC blue = config.Edic(100200301);
                Assert.Equal("EDICblue S# 100200301", blue.EdicId);
                Assert.Equal(new[] { "Bluetooth - Port: COM5", "USB" }, blue.HostConnections.Select(h => h.ToString()));
                Assert.Equal("COM5", blue.HostConnections[0].GetParamValue(1));
                Assert.True(blue.ActiveHostConnection.IsManuallyHandled);
                Assert.Equal("Network / IP - 127.0.0.5", config.Edic(100200302).HostConnections[0].ToString());
                HostConnection pci = config.Edic(100200303).HostConnections.Single();
                // The single PCI connection reports its parameter 1 as the four-digit hex text
                // 000B.
                Assert.Equal("000B", pci.GetHexParamValue(1, 4));
                Assert.Equal(new[] { "Bluetooth - not configured", "USB" },
                    config.Edic(100200304).HostConnections.Select(h => h.ToString()));
                Assert.Null(config.Edic(100200304).ActiveHostConnection);
                Assert.False(config.Edic(100200304).IsBluetoothConnected);
                Assert.Equal("", config.Edic(100200304).HostConnections[0].GetParamValue(1));
                Assert.Equal("7.2.0.0", ConfigurationData.EdicDriverPackageVersion);

                // Another instance left undisposed doesn't end the shared driver when it is
                // collected, and loading again while the driver runs succeeds.
                Abandon();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                Assert.True(edicconf7.IsInitialized);
                Assert.True(config.Initialize());
                Assert.Equal(4, config.EDICs.Count);
            }
        }

        /// <summary>
        /// NoInlining keeps the abandoned instance in its own frame, so no local in the test method
        /// keeps it reachable when GC.Collect runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void Abandon()
        {
            new ConfigurationData();
        }

        [Fact]
        public void InitializeWithoutDriverDataLoadsNothing()
        {
            using (ConfigurationData config = Driver.Load())
            {
                // Pointing the data variable at a missing file and ending the driver makes the
                // next Initialize return false. The failed load leaves EDICs empty rather than
                // still holding the earlier four.
                Environment.SetEnvironmentVariable("EDICCONF7_DATA", "/nonexistent/edicconf7-data.txt");
                edicconf7.End();
                Assert.False(config.Initialize());
                Assert.Empty(config.EDICs);
            }
        }

        [Fact]
        public void UsbBlueParametersAreReadCheckedAndWritten()
        {
            using (ConfigurationData config = Driver.Load())
            {
                ConfigData.EDIC blue = config.Edic(100200301);
                var pars = (HardwareParsUSBBlue)blue.HWParameter;
                Assert.Equal(Status.OK, pars.Status);
                Assert.Equal(30, pars.TimerBuzzer);
                Assert.Equal("EDICblue-301", pars.DeviceName);
                Assert.Equal(10u, blue.HWParameter.ReconnectIntermediateTime);

                // SetParameters refuses buzzer 5, a name one character over MaxNameLength, a
                // 17-character passkey and security mode 4, while power-off 600 passes. Each
                // refusal adds one ErrorLog line in that order and ends with the rejected value
                // quoted. Nothing is written, so a reload still shows buzzer 30.
                string longName = new string('N', (int)HardwareParsUSBBlue.MaxNameLength + 1);
                Assert.Equal((uint)Status.Param_Invalid, pars.SetParameters(blue, 5, 600, longName, new string('1', 17), 4));
                string[] errors = pars.ErrorLog.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(4, errors.Length);
                Assert.StartsWith("Invalid BuzzerTime", errors[0]);
                Assert.StartsWith("Invalid DeviceName", errors[1]);
                Assert.EndsWith("'" + longName + "'", errors[1]);
                Assert.StartsWith("Invalid Passkey", errors[2]);
                Assert.EndsWith("'" + new string('1', 17) + "'", errors[2]);
                Assert.StartsWith("Invalid SecurityMode", errors[3]);
                Assert.Equal(30, ((HardwareParsUSBBlue)blue.ReloadHWParams()).TimerBuzzer);

                // Buzzer 0 and security mode 131 are accepted. The reload through config rather
                // than the existing blue object confirms that the values reached the driver.
                Assert.Equal((uint)Status.OK, pars.SetParameters(blue, 0, 1200, "Bench", "1234", 131));
                pars = (HardwareParsUSBBlue)config.Reload().Edic(100200301).HWParameter;
                Assert.Equal(new object[] { (ushort)0, (ushort)1200, "Bench", "1234", (ushort)131 },
                    new object[] { pars.TimerBuzzer, pars.TimerPowerOff, pars.DeviceName, pars.Pin, pars.SecurityMode });

                // Empty name or PIN leaves the Bluetooth values unchecked and unwritten.
                Assert.Equal((uint)Status.OK, pars.SetParameters(blue, 15, 15, "", "x", 99));
                // The name is still Bench from the earlier write, which shows that the empty name
                // kept the Bluetooth values from being written. Timers of 15 are accepted.
                Assert.Equal("Bench", ((HardwareParsUSBBlue)blue.ReloadHWParams()).DeviceName);
            }
        }

        [Fact]
        public void UsbBlueParametersOfAnUnreachableDeviceAreNotRead()
        {
            using (ConfigurationData config = Driver.Load())
            {
                // Device 100200304 has no configured Bluetooth port. Its parameters carry
                // NotAvailableSRE, and SetParameters returns the same status even for valid
                // values.
                ConfigData.EDIC idle = config.Edic(100200304);
                Assert.Equal(Status.NotAvailableSRE, idle.HWParameter.Status);
                Assert.Equal((uint)Status.NotAvailableSRE, ((HardwareParsUSBBlue)idle.HWParameter).SetParameters(idle, 20, 20, "", "", 1));
            }
        }

        [Fact]
        public void StandardPinAndNameFollowTheType()
        {
            // For CTL2000 the standard PIN is the serial number padded to nine digits, 4711 giving
            // 000004711, and there is no standard name. EDICblue gets 0000 whatever the serial,
            // and MDR900 gets its type name as the Bluetooth name.
            Assert.Equal("000004711", HardwareParsUSBBlue.GenerateStdPin(EdicType.CTL2000, 4711));
            Assert.Equal("0000", HardwareParsUSBBlue.GenerateStdPin(EdicType.EDICblue, 4711));
            Assert.Equal("MDR900", HardwareParsUSBBlue.GenerateStdBluetoothName(EdicType.MDR900));
            Assert.Equal("", HardwareParsUSBBlue.GenerateStdBluetoothName(EdicType.CTL2000));
        }

        [Fact]
        public void EwlanParametersRoundTripWithTheirByteOrder()
        {
            using (ConfigurationData config = Driver.Load())
            {
                ConfigData.EDIC wlan = config.Edic(100200302);
                var pars = (HardwareParsEWLAN)wlan.HWParameter;
                Assert.Equal("127.0.0.5", pars.IPv4AddressString);
                Assert.Equal("Workshop", pars.SSID);
                Assert.Equal(Sec_Enc_Auth.SEA_WPA2_AES, pars.SecurityLevel);
                Assert.Equal("workshop-key", pars.PIN);
                Assert.Equal(11u, pars.MaximumChannel);

                pars.IPv4Address = new byte[] { 127, 0, 0, 9 };
                pars.SubnetBitcount = 32;
                pars.BufferingIsEnabled = true;
                pars.BufferTime = 45;
                pars.SetPIN("0A1B2C3D4E", true);
                Assert.Equal((uint)Status.OK, pars.SetParameters());

                var again = new HardwareParsEWLAN();
                Assert.True(again.Initialize(config.Reload().Edic(100200302)));
                Assert.Equal(0x0900007Fu, again.HWParams.ip_address);
                Assert.Equal("127.0.0.9", again.IPv4AddressString);
                Assert.Equal(24u, again.SubnetBitcount);
                Assert.Equal(45u, again.BufferTime);
                Assert.True(again.PINIsHex);
                // A copy made with the copy constructor compares equal to its source and reports
                // the EWLAN2 parameter type.
                Assert.Equal(0, again.CompareTo(new HardwareParsEWLAN(again)));
                Assert.Equal(HardwareParType.EWLAN2, new HardwareParsEWLAN(again).HardwareParameterType);
            }
        }

        [Fact]
        public void EwlanParametersOfAnUnreachableDeviceThrow()
        {
            using (ConfigurationData config = Driver.Load())
            {
                ConfigData.EDIC wlan = config.Edic(100200302);
                // Once the only reachable network connection is removed, Initialize throws instead
                // of returning false.
                Assert.Equal(Status.OK, wlan.HostConnections[0].Remove());
                Assert.Throws<ErrorGettingHardwareParametersException>(() => new HardwareParsEWLAN().Initialize(wlan));
            }
        }

        [Fact]
        public void SecurityDetailsAreLookedUpByLevel()
        {
            var details = new EDICWLANSecurityDetails();
            // The indexer returns null for an unknown level rather than throwing. WEP128 needs 26
            // hex digits, and WPA TKIP reports Infrastructure as its topology.
            Assert.Equal(26u, details[Sec_Enc_Auth.SEA_WEP128_OPEN].HexKeySize);
            Assert.Equal(EDICWLANSecurityDetail.eSupportedTopology.Infrastructure, details[Sec_Enc_Auth.SEA_WPA_TKIP].SupportedTopologies);
            Assert.Null(details[(Sec_Enc_Auth)99]);
        }

        [Fact]
        public void ResetToDefaultsRunsThroughTheContinueHandle()
        {
            using (ConfigurationData config = Driver.Load())
            {
                ConfigData.EDIC blue = config.Edic(100200301);
                // ResetToDefaultParams returns a nonzero handle, but nothing changes until
                // Continue runs: the status is already OK, yet the buzzer is still 30. One
                // Continue returns 0 to end the run. After the handle is closed, the defaults 60
                // and EDICblue appear.
                uint handle = blue.ResetToDefaultParams();
                Assert.NotEqual(0u, handle);
                Assert.Equal(Status.OK, ConfigurationData.GetContinueStatus(handle));
                Assert.Equal(30, ((HardwareParsUSBBlue)blue.ReloadHWParams()).TimerBuzzer);
                Assert.Equal(0u, ConfigurationData.Continue(handle));
                ConfigurationData.CloseContextHandle(handle);
                var pars = (HardwareParsUSBBlue)blue.ReloadHWParams();
                Assert.Equal(60, pars.TimerBuzzer);
                Assert.Equal("EDICblue", pars.DeviceName);

                // The unreachable device still yields a handle, whose status is NotAvailableSRE.
                // The PCI device returns 0 straight away.
                uint idle = config.Edic(100200304).ResetToDefaultParams();
                Assert.Equal(Status.NotAvailableSRE, ConfigurationData.GetContinueStatus(idle));
                Assert.Equal(0u, ConfigurationData.Continue(idle));
                Assert.Equal(0u, config.Edic(100200303).ResetToDefaultParams());
            }
        }

        [Fact]
        public void DeleteRemovesTheDeviceAndConnectionsGoOneByOne()
        {
            using (ConfigurationData config = Driver.Load())
            {
                var statuses = new List<Status>();
                // Delete returns a handle. The loop records each step's status and calls Continue
                // until it returns 0, and here there are two steps, both OK.
                for (uint h = config.Edic(100200301).Delete(); h != 0; h = ConfigurationData.Continue(h))
                    statuses.Add(ConfigurationData.GetContinueStatus(h));
                Assert.Equal(new[] { Status.OK, Status.OK }, statuses.ToArray());
                Assert.Null(config.Reload().Edic(100200301));

                ConfigData.EDIC wlan = config.Edic(100200302);
                // Removing the second connection of 100200302 leaves two initialized ones.
                // Removing the network one then leaves it listed as not configured, and removing
                // that type a second time fails.
                Assert.Equal(Status.OK, wlan.HostConnections[1].Remove());
                Assert.Equal(2, config.Reload().Edic(100200302).HostConnections.Count(h => h.IsInitialized));
                Assert.Equal(Status.OK, config.RemoveHostConnection(wlan, HostConType.EDIC_CON_NET_IP));
                Assert.Equal(new[] { "Network / IP - not configured", "USB" },
                    config.Reload().Edic(100200302).HostConnections.Select(h => h.ToString()));
                Assert.Equal(Status.FunctionFailed, config.RemoveHostConnection(wlan, HostConType.EDIC_CON_NET_IP));
            }
        }

        [Fact]
        public void AFailedUnpairingIsReportedAndTheDeviceStillGoes()
        {
            // unpairfails=1 on COM5 makes one step report FunctionFailed, but the loop still ends
            // and the device is gone after reload.
            using (ConfigurationData config = Driver.Load(Driver.Sample.Replace("port=COM5", "port=COM5 unpairfails=1")))
            {
                var statuses = new List<Status>();
                for (uint h = config.Edic(100200301).Delete(); h != 0; h = ConfigurationData.Continue(h))
                    statuses.Add(ConfigurationData.GetContinueStatus(h));
                Assert.Contains(Status.FunctionFailed, statuses);
                Assert.Null(config.Reload().Edic(100200301));
            }
        }

        [Fact]
        public void BluetoothDevicesAreFoundAndAdded()
        {
            using (ConfigurationData config = Driver.Load())
            {
                edicconf7.BtEdicInfo found = ConfigurationData.BtEdics.Single();
                Assert.Equal(EdicType.EDICblue, found.edicType);
                Assert.Equal("EDICblue-399", found.szDevName);
                // Changing only the name for the same serial makes CheckForBluetoothDevice return
                // false.
                Assert.True(ConfigurationData.CheckForBluetoothDevice(ref found));
                var other = new edicconf7.BtEdicInfo { serialNumber = 100200399, szDevName = "EDICblue-300" };
                Assert.False(ConfigurationData.CheckForBluetoothDevice(ref other));

                Assert.Equal(new[] { "COM1" }, config.COMPorts.Select(p => p.szPortName));
                // Adding with PIN 1234 fails, while the default connection succeeds on COM6. COM6
                // then maps back to 100200399 and COM1 maps to 0. FindConflictingHostConnection
                // reports 100200301 as holding COM5 and throws when asked on behalf of that same
                // device.
                Assert.Equal(Status.FunctionFailed, ConfigurationData.AddBluetoothConnection(100200399, "EDICblue-399", "1234"));
                Assert.Equal(Status.OK, ConfigurationData.AddDefaultBluetoothConnection(EdicType.EDICblue, 100200399, "EDICblue-399"));
                ConfigData.EDIC added = config.Reload().Edic(100200399);
                Assert.Equal("Bluetooth - Port: COM6", added.ActiveHostConnection.ToString());
                Assert.Equal(100200399u, ConfigurationData.GetSerialNumberBehindBluetoothConnection("COM6"));
                Assert.Equal(0u, ConfigurationData.GetSerialNumberBehindBluetoothConnection("COM1"));
                Assert.Equal(100200301u, config.FindConflictingHostConnection(EdicType.EDICblue, 100200399, "COM5").SerialNumber);
                Assert.Throws<ArgumentException>(() => config.FindConflictingHostConnection(EdicType.EDICblue, 100200301, "COM5"));
            }
        }

        [Fact]
        public void BluetoothConnectionsByComPortMoveOnlyWhenConflictsMayGo()
        {
            using (ConfigurationData config = Driver.Load())
            {
                // COM1 can't be added. Once 100200399 exists, adding it again fails when conflicts
                // may not be removed and succeeds when they may, placing it on COM7.
                Assert.Equal(Status.FunctionFailed, ConfigurationData.AddBluetoothConnection("COM1", true));
                Assert.Equal(Status.OK, ConfigurationData.AddDefaultBluetoothConnection(EdicType.EDICblue, 100200399, "EDICblue-399"));
                Assert.Equal(Status.FunctionFailed, ConfigurationData.AddBluetoothConnection(100200399, "EDICblue-399", "0000", false));
                Assert.Equal(Status.OK, ConfigurationData.AddBluetoothConnection(100200399, "EDICblue-399", "0000", true));
                Assert.Equal("Bluetooth - Port: COM7", config.Reload().Edic(100200399).HostConnections[0].ToString());
            }
        }

        [Fact]
        public void NetworkConnectionsFollowTheDeviceAddress()
        {
            using (ConfigurationData config = Driver.Load())
            {
                ConfigData.EDIC wlan = config.Edic(100200302);
                ConfigData.EDIC blue = config.Edic(100200301);
                Assert.NotNull(blue.HWParameter);
                // The Bluetooth device has parameters, yet AddNetIPConnection still throws for it.
                Assert.Throws<InvalidOperationException>(() => blue.AddNetIPConnection());

                var pars = (HardwareParsEWLAN)wlan.HWParameter;
                // The connection follows the address written to the WLAN parameters, 127.0.0.7.
                // The static overload refuses 127.0.0.99.
                pars.IPv4Address = new byte[] { 127, 0, 0, 7 };
                pars.SetParameters();
                Assert.Equal(Status.OK, wlan.AddNetIPConnection());
                Assert.Equal("Network / IP - 127.0.0.7", config.Reload().Edic(100200302).ActiveHostConnection.ToString());

                Assert.Equal(Status.FunctionFailed, ConfigurationData.AddNetIPConnection("127.0.0.99", false));
                Assert.Equal(Status.OK, ConfigurationData.AddNetIPConnection("127.0.0.7", false));
                // ChangeDriverParameter with true swaps the address for a host name, which reads
                // back marked IsName. On the Bluetooth connection the call throws
                // ArgumentException.
                Assert.True(config.Edic(100200302).HostConnections[0].ChangeDriverParameter(true, "edicwlan-302"));
                HostConnection net = config.Reload().Edic(100200302).HostConnections[0];
                Assert.Equal("Network / IP - edicwlan-302", net.ToString());
                Assert.True(((DriverParsNetworkIP)net.GetDriverParameter()).IsName);
                Assert.Throws<ArgumentException>(() => config.Edic(100200301).HostConnections[0].ChangeDriverParameter(false, "x"));
            }
        }

        [Fact]
        public void ParameterLoadersQueuedInOneListRunInTurn()
        {
            using (ConfigurationData config = Driver.Load())
            {
                HWParamLoader first = config.Edic(100200301).GetHWParamLoader();
                HWParamLoader second = config.Edic(100200302).GetHWParamLoader();
                var queue = new List<HWParamLoader> { first, second };
                var loaded = new List<HWParamLoader>();
                foreach (HWParamLoader loader in queue)
                {
                    // Both loaders share the queue as their BackgroundWorkerList. They are handed
                    // to RunAndWait as second then first, yet they load first then second, so the
                    // list order decides. The lock guards loaded because the event may be raised
                    // off the test thread.
                    loader.BackgroundWorkerList = queue;
                    loader.HardwareParametersLoaded += (s, e) => { lock (loaded) loaded.Add((HWParamLoader)s); };
                }
                Driver.RunAndWait(() => { lock (loaded) return loaded.Count == 2; }, second, first);
                Assert.Equal(new[] { first, second }, loaded);
                Assert.True(first.IsDone && second.IsDone);
                Assert.Equal(Status.OK, config.Edic(100200302).HWParameter.Status);
            }
        }

        [Fact]
        public void PingingLoopbackCollectsRepliesAndStatistics()
        {
            // One ping each, by address bytes and by name. Each result list has a numbered reply
            // line and the statistics line. Counts of 0 and 33 are refused as out of range.
            var byAddress = new NetIPConnectionTest(new byte[] { 127, 0, 0, 1 }, 1);
            var byName = new NetIPConnectionTest("localhost", 1);
            Driver.RunAndWait(() => byAddress.IsDone && byName.IsDone, byAddress, byName);
            foreach (var test in new[] { byAddress, byName })
            {
                string[] results = test.Results.ToArray();
                Assert.Contains(results, r => r.Contains("Reply #  1"));
                Assert.Contains("Packets: Sent = 1,  Received = 1, Lost = 0 <0% loss>,", results);
            }
            Assert.Throws<ArgumentOutOfRangeException>(() => new NetIPConnectionTest("localhost", 0));
            Assert.Throws<ArgumentOutOfRangeException>(() => new NetIPConnectionTest(new byte[] { 127, 0, 0, 1 }, 33));
        }

        [Fact]
        public void SupportedDeviceTypesAreThoseTheRegistryShows()
        {
            // The names are sorted so the check does not depend on the order in which the types
            // are listed.
            Assert.Equal("EDICblue EDICpci EDICwlan",
                string.Join(" ", OptionHandler.SupportedDeviceTypes.Select(t => t.ToString()).OrderBy(t => t)));
        }
    }
}

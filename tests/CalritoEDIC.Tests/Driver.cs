/*
 * Prepares the configuration library's data for a test: Write puts a configuration text into a
 * fixed temp file, points the EDICCONF7_DATA environment variable at it and calls edicconf7.End.
 * Load then builds a fresh ConfigurationData on that data. Reload initializes the same object
 * again. RunAndWait starts background workers and polls until a condition holds. The file and the
 * variable are shared by the whole process, so the assembly turns off parallel test runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Calrito.EDIC.ConfigData;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Calrito.EDIC.Tests
{
    /// <summary>Writes the driver stand-in's data file for a test and loads it.</summary>
    static class Driver
    {
        /// <summary>
        /// Each con line belongs to the edic line above it; the window tests expect four devices in
        /// this order, the first with a Bluetooth connection on COM5 and a USB one.
        /// </summary>
        public const string Sample = @"
edic EDICblue 100200301 active=EDIC_CON_BLUE_SPP
con EDIC_CON_BLUE_SPP port=COM5
con EDIC_CON_USB channels=2
usbblue buzzer=30 poweroff=600 secmode=2 name=EDICblue-301 pin=4711
edic EDICwlan 100200302 active=EDIC_CON_NET_IP maxchannel=11
con EDIC_CON_NET_IP target=127.0.0.5
con EDIC_CON_USB
ewlan wlan=1 ssid=Workshop ip=127.0.0.5 gateway=127.0.0.1 subnet=24 channel=6 security=SEA_WPA2_AES pin=workshop-key
edic EDICpci 100200303 active=EDIC_CON_PCI
con EDIC_CON_PCI ioport=57344 irq=11 membase=4160749568 memsize=65536
edic EDICblue 100200304
con EDIC_CON_USB
inrange EDICblue 100200399 name=EDICblue-399 pin=0000
comport COM1
comport COM5 edic=EDICblue serial=100200301
";

        /// <summary>Points the stand-in at new data; it loads them when it is next initialized.</summary>
        public static void Write(string data = Sample)
        {
            // The file name is fixed, so each call overwrites the data of the one before.
            string file = Path.Combine(Path.GetTempPath(), "edicconf7-test-data.txt");
            File.WriteAllText(file, data);
            Environment.SetEnvironmentVariable("EDICCONF7_DATA", file);
            Calrito.EDIC.ConfigIF.edicconf7.End();
        }

        public static ConfigurationData Load(string data = Sample)
        {
            Write(data);
            ConfigurationData config = new ConfigurationData();
            config.Initialize();
            return config;
        }

        public static ConfigData.EDIC Edic(this ConfigurationData config, uint serial)
        {
            // Gives null when no device has this serial and throws when two share it.
            return config.EDICs.SingleOrDefault(e => e.SerialNumber == serial);
        }

        public static ConfigurationData Reload(this ConfigurationData config)
        {
            config.Initialize();
            return config;
        }

        /// <summary>Runs background workers without a synchronization context and waits for them.</summary>
        public static void RunAndWait(Func<bool> done, params System.ComponentModel.BackgroundWorker[] workers)
        {
            // With no context, BackgroundWorker raises its progress and completion events on pool
            // threads instead of posting them to a message loop that nothing pumps here.
            SynchronizationContext.SetSynchronizationContext(null);
            foreach (var worker in workers)
                worker.RunWorkerAsync();
            // Polls at most 300 times, 50 ms apart (about 15 s), and stops as soon as done returns
            // true.
            for (int i = 0; i < 300 && !done(); i++)
                Thread.Sleep(50);
            // Checks done once more, so a timeout fails the test with this message.
            Assert.True(done(), "background work did not finish");
        }
    }
}

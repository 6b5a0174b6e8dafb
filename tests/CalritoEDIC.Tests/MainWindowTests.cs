/*
 * Runs the main window through the Window helper on the sample data and checks what a user sees.
 * The tests cover the title, the device tree, the sidebar images, selection highlighting, F5
 * reload, Remove, the dialogs Remove shows when the driver fails, and image toggling in debug
 * mode. Each test opens its own Window, which writes the data file again, so changes made by one
 * test do not reach the next.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Calrito.EDIC.ConfigIF;
using Calrito.EDIC.ConfigMan;
using Xunit;
using static Calrito.EDIC.ConfigIF.edicconf7;

namespace Calrito.EDIC.Tests
{
    public class MainWindowTests
    {
        /// <summary>
        /// Top-level tree texts in sample order, as "type S# serial"; two devices share the
        /// EDICblue type.
        /// </summary>
        static readonly string[] SampleDevices = { "EDICblue S# 100200301", "EDICwlan S# 100200302", "EDICpci S# 100200303", "EDICblue S# 100200304" };

        [Fact]
        public void StartShowsTheDriverVersionAndTheDeviceList()
        {
            using (var window = new Window())
            {
                Assert.Equal("Calrito EDIC Configuration Manager - Driver Package V7.2.0.0", window.Form.Text);
                Assert.Equal(SampleDevices, window.Devices);
                // The first device's child nodes come from its two con lines: Bluetooth with its
                // port, then USB with no details.
                Assert.Equal(new[] { "Bluetooth - Port: COM5", "USB" }, window.Tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
                Assert.False(window.Get<Button>("ApplyBtn").Visible);
                Assert.Equal("Close", window.Get<Button>("CancelCloseBtn").Text);
            }
        }

        [Fact]
        public void SidebarShowsOnlyTheTypesTheRegistryShowsClosedUp()
        {
            using (var window = new Window())
            {
                // Device1pic, Device4pic and Device5pic are the wlan, Bluetooth and PCI images,
                // the three types in the sample.
                string[] shown = { "Device1pic", "Device4pic", "Device5pic" };
                int[] tops = shown.Select(n => window.Get<PictureBox>(n).Top).ToArray();
                int gap = tops[1] - tops[0];
                Assert.True(gap > 0);
                // The third shown image sits two gaps below the first, so the hidden Device2pic
                // and Device3pic leave no hole.
                Assert.Equal(tops[0] + 2 * gap, tops[2]);
                Assert.All(shown, n => Assert.True(window.Get<PictureBox>(n).Visible));
                Assert.All(new[] { "Device2pic", "Device3pic", "Device6pic" }, n => Assert.False(window.Get<PictureBox>(n).Visible));
                Assert.True(window.Get<PictureBox>("LogoPic").Visible);
            }
        }

        [Fact]
        public void SelectingADeviceNamesItAndColoursOnlyItsType()
        {
            using (var window = new Window())
            {
                // Selects a connection node first so the check follows a change of selection to a
                // device node.
                window.Select("Network / IP - 127.0.0.5");
                window.Select("EDICwlan S# 100200302");
                Assert.Equal("Device: EDICwlan S# 100200302", window.Get<Label>("DialogInformationLbl").Text);
                PictureBox wlan = window.Get<PictureBox>("Device1pic"), blue = window.Get<PictureBox>("Device4pic");
                // The selected device's type shows its standard image, and other types show their
                // grayed image.
                Assert.Same(((ImageInformation)wlan.Tag).StandardImage, wlan.Image);
                Assert.Same(((ImageInformation)blue.Tag).GrayedImage, blue.Image);
                Assert.True(window.Get<PictureBox>("IndicatorPic").Visible);
                Assert.Equal(wlan.Top, window.Get<PictureBox>("IndicatorPic").Top);

                // Removes the selected wlan device; the label, the images and the indicator then
                // go back to their state with nothing selected.
                window.Click("RemoveBtn");
                Assert.Equal("Calrito EDIC Configuration Manager", window.Get<Label>("DialogInformationLbl").Text);
                Assert.Same(((ImageInformation)blue.Tag).StandardImage, blue.Image);
                Assert.False(window.Get<PictureBox>("IndicatorPic").Visible);
            }
        }

        [Fact]
        public void F5ReloadsTheListFromTheDriver()
        {
            using (var window = new Window())
            {
                // Changes the driver data behind the window's back, so the tree keeps the old text
                // until it is reloaded.
                Assert.Equal(Status.OK, edicconf7.RemoveEdicHostCon(EdicType.EDICblue, 100200301, HostConType.EDIC_CON_BLUE_SPP));
                Assert.Equal("Bluetooth - Port: COM5", window.Tree.Nodes[0].Nodes[0].Text);
                // OnKeyDown is protected, so reflection raises the KeyDown that an F5 press would.
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(window.Form, new object[] { new KeyEventArgs(Keys.F5) });
                Assert.Equal("Bluetooth - not configured", window.Tree.Nodes[0].Nodes[0].Text);
            }
        }

        [Fact]
        public void RemoveTakesTheDeviceOrOnlyTheSelectedConnection()
        {
            using (var window = new Window())
            {
                // Removing a connection node leaves the device in place and marks only that
                // connection as not configured.
                window.Select("Bluetooth - Port: COM5");
                window.Click("RemoveBtn");
                Assert.Equal(SampleDevices, window.Devices);
                Assert.Equal(new[] { "Bluetooth - not configured", "USB" }, window.Tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());

                // Removing a device node takes the whole device out of the list.
                window.Select("EDICpci S# 100200303");
                window.Click("RemoveBtn");
                Assert.Equal(new[] { SampleDevices[0], SampleDevices[1], SampleDevices[3] }, window.Devices);
                Assert.Empty(window.Dialogs);
            }
        }

        [Fact]
        public void RemoveFailuresOfTheDriverAreShown()
        {
            // Makes unpairing fail for device 100200301's Bluetooth connection and adds a failing
            // Bluetooth connection on COM7 to device 100200304.
            using (var window = new Window(Driver.Sample.Replace("port=COM5", "port=COM5 unpairfails=1")
                .Replace("edic EDICblue 100200304", "edic EDICblue 100200304\ncon EDIC_CON_BLUE_SPP port=COM7 unpairfails=1")))
            {
                // The answer must be queued before the click, because the click blocks while the
                // modal dialog is open.
                window.Answer(Window.Press(DialogResult.OK));
                window.Select("Bluetooth - Port: COM7");
                window.Click("RemoveBtn");
                Assert.Equal(new[] { "Removing a Bluetooth connetion" }, window.Dialogs);
                // The connection is shown as not configured even though unpairing failed; Nodes[3]
                // is device 100200304.
                Assert.Equal("Bluetooth - not configured", window.Tree.Nodes[3].Nodes[0].Text);

                window.Answer(Window.Press(DialogResult.OK));
                window.Select("EDICblue S# 100200301");
                window.Click("RemoveBtn");
                // Removing device 100200301 shows a second dialog for its failing Bluetooth
                // connection, and the device is removed anyway.
                Assert.Equal(2, window.Dialogs.Count);
                Assert.Equal(SampleDevices.Skip(1), window.Devices);
            }
        }

        [Fact]
        public void ClickingASidebarImageTogglesItsHighlightInDebugMode()
        {
            using (var window = new Window())
            {
                Assert.True(Program.DebugMode());
                PictureBox pci = window.Get<PictureBox>("Device5pic");
                // One click marks the PCI image active and grays the others; a second click undoes
                // both.
                window.ClickOn(pci);
                Assert.True(((ImageInformation)pci.Tag).Active);
                Assert.Same(((ImageInformation)window.Get<PictureBox>("Device1pic").Tag).GrayedImage, window.Get<PictureBox>("Device1pic").Image);
                window.ClickOn(pci);
                Assert.False(((ImageInformation)pci.Tag).Active);
                Assert.Same(((ImageInformation)window.Get<PictureBox>("Device1pic").Tag).StandardImage, window.Get<PictureBox>("Device1pic").Image);
            }
        }
    }
}

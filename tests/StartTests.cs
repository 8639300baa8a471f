/*
 * Checks Configuration.Initialize on the shipped data and on two broken inputs. One is a library
 * that names a device no device file defines, the other a config line with an unknown key. Each of
 * these must make the start throw.
 */
using System;
using Xunit;

namespace manager.Tests
{
    public class StartTests
    {
        [Fact]
        public void ShippedDataLoadsAndTheLibraryGetsItsDevice()
        {
            Folder.StartShipped();

            var device = Assert.Single(Configuration.Devices);
            var library = Assert.Single(Configuration.Libraries);
            Assert.Equal("Player", device.Name);
            Assert.Equal("Music", library.Name);
            // The device name in the library must resolve to the same instance that
            // Configuration.Devices holds, not a copy.
            Assert.Same(device, library.Device);
            Assert.EndsWith("\\", Configuration.Config.TempDirectory);
        }

        [Fact]
        public void UnknownDeviceOrConfigKeyFailsTheStart()
        {
            string library = Folder.Shipped("Libraries/Music.xml")
                .Replace("<DeviceName>Player<", "<DeviceName>Missing<");
            var e = Assert.Throws<Exception>(() =>
                Folder.Start(Folder.Shipped("config"), Folder.Shipped("Devices/Player.xml"), library));
            Assert.Contains("invalid Device name 'Missing'", e.Message);

            // Adds one line to the shipped config whose key the config reader does not accept.
            e = Assert.Throws<Exception>(() =>
                Folder.Start(Folder.Shipped("config") + "bitrate=320\n",
                             Folder.Shipped("Devices/Player.xml"), Folder.Shipped("Libraries/Music.xml")));
            Assert.Contains("invalid line: bitrate=320", e.Message);
        }
    }
}

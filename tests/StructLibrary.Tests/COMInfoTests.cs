/*
 * Checks the COM port lookups against a fixed device list. It covers listing the names that carry
 * a port, pulling out the bare port for a name matched without regard to case, and getting an
 * empty string when nothing matches.
 */
using StructLibrary;
using Xunit;

namespace StructLibrary.Tests
{
    /// <summary>
    /// Reads the devices of stubs/System.Management/Win32_PnPEntity.txt, copied beside the tests.
    /// </summary>
    public class COMInfoTests
    {
        [Fact]
        public void ComPortsAreFoundByDeviceName()
        {
            Assert.Equal(new[] { "Prolific USB-to-Serial Comm Port (COM3)", "USB Serial Device (COM5)" }, COMInfo.GetCOM());
            Assert.Empty(COMInfo.MulGetHardwareInfo(COMInfo.HardwareEnum.Win32_PnPEntity, "Caption"));
            Assert.Equal("COM3", COMInfo.GetCOMA());
            Assert.Equal("COM5", COMInfo.GetCOMA("usb serial device"));
            Assert.Equal(string.Empty, COMInfo.GetCOMA("USB Input Device"));
            string com = null;
            Assert.True(COMInfo.GetComName("Modem (COM7)", ref com));
            // The port comes back with its brackets, as "(COM7)".
            Assert.Equal("(COM7)", com);
            Assert.False(COMInfo.GetComName("USB Input Device", ref com));
        }
    }
}

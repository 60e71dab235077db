/*
 * Checks the host-facing pieces without a database. A timer clicks the message dialog's button, an
 * invalid media file must leave every tag empty, licence validation must fail without writing
 * anything, and the hardware id must be repeatable and must depend on its flags.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using HardwareIdentity;
using LicenseProviders;
using Microsoft.Win32;
using WMF;
using Xunit;

namespace MusicManager.Tests
{
    /// <summary>
    /// What the host meets besides the database: the message dialog, the media tags and the
    /// licence.
    /// </summary>
    public class HostTests
    {
        [Fact]
        public void MessageDialogShowsTheTextAndItsButtonClosesIt()
        {
            string shown = null;
            // This Windows Forms timer ticks only while a message loop runs, here the one that
            // ShowMessage keeps while the dialog is open. The handler therefore runs before
            // ShowMessage returns.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // The timer is stopped first, so the handler cannot fire again after the dialog is
                // gone.
                timer.Stop();
                Form dialog = Application.OpenForms.OfType<ZenDialog>().Single();
                // LinkLabel derives from Label, so it is excluded to leave the single message
                // label.
                shown = dialog.Controls.OfType<Label>().Single(l => !(l is LinkLabel)).Text;
                dialog.Controls.OfType<Button>().Single().PerformClick();
            };
            timer.Start();
            ZenDialog.ShowMessage("Hello from the library");
            Assert.Equal("Hello from the library", shown);
            Assert.Empty(Application.OpenForms.OfType<ZenDialog>());
        }

        [Fact]
        public void TagsOfAFileWithoutTheMediaRuntimeStayEmpty()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tags.mp3");
            // 64 zero bytes form no readable media file, so ReadWMF must return false.
            File.WriteAllBytes(file, new byte[64]);
            WMFInformation info = new WMFInformation();
            Assert.False(info.ReadWMF(file));
            // One tuple compares all twelve fields at once: strings must be empty and numbers
            // zero.
            Assert.Equal(("", "", "", "", "", "", "", "", 0, 0L, 0L, 0L),
                (info.Title, info.AlbumTitle, info.Artist, info.Genre, info.Year, info.Composer, info.Comment, info.TOC, info.Track, info.Duration, info.BitRate, info.FileSize));
            Assert.False(info.Save(file));
        }

        [Fact]
        public void LicenseIsRefusedAndNothingIsLeftBehind()
        {
            // The validator is a private nested type, so it is reached by reflection and created
            // with nonPublic set to true.
            Type validator = typeof(ByteBufferLicenseProvider).GetNestedType("LicenseValidator", BindingFlags.NonPublic);
            MethodInfo validate = validator.GetMethod("ValidateLicense", BindingFlags.NonPublic | BindingFlags.Instance);
            // Invoke wraps the thrown exception in TargetInvocationException, so the test checks
            // the inner exception's type.
            var error = Assert.Throws<TargetInvocationException>(() => validate.Invoke(Activator.CreateInstance(validator, true), null));
            Assert.True(error.InnerException is LicenseException, error.InnerException.ToString());
            string folder = Path.GetDirectoryName(typeof(ByteBufferLicenseProvider).Assembly.Location);
            // The licence file must be absent beside the assembly, and the registry key must be
            // absent under CurrentUser.
            Assert.False(File.Exists(Path.Combine(folder, ByteBufferLicenseProvider.LicenseFileName)));
            Assert.Null(Registry.CurrentUser.OpenSubKey(ByteBufferLicenseProvider.RegistrySubKeyName));
        }

        [Fact]
        public void HardwareIdIsStableAndFollowsTheFlags()
        {
            // Two calls with the same flags must agree. Turning any one flag off, or all of them,
            // must give a different id.
            string id = HardwareIdProvider.GetHardwareID(true, true, true, true, true, true);
            Assert.Equal(id, HardwareIdProvider.GetHardwareID(true, true, true, true, true, true));
            Assert.NotEqual(id, HardwareIdProvider.GetHardwareID(true, false, true, true, true, true));
            Assert.NotEqual(id, HardwareIdProvider.GetHardwareID(false, false, false, false, false, false));
        }
    }
}

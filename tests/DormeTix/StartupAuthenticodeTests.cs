/*
 * Checks static helpers of SbkupStub.WzStartupAuthenticode that work on bytes and arguments alone:
 * the certificate padding rule on hand-built PE files, DER length reading, and the parent window
 * id from the command line. The type is found by name in ProcessCommand's assembly and each helper
 * is invoked by reflection as a private static method. xUnit creates a new instance for each test,
 * so every test gets its own temp folder, made in the constructor and deleted with its files in
 * Dispose.
 */
using System;
using System.IO;
using System.Reflection;
using DormeTix;
using Xunit;

namespace Tests.DormeTix
{
    // SbkupStub's checks that need no Windows API, on PE files made here.
    public class StartupAuthenticodeTests : IDisposable
    {
        /// <summary>
        /// throwOnError true makes a renamed type fail at once with a type-load error instead of a
        /// null reference later.
        /// </summary>
        private static readonly Type Authenticode = typeof(ProcessCommand).Assembly.GetType("SbkupStub.WzStartupAuthenticode", true);
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "WzUpdaterPe-" + Guid.NewGuid().ToString("N"));

        public StartupAuthenticodeTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private static object Call(string name, params object[] args)
        {
            return Authenticode.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
        }

        // A PE32 file whose security directory holds one PKCS entry: a 260-byte DER SEQUENCE
        // followed by trailing bytes inside the entry.
        private string MakePe(int trailing, bool pe32Plus = false, bool withCertTable = true)
        {
            // The PE header's offset is stored at byte 60 (e_lfanew); certOffset is where the
            // certificate table is placed.
            const int peOffset = 0x80, certOffset = 0x200;
            int dwLength = 8 + 260 + trailing;
            // Rounds dwLength up to a multiple of 8: trailing 0 gives dwLength 268 and certSize
            // 272; 7 gives 275 and 280; 8 gives 276 and 280.
            int certSize = (dwLength + 7) & ~7;
            byte[] b = new byte[certOffset + certSize];
            BitConverter.GetBytes(peOffset).CopyTo(b, 60);
            // The "PE" signature; the two zero bytes after it complete the four-byte signature,
            // then comes the 20-byte file header.
            b[peOffset] = 0x50;
            b[peOffset + 1] = 0x45;
            // Optional header magic: 0x010B marks PE32, 0x020B PE32+.
            BitConverter.GetBytes((ushort)(pe32Plus ? 0x020B : 0x010B)).CopyTo(b, peOffset + 4 + 20);
            // Data directories start 96 bytes into a PE32 optional header and 112 into PE32+; the
            // security directory is entry 4, so 4 × 8 = 32 bytes further.
            int dataDir = peOffset + 4 + 20 + (pe32Plus ? 112 : 96) + 32;
            if (withCertTable)
            {
                BitConverter.GetBytes(certOffset).CopyTo(b, dataDir);
                BitConverter.GetBytes(certSize).CopyTo(b, dataDir + 4);
            }
            // WIN_CERTIFICATE header: dwLength, revision 0x0200 and type 0x0002 for PKCS signed
            // data.
            BitConverter.GetBytes(dwLength).CopyTo(b, certOffset);
            BitConverter.GetBytes((ushort)0x0200).CopyTo(b, certOffset + 4);
            BitConverter.GetBytes((ushort)0x0002).CopyTo(b, certOffset + 6);
            // SEQUENCE tag with a two-byte long-form length 0x0100: 4 header bytes plus 256 zero
            // content bytes make the 260-byte object.
            new byte[] { 0x30, 0x82, 0x01, 0x00 }.CopyTo(b, certOffset + 8);
            string path = Path.Combine(_folder, Guid.NewGuid().ToString("N") + ".exe");
            File.WriteAllBytes(path, b);
            return path;
        }

        [Fact]
        public void FileHasNoCertPadding_AcceptsAlignedSignatureOnly()
        {
            // Fewer than 8 bytes after the DER object inside the entry pass, in PE32 and PE32+; 8
            // bytes fail, as does a file without a security directory.
            Assert.True((bool)Call("FileHasNoCertPadding", MakePe(0)));
            Assert.True((bool)Call("FileHasNoCertPadding", MakePe(7, pe32Plus: true)));
            Assert.False((bool)Call("FileHasNoCertPadding", MakePe(8)));
            Assert.False((bool)Call("FileHasNoCertPadding", MakePe(0, withCertTable: false)));

            // A zero-filled file with no PE signature, and a path that does not exist: both give
            // false without throwing.
            string notPe = Path.Combine(_folder, "plain.bin");
            File.WriteAllBytes(notPe, new byte[512]);
            Assert.False((bool)Call("FileHasNoCertPadding", notPe));
            Assert.False((bool)Call("FileHasNoCertPadding", Path.Combine(_folder, "none.exe")));
        }

        [Fact]
        public void DerObjectLength_ReadsShortAndLongForms()
        {
            // The result covers the whole object, header included: 2 + 0x45 = 71, and 4 + 0x01F4 =
            // 504.
            Assert.Equal(71L, (long)Call("DerObjectLength", new byte[] { 0x30, 0x45 }, 2));
            Assert.Equal(504L, (long)Call("DerObjectLength", new byte[] { 0x30, 0x82, 0x01, 0xF4 }, 4));
            // Zero for a tag other than SEQUENCE (0x31), the indefinite form 0x80, five length
            // bytes, or length bytes cut off by the given size.
            Assert.Equal(0L, (long)Call("DerObjectLength", new byte[] { 0x31, 0x45 }, 2));
            Assert.Equal(0L, (long)Call("DerObjectLength", new byte[] { 0x30, 0x80 }, 2));
            Assert.Equal(0L, (long)Call("DerObjectLength", new byte[] { 0x30, 0x85, 1, 2, 3, 4, 5 }, 7));
            Assert.Equal(0L, (long)Call("DerObjectLength", new byte[] { 0x30, 0x82, 0x01 }, 3));
        }

        [Fact]
        public void HostWindowFromArgs_TakesTheFirstNonZeroParentId()
        {
            // Cast to object so the string[] is one argument instead of the params array; the
            // switch matches in any case, and a parent id of 0 is skipped for the later 1234.
            Assert.Equal(new IntPtr(1234), (IntPtr)Call("HostWindowFromArgs", (object)new[] { "/onlycheck", "/PARENTID", "0", "/parentid", "1234" }));
            // A value that is not a number and a switch with no value both give IntPtr.Zero.
            Assert.Equal(IntPtr.Zero, (IntPtr)Call("HostWindowFromArgs", (object)new[] { "/parentid", "x" }));
            Assert.Equal(IntPtr.Zero, (IntPtr)Call("HostWindowFromArgs", (object)new[] { "/parentid" }));
            // Wrapped in object[] so null reaches the method as its one argument instead of as a
            // null params array.
            Assert.Equal(IntPtr.Zero, (IntPtr)Call("HostWindowFromArgs", new object[] { null }));
        }
    }
}

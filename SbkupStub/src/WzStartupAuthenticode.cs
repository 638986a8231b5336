/*
 * Checks at startup that the running executable has a valid Authenticode signature, and ends the
 * process if it does not. VerifyOrExit takes the current module path and passes it to GateThread,
 * which runs in order: the WinVerifyTrust check, a rescan of the PE certificate table for extra
 * bytes after each PKCS#7 blob, and a log of the signer certificate details. Whether revocation is
 * checked depends on a live connectivity probe, and a result saying revocation data is unavailable
 * is still accepted. Any failure goes to FailAndExit, which shows a dialog, over a window handle
 * given after /parentid when one is passed, and then exits. IsFileTrusted reuses the same trust
 * call for other files.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Microsoft.Win32;
using SbkupStub.WPFUI;
using SbkupStub.Properties;

namespace SbkupStub
{
    // Startup Authenticode verification with WINTRUST_ACTION_GENERIC_VERIFY_V2
    // against a specific file path.

    internal static class WzStartupAuthenticode
    {
        /// <summary>
        /// The OFFLINE_TRUST registry value is compared against this exact DWORD, and any other
        /// value counts as unset.
        /// </summary>
        private const uint kOfflineTrustDword = 141592653u;

        /// <summary>
        /// Process exit code passed to Environment.Exit when startup verification fails.
        /// </summary>
        private const int kExitTamper = 678490;

        /// <summary>
        /// Subkey opened under both HKLM and HKCU, in the 64-bit registry view, by
        /// ReadOfflineTrustDword.
        /// </summary>
        private const string kRegSubkeyQuavoTor = "SOFTWARE\\QuavoTor Computing\\QuavoTor";

        private const string kValueOfflineTrust = "OFFLINE_TRUST";

        /// <summary>
        /// Policy GUID passed to WinVerifyTrust: Authenticode chain and signature verification of a
        /// file.
        /// </summary>
        private static readonly Guid WINTRUST_ACTION_GENERIC_VERIFY_V2
            = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");

        private const uint WTD_UI_NONE = 2;
        private const uint WTD_REVOKE_NONE = 0;
        private const uint WTD_REVOKE_WHOLECHAIN = 1;
        private const uint WTD_CHOICE_FILE = 1;

        /// <summary>
        /// VERIFY keeps provider state in hWVTStateData so the signer can be read afterwards. A
        /// second call with CLOSE must follow to free that state.
        /// </summary>
        private const uint WTD_STATEACTION_VERIFY = 1;
        private const uint WTD_STATEACTION_CLOSE = 2;

        // http+https URL retrieval (CRL/AIA): must hit cache only (see WINTRUST_DATA.dwProvFlags).
        private const uint WTD_CACHE_ONLY_URL_RETRIEVAL = 0x00001000;

        private const int ERROR_SUCCESS = 0;

        /// <summary>
        /// Both HRESULTs mean revocation status could not be found. IsRevocationUnavailable treats
        /// them as acceptable, unlike a proven revocation or a bad signature.
        /// </summary>
        private const uint CRYPT_E_REVOCATION_OFFLINE = 0x80092013u;
        private const uint CERT_E_REVOCATION_FAILURE = 0x800B010Eu;

        /// <summary>
        /// Makes InternetCheckConnection really open a connection to the URL instead of trusting
        /// cached state.
        /// </summary>
        private const uint FLAG_ICC_FORCE_CONNECTION = 0x00000001;

        /// <summary>
        /// wCertType value of WIN_CERTIFICATE entries that hold a PKCS#7 SignedData blob. Only
        /// these entries get the trailing-byte check.
        /// </summary>
        private const ushort WIN_CERT_TYPE_PKCS_SIGNED_DATA = 0x0002;

        private const uint MB_OK = 0x00000000;
        private const uint MB_ICONERROR = 0x00000010;
        private const uint MB_TOPMOST = 0x00040000;

        [DllImport("wintrust.dll",
            EntryPoint = "WinVerifyTrust",
            ExactSpelling = true,
            SetLastError = false,
            CharSet = CharSet.Unicode)]
        private static extern int WinVerifyTrust(
            IntPtr hwnd,
            ref Guid pgActionID,
            ref WINTRUST_DATA pWVTData);

        /// <summary>
        /// Maps the hWVTStateData handle from a VERIFY call to the provider data that the signer
        /// helper below reads.
        /// </summary>
        [DllImport("wintrust.dll", EntryPoint = "WTHelperProvDataFromStateData",
            ExactSpelling = true, SetLastError = false)]
        private static extern IntPtr WTHelperProvDataFromStateData(
            IntPtr hStateData);

        [DllImport("wintrust.dll", EntryPoint = "WTHelperGetProvSignerFromChain",
            ExactSpelling = true, SetLastError = false)]
        private static extern IntPtr WTHelperGetProvSignerFromChain(
            IntPtr pProvData,
            uint idxSigner,
            [MarshalAs(UnmanagedType.Bool)] bool fCounterSigner,
            uint idxCounterSigner);

        /// <summary>
        /// Field order and widths must match the native WINTRUST_FILE_INFO. cbStruct is filled from
        /// Marshal.SizeOf so the native side can check the version.
        /// </summary>
        private struct WINTRUST_FILE_INFO
        {
            public uint cbStruct;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pcwszFilePath;
            public IntPtr hFile;
            public IntPtr pgKnownSubject;
        }

        /// <summary>
        /// Sequential layout matching the native WINTRUST_DATA. pFile points to unmanaged memory
        /// holding a marshaled WINTRUST_FILE_INFO, and hWVTStateData is written back by the VERIFY
        /// call.
        /// </summary>
        private struct WINTRUST_DATA
        {
            public uint cbStruct;
            public IntPtr pPolicyCallbackData;
            public IntPtr pSIPClientData;
            public uint dwUIChoice;
            public uint fdwRevocationChecks;
            public uint dwUnionChoice;
            public IntPtr pFile;
            public uint dwStateAction;
            public IntPtr hWVTStateData;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pwszURLReference;
            public uint dwProvFlags;
            public uint dwUIContext;
            public IntPtr pSignatureSettings;
        }

        /// <summary>
        /// Only a prefix of the native CRYPT_PROVIDER_SGNR is declared. It is read-only, through
        /// PtrToStructure, to reach sftVerifyAsOf.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct CRYPT_PROVIDER_SGNR
        {
            public uint cbStruct;
            public FILETIME sftVerifyAsOf;
            public uint csCertChain;
            public IntPtr pasCertChain;
            public uint dwSignerType;
            public IntPtr psSigner;
            public uint dwError;
            public uint csCounterSigners;
            public IntPtr pasCounterSigners;
            public IntPtr pChainContext;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct FILETIME
        {
            public uint dwLowDateTime;
            public uint dwHighDateTime;
        }

        /// <summary>
        /// Windows Internet (WinINet) imports used only by IsLikelyOnline to decide whether online
        /// revocation checks are worth trying.
        /// </summary>
        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool InternetGetConnectedState(out uint lpdwFlags, uint dwReserved);

        [DllImport("wininet.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool InternetCheckConnection(string lpszUrl, uint dwFlags, uint dwReserved);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int MessageBoxW(IntPtr hWnd, string text, string caption, uint type);

        [DllImport("user32.dll")]
        private static extern bool IsWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool IsWindowEnabled(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool EnableWindow(IntPtr hWnd, bool bEnable);

        // Exits on failure after a best-effort tamper dialog.
        public static void VerifyOrExit(string[] args)
        {
            // If the module path can't be read, null goes on to GateThread. The trust call then
            // fails and the process exits through FailAndExit.
            string targetPath;
            try
            {
                targetPath = Process.GetCurrentProcess().MainModule.FileName;
            }
            catch
            {
                targetPath = null;
            }

            GateThread(targetPath, args);
        }

        // WinVerifyTrust on another file, such as a downloaded package. The PE certificate-table
        // check doesn't apply, since an .msi has no such table.
        public static bool IsFileTrusted(string path)
        {
            // Any exception, such as a marshaling failure, yields false, so callers only ever see
            // a true result from a completed trust call.
            try
            {
                string signingTime;
                // Revocation is checked across the whole chain only when a connection test passes.
                // Otherwise it is skipped so an offline machine can still accept a validly signed
                // file.
                int status = WinVerifyTrustFile(path, IsLikelyOnline() ? WTD_REVOKE_WHOLECHAIN : WTD_REVOKE_NONE, out signingTime);
                return status == ERROR_SUCCESS || IsRevocationUnavailable(status);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Runs on the caller's thread. FailAndExit never returns, so each later step runs only
        /// when every earlier check has passed.
        /// </summary>
        private static void GateThread(string path, string[] args)
        {
            bool wantRevocation = IsLikelyOnline();
            // The registry value is read on every startup. Its only use is inside the
            // revocationMode expression below.
            bool offlineTrustSkipRevocation = ReadOfflineTrustDword() == kOfflineTrustDword;

            // Offline trust only relaxes revocation; the signature itself is always verified.
            uint revocationMode = (wantRevocation && !(offlineTrustSkipRevocation && !wantRevocation))
                ? WTD_REVOKE_WHOLECHAIN
                : WTD_REVOKE_NONE;

            int status;
            string signingTime;
            try
            {
                status = WinVerifyTrustFile(path, revocationMode, out signingTime);
            }
            catch
            {
                // A thrown exception is mapped to E_FAIL, which is neither success nor
                // revocation-unavailable, so the process exits below.
                status = unchecked((int)0x80004005);
                signingTime = string.Empty;
            }

            if (status != ERROR_SUCCESS && !IsRevocationUnavailable(status))
            {
                FailAndExit(Resources.STARTUP_VERIFY_FAILED, args);
            }

            // WinVerifyTrust alone accepts some bytes appended after the signature, so the
            // certificate table is also parsed here. The parse is retried briefly in case the file
            // can't be read at first.
            if (!FileHasNoCertPaddingWithRetry(path))
            {
                FailAndExit(Resources.STARTUP_VERIFY_FAILED, args);
            }

            // Reached only on success. Logging itself never blocks startup.
            AuditCertVerification(path, signingTime);
        }

        /// <summary>
        /// Reads the leaf signing certificate from the file's Authenticode blob. Any failure leaves
        /// the fields empty, but the audit call still happens with what was collected.
        /// </summary>
        private static void AuditCertVerification(string path, string signingTime)
        {
            string subject = string.Empty;
            string issuer = string.Empty;
            string serial = string.Empty;
            string notBefore = string.Empty;
            string notAfter = string.Empty;
            try
            {
                using (var cert = new X509Certificate2(
                    X509Certificate.CreateFromSignedFile(path)))
                {
                    // The false/true flag picks the subject or the issuer simple name.
                    subject = cert.GetNameInfo(X509NameType.SimpleName, false) ?? string.Empty;
                    issuer = cert.GetNameInfo(X509NameType.SimpleName, true) ?? string.Empty;
                    serial = cert.SerialNumber ?? string.Empty;
                    notBefore = FormatUtc(cert.NotBefore);
                    notAfter = FormatUtc(cert.NotAfter);
                }
            }
            catch
            {
            }

            WzFileAuditEtw.WzAuditCertVerified(
                path, subject, issuer, serial, signingTime, notBefore, notAfter);
        }

        /// <summary>
        /// Converts to UTC and formats with the invariant culture, so logged timestamps read the
        /// same on every locale, e.g. "2021-03-04 05:06:07 UTC".
        /// </summary>
        private static string FormatUtc(System.DateTime dt)
        {
            return dt.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss 'UTC'", CultureInfo.InvariantCulture);
        }

        private static bool IsRevocationUnavailable(int status)
        {
            // WinVerifyTrust returns the HRESULT as a signed int. Casting it to uint lets it
            // compare with the hex constants, e.g. -2146885613 becomes 0x80092013.
            uint u = unchecked((uint)status);
            return u == CRYPT_E_REVOCATION_OFFLINE
                   || u == CERT_E_REVOCATION_FAILURE;
        }

        /// <summary>
        /// Up to four reads spaced 150 ms apart, for a worst case of about 600 ms. Any single clean
        /// parse returns true at once.
        /// </summary>
        private static bool FileHasNoCertPaddingWithRetry(string path)
        {
            for (int attempt = 0; attempt < 4; attempt++)
            {
                if (FileHasNoCertPadding(path))
                {
                    return true;
                }

                Thread.Sleep(150);
            }

            return false;
        }

        /// <summary>
        /// HKLM is read before HKCU, and the first REG_DWORD found wins. A missing key, a non-DWORD
        /// value or an access error falls through to the next hive, and finally to 0.
        /// </summary>
        private static uint ReadOfflineTrustDword()
        {
            foreach (var hive in new[] { RegistryHive.LocalMachine, RegistryHive.CurrentUser })
            {
                try
                {
                    using (var b = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64))
                    using (var key = b.OpenSubKey(kRegSubkeyQuavoTor))
                    {
                        if (key == null)
                        {
                            continue;
                        }

                        object v = key.GetValue(kValueOfflineTrust);
                        if (v is int)
                        {
                            // REG_DWORD comes back as a boxed int. An unchecked cast keeps the bit
                            // pattern for values above int.MaxValue.
                            return unchecked((uint)(int)v);
                        }
                    }
                }
                catch
                {
                }
            }

            return 0;
        }

        /// <summary>
        /// Only a cheap guess. The API first says whether any connection is configured, then two
        /// forced requests to public connectivity-check endpoints must succeed. Any error counts as
        /// offline.
        /// </summary>
        private static bool IsLikelyOnline()
        {
            try
            {
                uint flags;
                if (!InternetGetConnectedState(out flags, 0))
                {
                    return false;
                }

                if (InternetCheckConnection(
                        "http://www.msftconnecttest.com/connecttest.txt",
                        FLAG_ICC_FORCE_CONNECTION,
                        0))
                {
                    return true;
                }

                if (InternetCheckConnection(
                        "http://connectivitycheck.gstatic.com/generate_204",
                        FLAG_ICC_FORCE_CONNECTION,
                        0))
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        // Returns raw HRESULT; 0 == success.
        private static int WinVerifyTrustFile(string filePath, uint revocation, out string signingTime)
        {
            // The path string is marshaled as an unmanaged LPWStr inside StructureToPtr. The
            // finally block must run DestroyStructure before FreeHGlobal to release that string as
            // well as the block.
            var fileInfo = new WINTRUST_FILE_INFO
            {
                cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)),
                pcwszFilePath = filePath,
                hFile = IntPtr.Zero,
                pgKnownSubject = IntPtr.Zero,
            };

            IntPtr fileInfoPtr = Marshal.AllocHGlobal(
                Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)));
            Marshal.StructureToPtr(fileInfo, fileInfoPtr, false);

            var data = new WINTRUST_DATA
            {
                cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA)),
                dwUIChoice = WTD_UI_NONE,
                fdwRevocationChecks = revocation,
                dwUnionChoice = WTD_CHOICE_FILE,
                pFile = fileInfoPtr,
                dwStateAction = WTD_STATEACTION_VERIFY,
                dwProvFlags = WTD_CACHE_ONLY_URL_RETRIEVAL,
            };

            Guid action = WINTRUST_ACTION_GENERIC_VERIFY_V2;
            signingTime = string.Empty;

            try
            {
                int hr = WinVerifyTrust(IntPtr.Zero, ref action, ref data);
                // The signing time has to be read while the state is still open. After the CLOSE
                // call below, hWVTStateData is no longer valid.
                signingTime = GetVerifiedSigningTime(data.hWVTStateData);
                data.dwStateAction = WTD_STATEACTION_CLOSE;
                // The CLOSE result is ignored. The status from the VERIFY call is what gets
                // returned.
                WinVerifyTrust(IntPtr.Zero, ref action, ref data);
                return hr;
            }
            finally
            {
                Marshal.DestroyStructure(fileInfoPtr, typeof(WINTRUST_FILE_INFO));
                Marshal.FreeHGlobal(fileInfoPtr);
            }
        }

        /// <summary>
        /// Returns the UTC time WinVerifyTrust verified the signature as of, formatted by
        /// FormatUtc. It returns an empty string if the state, provider, signer or time is missing,
        /// or if anything throws.
        /// </summary>
        private static string GetVerifiedSigningTime(IntPtr stateData)
        {
            if (stateData == IntPtr.Zero)
            {
                return string.Empty;
            }

            try
            {
                IntPtr prov = WTHelperProvDataFromStateData(stateData);
                if (prov == IntPtr.Zero)
                {
                    return string.Empty;
                }

                // Asks for counter-signer 0 of signer 0. With no timestamp counter-signature the
                // helper returns null and the result is empty.
                IntPtr signerPtr = WTHelperGetProvSignerFromChain(prov, 0, true, 0);
                if (signerPtr == IntPtr.Zero)
                {
                    return string.Empty;
                }

                var signer = (CRYPT_PROVIDER_SGNR)Marshal.PtrToStructure(
                    signerPtr, typeof(CRYPT_PROVIDER_SGNR));

                // Joins the two 32-bit FILETIME halves into 100-ns ticks since 1601. Zero means no
                // time was recorded.
                long fileTime = ((long)signer.sftVerifyAsOf.dwHighDateTime << 32)
                                | signer.sftVerifyAsOf.dwLowDateTime;
                if (fileTime == 0)
                {
                    return string.Empty;
                }

                return FormatUtc(DateTime.FromFileTimeUtc(fileTime));
            }
            catch
            {
                return string.Empty;
            }
        }

        // DER-encoded PKCS#7 messages are a strict TLV, so the declared total
        // length tells how many bytes of the blob are really used.
        private static long DerObjectLength(byte[] p, int n)
        {
            // Returns 0 for anything that isn't a SEQUENCE tag with a readable length, and the
            // caller treats 0 as a failure. For example, 30 45 ... gives the short form: 2 + 0x45
            // = 71 bytes.
            if (p == null || n < 2)
            {
                return 0;
            }

            if (p[0] != 0x30)
            {
                return 0;
            }

            byte first = p[1];
            if (first < 0x80)
            {
                return 2L + first;
            }

            // Long form: the low 7 bits count the length bytes that follow. For example, 30 82 12
            // 34 means lenBytes = 2 and len = 0x1234 = 4660, so the result is 2 + 2 + 4660 = 4664.
            // Indefinite length (0x80) and more than 4 length bytes are rejected.
            int lenBytes = first & 0x7F;
            if (lenBytes == 0 || lenBytes > 4 || n < 2 + lenBytes)
            {
                return 0;
            }

            long len = 0;
            for (int i = 0; i < lenBytes; i++)
            {
                len = (len << 8) | p[2 + i];
            }

            return 2L + lenBytes + len;
        }

        /// <summary>
        /// Returns true only when the PE certificate table holds 1 to 16 well-formed
        /// WIN_CERTIFICATE entries. Each PKCS#7 entry in it must end within 7 bytes of its DER
        /// length. Any parse, bound or read failure returns false.
        /// </summary>
        private static bool FileHasNoCertPadding(string path)
        {
            try
            {
                byte[] b = System.IO.File.ReadAllBytes(path);
                if (b.Length < 64)
                {
                    return false;
                }

                // Offset 60 of the DOS header holds e_lfanew, the file offset of the "PE\0\0"
                // signature. The 24-byte bound covers the signature, the COFF header and the
                // optional-header magic read below.
                int e_lfanew = BitConverter.ToInt32(b, 60);
                if (e_lfanew < 0 || e_lfanew + 24 > b.Length)
                {
                    return false;
                }

                if (b[e_lfanew] != 0x50 || b[e_lfanew + 1] != 0x45
                    || b[e_lfanew + 2] != 0 || b[e_lfanew + 3] != 0)
                {
                    return false;
                }

                int coffOffset = e_lfanew + 4;
                ushort optMagic = BitConverter.ToUInt16(b, coffOffset + 20);
                // The optional header starts 20 bytes after the COFF header. Its data directories
                // begin at offset 112 for PE32+ (magic 0x20B) and 96 otherwise, and the security
                // entry is index 4, at 8 bytes each. For example, with e_lfanew = 0x80 the entry
                // sits at 132 + 20 + 112 + 32 = 296 for PE32+, and 280 for PE32.
                int dataDirOffset = coffOffset + 20
                                    + (optMagic == 0x020B ? 112 : 96)
                                    + 32 /* data dir 4 */;
                if (dataDirOffset + 8 > b.Length)
                {
                    return false;
                }

                // The security directory holds a raw file offset, not an RVA, so it indexes the
                // byte array directly.
                uint certOffset = BitConverter.ToUInt32(b, dataDirOffset);
                uint certSize = BitConverter.ToUInt32(b, dataDirOffset + 4);

                // A file with no certificate table fails this check, even when WinVerifyTrust
                // accepted it.
                if (certOffset == 0 || certSize == 0)
                {
                    return false;
                }

                // Bound-check the SIZED CERT REGION.
                if ((long)certOffset + certSize > b.Length)
                {
                    return false;
                }

                // Walk the WIN_CERTIFICATE chain (entries aligned to 8) and reject any
                // PKCS entry with more than 7 bytes after its DER SEQUENCE.
                int found = 0;
                long entryOffset = certOffset;
                long End = (long)certOffset + certSize;
                while (entryOffset + 8 <= End)
                {
                    // Each entry starts with dwLength (4 bytes) and wRevision (2 bytes), then
                    // wCertType. dwLength includes that 8-byte header.
                    uint dwLength = BitConverter.ToUInt32(b, (int)entryOffset);
                    ushort wCertType = BitConverter.ToUInt16(b, (int)entryOffset + 6);

                    if (dwLength < 8 || entryOffset + dwLength > End)
                    {
                        return false;
                    }

                    if (wCertType == WIN_CERT_TYPE_PKCS_SIGNED_DATA)
                    {
                        int certBytes = (int)dwLength - 8;
                        byte[] cert = new byte[certBytes];
                        Array.Copy(b, (int)entryOffset + 8, cert, 0, certBytes);

                        long keep = DerObjectLength(cert, certBytes);
                        if (keep <= 0 || keep > certBytes)
                        {
                            return false;
                        }

                        // Up to 7 trailing bytes are allowed as alignment slack. For example,
                        // dwLength 4680 gives certBytes 4672; with a DER length of 4664 that
                        // leaves 8 extra bytes, so the entry is rejected, while 4666 would leave 6
                        // and pass.
                        if ((certBytes - keep) > 7)
                        {
                            return false;
                        }
                    }

                    found++;
                    // Counts all entries, not just PKCS ones. More than 16 fails the check, which
                    // also bounds the walk.
                    if (found > 16) { return false; }

                    // Rounds up to the next multiple of 8. For example, dwLength 1234 advances by
                    // 1240.
                    entryOffset += ((dwLength + 7u) & ~7u);
                }

                return found >= 1;
            }
            catch
            {
                return false;
            }
        }

        // Tampered binary: modal dialog on the host window, then terminate.
        private static void FailAndExit(string message, string[] args)
        {
            // A handle from the command line is kept only if it still names a live window.
            // Otherwise the dialog is shown without an owner.
            IntPtr host = HostWindowFromArgs(args);
            if (host != IntPtr.Zero && !IsWindow(host))
            {
                host = IntPtr.Zero;
            }

            bool disabledHost = false;
            try
            {
                if (host != IntPtr.Zero && IsWindowEnabled(host))
                {
                    // Disabling the owner makes the dialog behave modally over a window in another
                    // process. The finally block re-enables it even if the dialog throws.
                    EnableWindow(host, false);
                    disabledHost = true;
                }

                ShowDialogSafely(message, host);
            }
            finally
            {
                if (disabledHost)
                {
                    try
                    {
                        EnableWindow(host, true);
                    }
                    catch
                    {
                    }
                }
            }

            try
            {
                System.Windows.Application app = System.Windows.Application.Current;
                if (app != null)
                {
                    // Queues a WPF shutdown when an application exists. Environment.Exit below
                    // ends the process either way, with kExitTamper as the exit code.
                    app.Dispatcher.BeginInvoke((Action)(() => app.Shutdown()));
                }
            }
            catch
            {
            }

            Environment.Exit(kExitTamper);
        }

        /// <summary>
        /// Tries FlatMessageBox through the current WPF dispatcher first. Without one, it creates a
        /// temporary Application on its own STA thread. Any failure on either path falls back to a
        /// native MessageBoxW, and errors from that are swallowed.
        /// </summary>
        private static void ShowDialogSafely(string message, IntPtr host)
        {
            try
            {
                var app = System.Windows.Application.Current;
                if (app != null)
                {
                    app.Dispatcher.Invoke((Action)(() => ShowFlat(message, host)));
                    return;
                }

                Exception staErr = null;
                // WPF windows need an STA thread. Join blocks until the dialog closes, and an
                // exception caught on that thread is rethrown here to reach the MessageBoxW
                // fallback.
                Thread t = new Thread(() =>
                {
                    try
                    {
                        // OnExplicitShutdown and an invisible zero-size MainWindow give the dialog
                        // an Application context without showing anything else or closing early.
                        var tmpApp = new System.Windows.Application
                        {
                            ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown,
                            MainWindow = new System.Windows.Window
                            {
                                Width = 0,
                                Height = 0,
                                ShowInTaskbar = false,
                                WindowStyle = System.Windows.WindowStyle.None,
                                Opacity = 0,
                            },
                        };

                        ShowFlat(message, host);
                    }
                    catch (Exception e)
                    {
                        staErr = e;
                    }
                });
                t.SetApartmentState(ApartmentState.STA);
                t.IsBackground = true;
                t.Start();
                t.Join();
                if (staErr != null)
                {
                    throw staErr;
                }
            }
            catch
            {
                try
                {
                    MessageBoxW(host, message, "QuavoTor",
                        MB_OK | MB_ICONERROR | MB_TOPMOST);
                }
                catch
                {
                }
            }
        }

        private static void ShowFlat(string message, IntPtr host)
        {
            // Converts the system warning icon handle to a WPF BitmapSource for FlatMessageBox.
            System.Windows.Media.Imaging.BitmapSource icon = System.Windows.Interop.Imaging
                .CreateBitmapSourceFromHIcon(
                    System.Drawing.SystemIcons.Warning.Handle,
                    System.Windows.Int32Rect.Empty,
                    System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

            FlatMessageBox.ShowDialog(
                host,
                message,
                icon,
                "OK",
                null,
                false);
        }

        /// <summary>
        /// Looks case-insensitively for "/parentid" followed by a nonzero decimal handle. An
        /// unparsable or zero value doesn't stop the scan, so a later valid pair still wins, and
        /// the result is IntPtr.Zero if none is found.
        /// </summary>
        private static IntPtr HostWindowFromArgs(string[] args)
        {
            if (args == null)
            {
                return IntPtr.Zero;
            }

            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    if (string.Compare(args[i], "/parentid", true) != 0 || i + 1 >= args.Length)
                    {
                        continue;
                    }

                    long h;
                    if (long.TryParse(args[i + 1], out h) && h != 0)
                    {
                        return new IntPtr(h);
                    }
                }
            }
            catch
            {
            }

            return IntPtr.Zero;
        }
    }
}

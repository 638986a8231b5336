using System.Diagnostics.Tracing;

namespace SbkupStub
{
    /// <summary>
    /// File audit events written through ETW, when the auditing policy is on. With auditing off
    /// no event source exists and nothing is written.
    /// </summary>
    internal static class WzFileAuditEtw
    {
        private static FileAuditEventSource _eventSource;

        public static void WzAuditEtwInit(bool auditingAllowed)
        {
            if (auditingAllowed && _eventSource == null)
            {
                _eventSource = new FileAuditEventSource();
            }
        }

        public static void WzAuditEtwShutdown()
        {
            FileAuditEventSource eventSource = _eventSource;
            _eventSource = null;
            eventSource?.Dispose();
        }

        public static void WzAuditCertVerified(string path, string subject, string issuer, string serial, string signingTime, string notBefore, string notAfter)
        {
            _eventSource?.CertVerified(path, subject, issuer, serial, signingTime, notBefore, notAfter);
        }

        [EventSource(Name = "QuavoTor-FileAudit")]
        internal sealed class FileAuditEventSource : EventSource
        {
            [Event(1, Level = EventLevel.Informational, Message = "Signature verified: {0}")]
            public void CertVerified(string path, string subject, string issuer, string serial, string signingTime, string notBefore, string notAfter)
            {
                WriteEvent(1, path, subject, issuer, serial, signingTime, notBefore, notAfter);
            }
        }
    }
}

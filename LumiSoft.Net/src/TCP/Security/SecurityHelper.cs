/*
 * Holds shared TLS settings: a revocation-check flag fixed to true and a static protocol set that
 * starts at TLS 1.2.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Security.Authentication;

namespace LumiSoft.Net.TCP.Security
{
    public static class SecurityHelper
    {
        public const Boolean CheckCertificateRevocation = true;
        /// <summary>
        /// Gets or sets enabled security protocols.
        /// </summary>
        public static SslProtocols EnabledProtocols = SslProtocols.Tls12;
    }
}

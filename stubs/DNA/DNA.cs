// Stand-in for the licence library DNA.DLL, a client of a licence server that can't be reached
// here: it always refuses. Nothing reports the product activated or on trial, every query,
// validation, reactivation and deactivation is refused, and no parameter has a value.
using System;
using System.IO;
using System.Security.Cryptography;

namespace softworkz
{
    public static class DNA
    {
        public enum SERVER_RETURN
        {
            REFUSED = -1,
            INVALID_PASSWORD = 1,
            USED_PASSWORD = 2
        }

        /// <summary>
        /// The upper-case hex MD5 of the file, or "" when it is missing.
        /// </summary>
        public static string MD5File(string fileName)
        {
            if (!File.Exists(fileName))
                return "";
            using (MD5 md5 = MD5.Create())
            using (FileStream file = File.OpenRead(fileName))
                return BitConverter.ToString(md5.ComputeHash(file)).Replace("-", "");
        }

        public static int DNA_ProtectionOK(string productKey, int queryMode, int dialogMode) => (int)SERVER_RETURN.REFUSED;

        public static int DNA_Query(string productKey, string activationCode) => (int)SERVER_RETURN.REFUSED;

        public static int DNA_Validate(string productKey, string activationCode, string email, string password) => (int)SERVER_RETURN.REFUSED;

        public static int DNA_Reactivate(string productKey, string activationCode, string password, string newPassword) => (int)SERVER_RETURN.REFUSED;

        public static int DNA_Deactivate(string productKey, string password) => (int)SERVER_RETURN.REFUSED;

        public static int DNA_SendPassword(string productKey, string activationCode) => (int)SERVER_RETURN.REFUSED;

        public static string DNA_Param(string name) => "";
    }
}

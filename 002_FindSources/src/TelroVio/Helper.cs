/*
 * Static string helpers for NDI source names of the form "name (detail)". They trim the bracketed
 * part, build a matching comms name, compare hosts and classify names by case-insensitive keyword
 * matches. The class also strips a port from an "address:port" string and parses a lowercase
 * "true" flag.
 */
using NewTek;
using NewTek.NDI;
using NewTek.NDI.WPF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using TelroVio.Properties;

namespace TelroVio
{
    public static class Helper
    {
        readonly static string meldeFen = "meldefen";
        readonly static string hdmi = "hdmi";
        readonly static string sdi = "sdi";
        readonly static string cam = "cam";
        readonly static string auto = "auto";
        readonly static string comms = "comms";
        readonly static string commsReturn = "comms_return";
        public static readonly short portNum = 8080;
        public const string meldeFenHostStartName = "_meldefen";

        /// <summary>
        /// Example: "HOST (Cam 1)" gives "HOST"; a name with no '(' or with '(' as its first
        /// character is returned unchanged.
        /// </summary>
        public static string trimNdiSourceName(string ndiSourceName)
        {
            string mainSourceNameNoIp = ndiSourceName;
            // get the index of the opening parenthesis
            int opening_ = ndiSourceName.IndexOf('(');
            if (opening_ > 0)
            {
                mainSourceNameNoIp = ndiSourceName.Remove(opening_);
                mainSourceNameNoIp = mainSourceNameNoIp.TrimEnd(' ', '\t');
            }
            return mainSourceNameNoIp;
        }

        public static string GetIpAddressFromAddrPort(string addrPort)
        {
            // take away the port
            string ipAddress = addrPort;
            int pos = ipAddress.IndexOf(':');
            if (pos > 0)
            {
                ipAddress = ipAddress.Remove(pos);
            }
            return ipAddress;
        }

        /// <summary>
        /// Unlike trimNdiSourceName, this needs a '(' in the name: IndexOf returns -1 otherwise and
        /// Remove throws ArgumentOutOfRangeException. The result is trimmed at both ends.
        /// </summary>
        public static string GetHostName(string ndiSourceName)
        {
            return ndiSourceName.Remove(ndiSourceName.IndexOf("(")).Trim();
        }

        /// <summary>
        /// Keeps everything before the first '(', including any trailing space, so "HOST (Main)"
        /// becomes "HOST (COMMS)"; the name must contain '('.
        /// </summary>
        public static string GetCommsSource(string ndiSourceName)
        {
            int startPos = ndiSourceName.IndexOf('(');
            string ret = ndiSourceName.Remove(startPos);
            ret += "(COMMS)";
            return ret;
        }

        /// <summary>
        /// Exact, case-sensitive match: only "true" yields true, while "True", null or anything
        /// else yields false.
        /// </summary>
        public static bool convertFromBooleanString(string booleanString)
        {
            bool result = false;
            if (booleanString == "true")
            {
                result = true;
            }
            return result;
        }
        public static bool IsMyMic(string ndiSourceName)
        {
            return ndiSourceName.ToLower().Contains(commsReturn);
        }

        public static bool IsMeldeFenComms(string ndiSourceName)
        {
            return (ndiSourceName.ToLower().Contains(meldeFen) && ndiSourceName.ToLower().Contains(comms));
        }

        public static bool IsMeldeFen(string ndiSourceName)
        {
            // True if the lowercased name contains any of the five keywords; the non-short-circuit
            // | evaluates every test, and "comms" on its own does not count.
            return ((ndiSourceName.ToLower().Contains(meldeFen)) | (ndiSourceName.ToLower().Contains(hdmi)) | (ndiSourceName.ToLower().Contains(sdi)) | (ndiSourceName.ToLower().Contains(cam)) | (ndiSourceName.ToLower().Contains(auto)));
        }

        /// <summary>
        /// Host names are compared case-insensitively after trimming, which requires both names to
        /// contain '('.
        /// </summary>
        public static bool IsSameHost(string mainSource, string commSource)
        {
            return GetHostName(mainSource).ToLower().Equals(GetHostName(commSource).ToLower());
        }
    }
}

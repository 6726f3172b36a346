/*
 * Holds static licensing values and helpers built on the DNA library: the product key, regex
 * patterns for codes, passwords and e-mail addresses, a check of the DNA.DLL file's MD5, a
 * protection-status query, and a dialog flow that collects a code and queries it. An instance
 * method marshals a code onto the UI thread and stores it in a shared static field.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.ServiceProcess;
using System.ServiceModel;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Xml.XPath;
using NewTek;
using NewTek.NDI;
using System.Collections.Concurrent;

namespace HelloWorld
{
    public class HWorld
    {
        private static String activationCode = null;
        /// <summary>
        /// Expected MD5 of DNA.DLL, compared by exact, case-sensitive string equality with the
        /// library's MD5File result.
        /// </summary>
        private static string unShuffledMD5 = "2ADA5016FE0853FEDEA4838B387A4C18";
        public static string ProductKey = "PRODUCT-KEY-PLACEHOLDER";
        /// <summary>
        /// Accepts 1 to 50 characters drawn from letters, digits, hyphen, plus and underscore,
        /// anchored at both ends.
        /// </summary>
        public static string regex_code_string = @"^([a-zA-Z0-9-+_]{1,50})$";
        /// <summary>
        /// Requires 8 to 16 characters in total, at least one uppercase and one lowercase letter,
        /// and at least one digit or non-word character; the string must not start with a period or
        /// newline.
        /// </summary>
        public static string regex_password_string = @"(?=^.{8,16}$)((?=.*\d)|(?=.*\W+))(?![.\n])(?=.*[A-Z])(?=.*[a-z]).*$";
        public static string regex_email_string = @"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*";

        /// <summary>
        /// Looks for the file in the application's startup folder; returns 4 with an error box when
        /// the hash is empty or differs from the stored value, and 0 when it matches.
        /// </summary>
        public static int DNA_MD5_Check()
        {
            string titan = softworkz.DNA.MD5File(System.Windows.Forms.Application.StartupPath + "\\DNA.DLL");
            if (titan == "")
            {
                System.Windows.Forms.MessageBox.Show("DNA.DLL file was not found.", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return 4;

            }
            else if (titan != unShuffledMD5)
            {
                System.Windows.Forms.MessageBox.Show("DNA.DLL file does not exist.", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return 4;
            }
            return 0;
        }

        public static int DNA_ProtectionOK_API()
        {
            int m_QM = 1;
            int m_DM = 0;
            // Passes the fixed values 1 and 0 with the product key and returns the library's
            // status code unchanged.
            return softworkz.DNA.DNA_ProtectionOK(ProductKey,m_QM, m_DM);
        }

        /// <summary>
        /// Shows the TForm_AC dialog modally; its ResponseText is queried only when the dialog
        /// returns true, otherwise 0 is returned.
        /// </summary>
        public static int DNA_ProtectionOK_SOURCE(FindSources.MainWindow main)
        {
            string code = null;

            int result = 0;
            FindSources.TForm_AC groups = new FindSources.TForm_AC(main);
            if (groups.ShowDialog() == true)
            {
                code = groups.ResponseText as string;
                result = softworkz.DNA.DNA_Query(HWorld.ProductKey, code);
            }
            return result;
         }


        private delegate void SelectMainSourceDelegate(string sourceName);

        /// <summary>
        /// Dispatcher.Invoke is synchronous, so the static activationCode is already set when this
        /// method returns, whichever thread calls it.
        /// </summary>
        public void SelectActivationCode(string sourceName)
        {
            // the function is called on the Dispatcher so that it is invoked on the main GUI thread.
        
           SelectMainSourceDelegate del = new SelectMainSourceDelegate(SelectMainSource);
            System.Windows.Application.Current.Dispatcher.Invoke(del, sourceName);
        }

        private void SelectMainSource(string sourceName)
        {
            activationCode = sourceName;
        }
    

    }
}

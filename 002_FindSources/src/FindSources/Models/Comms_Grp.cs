/*
 * Holds six group identifier strings in one mutable object. The constructor assigns them through
 * the public properties. Each property is a plain get/set over its own backing field, with no
 * validation or change notification.
 */
using System.IO.Ports;

namespace FindSources.Models
{
    public class Comms_Grp
    {
        /// <summary>
        /// Arguments map by position onto GrpID_0 through GrpID_5. All six are strings, so swapped
        /// arguments compile without error. Null, empty or duplicate IDs are stored exactly as
        /// given.
        /// </summary>
        public Comms_Grp(string grpID_0, string grpID_1, string grpID_2, string grpID_3, string grpID_4, string grpID_5)
        {
            GrpID_0 = grpID_0;
            GrpID_1 = grpID_1;
            GrpID_2 = grpID_2;
            GrpID_3 = grpID_3;
            GrpID_4 = grpID_4;
            GrpID_5 = grpID_5;
        }

        /// <summary>
        /// These backing fields are read and written only through the matching properties below.
        /// </summary>
        private string grpID_0;
        private string grpID_1;
        private string grpID_2;
        private string grpID_3;
        private string grpID_4;
        private string grpID_5;

        public string GrpID_0
     
        {
            get => grpID_0;
            set => grpID_0 = value;
        }

        public string GrpID_1
        
        {
            get => grpID_1;
            set => grpID_1 = value;
        }
      
        public string GrpID_2
       
        {
            get => grpID_2;
            set => grpID_2 = value;
        }
       
        public string GrpID_3
        {
            get => grpID_3;
            set => grpID_3 = value;
        }
        
        public string GrpID_4
       
        {
            get => grpID_4;
            set => grpID_4 = value;
        }       
        public string GrpID_5

        {
            get => grpID_5;
            set => grpID_5 = value;
        }





    }
}

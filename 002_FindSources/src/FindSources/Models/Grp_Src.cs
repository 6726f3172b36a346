/*
 * Bundles the comms and video name, IP and EN strings with six group identifiers in one mutable
 * record. The constructor copies its twelve arguments into properties of the same names. Each
 * property is a bare get/set over a private field, with no checks, so the object holds exactly
 * what the caller supplies.
 */
using NAudio.SoundFont;

namespace FindSources.Models
{
    public class Grp_Src
    {
        /// <summary>
        /// Order matters: comms SN, IP and EN come first, then video SN, IP and EN, then groups 0
        /// to 5. All twelve parameters are strings, so a misplaced argument is not caught at
        /// compile time.
        /// </summary>
        public Grp_Src(string commsSN, string commsIP, string commsEN, string videoSN, string videoIP,string videoEN, string grpID_0, string grpID_1, string grpID_2, string grpID_3, string grpID_4, string grpID_5)
        {
            CommsSN = commsSN;
            CommsIP = commsIP;
            CommsEN = commsEN;
            VideoSN = videoSN;
            VideoIP = videoIP;
            VideoEN = videoEN;
            GrpID_0 = grpID_0;
            GrpID_1 = grpID_1;
            GrpID_2 = grpID_2;
            GrpID_3 = grpID_3;
            GrpID_4 = grpID_4;
            GrpID_5 = grpID_5;
        }

        /// <summary>
        /// One backing field for each property. The six grpID fields follow the same pattern as in
        /// Comms_Grp, but the two types are separate and share no code.
        /// </summary>
        private string commsSN;
        private string commsIP;
        private string commsEN;
        private string videoSN;
        private string videoIP;
        private string videoEN;
        private string grpID_0;
        private string grpID_1;
        private string grpID_2;
        private string grpID_3;
        private string grpID_4;
        private string grpID_5;



        /// <summary>
        /// The comms properties and the video properties are independent; setting one does not
        /// change the other.
        /// </summary>
        public string CommsSN

        {
            get => commsSN;
            set => commsSN = value;
        }

        public string CommsIP
        
        {
            get => commsIP;
            set => commsIP = value;
        }
        
        public string CommsEN

        {
            get => commsEN;
            set => commsEN = value;
        }
        
        public string VideoSN
        
        {
            get => videoSN;
            set => videoSN = value;
        }
        
        public string VideoIP
        
        {
            get => videoIP;
            set => videoIP = value;
        }
         
        public string VideoEN
        
        {
            get => videoEN;
            set => videoEN = value;
        }

        /// <summary>
        /// GrpID_0 to GrpID_5 accept null or duplicate values; nothing here checks whether two
        /// slots name the same group.
        /// </summary>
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

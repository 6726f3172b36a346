/*
 * Records a group ID, a name and an availability flag in one mutable object, with plain get/set
 * properties over private fields.
 */
namespace FindSources.Models
{
    public class Update_Grp
    {
        public Update_Grp(string grpID, string name, bool isavail)
        {
            GrpID = grpID;
            Name = name;
            Isavail = isavail;
        }

        private string grpID;
        private string name;
        private bool isavail;

        public string GrpID
       
        {
            get => grpID;
            set => grpID = value;
        }
        
        public string Name
       
        {
            get => name;
            set => name = value;
        }
        
        /// <summary>
        /// The flag has no default of its own; its first value is whatever the constructor
        /// receives.
        /// </summary>
        public bool Isavail
        
        {
            get => isavail;
            set => isavail = value;
        }
    }
}

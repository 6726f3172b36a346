/*
 * Associates a group ID and a name with a native IntPtr. The class only stores the pointer value;
 * nothing here checks, copies or releases what it refers to.
 */
using System;

namespace FindSources.Models
{
    public class Rec_Ptr
    {    
        public Rec_Ptr(string grpID, string name, IntPtr recPtr)
        {
            GrpID = grpID;
            Name = name;
            Recptr = recPtr;
        }

        private string grpID;
        private string name;
        private IntPtr recPtr;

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
        /// The setter allows the handle to be swapped after construction, and the old value is
        /// simply overwritten.
        /// </summary>
        public IntPtr Recptr
        
        {
            get => recPtr;
            set => recPtr = value;
        }



    }
}

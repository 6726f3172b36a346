/*
 * Stores a name and an IP address string. The class has no access modifier, so it is internal and
 * usable only inside this assembly.
 */
using System.Diagnostics.Eventing.Reader;

namespace FindSources.Models
{
    class Sources
    {
        public Sources(string name, string ipAddress)
        {
            Name = name;
            IpAddress = ipAddress;
        }

        private string name;
        private string ipAddress;

        public string Name
     
        {
            get => name;
            set => name = value;
        }
       
        public string IpAddress
      
        {
            get => ipAddress;
            set => ipAddress = value;
        }

    }
}

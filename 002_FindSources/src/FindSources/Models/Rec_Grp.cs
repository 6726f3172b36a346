/*
 * Wraps one name string, set by the constructor and writable later.
 */
namespace FindSources.Models
{
    class Rec_Grp
    {
        private string name;
        public string Name { get => name; set => name = value; }
        public Rec_Grp(string name)
        {
            Name = name;
        }
    }
}

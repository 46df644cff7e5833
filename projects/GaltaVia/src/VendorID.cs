// Added: the vendor choice the pages list (Globals.VendorIDs), from X9SQL's Vendor settings.
namespace GaltaVia
{
    public class VendorID
    {
        public VendorID(string id, string name)
        {
            ID = id;
            Name = name;
        }

        public string ID { get; set; }
        public string Name { get; set; }

        /// <summary>The text shown in a vendor list: "ID - Name".</summary>
        public string IDText
        {
            get { return string.IsNullOrEmpty(Name) ? ID : ID + " - " + Name; }
        }
    }
}

/*
 * A plain pair of settable name and value strings.
 */
namespace JSON.GTA.Logistics.ChinaPostInformation2 
{
    public class MyTypes
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}

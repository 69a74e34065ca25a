/*
 * Holds one id and value pair that Helper.GetErrorMessage reads from the XML.
 */
namespace JSON.GTA.Logistics.ChinaPostInformation2 
{
    public class ErrorMessages
    {
        public string Identity { get; set; }

        public string Value { get; set; }
    }
}

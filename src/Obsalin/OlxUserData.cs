/*
 * The seller fields read from OLX's user payload.
 */
namespace Obsalin
{
    public class OlxUserData
    {
        public string name { get; set; }
    }
}

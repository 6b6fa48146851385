/*
 * The account that a plug-in works for.
 */
namespace Obsalin
{
    public class Account
    {
        public string Code { get; set; }
        public int Id { get; set; }
    }
}

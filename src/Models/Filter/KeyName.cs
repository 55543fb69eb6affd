/*
 * Plain holder pairing a Key string with a Name string.
 */
namespace CyreDor.Models.Filter
{
    public class KeyName
    {
        public string Key { get; set; }
        public string Name { get; set; }
    }
}

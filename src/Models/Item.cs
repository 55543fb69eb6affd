/*
 * Plain record of an item's id, image, type, description, price, address, city and text, all held
 * as strings, price included.
 */
namespace CyreDor.Models
{
    public class Item
    {
        public string Id { get; set; }
        public string Image { get; set; }

        public string TypeOfProperty { get; set; }
        public string Description { get; set; }
        public string Price { get; set; }
        public string Address { get; set; }
        public string City { get; set; }

        public string Text { get; set; }
    }
}

using System;

namespace ShoppingCarts.Model
{
    /// <summary>
    /// One entry of the flyout menu: its title, icon and the page it opens.
    /// </summary>
    public class MasterPageItem
    {
        public string Title { get; set; }

        public string ImageName { get; set; }

        public Type TargetType { get; set; }
    }
}

namespace ShoppingCarts.Model
{
    /// <summary>
    /// The list entry HomePage.OnItemSelected expects; selecting one opens the notifications.
    /// </summary>
    public class Item
    {
    }
}

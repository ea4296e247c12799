namespace WELVONOR.Helpers
{
    /// <summary>
    /// A line of the server-side cart ("Table" rows of cart/Get). The app reads no field of it: the
    /// local cart is AddtoCartItem.
    /// </summary>
    public class ProductCartListModel
    {
    }
}

/*
 * Defines the cart row that sqlite-net maps to the AddtoCartItem table, where AddtoCartHelper
 * stores product details, color, quantity, price totals, picture bytes and the owning user name.
 */
using SQLite;
using System;

namespace WELVONOR.Helpers
{
    public class AddtoCartItem
    {
        /// <summary>
        /// Assigned by SQLite on insert and stored in column _id; Update and Delete find rows by
        /// it.
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }
        public int ProductId { get; set; }
        public int CategoryId { get; set; }
        public string ProductName { get; set; }
        public string ProductDescription { get; set; }
        public byte[] PictureBinary { get; set; }
        public string PictureId { get; set; }
        public string ProductCurrency { get; set; }
        public decimal ProductPrice { get; set; }
        public string ProductColor { get; set; }
        public int ProductQuantity { get; set; }
        public decimal ProductTotalPrice { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public DateTimeOffset UpdatedDate { get; set; }
        public string UserName { get; set; }
        public string MimeType { get; set; }
        
    }
}

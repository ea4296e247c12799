/*
 * Defines data shapes for contest entries, sales inquiries, recalls, vouchers, top-up offers and
 * awards. ServiceRecall and ServiceVoucher implement Android's Parcelable contract: each writes a
 * fixed run of strings in WriteToParcel, and its paired creator, exported as the static CREATOR
 * field, reads them back in the same order and passes them positionally to the matching
 * constructor. The write order, the read count and the constructor's parameter order must
 * therefore change together. SalesInquiry and the other classes only hold values.
 */
using System;
using System.Runtime.Serialization;
using Android.OS;
using Android.Runtime;
using Java.Interop;
using Java.IO;

namespace WELVONOR.Helpers
{
    /// <summary>
    /// Contest entry form data; each DataMember attribute gives its property a lower-camel-case
    /// name.
    /// </summary>
    public class Contest
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "phone")]
        public string Phone { get; set; }

        [DataMember(Name = "email")]
        public string Email { get; set; }

        [DataMember(Name = "icNo")]
        public string ICNo { get; set; }

        [DataMember(Name = "regNo")]
        public string RegNo { get; set; }

        [DataMember(Name = "roNo")]
        public string RONo { get; set; }

        [DataMember(Name = "fbUrl")]
        public string FBUrl { get; set; }
    }

    /// <summary>
    /// Sales inquiry with an appointment date, contact details, coordinates held as strings, model,
    /// outlet and sales advisor text, and comments; being a Java.Lang.Object that implements Java's
    /// Serializable, it can be passed where a Java Serializable is expected.
    /// </summary>
    public class SalesInquiry : Java.Lang.Object, Java.IO.ISerializable
    {
        public DateTime AppointmentDate { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Model { get; set; }
        public string Outlet { get; set; }
        public string SalesAdvisor { get; set; }
        public string Comments { get; set; }
    }

    /// <summary>
    /// Recall record that can travel inside an Android Parcel; only its five string properties
    /// survive that trip.
    /// </summary>
    public class ServiceRecall : Java.Lang.Object, IParcelable
    {
        /// <summary>
        /// Exported to Java as the static CREATOR field that Android looks up to rebuild instances
        /// from a parcel.
        /// </summary>
        [ExportField("CREATOR")]
        public static ServiceRecallCreator InitializeCreator()
        {
            return new ServiceRecallCreator();
        }

        /// <summary>
        /// Parameter order must match the read order in ServiceRecallCreator.CreateFromParcel,
        /// which passes parcel strings by position.
        /// </summary>
        public ServiceRecall(String ClaimCode, String ClaimDescription, String VIN, String RegNo, string Status)
        {
            this.ClaimCode = ClaimCode;
            this.ClaimDescription = ClaimDescription;
            this.VIN = VIN;
            this.RegNo = RegNo;
            this.Status = Status;
        }
        [DataMember(Name = "claimCode")]
        public string ClaimCode { get; set; }

        [DataMember(Name = "claimDescription")]
        public string ClaimDescription { get; set; }

        [DataMember(Name = "vin")]
        public string VIN { get; set; }

        [DataMember(Name = "regNo")]
        public string RegNo { get; set; }

        /// <summary>
        /// RecallDate and ValidTo are not written to the parcel, so a copy rebuilt from one has
        /// both null.
        /// </summary>
        [DataMember(Name = "recallDate")]
        public DateTimeOffset? RecallDate { get; set; }

        [DataMember(Name = "validTo")]
        public DateTimeOffset? ValidTo { get; set; }
        [DataMember(Name = "status")]
        public string Status { get; set; }

        /// <summary>
        /// Returning 0 tells Android the parcel carries no file descriptors.
        /// </summary>
        public int DescribeContents()
        {
            return 0;
        }

        /// <summary>
        /// Writes ClaimCode, ClaimDescription, VIN, RegNo and Status in that order; adding,
        /// removing or reordering a write needs the same change in CreateFromParcel, or values land
        /// in the wrong properties.
        /// </summary>
        public void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags)
        {
            dest.WriteString(ClaimCode);
            dest.WriteString(ClaimDescription);
            dest.WriteString(VIN);
            dest.WriteString(RegNo);
            dest.WriteString(Status);
        }
    }
    public class ServiceRecallCreator : Java.Lang.Object, IParcelableCreator
    {
        /// <summary>
        /// C# evaluates arguments left to right, so the five ReadString calls fill ClaimCode,
        /// ClaimDescription, VIN, RegNo and Status in the order they were written.
        /// </summary>
        public Java.Lang.Object CreateFromParcel(Parcel source)
        {
            return new ServiceRecall(source.ReadString(), source.ReadString(), source.ReadString(), source.ReadString(), source.ReadString());
        }

        /// <summary>
        /// Android calls this when it needs an array for parcelled items; every slot starts null.
        /// </summary>
        public Java.Lang.Object[] NewArray(int size)
        {
            return new Java.Lang.Object[size];
        }
    }

    public class ServiceVoucher : Java.Lang.Object, IParcelable
    {
        [ExportField("CREATOR")]
        public static ServiceVoucherCreator InitializeCreator()
        {
            return new ServiceVoucherCreator();
        }

        /// <summary>
        /// Takes the nine strings in the order WriteToParcel writes them and ServiceVoucherCreator
        /// reads them.
        /// </summary>
        public ServiceVoucher(String Id, String VoucherDescription, String Value, String StatusDescription, string Status, string VoucherEndDate, string RegNo, string Chassis, string VoucherId)
        {
            this.Id = Id;
            this.VoucherDescription = VoucherDescription;
            this.Value = Value;
            this.StatusDescription = StatusDescription;
            this.Status = Status;
            this.VoucherEndDate = VoucherEndDate;
            this.RegNo = RegNo;
            this.Chassis = Chassis;
            this.VoucherId = VoucherId;
        }

        /// <summary>
        /// Deleted, UpdatedAt, CreatedAt and Version are not parcelled, so a rebuilt copy has
        /// false, null, null and null.
        /// </summary>
        [DataMember(Name = "deleted")]
        public bool Deleted { get; set; }

        [DataMember(Name = "updatedAt")]
        public DateTimeOffset? UpdatedAt { get; set; }

        [DataMember(Name = "createdAt")]
        public DateTimeOffset? CreatedAt { get; set; }

        [DataMember(Name = "version")]
        public byte[] Version { get; set; }

        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "voucherDescription")]
        public string VoucherDescription { get; set; }

        [DataMember(Name = "value")]
        public string Value { get; set; }

        [DataMember(Name = "statusDescription")]
        public string StatusDescription { get; set; }

        [DataMember(Name = "status")]
        public string Status { get; set; }

        [DataMember(Name = "voucherEndDate")]
        public string VoucherEndDate { get; set; }

        [DataMember(Name = "regNo")]
        public string RegNo { get; set; }

        [DataMember(Name = "chassis")]
        public string Chassis { get; set; }

        [DataMember(Name = "voucherId")]
        public string VoucherId { get; set; }

        public int DescribeContents()
        {
            return 0;
        }

        /// <summary>
        /// Nine writes in constructor order, Id first and VoucherId last; keep this list and the
        /// creator's nine reads in step.
        /// </summary>
        public void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags)
        {
            dest.WriteString(Id);
            dest.WriteString(VoucherDescription);
            dest.WriteString(Value);
            dest.WriteString(StatusDescription);
            dest.WriteString(Status);
            dest.WriteString(VoucherEndDate);
            dest.WriteString(RegNo);
            dest.WriteString(Chassis);
            dest.WriteString(VoucherId);
        }
    }
    public class ServiceVoucherCreator : Java.Lang.Object, IParcelableCreator
    {
        /// <summary>
        /// The nine left-to-right ReadString calls map back onto the constructor's nine parameters
        /// in write order.
        /// </summary>
        public Java.Lang.Object CreateFromParcel(Parcel source)
        {
            return new ServiceVoucher(source.ReadString(), source.ReadString(), source.ReadString(), source.ReadString(), source.ReadString(), source.ReadString(), source.ReadString(), source.ReadString(), source.ReadString());
        }

        public Java.Lang.Object[] NewArray(int size)
        {
            return new Java.Lang.Object[size];
        }
    }

    /// <summary>
    /// Top-up offer whose price is held as a string.
    /// </summary>
    public class TopUpList
    {
        [DataMember(Name = "offerId")]
        public string OfferId { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "price")]
        public string Price { get; set; }

        [DataMember(Name = "imageUrl")]
        public string ImageUrl { get; set; }
    }

    /// <summary>
    /// Award row in which rating and record date are strings.
    /// </summary>
    public class AwardList
    {
        [DataMember(Name = "outletCode")]
        public string OutletCode { get; set; }

        [DataMember(Name = "awardName")]
        public string AwardName { get; set; }

        [DataMember(Name = "imageUrl")]
        public string ImageUrl { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "rating")]
        public string Rating { get; set; }

        [DataMember(Name = "recordDate")]
        public string RecordDate { get; set; }
    }
}

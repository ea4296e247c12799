/*
 * Holds one service appointment booking as a Java.Lang.Object that implements Java's Serializable,
 * so it can be passed where a Java Serializable is expected. It records the booking date with
 * start and end times, car and owner details, outlet and bay, complaint and repair fields, audit
 * fields, status and cancellation reasons.
 */
using System;

namespace WELVONOR.Helpers
{
    public class ServiceAppointment : Java.Lang.Object, Java.IO.ISerializable
    {
        public int IDX { get; set; }
        public string BookingReferenceID { get; set; }
        public string SourceSystem { get; set; }
        /// <summary>
        /// The date and the two TimeSpan times are kept separately, so a full start moment is
        /// BookingDate.Date plus BookingStartTime.
        /// </summary>
        public DateTime BookingDate { get; set; }
        public TimeSpan BookingStartTime { get; set; }
        public TimeSpan BookingEndTime { get; set; }
        public string CarRegNo { get; set; }
        public string RONumber { get; set; }
        public string OwnerSAPCustID { get; set; }
        public string OwnerName { get; set; }
        public string OwnerMobileNo { get; set; }
        public string ApptInitiatorName { get; set; }
        public string ApptInitiatorMobileNo { get; set; }
        public string Outletcode { get; set; }
        public string SAUserID { get; set; }
        public string BayNumber { get; set; }
        public string ServicePackageCode { get; set; }
        public string ComplaintQty { get; set; }
        public string ComplaintDesc { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        /// <summary>
        /// Nullable dates stay null until set, while the non-nullable BookingDate and CreatedDate
        /// default to DateTime.MinValue.
        /// </summary>
        public DateTime? UpdatedDate { get; set; }
        public string BookingStatus { get; set; }
        public string ChassisNo { get; set; }
        public decimal Duration { get; set; }
        public string RepairQty { get; set; }
        public DateTime? SMSNotifyDate { get; set; }
        public DateTime? SMSReminderDate { get; set; }
        public DateTime? Autolog { get; set; }
        public string LostReason { get; set; }
        public string CancelReason { get; set; }
        public DateTime? CheckInDate { get; set; }
        public decimal RODuration { get; set; }
        public string OwnerEmail { get; set; }
        /// <summary>
        /// Its meaning is not established here; the app neither sets nor reads it.
        /// </summary>
        public string N7 { get; set; }
        public string LostIndicator { get; set; }
    }
}

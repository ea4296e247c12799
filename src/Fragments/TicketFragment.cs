/*
 * Lets the user raise a complaint ticket about one product in an order. The fragment reads the
 * order and product ids from its arguments and fetches the product's details to show its image,
 * name and order number. It fills a radio group with seven fixed complaint types, and picking
 * "Others" reveals a free-text box. Submitting sends the chosen or typed message with the product
 * details through ApiHelper and goes back on success. A RecyclerView adapter with its own
 * single-choice radio logic and the same "Others" toggle is also defined over a complaint-type
 * list and a shared footer layout.
 */
using System;
using System.Net.Http;

using Android.OS;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;
using System.Net.Http.Headers;
using WELVONOR.Helpers;
using Newtonsoft.Json;
using FFImageLoading;
using FFImageLoading.Work;
using System.Linq;
using WELVONOR.Net.Helpers;
using AndroidX.RecyclerView.Widget;
using Android.Content;
using Android.Runtime;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// Keeps one radio button checked across rows by remembering the last checked button and its
    /// position. relativeLayout is the footer holding the "Others" text box, which is shown or
    /// hidden as rows are picked.
    /// </summary>
    class TicketAdapter : RecyclerView.Adapter
    {
        Context context;
        /// <summary>
        /// A value of -1 means no row has been picked yet.
        /// </summary>
        int SelectedPosition = -1;
        public JavaList<ComplaintType> complaintTypeList;
        RadioButton SelectedRB;
        RelativeLayout relativeLayout;

        public event EventHandler<int> ItemClick;
        public TicketAdapter(Context context, JavaList<ComplaintType> complaintTypeList, RelativeLayout relativeLayout)
        {
            this.context = context;
            this.complaintTypeList = complaintTypeList;
            this.relativeLayout = relativeLayout;
        }
        public override int ItemCount
        {
            get { return complaintTypeList.Count; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {

            TicketAdapterViewHolder vh = holder as TicketAdapterViewHolder;

            ComplaintType complaintType = complaintTypeList[position];

            vh.TicketTypeName.Text = complaintType.TypeName;
            // Rows are recycled, so the group's check is cleared before the row is reused for
            // another complaint type.
            vh.TicketRadioGroup.ClearCheck();
            // A handler is attached on every bind, and its closure captures this bind's position
            // and view holder.
            vh.TicketRadioButton.Click += (sender, e) =>
            {
                // Unchecks the previously checked button when a different row is picked, so at
                // most one row stays checked across the list.
                if (position != SelectedPosition && SelectedRB != null)
                {
                    SelectedRB.Checked = false;
                }

                SelectedPosition = position;

                if (SelectedPosition != position)
                {
                    vh.TicketRadioButton.Checked = false;

                }
                else
                {

                    vh.TicketRadioButton.Checked = true;
                    // The checked button is remembered, so the next row's click unchecks it.
                    if (vh.TicketRadioButton != SelectedRB)
                    {
                        SelectedRB = vh.TicketRadioButton;
                    }
                }

                // The match is on the displayed label, so the text box only appears for a type
                // named exactly "Others".
                if (vh.TicketTypeName.Text == "Others")
                {
                    relativeLayout.Visibility = Android.Views.ViewStates.Visible;
                }
                else
                {
                    // Leaving "Others" clears any typed text so it is not sent with another
                    // choice.
                    EditText othersMessage = relativeLayout.FindViewById<EditText>(Resource.Id.OthersMessage);
                    //edittext empty
                    othersMessage.Text = "";
                    //hide edittext
                    relativeLayout.Visibility = Android.Views.ViewStates.Gone;
                }

            };
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).
                Inflate(Resource.Layout.TicketItem, parent, false);
            // Inflated against the parent but not attached, because RecyclerView attaches row
            // views itself.
            return new TicketAdapterViewHolder(itemView);
        }

    }

    /// <summary>
    /// Looks up the row's label, radio button and group; ClickHandler stays null unless something
    /// else assigns it.
    /// </summary>
    public class TicketAdapterViewHolder : RecyclerView.ViewHolder
    {
        public RadioButton TicketRadioButton { get; set; }
        public TextView TicketTypeName { get; set; }
        public RadioGroup TicketRadioGroup { get; set; }
        public EventHandler ClickHandler { get; set; }
        public TicketAdapterViewHolder(View itemview) : base(itemview)
        {
            TicketRadioGroup = itemview.FindViewById<RadioGroup>(Resource.Id.ticketRadioGroup);
            TicketRadioButton = itemview.FindViewById<RadioButton>(Resource.Id.ticketRadioButton);
            TicketTypeName = itemview.FindViewById<TextView>(Resource.Id.ticketTypeName);
        }

    }

    /// <summary>
    /// Message keeps the last radio choice until typed "Others" text overrides it at submit time.
    /// </summary>
    public class TicketFragment : Fragment
    {
        JavaList<ComplaintType> complaintTypeList;
        string Message;
        RelativeLayout relativeLayout;

        /// <summary>
        /// Gives the fragment an empty argument bundle, so OnCreateView reads 0 for any id the
        /// caller does not put in.
        /// </summary>
        public static TicketFragment NewInstance() =>
            new TicketFragment { Arguments = new Bundle() };

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            var view = inflater.Inflate(Resource.Layout.TicketFragment, null);

            // Must run before AddRadioButton, which builds one button per entry in
            // complaintTypeList.
            GetComplaintType();

            var orderid = this.Arguments.GetInt("MyOrderId");
            var ProductId = this.Arguments.GetInt("MyProductId");

            // The order and product ids select the product whose image, name and order number are
            // displayed and later sent with the ticket.
            FeedbackDetails prodDetails = ApiHelper.GetProductDetailsForFeedback(orderid, ProductId);

            var ProductImage = view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.ticket_prod_image);
            var ProductName = view.FindViewById<TextView>(Resource.Id.ticket_prod_name);
            var orderIdView = view.FindViewById<TextView>(Resource.Id.ticket_order_id);

            // Without an image id no load is attempted, and the image view keeps what the layout
            // gives it.
            if (prodDetails.ImageId != null)
            {
                string imgExtension = ".jpg";
                // The extension defaults to .jpg. A MIME type containing "png" gives .png, and one
                // containing "jpeg" gives .jpeg; if both checks match, the later one wins.
                if (prodDetails.MimeType.Contains("png"))
                {
                    imgExtension = ".png";
                }
                if (prodDetails.MimeType.Contains("jpeg"))
                {
                    imgExtension = ".jpeg";
                }

                // The image id is zero-padded to seven digits and suffixed with "_0". For example,
                // id 42 with MIME type "image/png" gives "0000042_0.png".
                string prodImage = "https://shop.example/eshopdev/images/" + prodDetails.ImageId.ToString().PadLeft(7, '0') + "_0" + imgExtension;
                
                // Retries three times, 200 ms apart, downsamples to 150 by 150, and shows a
                // placeholder image if loading fails.
                ImageService.Instance.LoadUrl(prodImage).
                Retry(3, 200).
                DownSample(150, 150).
                ErrorPlaceholder("no_image.png", ImageSource.Url).
                Into(ProductImage);
            }
            
            ProductName.Text = prodDetails.ProductName;
            orderIdView.Text = prodDetails.OrderId.ToString();

            RadioGroup radioGroup = view.FindViewById<RadioGroup>(Resource.Id.ticketRadioGroup);
            AddRadioButton(radioGroup);

            // Stores the selected button's text as Message. Choosing "Others" shows the footer
            // text box, and any other choice clears and hides it.
            radioGroup.CheckedChange += (sender, e) =>
            {
                RelativeLayout layout = view.FindViewById<RelativeLayout>(Resource.Id.rlytFooterTicket);

                int selectedId = e.CheckedId;

                // Button ids were assigned as list indexes in AddRadioButton, so the checked id
                // finds the button in this group.
                RadioButton selectedradioButton = radioGroup.FindViewById<RadioButton>(selectedId);

                Message = selectedradioButton.Text;

                if (Message == "Others")
                {
                    layout.Visibility = Android.Views.ViewStates.Visible;
                }
                else
                {
                    EditText othersMessage = layout.FindViewById<EditText>(Resource.Id.OthersMessage);
                    //edittext empty
                    othersMessage.Text = "";
                    //hide edittext
                    layout.Visibility = Android.Views.ViewStates.Gone;
                }

            };

            Button ticketsubmit = view.FindViewById<Button>(Resource.Id.btnSubmitTicket);
            ticketsubmit.Click += (sender, e) =>
            {
                // The button stays disabled during the submit and is re-enabled on every outcome
                // except success, where the fragment is left.
                ticketsubmit.Enabled = false;
                radioGroup = view.FindViewById<RadioGroup>(Resource.Id.ticketRadioGroup);

                int selectedId = radioGroup.CheckedRadioButtonId;

                RadioButton selectedradioButton = view.FindViewById<RadioButton>(selectedId);

                relativeLayout = view.FindViewById<RelativeLayout>(Resource.Id.rlytFooterTicket);
                EditText othersMessage = relativeLayout.FindViewById<EditText>(Resource.Id.OthersMessage);
                // Typed text, trimmed, replaces the radio label; for example, "  late again " is
                // sent as "late again".
                if (!string.IsNullOrEmpty(othersMessage.Text.Trim()))
                {
                    Message = othersMessage.Text.Trim();
                }
                if (!string.IsNullOrEmpty(Message))
                {

                    // The next complaint id is the current maximum plus one. For example, a
                    // maximum of 41 gives "Ticket - 42", and the same number is sent as the
                    // complaint id.
                    var comid = ApiHelper.GetMaxComplaintId();
                    comid++;
                    AddtoCartHelper.GetUserName();

                    string ticket = "Ticket - " + comid.ToString();

                    // The service's reply is parsed as an integer, and any value above zero counts
                    // as a saved ticket.
                    var result = int.Parse(ApiHelper.SaveComplaint("shop@shop.example", ticket, Message, comid.ToString(), prodDetails.OrderId.ToString(), prodDetails.PurchaseDate, prodDetails.ProductQuantity.ToString(), prodDetails.ProductName));

                    if (result > 0)
                    {

                        if (Settings.LocaleLanguage == "en")
                            Toast.MakeText(Activity, "Your Ticket has submitted successfully", ToastLength.Long).Show();
                        else
                            Toast.MakeText(Activity, "Tiket anda telah berjaya dihantar", ToastLength.Long).Show();

                        othersMessage.Text = string.Empty;
                        ticketsubmit.Enabled = true;
                        // Returns to the previous screen once the ticket is saved.
                        Activity.OnBackPressed();

                    }
                    else
                    {
                        if (Settings.LocaleLanguage == "en")
                            Toast.MakeText(Activity, "Something went wrong", ToastLength.Long).Show();
                        else
                            Toast.MakeText(Activity, "Tiket anda telah tidak berjaya dihantar", ToastLength.Long).Show();

                        othersMessage.Text = string.Empty;
                        ticketsubmit.Enabled = true;
                    }
                }
                else
                {
                    // Reached when no type was chosen and no text was typed.
                    if (Settings.LocaleLanguage == "en")
                        Toast.MakeText(Activity, "Select Message", ToastLength.Long).Show();
                    else
                        Toast.MakeText(Activity, "Pilih Mesej", ToastLength.Long).Show();
                    ticketsubmit.Enabled = true;
                }

            };
            return view;

        }

        /// <summary>
        /// Rebuilds the list from scratch on each call with seven fixed types, ids 1 to 7, with
        /// "Others" last.
        /// </summary>
        public void GetComplaintType()
        {
            complaintTypeList = new JavaList<ComplaintType>();

            if (complaintTypeList.Count == 0)
            {
                complaintTypeList.Add(new ComplaintType
                {
                    Id = 1,
                    TypeName = "My order delivery is late"
                });

                complaintTypeList.Add(new ComplaintType
                {
                    Id = 2,
                    TypeName = "Wrong Product delivered"
                });

                complaintTypeList.Add(new ComplaintType
                {
                    Id = 3,
                    TypeName = "Damaged product received"
                });

                complaintTypeList.Add(new ComplaintType
                {
                    Id = 4,
                    TypeName = "Product is not like the picture"
                });

                complaintTypeList.Add(new ComplaintType
                {
                    Id = 5,
                    TypeName = "I was charged additional shipping cost "
                });

                complaintTypeList.Add(new ComplaintType
                {
                    Id = 6,
                    TypeName = "Request refund"
                });

                complaintTypeList.Add(new ComplaintType
                {
                    Id = 7,
                    TypeName = "Others"
                });
            }
        }

        /// <summary>
        /// Each button's view id equals its list index (0 to 6), which the checked-change handler
        /// relies on to find the button and read its text.
        /// </summary>
        public void AddRadioButton(RadioGroup radioGroup)
        {
            for (int i = 0; i < complaintTypeList.Count; i++)
            {
                RadioButton rdbtn = new RadioButton(Activity);

                rdbtn.Text = complaintTypeList[i].TypeName;
                rdbtn.Id = i;
                radioGroup.AddView(rdbtn);
            }
        }

    }
}

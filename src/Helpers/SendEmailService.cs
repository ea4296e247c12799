/*
 * Sends order and complaint emails over SMTP and builds their HTML bodies. SendEmail fills its
 * body from EmailTemplate, while SendEmailForComplaint sends its Message argument unchanged as the
 * body, and EmailTemplateForComplaint builds a body in the complaint layout. Both senders address
 * the message to the shared Email field, add a fixed CC and sign in with Email and Password. They
 * report the outcome as a bool instead of throwing. The templates assemble fixed markup containing
 * brace placeholders and then swap in HTML-encoded values, so caller text is shown as plain text
 * rather than read as markup.
 */
using System.Net;
using System.Net.Mail;
using System.Text;

namespace WELVONOR.Helpers
{
    public static class SendEmailService
    {
        /// <summary>
        /// Used both as the recipient address and as the SMTP user name, and it is static and
        /// mutable, so assigning it changes both for every later send.
        /// </summary>
        public static string Email = "shop.orders@carmora.example";
        /// <summary>
        /// Paired with Email in the NetworkCredential built on each send.
        /// </summary>
        public static string Password = "<SMTP_PASSWORD>";
        /// <summary>
        /// Sends from From to Email with a fixed CC at high priority, using an HTML body from
        /// EmailTemplate. Returns true once Send completes and false if any step throws; the
        /// exception is neither rethrown nor logged.
        /// </summary>
        public static bool SendEmail(string From, string Subject, string Message, string OrderId, string PurchaseDate, string ShipBy, string DeliverBy, string ProductQuantity, string ProductName)
        {
            // Starts true, and only the catch block sets it to false.
            bool sentEmailStatus = true;
            try
            {
                MailMessage mail = new MailMessage();
                mail.Priority = MailPriority.High;
                // MailAddress throws on a null or malformed address, which the catch turns into a
                // false result before anything is sent.
                mail.From = new MailAddress(From);
                mail.To.Add(new MailAddress(Email));
                mail.CC.Add(new MailAddress("shop.support@carmora.example"));
                mail.Subject = Subject;
                mail.IsBodyHtml = true;
                mail.Body = EmailTemplate(Message, OrderId, PurchaseDate, ShipBy, DeliverBy, ProductQuantity, ProductName);
                // A new client is created for each call, and only Host and Credentials are set, so
                // the port and SSL settings keep SmtpClient's defaults.
                SmtpClient smtp = new SmtpClient();
                smtp.Credentials = new NetworkCredential(Email, Password);
                smtp.Host = "gator3000.hostgator.com";
                // Send blocks until the server accepts the message or an exception is raised.
                smtp.Send(mail);
            }
            catch (System.Exception ex)
            {
                sentEmailStatus = false;
            }
            return sentEmailStatus;
        }       
        /// <summary>
        /// Builds a fixed HTML layout: a logo, then a two-column table with the rows Order Number,
        /// Purchase Date, Ship by, Deliver by, Product (Quantity: n) and Message. The markup is
        /// assembled first with brace placeholders, and the Replace chain fills those placeholders
        /// afterwards.
        /// </summary>
        public static string EmailTemplate(string Message, string OrderId, string PurchaseDate, string ShipBy, string DeliverBy, string ProductQuantity, string ProductName)
        {
            string Body = string.Empty;
            
            StringBuilder strTemplate = new StringBuilder();
            strTemplate.Append("<html lang='en'>");
            strTemplate.Append("<head><title>Carmora</title></head>");
            strTemplate.Append("<body style='background: #e2e2e294;'>");
            strTemplate.Append("<div style='width:600px;margin:auto;background:#fff;'>");
            strTemplate.Append("<table style='background-color: #ffffff; border-bottom: 2px solid #E5E5E5; border-radius: 4px' border='0' width='100%' cellspacing='0' cellpadding='0' align='center' bgcolor='#FFFFFF'>");
            strTemplate.Append("<tbody>");
            strTemplate.Append("<tr>");
            strTemplate.Append("<td style='padding: 40px 20px 0px 20px; text-align:center;' align='left' valign='top' >");
            strTemplate.Append("<a style='text-decoration: none' title='' href='' rel='noreferrer' target='_blank'>");
            // The logo is an image that the mail reader fetches from a fixed external URL; it is
            // not attached to the message.
            strTemplate.Append("<img  style='border: 0; color: #000000; outline: none; text-decoration: none' src='http://www.logos.example/logo/carmora-logo-640x550.jpg' alt='' width='150'></a>");
            strTemplate.Append("</td>");
            strTemplate.Append("</tr>");
            strTemplate.Append("<tr><td style='padding-top: 30px; padding-right: 20px; padding-left: 20px' align='center' valign='top'>");
            strTemplate.Append("<table border='0' width='100%' cellspacing='0' cellpadding='0'>");
            strTemplate.Append("<tbody>");
            strTemplate.Append("<tr>");
            strTemplate.Append("<td style='padding-bottom: 30px' align='center' valign='top'>");
            strTemplate.Append("<table border='0' width='100%' cellspacing='0' cellpadding='0' align='center'>");
            strTemplate.Append("<tbody>");
            strTemplate.Append("<tr>");
            strTemplate.Append("<td style=' background-color: #f2f2f2; border-bottom: 1px solid #E0E0E0; color: #606060; font-family: Arial;  font-size: 15px; font-weight: 400; line-height: 24px; padding: 10px; margin: 0; text-align: left;font-weight:bold;' valign='top' width='30%'>Order Number</td>");
            // {OrderId} is literal text here because Append receives a plain string, not an
            // interpolated one; the Replace chain below fills it.
            strTemplate.Append("<td style=' width:60%; border-bottom: 1px dotted #E0E0E0; color: #606060; font-family: Arial; font-size: 15px; font-weight: 400; line-height: 24px; padding: 10px; margin: 0; text-align: left' valign='top'>{OrderId}</ td > ");
            strTemplate.Append("</tr>");
            strTemplate.Append("<tr>");
            strTemplate.Append("<td  style=' background-color: #f2f2f2; border-bottom: 1px solid #E0E0E0; color: #606060;font-family: Arial;  font-size: 15px; font-weight: 400; line-height: 24px; padding: 10px; margin: 0; text-align: left;font-weight:bold;' valign='top' width='30%'>Purchase Date</ td > ");
            strTemplate.Append("<td style=' width:60%; border-bottom: 1px dotted #E0E0E0; color: #606060; font-family: Arial;  font-size: 15px; font-weight: 400; line-height: 24px; padding: 10px; margin: 0; text-align: left' valign='top'>{PurchaseDate}</ td > ");
            strTemplate.Append("</tr>");
            strTemplate.Append("<tr>");
            strTemplate.Append("<td style='background-color: #f2f2f2; border-bottom: 1px solid #E0E0E0; color: #606060; font-family: Arial;  font-size: 15px; font-weight: 400; line-height: 24px; padding: 10px; margin: 0; text-align: left;font-weight:bold;' valign='top' width='30%'>Ship by</ td > ");
            strTemplate.Append("<td style='width:60%; border-bottom: 1px dotted #E0E0E0; color: #606060; font-family: Arial; font-size: 15px; font-weight: 400; line-height: 24px; padding: 10px; margin: 0; text-align: left' valign='top'>{ShipBy}</ td > ");
            strTemplate.Append("</tr>");
            strTemplate.Append("<tr>");
            strTemplate.Append("<td style='background-color: #f2f2f2; border-bottom: 1px solid #E0E0E0; color: #606060; font-family: Arial; font-size: 15px; font-weight: 400; line-height: 24px; padding: 10px; margin: 0; text-align: left;font-weight:bold;' valign='top' width='30%'>Deliver by</ td > ");
            strTemplate.Append("<td style='width:60%; border-bottom: 1px dotted #E0E0E0; color: #606060; font-family: Arial;  font-size: 15px; font-weight: 400; line-height: 24px; padding: 10px; margin: 0; text-align: left' valign='top'>{DeliverBy}</ td > ");
            strTemplate.Append("</tr>");
            strTemplate.Append("<tr>");
            // This placeholder sits in the label cell, so a ProductQuantity of "3" yields the
            // label "Product (Quantity: 3)".
            strTemplate.Append("<td style='width:30%;background-color: #f2f2f2; border-bottom: 1px solid #E0E0E0; color: #606060; font-family: Arial;  font-size: 15px; font-weight: 400; line-height: 24px; padding: 10px; margin: 0; text-align: left;font-weight:bold;' valign='top' width='30%'>Product (Quantity: {ProductQuantity})</ td > ");
            strTemplate.Append("<td  style='width:60%; border-bottom: 1px dotted #E0E0E0; color: #606060; font-family: Arial;  font-size: 15px; font-weight: 400; line-height: 24px; padding: 10px; margin: 0; text-align: left' valign='top'>{ProductName}</ td > ");
            strTemplate.Append("</tr>");
            strTemplate.Append("<tr>");
            strTemplate.Append("<td style='width:30%;background-color: #f2f2f2; border-bottom: 1px solid #E0E0E0; color: #606060; font-family: Arial;  font-size: 15px; font-weight: 400; line-height: 24px; padding: 10px; margin: 0; text-align: left;font-weight:bold;' valign='top' width='30%'>Message</ td > ");
            // The Message parameter fills the token {MessageText}, which is named differently from
            // the parameter.
            strTemplate.Append("<td  style='width:60%; border-bottom: 1px dotted #E0E0E0; color: #606060; font-family: Arial;  font-size: 15px; font-weight: 400; line-height: 24px; padding: 10px; margin: 0; text-align: left' valign='top'>{MessageText}</ td > ");
            strTemplate.Append("</tr></tbody></table></td></tr></tbody></table></td></tr></tbody></table></div></div></body></html>");
            Body = strTemplate.ToString();
            // Each value is HTML-encoded before insertion, so "Nuts & <b>Bolts</b>" appears as the
            // literal text "Nuts &amp; &lt;b&gt;Bolts&lt;/b&gt;" and markup in Message does not
            // render. A null value encodes to null, and Replace then removes the placeholder,
            // which leaves an empty cell.
            Body = Body.Replace("{OrderId}", WebUtility.HtmlEncode(OrderId))
                .Replace("{PurchaseDate}", WebUtility.HtmlEncode(PurchaseDate))
                .Replace("{ShipBy}", WebUtility.HtmlEncode(ShipBy))
                .Replace("{DeliverBy}", WebUtility.HtmlEncode(DeliverBy))
                .Replace("{ProductQuantity}", WebUtility.HtmlEncode(ProductQuantity))
                .Replace("{ProductName}", WebUtility.HtmlEncode(ProductName))
                .Replace("{MessageText}", WebUtility.HtmlEncode(Message));
            return Body;
        }       
        /// <summary>
        /// Uses the same sending steps and true/false result as SendEmail, but no template is
        /// applied here: the HTML body is whatever Message holds.
        /// </summary>
        public static bool SendEmailForComplaint(string From, string Subject, string Message, string OrderId, string PurchaseDate, string ProductQuantity, string ProductName)
        {
            bool sentEmailStatus = true;
            try
            {
                MailMessage mail = new MailMessage();
                mail.Priority = MailPriority.High;
                mail.From = new MailAddress(From);
                mail.To.Add(new MailAddress(Email));
                mail.CC.Add(new MailAddress("shop.support@carmora.example"));
                mail.Subject = Subject;
                mail.IsBodyHtml = true;
                // IsBodyHtml is true, so any markup in Message renders as it stands.
                mail.Body = Message;
                SmtpClient smtp = new SmtpClient();
                smtp.Credentials = new NetworkCredential(Email, Password);
                smtp.Host = "gator3000.hostgator.com";
                smtp.Send(mail);
            }
            catch (System.Exception ex)
            {
                sentEmailStatus = false;
            }
            return sentEmailStatus;
        }        
        /// <summary>
        /// Uses the same layout as EmailTemplate without the Ship by and Deliver by rows, leaving
        /// four rows: order number, purchase date, product with quantity, and message.
        /// </summary>
        public static string EmailTemplateForComplaint(string Message, string OrderId, string PurchaseDate, string ProductQuantity, string ProductName)
        {
            string Body = string.Empty;
            
            StringBuilder strTemplate = new StringBuilder();
            strTemplate.Append("<html lang='en'>");
            strTemplate.Append("<head><title>Carmora</title></head>");
            strTemplate.Append("<body style='background: #e2e2e294;'>");
            strTemplate.Append("<div style='width:600px;margin:auto;background:#fff;'>");
            strTemplate.Append("<table style='background-color: #ffffff; border-bottom: 2px solid #E5E5E5; border-radius: 4px' border='0' width='100%' cellspacing='0' cellpadding='0' align='center' bgcolor='#FFFFFF'>");
            strTemplate.Append("<tbody>");
            strTemplate.Append("<tr>");
            strTemplate.Append("<td style='padding: 40px 20px 0px 20px; text-align:center;' align='left' valign='top' >");
            strTemplate.Append("<a style='text-decoration: none' title='' href='' rel='noreferrer' target='_blank'>");
            strTemplate.Append("<img  style='border: 0; color: #000000; outline: none; text-decoration: none' src='http://www.logos.example/logo/carmora-logo-640x550.jpg' alt='' width='150'></a>");
            strTemplate.Append("</td>");
            strTemplate.Append("</tr>");
            strTemplate.Append("<tr><td style='padding-top: 30px; padding-right: 20px; padding-left: 20px' align='center' valign='top'>");
            strTemplate.Append("<table border='0' width='100%' cellspacing='0' cellpadding='0'>");
            strTemplate.Append("<tbody>");
            strTemplate.Append("<tr>");
            strTemplate.Append("<td style='padding-bottom: 30px' align='center' valign='top'>");
            strTemplate.Append("<table border='0' width='100%' cellspacing='0' cellpadding='0' align='center'>");
            strTemplate.Append("<tbody>");
            strTemplate.Append("<tr>");
            strTemplate.Append("<td style=' background-color: #f2f2f2; border-bottom: 1px solid #E0E0E0; color: #606060; font-family: Arial;  font-size: 15px; font-weight: 400; line-height: 24px; padding: 10px; margin: 0; text-align: left;font-weight:bold;' valign='top' width='30%'>Order Number</td>");
            strTemplate.Append("<td style=' width:60%; border-bottom: 1px dotted #E0E0E0; color: #606060; font-family: Arial; font-size: 15px; font-weight: 400; line-height: 24px; padding: 10px; margin: 0; text-align: left' valign='top'>{OrderId}</ td > ");
            strTemplate.Append("</tr>");
            strTemplate.Append("<tr>");
            strTemplate.Append("<td  style=' background-color: #f2f2f2; border-bottom: 1px solid #E0E0E0; color: #606060;font-family: Arial;  font-size: 15px; font-weight: 400; line-height: 24px; padding: 10px; margin: 0; text-align: left;font-weight:bold;' valign='top' width='30%'>Purchase Date</ td > ");
            strTemplate.Append("<td style=' width:60%; border-bottom: 1px dotted #E0E0E0; color: #606060; font-family: Arial;  font-size: 15px; font-weight: 400; line-height: 24px; padding: 10px; margin: 0; text-align: left' valign='top'>{PurchaseDate}</ td > ");
            strTemplate.Append("</tr>");
            strTemplate.Append("<tr>");
            strTemplate.Append("<td style='width:30%;background-color: #f2f2f2; border-bottom: 1px solid #E0E0E0; color: #606060; font-family: Arial;  font-size: 15px; font-weight: 400; line-height: 24px; padding: 10px; margin: 0; text-align: left;font-weight:bold;' valign='top' width='30%'>Product (Quantity: {ProductQuantity})</ td > ");
            strTemplate.Append("<td  style='width:60%; border-bottom: 1px dotted #E0E0E0; color: #606060; font-family: Arial;  font-size: 15px; font-weight: 400; line-height: 24px; padding: 10px; margin: 0; text-align: left' valign='top'>{ProductName}</ td > ");
            strTemplate.Append("</tr>");
            strTemplate.Append("<tr>");
            strTemplate.Append("<td style='width:30%;background-color: #f2f2f2; border-bottom: 1px solid #E0E0E0; color: #606060; font-family: Arial;  font-size: 15px; font-weight: 400; line-height: 24px; padding: 10px; margin: 0; text-align: left;font-weight:bold;' valign='top' width='30%'>Message</ td > ");
            strTemplate.Append("<td  style='width:60%; border-bottom: 1px dotted #E0E0E0; color: #606060; font-family: Arial;  font-size: 15px; font-weight: 400; line-height: 24px; padding: 10px; margin: 0; text-align: left' valign='top'>{MessageText}</ td > ");
            strTemplate.Append("</tr></tbody></table></td></tr></tbody></table></td></tr></tbody></table></div></div></body></html>");
            Body = strTemplate.ToString();
            // Uses the same encode-then-replace step as EmailTemplate; this layout has no {ShipBy}
            // or {DeliverBy} tokens, so none are replaced.
            Body = Body.Replace("{OrderId}", WebUtility.HtmlEncode(OrderId))
                .Replace("{PurchaseDate}", WebUtility.HtmlEncode(PurchaseDate))                
                .Replace("{ProductQuantity}", WebUtility.HtmlEncode(ProductQuantity))
                .Replace("{ProductName}", WebUtility.HtmlEncode(ProductName))
                .Replace("{MessageText}", WebUtility.HtmlEncode(Message));
            return Body;
        }
    }
}

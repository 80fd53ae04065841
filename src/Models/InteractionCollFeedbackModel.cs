/*
 * Form data for submitting feedback: contact details, a message body, and a code paired with a
 * random key.
 */
namespace QuaviTix.Models
{
    public class InteractionCollFeedbackModel
    {
        public string name { get; set; }
        public string body { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string code { get; set; }
        public string randKey { get; set; }
    }
}

/*
 * Mutable notice made of a string Head and an object Body, both settable after construction.
 */
namespace AlriLin.Event.Notice
{
    public class NoticeMessage
    {
        public NoticeMessage(string head, string body)
        {
            Head = head;
            Body = body;
        }
        public string Head { get; set; }
        public object Body { get; set; }
    }
}

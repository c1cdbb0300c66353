/*
 * Plain data holder for an event's title, type and message text.
 */
namespace ZenteTro.ViewModels
{
    internal class EventViewModel
    {
        public string Title { get; set; }
        public string Type { get; set; }
        public string Message { get; set; }
    }
}

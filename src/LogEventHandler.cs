/*
 * Callback signature receiving an event list and a single new event.
 */
namespace LogViewer
{
	public delegate void LogEventHandler(EventList events, LogEvent newEvent);
}

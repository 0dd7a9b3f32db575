/*
 * Base for key/argument events: subclasses with the same T1 and T2 share one static SimpleEventBus
 * and log through DebugRuntime.
 */
namespace AlriLin.Event
{
	public abstract class PublicEvent<T1, T2>
	{
		protected void Loging(string callerTitle, ValueEvent<T1, T2> valueEvent, int stackNumber = 3)
		{
			Utilities.Debugging.DebugRuntime.Log($"{callerTitle} Key:{valueEvent.Key} Argument:{valueEvent.Argument}", stackNumber);
		}
		protected static readonly SimpleEventBus Bus = new SimpleEventBus();
	}
}

/*
 * Mutable key/argument pair used as the FreeEvent message; members that are not passed keep their
 * type's default value.
 */
namespace AlriLin.Event
{
	public class ValueEvent<T1, T2> : IValueEventReader<T1, T2>, IValueEventWriter<T1, T2>, IValueEventAnchor<T1, T2>
	{
		public ValueEvent() { }
		public ValueEvent(T1 key) { Key = key; }
		public ValueEvent(T1 key, T2 argument) { Key = key; Argument = argument; }
		public T1 Key { get; set; }
		public T2 Argument { get; set; }
	}
}

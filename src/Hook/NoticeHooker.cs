/*
 * Two global async buses that Notice runs each message through, one before enqueuing and one
 * before announcing a dequeue.
 */
using AlriLin.Event;
using AlriLin.Event.Notice;

namespace AlriLin.Hook
{
    public static class NoticeHooker
    {
        public static readonly AsyncEventBus<NoticeMessage> EnqueueRewriteHook = new AsyncEventBus<NoticeMessage>();
        public static readonly AsyncEventBus<NoticeMessage> DequeueRewriteHook = new AsyncEventBus<NoticeMessage>();
    }
}

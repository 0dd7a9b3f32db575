/*
 * Exercises the event layer with a list per test that records arrivals, compared at the end
 * against the exact expected order. The kinds covered are synchronous buses, async buses whose
 * publish waits on every receiver's observable, and keyed free and anchor events that also log. It
 * also covers a subject property's three subscription modes and the Notice queue, whose enqueue
 * and dequeue events fire only after their rewrite hooks complete.
 */
using System;
using System.Collections.Generic;
using AlriLin.DI;
using AlriLin.Event;
using AlriLin.Event.Notice;
using AlriLin.Hook;
using UniRx;
using Xunit;

namespace AlriLin.Tests
{
    public class EventTests : EngineTest
    {
        enum Key
        {
            Door,
            Window
        }

        [Fact]
        public void J06_EventBus_PublishReachesEachReceiverOfThatType_InOrder()
        {
            var seen = new List<string>();
            var bus = new EventBus<string>();
            bus.ReceiveAsObservable().Subscribe(m => seen.Add("first " + m));
            bus.ReceiveAsObservable().Subscribe(m => seen.Add("second " + m));
            var simple = new SimpleEventBus();
            simple.ReceiveAsObservable<int>().Subscribe(n => seen.Add("int " + n));
            simple.ReceiveAsObservable<string>().Subscribe(m => seen.Add("string " + m));

            bus.Publish("a");
            simple.Publish(1);
            simple.Publish("b");

            Assert.Equal(new[] { "first a", "second a", "int 1", "string b" }, seen);
        }

        [Fact]
        public void J07_AsyncEventBus_CompletesAfterEveryReceiver()
        {
            var bus = new AsyncEventBus<string>();
            var first = new Subject<Unit>();
            var second = new Subject<Unit>();
            var seen = new List<string>();
            // This receiver's observable ends only when the first subject completes, and its Do
            // records "first go" on the subject's OnNext.
            bus.Recieve(m => first.Do(_ => seen.Add("first " + m)));
            bus.Recieve(m => second);
            // Disposing the handle at once unregisters this receiver, so "gone go" never shows up.
            bus.Recieve(m => Observable.ReturnUnit().Do(_ => seen.Add("gone " + m))).Dispose();

            // The publish result is recorded too, so the test can see whether it emits and
            // completes before or after the receivers finish.
            bus.PublishAsyncAsObservable("go").Subscribe(_ => seen.Add("next"), () => seen.Add("completed"));
            first.OnNext(Unit.Default);
            first.OnCompleted();
            // The first receiver has finished but the second has not, so the publisher has seen
            // nothing yet.
            Assert.Equal(new[] { "first go" }, seen);

            second.OnCompleted();
            // Completing the last pending receiver lets the publish emit once and then complete.
            Assert.Equal(new[] { "first go", "next", "completed" }, seen);
        }

        [Fact]
        public void AsyncEventBus_AReceiversErrorReachesThePublisher()
        {
            var bus = new AsyncEventBus<int>();
            var pending = new Subject<Unit>();
            var failing = new Subject<Unit>();
            bus.Recieve(n => pending);
            bus.Recieve(n => failing);
            Exception error = null;

            bus.PublishAsyncAsObservable(1).Subscribe(_ => { }, e => error = e);
            Assert.Null(error);
            failing.OnError(new InvalidOperationException());

            Assert.IsType<InvalidOperationException>(error);
        }

        [Fact]
        public void J08_FreeAndAnchorEvents_ReachReceiversOfTheirTypeArguments_AndLog()
        {
            var seen = new List<string>();
            // The using blocks dispose both subscriptions before the assertions, and the publishes
            // happen on fresh instances rather than the subscribed ones.
            using (new FreeEvent<Key, string>().ReceiveAsObservable.Subscribe(e => seen.Add($"{e.Key} {e.Argument}")))
            using (new AnchorEvent<Key, int>(Key.Window).ReceiveAsObservable.Subscribe(e => seen.Add($"{e.Key} {e.Argument}")))
            {
                new FreeEvent<Key, string>().Publish(Key.Door, "open");
                new AnchorEvent<Key, int>(Key.Door).Publish(3);
                // The false argument still delivers "Door 4" but adds no log line, which is why
                // only two logs are expected.
                new AnchorEvent<Key, int>(Key.Door).Publish(4, false);
            }

            Assert.Equal(new[] { "Door open", "Door 3", "Door 4" }, seen);
            Assert.Equal(2, Logs.Count);
            Assert.StartsWith("Log: FreeEvent Key:Door Argument:open", Logs[0]);
            Assert.StartsWith("Log: AnchorEvent Key:Door Argument:3", Logs[1]);
            // Each log line names its caller as the test class and the calling test method.
            Assert.All(Logs, log => Assert.Contains($"Caller : {GetType()}/{nameof(J08_FreeAndAnchorEvents_ReachReceiversOfTheirTypeArguments_AndLog)}", log));
        }

        [Fact]
        public void J09_SubjectProperty_WhileSubscribed_Once_AndHotShared()
        {
            var property = new SubjectProperty<int>();
            var subscribed = new List<int>();
            var once = new List<int>();
            var shared = new List<string>();
            // AsObservable delivers only while subscribed, TakeOnce only the first value, and the
            // hot observable shares every value with all its subscribers in subscription order.
            var subscription = property.AsObservable.Subscribe(subscribed.Add);
            property.TakeOnceAsObservable.Subscribe(once.Add);
            var hot = property.ToHotAsObservable;
            hot.Subscribe(n => shared.Add("a" + n));
            hot.Subscribe(n => shared.Add("b" + n));

            property.Observer().OnNext(1);
            subscription.Dispose();
            property.Observer().OnNext(2);

            Assert.Equal(new[] { 1 }, subscribed);
            Assert.Equal(new[] { 1 }, once);
            Assert.Equal(new[] { "a1", "b1", "a2", "b2" }, shared);
        }

        [Fact]
        public void J10_Notice_QueuesMessages_AndFiresEventsAfterTheRewriteHooks()
        {
            // Notice comes from the container bound to the manager root that the base constructor
            // set up.
            var notice = Container.BindToManager<Notice>();
            var seen = new List<string>();
            notice.EnqueueEvent.Subscribe(_ => seen.Add("enqueued"));
            notice.DequeueEvent.Subscribe(m => seen.Add("dequeued " + m.Body));
            var first = new NoticeMessage("first", "a");
            var second = new NoticeMessage("second", "b");
            var enqueueHook = new Subject<Unit>();

            // The enqueue hook finishes only when enqueueHook completes and then rewrites the
            // message body, and the dequeue hook finishes at once after recording itself.
            using (NoticeHooker.EnqueueRewriteHook.Recieve(m => enqueueHook.DoOnCompleted(() => m.Body = "rewritten")))
            using (NoticeHooker.DequeueRewriteHook.Recieve(m => Observable.ReturnUnit().Do(_ => seen.Add("dequeue hook"))))
            {
                // While the hook is pending the message is not queued and no enqueue event fires.
                notice.Enqueue(first);
                Assert.False(notice.HasQueue);
                Assert.Empty(seen);
                enqueueHook.OnCompleted();
                // The hook subject has already completed, so this second enqueue passes its hook
                // at once.
                notice.Enqueue(second);

                Assert.Equal(new[] { "enqueued", "enqueued" }, seen);
                // Peek returns the head without removing it, so the queue is first-in first-out.
                Assert.Same(first, notice.Peek());
                Assert.Equal("rewritten", first.Body);
                // Dequeuing inside the using keeps the dequeue hook registered; it runs before the
                // dequeued event, which carries the rewritten body.
                notice.Dequeue();
            }

            Assert.Equal(new[] { "enqueued", "enqueued", "dequeue hook", "dequeued rewritten" }, seen);
            Assert.True(notice.Contains(second) && !notice.Contains(first));
            // Clear empties the remaining second message.
            notice.Clear();
            Assert.False(notice.HasQueue);
        }
    }
}

/*
 * Covers the procedure toolkit. The topics are command undo, conditionals built from boolean
 * streams, quests finished by published keys, two kinds of state machine, frame-driven loading and
 * the staged Sequence, including how its errors propagate. Small helper types supply states that
 * log into a shared list and a coroutine that counts its steps. Most tests record callbacks in a
 * list and check their order, stepping engine frames where a stage waits a frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AlriLin.Event;
using AlriLin.Hook;
using AlriLin.Procedure;
using AlriLin.Procedure.Command;
using AlriLin.Procedure.Conditional;
using AlriLin.Procedure.EventWatcher;
using AlriLin.Procedure.Fsm;
using AlriLin.Procedure.Load;
using AlriLin.Procedure.Tfsm;
using AlriLin.Quest;
using UniRx;
using UnityEngine;
using Xunit;

namespace AlriLin.Tests
{
    public class ProcedureTests : EngineTest
    {
        enum Door
        {
            Open,
            Closed,
            Locked
        }

        /// <summary>
        /// States are added for Open and Closed only, in the enum's order, so Locked has none.
        /// </summary>
        class DoorFsm : Fsm<List<string>, Door>
        {
            public DoorFsm(List<string> log)
            {
                StateList.Add(new DoorState(log, "Open"));
                StateList.Add(new DoorState(log, "Closed"));
            }
        }

        /// <summary>
        /// Records its start, update and end calls in the owner list, tagged with its name.
        /// </summary>
        class DoorState : State<List<string>>
        {
            readonly string _name;

            public DoorState(List<string> owner, string name) : base(owner) => _name = name;

            public override void OnStart() => Owner.Add(_name + " start");

            public override void OnUpdate() => Owner.Add(_name + " update");

            public override void OnEnd() => Owner.Add(_name + " end");
        }

        /// <summary>
        /// Steps persists across calls, so one Loader instance resumes at most three times in
        /// total, which lets the load test read how far a coroutine got.
        /// </summary>
        class Loader : ILoadCoroutine
        {
            public int Steps;

            public IEnumerator Process(IObservable<float> loadingPercentObservable)
            {
                for (; Steps < 3; Steps++)
                {
                    yield return null;
                }
            }
        }

        [Fact]
        public void J15_Invoker_UndoesLastFirst_MacroInReverse_NothingWhenNothingDone()
        {
            var receiver = new Receiver();
            var steps = new List<string>();
            var add = new SimpleCommand(() => receiver.Count++, () => receiver.Count--);
            var macro = new MacroCommand();
            macro.Add(new SimpleCommand(() => steps.Add("open"), () => steps.Add("unopen")));
            macro.Add(new SimpleCommand(() => steps.Add("fill"), () => steps.Add("unfill")));
            var invoker = new Invoker();
            // An undo before anything was done leaves the count and the step list unchanged.
            invoker.Undo();

            foreach (var command in new ICommand[] { add, macro, add })
            {
                invoker.SetCommand(command);
                invoker.Do();
            }

            // Undo runs newest first: this reverts the last add, leaving 1.
            invoker.Undo();
            Assert.Equal(1, receiver.Count);
            // The macro is undone next, with its commands reversed: unfill before unopen.
            invoker.Undo();
            Assert.Equal(new[] { "open", "fill", "unfill", "unopen" }, steps);
            Assert.Equal(1, receiver.Count);
            invoker.Undo();
            // The third undo reverts the first add to 0, and the fourth finds nothing left.
            invoker.Undo();
            Assert.Equal(0, receiver.Count);
            Assert.Equal(4, steps.Count);
            receiver.Display();
            // Display logs the current count after a tab.
            Assert.Contains("Log: Action!\t0", Logs);
        }

        [Fact]
        public void J16_Conditional_FollowsItsInputs()
        {
            var a = new BoolReactiveProperty();
            var b = new BoolReactiveProperty(true);
            var inputs = new List<IObservable<bool>> { a, b };
            var all = new Conditional(c => c.WhenEverythingIsTrue(inputs));
            var none = new Conditional(c => c.WhenEverythingIsFalse(inputs));
            var one = new Conditional(c => c.WhenCustom(inputs, bools => bools.Count(x => x) == 1));
            var seen = new List<bool>();
            all.AsObservable.Subscribe(seen.Add);
            // Initially a is false and b is true, so only the exactly-one conditional holds.
            Assert.Equal((false, false, true), (all.State, none.State, one.State));

            a.Value = true;
            Assert.Equal((true, false, false), (all.State, none.State, one.State));
            // b is assigned before a here, so "all" turns false on b's change and stays false on
            // a's; the single false recorded shows a repeated state is not emitted again.
            a.Value = b.Value = false;
            Assert.Equal((false, true, false), (all.State, none.State, one.State));
            Assert.Equal(new[] { false, true, false }, seen);

            // WhenBool replaces none's inputs with a function returning false.
            none.WhenBool(() => false);
            Assert.False(none.State);
        }

        [Fact]
        public void J17_BuildQuest_FinishesOnceEveryQuestKeyWasPublished()
        {
            var events = new FreeEvent<IConvertible, object>();
            // The quest watches for Open and Closed, and the using disposes it at the end.
            using (var quest = new BuildQuest(new List<IConvertible> { Door.Open, Door.Closed }))
            {
                var seen = new List<string>();
                quest.Watcher.Finished.AsObservable.Subscribe(_ => seen.Add("Finished"));
                quest.Watcher.WatchAsObservable().Subscribe(_ => seen.Add("OnNext"), () => seen.Add("OnCompleted"));

                events.Publish(Door.Open, null);
                events.Publish(Door.Locked, null);
                EngineLoop.Frame();
                // Open alone and the unrelated Locked key, even after a frame, leave the quest
                // watching.
                Assert.Empty(seen);
                Assert.Equal(StateEnum.Watching, quest.Watcher.StateProperty.Value);

                events.Publish(Door.Closed, "shut");
                // The last missing key finishes the quest at once, with no frame needed: Finished
                // fires, then the watch stream's OnNext and OnCompleted.
                Assert.Equal(new[] { "Finished", "OnNext", "OnCompleted" }, seen);
                Assert.Equal(StateEnum.Finished, quest.Watcher.StateProperty.Value);
            }
        }

        [Fact]
        public void J18_Fsm_EndsTheOldState_StartsTheNew_AndUpdatesTheCurrent()
        {
            var log = new List<string>();
            var fsm = new DoorFsm(log);

            fsm.ChangeState(Door.Closed);
            fsm.Update();
            fsm.ChangeState(Door.Open);
            fsm.Update();

            // Each change ends the old state before starting the new one, and Update calls only
            // the current state.
            Assert.Equal(new[] { "Closed start", "Closed update", "Closed end", "Open start", "Open update" }, log);
            Assert.True(fsm.IsCurrentState(Door.Open));
            Assert.False(fsm.IsCurrentState(Door.Closed));
        }

        [Fact]
        public void J19_Tfsm_RunsTheStatesSequence_AndLogsAnUnknownState()
        {
            var tfsm = new Tfsm("Door");
            var open = new Procedure.Tfsm.State();
            var seen = new List<object>();
            // Open's Before stage records the start value and holds the sequence for one frame.
            open.Sequence.Before.Recieve(start =>
            {
                seen.Add(start);
                return Observable.NextFrame();
            });
            open.Sequence.Complete.AsObservable.Subscribe(seen.Add);
            tfsm.AddState(Door.Open, open);
            tfsm.AddState(Door.Closed, new Procedure.Tfsm.State());

            // The function turns the start value into "pushed", which Complete receives after the
            // frame.
            tfsm.ChangeState(Door.Open, "push", start => start + "ed");
            EngineLoop.Frame();
            tfsm.ChangeState(Door.Open, "kick", start => start + "ed");
            // Changing to Closed before the frame passes means "kicked" never reaches Complete.
            tfsm.ChangeState(Door.Closed, null, null);
            EngineLoop.Frame();
            Assert.Equal(new object[] { "push", "pushed", "kick" }, seen);

            // Locked was never added, so this logs an error and the current state stays Closed.
            tfsm.ChangeState(Door.Locked, null, null);
            Assert.Contains("Error: no contains key : Locked", Logs);
            Assert.Equal(Door.Closed, tfsm.CurrentState.Value.Item1);
            Assert.True(tfsm.IsCurrentState(Door.Closed));

            // Building a Tfsm registers it with its name in TfsmHooker's list, and Dispose removes
            // that entry.
            Assert.Contains(Tuple.Create(tfsm, "Door"), TfsmHooker.List);
            tfsm.Dispose();
            Assert.DoesNotContain(tfsm, TfsmHooker.List.Select(t => t.Item1));
        }

        [Fact]
        public void J20_LoadProcess_RunsTheCoroutineOverFrames_EndsAfterIt_StopStopsIt()
        {
            var load = new LoadProcess();
            var seen = new List<string>();
            load.OnBeginLoadAsObservable.Subscribe(_ => seen.Add("begin"));
            load.OnLoadingAsObservable.Subscribe(percent => seen.Add(percent.ToString()));
            load.OnEndAsObservable.Subscribe(_ => seen.Add("end"));

            var loader = new Loader();
            load.StartLoading(loader);
            // One frame in, the loader has advanced once and the process has reported begin and 0
            // percent.
            EngineLoop.Frame();
            Assert.Equal("1 begin,0", $"{loader.Steps} {string.Join(",", seen)}");
            EngineLoop.Frames(3);
            // After three more frames the loader has done its three steps, and the process reports
            // 100 and then end.
            Assert.Equal("3 begin,0,100,end", $"{loader.Steps} {string.Join(",", seen)}");

            var stopped = new Loader();
            load.StartLoading(stopped);
            EngineLoop.Frame();
            // StopLoading after one step halts the coroutine: no further steps, no 100 and no end
            // are recorded.
            load.StopLoading();
            EngineLoop.Frames(3);
            Assert.Equal("1 begin,0,100,end,begin,0", $"{stopped.Steps} {string.Join(",", seen)}");
        }

        [Fact]
        public void J21_Sequence_RunsItsStagesInOrder_WaitingForEachReceiver()
        {
            var sequence = new Sequence<string, string>();
            var seen = new List<string>();
            // Builds a receiver that records the stage name with the value it got and answers with
            // the given observable.
            Func<object, IObservable<Unit>> Note(string stage, IObservable<Unit> answer) => value =>
            {
                seen.Add(stage + " " + value);
                return answer;
            };
            sequence.Before.Recieve(Note("Before", Observable.ReturnUnit()));
            sequence.DoBefore.AsObservable.Subscribe(n => seen.Add("DoBefore " + n));
            sequence.Do.Recieve(Note("Do", Observable.NextFrame()));
            sequence.DoAfter.AsObservable.Subscribe(s => seen.Add("DoAfter " + s));
            sequence.After.Recieve(Note("After", Observable.ReturnUnit()));
            sequence.Complete.AsObservable.Subscribe(s => seen.Add("Complete " + s));
            sequence.Finaly.AsObservable.Subscribe(e => seen.Add("Finaly " + (e == null)));

            sequence.ExecuteAsObservable("door", s => s + "s").Subscribe(_ => seen.Add("OnNext"), () => seen.Add("OnCompleted"));
            // Do waits a frame, so the sequence stops after the first three stages until the frame
            // runs.
            Assert.Equal(new[] { "Before door", "DoBefore door", "Do door" }, seen);
            EngineLoop.Frame();
            // The function runs between Do and DoAfter, turning "door" into "doors". Finaly gets a
            // null error on success, and the subscriber sees its OnNext and OnCompleted last.
            Assert.Equal(new[] { "Before door", "DoBefore door", "Do door", "DoAfter doors", "After doors", "Complete doors",
                "Finaly True", "OnNext", "OnCompleted" }, seen);
        }

        [Fact]
        public void Sequence_AnErrorInAnyStageOrTheFunc_ReachesOnErrorFinalyAndTheSubscriber()
        {
            var boom = new InvalidOperationException("boom");
            // Fails synchronously as soon as a receiver subscribes to it.
            IObservable<Unit> Fail(object value) => Observable.Create<Unit>(o =>
            {
                o.OnError(boom);
                return Disposable.Empty;
            });
            var setups = new Action<Sequence<string, string>>[]
            {
                s => s.Before.Recieve(Fail), s => s.Do.Recieve(Fail), s => s.After.Recieve(Fail), null
            };

            foreach (var setup in setups)
            {
                var sequence = new Sequence<string, string>();
                setup?.Invoke(sequence);
                var seen = new List<object>();
                sequence.OnError.AsObservable.Subscribe(seen.Add);
                sequence.Finaly.AsObservable.Subscribe(seen.Add);
                sequence.Complete.AsObservable.Subscribe(seen.Add);
                // Whichever step fails, OnError and Finaly each get the same exception before the
                // subscriber's error handler, while Complete and OnNext see nothing.
                sequence.ExecuteAsObservable("go", s => setup == null ? throw boom : s).Subscribe(_ => seen.Add("OnNext"), seen.Add);
                Assert.Equal(new object[] { boom, boom, boom }, seen);
            }
        }
    }
}

/*
 * Drives TouchUnit and the utility gesture systems with hand-built PointerEventData, stubbed Input
 * values and stepped engine frames. Bell sets up a camera at the origin, a target 10 units in
 * front of it and a single touch at screen point (540, 960), which the drag and stroke tests use
 * as their centre. The stroke tests feed the same horizontal swings to the TouchUnit system and
 * the utility system through adapter delegates, so both are held to one rule set.
 */
using System;
using System.Collections.Generic;
using AlriLin.Gesture;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using UtilityStroke = AlriLin.Utilities.StrokeEventSystem;

namespace AlriLin.Tests
{
    public class GestureTests : EngineTest
    {
        /// <summary>
        /// Only the position is set; the event system argument is null.
        /// </summary>
        static PointerEventData At(float x, float y) => new PointerEventData(null) { position = new Vector2(x, y) };

        /// <summary>A camera at the origin and one touch at the screen's centre, over an object 10 away.</summary>
        static GameObject Bell()
        {
            new GameObject("Camera").AddComponent<Camera>();
            var bell = new GameObject("Bell");
            bell.transform.position = new Vector3(0, 0, 10);
            // A single touch is needed; the drag test shows that with two touches TouchUnit
            // ignores drags.
            Input.touchCount = 1;
            Input.mousePosition = new Vector3(540, 960);
            return bell;
        }

        [Fact]
        public void J11_TouchUnit_DragKeepsTheGrabOffset_LocksAxes_AndIgnoresTwoTouches()
        {
            var card = Bell();
            card.transform.position = new Vector3(100, 50, 10);
            var unit = card.AddComponent<TouchUnit>();
            var moves = new List<Vector3>();
            unit.DragEventSystem.OnDragAsObservable.Subscribe(e => moves.Add(e.Item3));
            EngineLoop.Frame();

            // The mouse position is moved to the grab point too, not just the event, before the
            // drag begins.
            Input.mousePosition = new Vector3(590, 960);
            unit.OnBeginDrag(At(590, 960));
            // The expected position is the start plus the pointer's travel from the grab point:
            // 100+(640-590)=150 and 50+(1000-960)=90.
            unit.OnDrag(At(640, 1000));
            // With the Y axis turned off, the next move keeps y at 50 while x follows the pointer:
            // 100+(700-590)=210.
            unit.DragEventSystem.YAxisEnable = false;
            EngineLoop.Frame();
            unit.OnEndDrag(At(700, 900));
            // This drag comes after the end and adds no move, as the count of two shows.
            unit.OnDrag(At(800, 900));
            Assert.Equal(new[] { new Vector3(150, 90, 10), new Vector3(210, 50, 10) }, moves);

            // With two touches, a whole begin-drag-end cycle produces no move.
            Input.touchCount = 2;
            unit.OnBeginDrag(At(590, 960));
            unit.OnDrag(At(640, 1000));
            unit.OnEndDrag(At(700, 900));
            Assert.Equal(2, moves.Count);
        }

        [Fact]
        public void J12_TouchUnit_TapsOnlyWhenUpComesWithinTheInterval()
        {
            var unit = new GameObject("Button").AddComponent<TouchUnit>();
            var taps = new List<Tuple<PointerEventData, PointerEventData>>();
            unit.TapEventSystem.OnTapAsObservable.Subscribe(t => taps.Add(Tuple.Create(t.DownData, t.UpData)));
            Input.touchCount = 1;
            var down = At(10, 10);
            var up = At(12, 10);

            unit.OnPointerDown(down);
            // Ten frames between down and up still count as a tap, and the tap carries the very
            // down and up objects passed in.
            EngineLoop.Frames(10);
            unit.OnPointerUp(up);
            Assert.Equal(Tuple.Create(down, up), Assert.Single(taps));

            unit.OnPointerDown(At(10, 10));
            // Twenty frames is too long, so the allowed interval lies somewhere between ten and
            // twenty frames of the engine clock.
            EngineLoop.Frames(20);
            unit.OnPointerUp(At(10, 10));
            Assert.Single(taps);
        }

        [Fact]
        public void J13_StrokeEventSystems_FireAfterMaxStrokeCountSwingsEachSide()
        {
            var bell = Bell();
            var unit = bell.AddComponent<TouchUnit>();
            // Both systems need two strokes, and they get the same drags at ±30 pixels around the
            // centre, one frame apart.
            var utility = new UtilityStroke { MaxStrokeCount = 2 };
            unit.StrokeEventSystem.MaxStrokeCount = 2;
            var fired = new List<string>();
            unit.StrokeEventSystem.StrokeEvent.Subscribe(_ => fired.Add("gesture"));
            utility.StrokeEvent.AsObservable.Subscribe(_ => fired.Add("utility"));

            unit.OnBeginDrag(At(540, 960));
            utility.BeginOnDrag(At(540, 960), bell);
            foreach (var x in new[] { 570, 510, 570, 510 })
            {
                // Nothing may fire before the fourth swing, and after it both systems fire in call
                // order, the gesture one first.
                Assert.Empty(fired);
                unit.OnDrag(At(x, 960));
                utility.Draging(At(x, 960), bell);
                EngineLoop.Frame();
            }

            Assert.Equal(new[] { "gesture", "utility" }, fired);
        }

        [Fact]
        public void StrokeEventSystems_CountOnlyAChangeOfSide_NeedBothSides_AndRestartOnlyWhenAsked()
        {
            var bell = Bell();
            var unit = bell.AddComponent<TouchUnit>();
            var gesture = unit.StrokeEventSystem;
            gesture.MaxStrokeCount = 2;
            var fired = new List<PointerEventData>();
            gesture.StrokeEvent.Subscribe(fired.Add);
            // One scripted run of swings is replayed against each system through delegates for
            // restart, begin, drag and end.
            Swings(fired, r => gesture.CompleteAndRestart = r, unit.OnBeginDrag, unit.OnDrag, unit.OnEndDrag);

            var utility = new UtilityStroke { MaxStrokeCount = 2 };
            fired.Clear();
            utility.StrokeEvent.AsObservable.Subscribe(fired.Add);
            Swings(fired, r => utility.CompleteAndRestart = r, e => utility.BeginOnDrag(e, bell),
                e => utility.Draging(e, bell), e => utility.EndDrag(e, bell));
        }

        static void Swings(List<PointerEventData> fired, Action<bool> restart, Action<PointerEventData> begin,
            Action<PointerEventData> drag, Action<PointerEventData> end)
        {
            // Each value is an x offset from the centre 540, all at the same height.
            void Swing(params float[] xs)
            {
                foreach (var x in xs)
                {
                    drag(At(540 + x, 960));
                }
            }

            begin(At(540, 960));
            // Further positions on the same side as the last one (40, 50, 35) add nothing, so this
            // run does not yet fire.
            Swing(30, 40, 50, -10, -30, 30, 35);
            Assert.Empty(fired);
            // The change back to the left side completes the first event.
            Swing(-30);
            Assert.Single(fired);
            // By default the count restarts after an event, so four alternating swings give a
            // second one.
            Swing(30, -30, 30, -30);
            Assert.Equal(2, fired.Count);

            // With restart off, eight swings give just one more event and then nothing until the
            // drag ends.
            restart(false);
            Swing(30, -30, 30, -30, 30, -30, 30, -30);
            Assert.Equal(3, fired.Count);
            end(At(540, 960));
            // A new begin after the end starts a fresh count, so four swings fire again.
            begin(At(540, 960));
            Swing(30, -30, 30, -30);
            Assert.Equal(4, fired.Count);
        }

        [Fact]
        public void J14_RotateAndScaleEventSystems_StepPerDrag_ScaleClampedToItsRange()
        {
            var dial = new GameObject("Dial");
            var rotate = new Utilities.RotateEventSystem();
            var scale = new Utilities.ScaleEventSystem { Power = 0.5f };
            // Both systems start from the same pointer at x 100 on one shared object.
            rotate.BeginOnDrag(At(100, 0), dial);
            scale.BeginOnDrag(At(100, 0), dial);

            void Drag(params float[] xs)
            {
                foreach (var x in xs)
                {
                    rotate.Draging(At(x, 0), dial);
                    scale.Draging(At(x, 0), dial);
                }
            }

            Drag(150, 200, 250);
            // Three rightward drags turn z to -9, so each drag step adds -3 whatever its length.
            Assert.Equal(new Vector3(0, 0, -9), dial.transform.eulerAngles);
            // The rightward drags grow the scale to 3; the test's name ties this end value to the
            // scale's clamp.
            Assert.Equal(Vector3.one * 3f, dial.transform.localScale);
            Drag(200, 150, 100, 50);
            // Four leftward steps add +12, giving -9+12=3, while the scale shrinks to 0.3, the
            // other end of its range.
            Assert.Equal(new Vector3(0, 0, 3), dial.transform.eulerAngles);
            Assert.Equal(Vector3.one * 0.3f, dial.transform.localScale);
        }
    }
}

/*
 * Unit tests for a set of game utilities: weighted raffle draws, frame timers, singletons, small
 * value helpers, automatic deletion, sprite lookup, scene loading, debug logging and actor
 * helpers. Each test builds components on fresh GameObjects and advances time with EngineLoop. It
 * then checks state directly, or through the Logs capture for messages. The nested types just
 * below are minimal fixtures: each gives one utility a concrete subclass or a host component that
 * the tests can drive.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using AlriLin.Actor;
using AlriLin.Actor.Editable;
using AlriLin.Actor.Operator;
using AlriLin.Semantic;
using AlriLin.Utilities;
using AlriLin.Utilities.Attribute;
using AlriLin.Utilities.Debugging;
using AlriLin.Utilities.Randomize;
using AlriLin.Utilities.Texture;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace AlriLin.Tests
{
    public class UtilityTests : EngineTest
    {
        /// <summary>
        /// D has weight zero, so a weighted draw should never return it. B outweighs A five to one,
        /// which lets a count over many draws tell them apart.
        /// </summary>
        static readonly Dictionary<string, int> Weights = new Dictionary<string, int> { { "A", 1 }, { "B", 5 }, { "C", 2 }, { "D", 0 } };

        sealed class Countdown : MonoBehaviour
        {
            /// <summary>
            /// The timer has no clock of its own and advances only when its host's Update calls it.
            /// A limit of 0.5 seconds equals four frames of 0.125.
            /// </summary>
            public readonly Timer Timer = new Timer { LimitTime = 0.5f };

            void Update() => Timer.Update();
        }

        sealed class Settings : Singleton<Settings>
        {
            public int Inits;

            /// <summary>
            /// The test checks that this counter is 1, so Init must run only once for the
            /// singleton.
            /// </summary>
            protected override void Init() => Inits++;
        }

        /// <summary>
        /// The DependentAttribute lists Settings as a dependency, and J35 reads that list back
        /// through CustomAttributer.
        /// </summary>
        [Dependent(typeof(Settings))]
        sealed class Jukebox : AutomaticallySingletonMonoBehaviour<Jukebox>
        {
        }

        sealed class Radio : AutomaticallySingletonMonoBehaviour<Radio>
        {
        }

        sealed class Listener : MonoBehaviour
        {
            public Radio Heard;

            /// <summary>
            /// Awake runs when the host object becomes active. The test adds this component before
            /// the Radio, so the Instance lookup must resolve to that Radio.
            /// </summary>
            void Awake() => Heard = Radio.Instance;
        }

        sealed class Stage : MonoBehaviour
        {
            /// <summary>
            /// Initialised inline so that J35 can check the default values and then the copy made
            /// by Instantiate.
            /// </summary>
            public SimpleTransform Mark = new SimpleTransform();
            public StorableTransform Stored;
        }

        sealed class Chair : EditableActor
        {
            public override IArea Area { get; protected set; }

            /// <summary>
            /// Play and Edit only toggle Sleepiness, which lets J37 count wake-ups without any
            /// other actor behaviour.
            /// </summary>
            public override void Play() => Sleepiness.WakeUp();

            public override void Edit() => Sleepiness.Sleep();
        }

        [Fact]
        public void J33_RaffleDraw_DrawsByWeightWithoutRepeats_AndTheSameSeedGivesTheSameResult()
        {
            // Both instances share weights and seed 7, and twin later gets the same calls in the
            // same order. Their random sequences should therefore stay in step.
            var raffle = new RaffleDraw<string>(Weights, 7);
            var twin = new RaffleDraw<string>(Weights, 7);

            // "C" is passed as a forced hit, so it must come first. The other two slots are filled
            // from the remaining positive-weight keys, which are A and B.
            var drawn = raffle.Sellection(3, new[] { "C" });
            Assert.Equal("C", drawn[0]);
            Assert.Equal(new[] { "A", "B", "C" }, drawn.OrderBy(x => x));
            Assert.Equal(drawn, twin.Sellection(3, new[] { "C" }));
            // Fifty draws with repeats allowed should still never produce D, whose weight is zero.
            var many = new RaffleDraw<string>(Weights, 3).DuplicateSellection(50, new string[0]);
            Assert.DoesNotContain("D", many);
            Assert.True(many.Count(x => x == "B") > many.Count(x => x == "A"));
            // Shuffling must keep the same set of keys, and the same seed in the same call order
            // must give the same order.
            var shuffled = raffle.Shuffle(Weights.Keys.ToList(), 2);
            Assert.Equal(Weights.Keys.OrderBy(x => x), shuffled.OrderBy(x => x));
            Assert.Equal(shuffled, twin.Shuffle(Weights.Keys.ToList(), 2));
        }

        [Fact]
        public void RaffleDraw_ExclusionsApplyToThatCallOnly_AndMoreHitsThanDrawsThrow()
        {
            var raffle = new RaffleDraw<string>(new Dictionary<string, int> { { "A", 1 }, { "B", 1 }, { "C", 1 } }, 11);

            // A is a forced hit and also excluded, and B is excluded. The expected result is the
            // hit A followed only by C, the one key left to draw.
            Assert.Equal(new[] { "A", "C" }, raffle.DrawDuplicateList(3, new[] { "A" }, new[] { "A", "B" }));
            // If the earlier exclusions had persisted, this draw could not return all three keys.
            Assert.Equal(new[] { "A", "B", "C" }, raffle.Sellection(3, new string[0]).OrderBy(x => x));
            // Two forced hits cannot fit into a single draw, so the call is expected to throw.
            Assert.Throws<ArgumentException>(() => raffle.Sellection(1, new[] { "A", "B" }));
        }

        [Fact]
        public void J34_Timer_FiresOnceAtItsLimit_StaysCompletedUntilReset_AndStopsWhileDisabled()
        {
            var timer = new GameObject("Countdown").AddComponent<Countdown>().Timer;
            var fired = 0;
            timer.FireDelegate = () => fired++;

            // Three frames of 0.125 add up to 0.375, which is below the 0.5 limit, so nothing
            // fires yet.
            EngineLoop.Frames(3, 0.125f);
            Assert.Equal((0.375f, 0), (timer.CurrentTime, fired));
            EngineLoop.Frames(3, 0.125f);
            // The limit is reached on the fourth frame: the delegate fires once and the time
            // returns to zero. Frames five and six add neither time nor another firing, because
            // the timer stays completed.
            Assert.Equal((true, 0f, 1), (timer.IsCompleted, timer.CurrentTime, fired));
            timer.Reset();
            // After Reset and disabling, five more frames must leave the time at zero and the
            // timer not completed.
            timer.IsEnable = false;
            EngineLoop.Frames(5, 0.125f);
            Assert.Equal((false, 0f, 1), (timer.IsCompleted, timer.CurrentTime, fired));
        }

        [Fact]
        public void J35_SmallUtilities_DoWhatTheirCommentsSay()
        {
            var commander = new Commander();
            var done = 0;
            // done ends at 2 even though Done is called twice. The first subscriber therefore runs
            // once, and the subscriber added after completion still runs.
            commander.Subscribe(_ => done++);
            commander.Done();
            commander.Done();
            commander.Subscribe(_ => done++);
            Assert.Equal((2, true), (done, commander.IsCompleted.Value));

            var blink = new BoolSwitch(false, false) { Value = true };
            // After Value is set to true, the first read returns true and the second returns
            // false, so reading the value consumes it.
            Assert.Equal((true, false), (blink.Value, blink.Value));

            var actor = new GameObject("Actor");
            Direction.SyncDirection(actor, Direction.HorizontalDirectionEnum.Left);
            // Facing left is expressed as a negative x scale.
            Assert.Equal(-1f, actor.transform.localScale.x);
            Assert.Equal(Direction.HorizontalDirectionEnum.Right, Direction.ConvertNumberToHorizontalDirectionEnum(0f));
            Assert.Equal(XxHash.GetHash(5, 1), XxHash.GetHash(5, 1));
            Assert.NotEqual(XxHash.GetHash(5, 1), XxHash.GetHash(5, 2));
            // Cache is expected to return a new instance on every call.
            Assert.NotSame(GenericCache<List<int>>.Cache(), GenericCache<List<int>>.Cache());
            Assert.Equal(new[] { typeof(Settings) }, CustomAttributer.GetAttribute<DependentAttribute>(typeof(Jukebox)).DependentTypes);
            Assert.Equal(1, Settings.Instance.Inits);

            var status = new ResultStatus(actor);
            Assert.Equal(ResultStatus.Status.None, status.GetStatus());
            status.SetStatus(ResultStatus.Status.Ok);
            Assert.Equal((ResultStatus.Status.Ok, (object) actor), (status.GetStatus(), status.Owner));

            var simple = new SimpleTransform();
            // A new SimpleTransform starts at the zero position with unit scale.
            Assert.Equal((Vector3.zero, Vector3.one), (simple.Position, simple.LocalSccale));
            simple.Position = new Vector3(1f, 2f, 3f);
            var position = simple.Position;
            // Vector3 is a struct, so changing this local copy leaves the stored position
            // untouched.
            position.x = 9f;
            Assert.Equal(new Vector3(1f, 2f, 3f), simple.Position);
            var stage = Prefab("Stage", go => go.AddComponent<Stage>().Mark.Position = new Vector3(1f, 2f, 3f));
            // Instantiate copies the serialized fields, so the clone carries the position that was
            // set on the prefab.
            var copied = UnityEngine.Object.Instantiate(stage.GetComponent<Stage>()).Mark;
            Assert.Equal((new Vector3(1f, 2f, 3f), Vector3.one), (copied.Position, copied.LocalSccale));

            var list = new BinaryActorList();
            var chair = new CommonInformation("chair", "Furniture");
            list.MultiDictionary[chair] = new List<string> { "id1", "id2" };
            Assert.Equal(2, list.MultiDictionary[chair].Count);
        }

        [Fact]
        public void J36_EngineUtilities_SingletonDeleteSpritesScenesAndLogs()
        {
            var jukebox = Jukebox.Instance;
            // The automatically created singleton names its GameObject with the " (AG)" suffix.
            Assert.Equal("Jukebox (AG)", jukebox.name);
            Assert.Same(jukebox, Jukebox.Instance);
            var extra = new GameObject("Extra").AddComponent<Jukebox>();
            // The second Jukebox is only destroyed after a frame passes. Unity's overloaded ==
            // then makes it compare equal to null, and an error log names the existing instance.
            EngineLoop.Frame();
            Assert.True(extra == null);
            Assert.Contains(Logs, log => log.StartsWith("Error: ") && log.Contains("Jukebox (AG)"));

            var studio = new GameObject("Studio");
            // The object stays inactive while both components are added, so neither Awake runs
            // until SetActive(true).
            studio.SetActive(false);
            var listener = studio.AddComponent<Listener>();
            var radio = studio.AddComponent<Radio>();
            studio.SetActive(true);
            EngineLoop.Frame();
            Assert.True(radio != null);
            Assert.Same(radio, listener.Heard);

            var deleter = new GameObject("Deleter").AddComponent<AutomaticDeleteManager>();
            // The private field is set by reflection because the manager reads it when deleting.
            Inspector.Set(deleter, "_automaticDelectionGameObject", new GameObject("Bin"));
            var litter = new GameObject("Litter");
            deleter.RegisterToAutomaticDeletion(litter);
            deleter.DoDeleteAutomaticObjects();
            EngineLoop.Frame();
            Assert.True(litter == null);

            // Sprites are registered under one key in order, so index 0 is the first one, Smile.
            Resources.Register("Faces", new Sprite { name = "Smile" });
            Resources.Register("Faces", new Sprite { name = "Frown" });
            var spriter = new MultipleSpriter();
            var faces = spriter.GetSprite("Faces");
            Assert.Equal("Frown", spriter.EqualSprite(faces, "Frown").name);
            Assert.Equal("Smile", spriter.AtIndex(faces, 0).name);
            Assert.Contains(spriter.RandomSprite(faces), faces);
            // Looking up an unknown key should give a set that makes RandomSprite return null.
            Assert.Null(spriter.RandomSprite(spriter.GetSprite("None")));

            // Only the first request for Hud loads it. Repeating it, or asking for Main, returns
            // false.
            Assert.True(SceneUtility.SingularLoadScene("Hud"));
            Assert.False(SceneUtility.SingularLoadScene("Hud"));
            Assert.False(SceneUtility.SingularLoadScene("Main"));
            Assert.True(SceneManager.GetSceneByName("Hud").isLoaded);

            // Frame 0 is this method, and adding 1 gives the line of the Log call that follows.
            var line = new StackFrame(0, true).GetFileLineNumber() + 1;
            DebugRuntime.Log("Here");
            var logged = Logs.Last();
            Assert.StartsWith("Log: Here", logged);
            Assert.Contains($"Caller : {typeof(UtilityTests)}/{nameof(J36_EngineUtilities_SingletonDeleteSpritesScenesAndLogs)}", logged);
            Assert.Contains("FileName : UtilityTests.cs", logged);
            Assert.Contains($"FileLine : {line}", logged);
        }

        [Fact]
        public void J37_Actors_IdsOptionsRenderOrderInformationAndStoredTransforms()
        {
            var chair = new GameObject("Chair").AddComponent<Chair>();
            // The id must be exactly 32 lowercase hex digits, and it must stay the same across
            // reads.
            Assert.Matches("^[0-9a-f]{32}$", chair.GenerationId);
            Assert.Equal(chair.GenerationId, chair.GenerationId);

            chair.Editable = new Editable();
            chair.Editable.SetBasicOptionAllow();
            // Denying all basic options clears delete, rotate and scale, but move and both surface
            // options stay allowed.
            chair.Editable.SetAllBasicOptionDenied();
            var options = chair.Editable;
            Assert.Equal((false, false, false, true, true, true),
                (options.CanDelete, options.CanRotate, options.CanScale, options.CanMove, options.CanFrontSurface, options.CanBackSurface));

            var wakes = 0;
            // Only transitions to awake are counted, and the expected count of 1 shows that a
            // second Play does not wake it again.
            chair.Sleepiness.IsAwake.Where(awake => awake).Subscribe(_ => wakes++);
            chair.Play();
            chair.Play();
            chair.Edit();
            Assert.Equal((1, false), (wakes, chair.Sleepiness.IsAwake.Value));

            var seat = new GameObject("Seat").AddComponent<Renderer>();
            var hidden = new GameObject("Hidden").AddComponent<Renderer>();
            seat.transform.SetParent(chair.transform);
            hidden.transform.SetParent(chair.transform);
            // The inactive child must keep sortingOrder 0, so only active renderers are updated.
            hidden.gameObject.SetActive(false);
            var order = new RenderOrder { OrderInLayer = 15 };
            order.OrderInLayerAll(chair.gameObject);
            // 15 ends up as 10 on the active child, and setting -3 reads back as 0. Out-of-range
            // values are held between 0 and 10.
            Assert.Equal((10, 0), (seat.sortingOrder, hidden.sortingOrder));
            order.OrderInLayer = -3;
            Assert.Equal(0, order.OrderInLayer);

            chair.CommonInformation = new CommonInformation("chair", "Furniture");
            var copy = (CommonInformation) chair.CommonInformation.Clone();
            Assert.NotSame(chair.CommonInformation, copy);
            Assert.Equal(("chair", "Furniture"), (copy.PrefabKey, copy.Category));

            chair.transform.position = new Vector3(1f, 2f, 3f);
            chair.transform.eulerAngles = new Vector3(0f, 90f, 0f);
            chair.transform.localScale = new Vector3(2f, 2f, 2f);
            // The transform is captured into a serialized field on the prefab and survives the
            // copy made by Instantiate.
            var stage = Prefab("Stage", go => go.AddComponent<Stage>().Stored = new StorableTransform(chair.transform));
            var stored = UnityEngine.Object.Instantiate(stage.GetComponent<Stage>()).Stored;
            chair.transform.position = chair.transform.eulerAngles = Vector3.zero;
            chair.transform.localScale = Vector3.one;
            // The transform has just been reset, so this call has to restore the position,
            // rotation and scale captured earlier.
            stored.ReflectOnTransform(chair.transform);
            var transform = chair.transform;
            Assert.Equal((new Vector3(1f, 2f, 3f), new Vector3(0f, 90f, 0f), new Vector3(2f, 2f, 2f)),
                (transform.position, transform.eulerAngles, transform.localScale));
        }
    }
}

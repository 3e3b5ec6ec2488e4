/*
 * Tests standalone scene components by adding them to bare GameObjects and stepping frames with
 * Host: the splash shown on Fire1 presses, the rope's line positions, and the order in which an
 * Entity updates and destroys its systems. Dispose resets the host after each test.
 */
using System;
using System.Collections.Generic;
using ECS;
using UnityEngine;
using Xunit;

namespace Tests.Remaining
{
    // Components only a scene would place, with a rule of their own.
    public class SceneComponentsTests : IDisposable
    {
        public void Dispose()
        {
            Host.Reset();
        }

        static void RunSeconds(float seconds)
        {
            // Rounds to whole 0.1 s frames: 1.6 seconds runs 16 frames, 2.2 runs 22.
            for (int i = 0; i < (int)Math.Round(seconds / 0.1f); i++) Host.Frame(0.1f);
        }

        [Fact]
        public void Fire1ShowsTheBigSplashForItsTimeAndAPressMeanwhileStartsNoSecond()
        {
            var effect = new GameObject("BigSplashFx");
            var splash = new GameObject("Splash").AddComponent<Big_Splash>();
            splash.BigSplash = effect;
            Host.Frame(0.1f);
            Assert.False(effect.activeSelf);

            // LeftControl and Mouse0 are both Fire1 inputs in Unity's default input setup.
            Host.PressKey(KeyCode.LeftControl);
            Host.Frame(0.1f);
            Assert.True(effect.activeSelf);
            RunSeconds(2f);
            // Pressed about 2.1 s into the splash, while it is still shown; this press must be
            // ignored.
            Host.PressKey(KeyCode.Mouse0);
            RunSeconds(1.6f);
            // Hidden by about 3.7 s after the first press, so the splash lasts longer than 2.1 s
            // and at most about 3.7 s.
            Assert.False(effect.activeSelf);

            // Shown again by a new press, and no leftover run from the ignored press hides it early.
            Host.PressKey(KeyCode.LeftControl);
            Host.Frame(0.1f);
            // Checked about 2.3 s after the new press; a run started by the ignored press would
            // end between 4.2 and 5.8 s after the first press, inside this window, and hide the
            // effect.
            RunSeconds(2.2f);
            Assert.True(effect.activeSelf);
        }

        [Fact]
        public void ARopeAddedAsItIsHangsFromItsRailToItsObject()
        {
            var rope = new GameObject("Rope").AddComponent<RopePosition>();
            rope.line = new GameObject("Line").AddComponent<LineRenderer>();
            rope.railTrans = new GameObject("Rail").transform;
            rope.transform.position = new Vector3(0, -2, 0);
            RunSeconds(1f);
            // Index 1 is (0,-1,0), halfway between the rail at the origin and the rope's object at
            // (0,-2,0); index 2 is the object itself.
            Assert.Equal(new Vector3(0, -1, 0), rope.line.GetPosition(1));
            Assert.Equal(rope.transform.position, rope.line.GetPosition(2));
        }

        class CountingSystem : SystemBase
        {
            readonly List<string> seen;
            readonly string name;

            public CountingSystem(Entity entity, List<string> seen, string name) : base(entity)
            {
                this.seen = seen;
                this.name = name;
            }

            /// <summary>
            /// Each call appends the name with its delta, so the list records both the order and
            /// the frame time passed in.
            /// </summary>
            public override void Update(float deltaTime) { seen.Add(name + " " + deltaTime); }
            public override void OnDestroy() { seen.Add(name + " destroyed"); }
        }

        [Fact]
        public void AnEntityRunsItsSystemsInTheOrderAdded()
        {
            var seen = new List<string>();
            Entity entity = new GameObject("Entity").AddComponent<Entity>();
            entity.AddSystem(new CountingSystem(entity, seen, "move")).AddSystem(new CountingSystem(entity, seen, "look"));
            // Both systems share this type, so the check shows only that GetSystem returns one of
            // them.
            Assert.IsType<CountingSystem>(entity.GetSystem<CountingSystem>());

            Host.Frame(0.25f);
            UnityEngine.Object.DestroyImmediate(entity.gameObject);

            // One 0.25 s frame updates move then look, and destroying the object destroys them in
            // the same order.
            Assert.Equal(new[] { "move 0.25", "look 0.25", "move destroyed", "look destroyed" }, seen);
        }
    }
}

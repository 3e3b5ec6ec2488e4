/*
 * Tests three UI helpers driven by Host without a live scene: EventTriggerListener's repeating
 * long press and the click it swallows, its forwarding of drags to a parent ScrollRect,
 * TextSpacing's per-line character offsets, and Utils' list and array conversions reached by
 * reflection. Host supplies the frame clock, the pointer events and the mesh builds, and Dispose
 * resets it after each test.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests.Remaining
{
    // EventTriggerListener (CommonUtil.cs), TextSpacing with Line.cs, and Utils' conversions.
    public class UiPartsTests : IDisposable
    {
        public void Dispose()
        {
            // Host is used as a static class, so without this reset whatever one test left in it
            // would be seen by the next.
            Host.Reset();
        }

        /// <summary>Records the drags a listener passes on.</summary>
        class RecordingScrollRect : ScrollRect
        {
            /// <summary>
            /// Each override records one word in place of ScrollRect's own drag handling, so a test
            /// can check which forwarded calls arrived and in what order.
            /// </summary>
            public readonly List<string> seen = new List<string>();
            public override void OnBeginDrag(PointerEventData eventData) { seen.Add("begin"); }
            public override void OnDrag(PointerEventData eventData) { seen.Add("drag"); }
            public override void OnEndDrag(PointerEventData eventData) { seen.Add("end"); }
        }

        /// <summary>Frames of 0.03 s: clear of the listener's 0.2 s delay and 0.1 s interval.</summary>
        static void RunFrames(int count)
        {
            // Six of these frames reach 0.18 s, still short of the 0.2 s delay, which the first
            // test relies on.
            for (int i = 0; i < count; i++) Host.Frame(0.03f);
        }

        [Fact]
        public void AHeldPointerRepeatsTheLongPressAndSwallowsTheClickThatEndsIt()
        {
            var go = new GameObject("Hold");
            EventTriggerListener listener = EventTriggerListener.Get(go);
            // A second Get on the same object returns the listener already there rather than
            // adding another.
            Assert.Same(listener, EventTriggerListener.Get(go));
            int presses = 0, clicks = 0;
            listener.onLongPress = g => presses++;
            listener.onClick = g => clicks++;

            RunFrames(1);
            Host.PointerDown(go);
            RunFrames(6);
            // Six frames are 0.18 s held, under the 0.2 s delay, so nothing has fired yet.
            Assert.Equal(0, presses);
            // The first after 0.21 s held, then one each 0.12 s (the first frame past 0.1 s).
            RunFrames(12);
            // Counting frames from the press: frame 7 (0.21 s) fires first, then every 4 frames
            // (0.12 s), at frames 11 and 15; 18 frames in all stops before frame 19, leaving 3.
            Assert.Equal(3, presses);
            Host.PointerUp(go);
            RunFrames(20);
            // Twenty more frames after the release add nothing, so the repeat stops once the
            // pointer is up.
            Assert.Equal(3, presses);

            Host.Click(go);
            // The click that ends a long press counts nothing, while the plain click after it
            // counts once.
            Assert.Equal(0, clicks);
            Host.Click(go);
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void DragsGoOnToTheScrollRectAboveAndTheDragsClickIsDropped()
        {
            var list = new GameObject("List");
            RecordingScrollRect scroll = list.AddComponent<RecordingScrollRect>();
            var item = new GameObject("Item");
            item.transform.SetParent(list.transform);
            // The second argument turns on forwarding of drags to the ScrollRect above; the later
            // Get without it shows that drags then stay local.
            EventTriggerListener listener = EventTriggerListener.Get(item, true);
            int clicks = 0, drags = 0;
            listener.onClick = g => clicks++;
            listener.onDrag = (g, e) => drags++;

            // As the event system sends a drag over the item.
            var drag = new PointerEventData { eligibleForClick = true, dragging = true };
            // The handlers are called directly in the event system's order: begin, drag, end, then
            // the click that follows the release.
            listener.OnBeginDrag(drag);
            listener.OnDrag(drag);
            listener.OnEndDrag(drag);
            listener.OnPointerClick(drag);

            // All three drag calls reached the parent's overrides in order, and the item's own
            // onDrag still ran once.
            Assert.Equal(new[] { "begin", "drag", "end" }, scroll.seen);
            Assert.Equal(1, drags);
            // The listener cleared eligibleForClick on the shared event data, and the trailing
            // click counted nothing.
            Assert.False(drag.eligibleForClick);
            Assert.Equal(0, clicks);

            // A listener elsewhere, made without forwarding, keeps its drags to itself.
            EventTriggerListener.Get(new GameObject("Button")).OnDrag(drag);
            // Still three entries, because the listener on the unrelated object, made without
            // forwarding, added none.
            Assert.Equal(3, scroll.seen.Count);
        }

        /// <summary>The left edge of each character's quad, from the six stream vertices each has.</summary>
        static float[] CharacterLefts(VertexHelper vh)
        {
            var stream = new List<UIVertex>();
            vh.GetUIVertexStream(stream);
            // Six stream vertices make up each quad (two triangles), so for example 36 vertices
            // give 6 characters.
            var lefts = new float[stream.Count / 6];
            for (int c = 0; c < lefts.Length; c++)
            {
                // Starting at MaxValue lets the first vertex's x win the Min.
                lefts[c] = float.MaxValue;
                for (int j = 0; j < 6; j++) lefts[c] = Math.Min(lefts[c], stream[c * 6 + j].position.x);
            }
            return lefts;
        }

        [Fact]
        public void TextSpacingSpreadsEachLinesCharactersFromItsFirst()
        {
            var go = new GameObject("Label");
            Text text = go.AddComponent<Text>();
            text.text = "abc\nde";
            TextSpacing spacing = go.AddComponent<TextSpacing>();
            // Unspaced, each glyph advances 1 unit; a spacing of 2 makes that 3, so a, b, c and
            // the line break sit at 0, 3, 6 and 9, and d and e restart at 0 and 3.
            spacing._textSpacing = 2;

            // a b c and the line break, then d e on the next line: each line starts again at 0.
            Assert.Equal(new float[] { 0, 3, 6, 9, 0, 3 }, CharacterLefts(Host.BuildMesh(text)));

            // With the component disabled the mesh keeps the plain 1-unit steps.
            spacing.enabled = false;
            Assert.Equal(new float[] { 0, 1, 2, 3, 0, 1 }, CharacterLefts(Host.BuildMesh(text)));
        }

        static object CallUtils(string name, Type generic, params object[] args)
        {
            // Utils is found by name in the assembly that holds DataObject; GetMethod with a name
            // alone throws if that name is overloaded.
            MethodInfo m = typeof(DataObject).Assembly.GetType("Utils").GetMethod(name);
            // The generic conversions need a closed type before Invoke.
            if (generic != null) m = m.MakeGenericMethod(generic);
            return m.Invoke(null, args);
        }

        [Fact]
        public void UtilsConversionsRoundTrip()
        {
            int[][] ragged = { new[] { 5 }, new[] { 6, 7 }, new int[0] };
            var flat = (List<int>)CallUtils("arr2List", null, new object[] { ragged });
            // The flat layout is the row count, then each row's length followed by its items: 3 |
            // 1,5 | 2,6,7 | 0.
            Assert.Equal(new[] { 3, 1, 5, 2, 6, 7, 0 }, flat);
            // list2Arr rebuilds the same ragged array from that layout, including the empty last
            // row.
            Assert.Equal(ragged, (int[][])CallUtils("list2Arr", null, flat));
            // An empty list and a null array both convert to null.
            Assert.Null(CallUtils("list2Arr", null, new List<int>()));
            Assert.Null(CallUtils("arr2List", null, new object[] { null }));

            // ArrayToList joins the rows with no length prefixes.
            var joined = (List<int>)CallUtils("ArrayToList", typeof(int), new object[] { new[] { new[] { 1, 2 }, new[] { 3, 4 } } });
            Assert.Equal(new[] { 1, 2, 3, 4 }, joined);
            joined.Add(5);
            // With a width of 2, five items give the two full rows back, and the trailing 5 is
            // dropped.
            Assert.Equal(new[] { new[] { 1, 2 }, new[] { 3, 4 } }, (int[][])CallUtils("ListToArray", typeof(int), joined, 2));
            // A width of 0 yields null instead of rows.
            Assert.Null(CallUtils("ListToArray", typeof(int), joined, 0));
        }
    }
}

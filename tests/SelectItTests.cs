/*
 * Tests the AxSelectIt wrapper against the SelectIt control it hosts, on a shown form with a text
 * box, plus one test of the interop event provider on a bare control. Box.Release simulates a
 * left-button selection, which reaches OnSelected only while selecting is started and a sink is
 * connected. The thrown-exception test uses a wrapper that is never put on a form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AxSELECTITLib;
using SELECTITLib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {

    public class SelectItTests : IDisposable {

        private class Box : TextBox {

            /// <summary>
            /// SelectAll makes SelectionLength greater than zero, and a left-button MouseUp is the
            /// only input the control reacts to.
            /// </summary>
            public void Release() {
                this.SelectAll();
                this.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            }
        }

        private readonly Form form = new Form();

        private readonly Box box = new Box { Text = "picked" };

        private readonly AxSelectIt selectIt = new AxSelectIt();

        private readonly List<string> seen = new List<string>();

        public SelectItTests() {
            this.form.Controls.Add(this.box);
            this.form.Controls.Add(this.selectIt);
            // Showing the form creates the handles, so the hosted control is created and its event
            // sink attached before any test runs.
            this.form.Show();
        }

        public void Dispose() {
            this.form.Dispose();
        }

        [Fact]
        public void StartAndStopSelectSetIsRunning() {
            // The running flag starts at 0 and is set only by StartSelect and StopSelect.
            Assert.Equal(0, this.selectIt.IsRunning());
            Assert.Equal(1, this.selectIt.StartSelect());
            Assert.Equal(1, this.selectIt.IsRunning());
            Assert.Equal(1, this.selectIt.StopSelect());
            Assert.Equal(0, this.selectIt.IsRunning());
        }

        [Fact]
        public void AuthorizeIsRefused() {
            Assert.Equal(0, this.selectIt.Authorize(1, 2, 3, 4, 5));
        }

        [Fact]
        public void OnSelectedCarriesTextAndPositionFromTheHost() {
            this.selectIt.OnSelected += (sender, e) => {
                Assert.Same(this.selectIt, sender);
                // The control reports Cursor.Position, not the MouseUp coordinates, which are all
                // zero here.
                Assert.Equal(Cursor.Position.X, e.iPosX);
                Assert.Equal(Cursor.Position.Y, e.iPosY);
                this.seen.Add(e.sText);
            };
            // Before StartSelect nothing is hooked, and after StopSelect running is 0, so only the
            // middle release is reported.
            this.box.Release();
            this.selectIt.StartSelect();
            this.box.Release();
            this.selectIt.StopSelect();
            this.box.Release();
            Assert.Equal(new[] { "picked" }, this.seen);
        }

        [Fact]
        public void NoEventAfterTheHandleIsDestroyed() {
            this.selectIt.OnSelected += (sender, e) => this.seen.Add(e.sText);
            this.selectIt.StartSelect();
            // Disposing destroys the handle, which runs DetachSink; StartSelect left running at 1,
            // so only the missing sink can keep the release silent.
            this.form.Controls.Remove(this.selectIt);
            this.selectIt.Dispose();
            this.box.Release();
            Assert.Empty(this.seen);
        }

        [Fact]
        public void MethodsThrowWhileNoControlIsAttached() {
            AxSelectIt detached = new AxSelectIt();
            // The exception type is looked up by name on the wrapper's base class instead of being
            // named directly.
            Type expected = typeof(AxSelectIt).BaseType.GetNestedType("InvalidActiveXStateException");
            var calls = new Dictionary<string, Func<int>> {
                { "Authorize", () => detached.Authorize(1, 2, 3, 4, 5) },
                { "IsRunning", detached.IsRunning },
                { "StartSelect", detached.StartSelect },
                { "StopSelect", detached.StopSelect },
            };
            foreach (var call in calls) {
                Exception thrown = Assert.ThrowsAny<Exception>(() => call.Value());
                Assert.IsType(expected, thrown);
                // The message includes the member name, for example "MethodInvoke of 'IsRunning'
                // is not valid while no ActiveX control is attached."
                Assert.Contains(call.Key, thrown.Message);
            }
        }

        [Fact]
        public void EventProviderAddsAndRemovesOneSinkPerCall() {
            SelectIt.SelectItControl control = new SelectIt.SelectItControl();
            object provider = Activator.CreateInstance(typeof(SelectItClass).Assembly.GetType("SELECTITLib._DSelectItEvents_EventProvider"), control);
            _DSelectItEvents_Event events = (_DSelectItEvents_Event)provider;
            SELECTITLib._DSelectItEvents_OnSelectedEventHandler a = (text, x, y) => this.seen.Add("a");
            SELECTITLib._DSelectItEvents_OnSelectedEventHandler b = (text, x, y) => this.seen.Add("b");
            // Removing a handler that was never added must have no effect and must not throw.
            events.remove_OnSelected(a);
            events.add_OnSelected(a);
            // Each add advises its own sink with a new cookie, so adding a twice produces two
            // calls to a.
            events.add_OnSelected(a);
            events.add_OnSelected(b);
            // The bare control has no handle; StartSelect still hooks the box because the test
            // form is open.
            control.StartSelect();
            this.box.Release();
            Assert.Equal(new[] { "a", "a", "b" }, this.seen);
            this.seen.Clear();
            // Only one of the two sinks for a is removed, and removing an unknown delegate changes
            // nothing, which leaves a and b.
            events.remove_OnSelected(a);
            events.remove_OnSelected((text, x, y) => { });
            this.box.Release();
            Assert.Equal(new[] { "a", "b" }, this.seen);
            this.seen.Clear();
            ((IDisposable)provider).Dispose();
            // Disposing the provider disconnects every sink that remains.
            this.box.Release();
            Assert.Empty(this.seen);
        }
    }
}

/*
 * Stand-in for the SelectIt ActiveX control, which is outside code that can't be had here. It carries
 * the control's CLSID, so the AxHost stand-in creates it, and serves _DSelectIt and one connection
 * point for _DSelectItEvents. While selecting, each release of the left mouse button over a TextBox
 * of the application's open forms that holds selected text fires OnSelected with that text and the
 * cursor position on every advised sink. Authorize stands for the control's licence check and always
 * refuses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;

namespace SelectIt {

    [Guid("390a9b5b-a1d5-4cd2-8a8c-744171ceb483")]
    public class SelectItControl : Control, SELECTITLib._DSelectIt, IConnectionPointContainer, IConnectionPoint {

        private readonly Dictionary<int, SELECTITLib._DSelectItEvents> sinks = new Dictionary<int, SELECTITLib._DSelectItEvents>();

        private int lastCookie;

        private int running;

        public int Authorize(int sN1, int sN2, int sN3, int sN4, int sN5) {
            return 0;
        }

        public int IsRunning() {
            return this.running;
        }

        public int StartSelect() {
            foreach (Form form in Application.OpenForms) {
                this.Watch(form);
            }
            this.running = 1;
            return 1;
        }

        public int StopSelect() {
            this.running = 0;
            return 1;
        }

        private void Watch(Control control) {
            if (control is TextBox) {
                control.MouseUp -= this.OnTextBoxMouseUp;
                control.MouseUp += this.OnTextBoxMouseUp;
            }
            foreach (Control child in control.Controls) {
                this.Watch(child);
            }
        }

        private void OnTextBoxMouseUp(object sender, MouseEventArgs e) {
            TextBox textBox = (TextBox)sender;
            if (this.running == 1 && e.Button == MouseButtons.Left && textBox.SelectionLength > 0) {
                foreach (SELECTITLib._DSelectItEvents sink in this.sinks.Values.ToList()) {
                    sink.OnSelected(textBox.SelectedText, Cursor.Position.X, Cursor.Position.Y);
                }
            }
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) {
            if (riid != typeof(SELECTITLib._DSelectItEvents).GUID) {
                throw new COMException("No such connection point.", unchecked((int)0x80040200));
            }
            ppCP = this;
        }

        public void Advise(object pUnkSink, out int pdwCookie) {
            pdwCookie = ++this.lastCookie;
            this.sinks.Add(pdwCookie, (SELECTITLib._DSelectItEvents)pUnkSink);
        }

        public void Unadvise(int dwCookie) {
            this.sinks.Remove(dwCookie);
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) => throw new NotSupportedException();

        public void GetConnectionInterface(out Guid pIID) => throw new NotSupportedException();

        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) => throw new NotSupportedException();

        public void EnumConnections(out IEnumConnections ppEnum) => throw new NotSupportedException();
    }
}

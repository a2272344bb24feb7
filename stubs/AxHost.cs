/*
 * Stand-in for ActiveX hosting, which Mono lacks: a System.Windows.Forms.AxHost with only the members
 * that AxSelectIt uses. It is compiled into AxInterop.SELECTITLib when not building on Windows, where
 * the real AxHost is used. When the handle is created, the control class whose Guid equals the CLSID
 * is looked up among the assemblies beside the application, as the COM class registry would find it,
 * created once and hosted as a child control; then AttachInterfaces and CreateSink run. When the
 * handle is destroyed, DetachSink runs.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices.ComTypes;

namespace System.Windows.Forms {

    public abstract class AxHost : Control {

        private readonly Guid clsid;

        private object ocx;

        protected AxHost(string clsid) {
            this.clsid = new Guid(clsid);
        }

        public object GetOcx() {
            return this.ocx;
        }

        protected virtual void AttachInterfaces() {
        }

        protected virtual void CreateSink() {
        }

        protected virtual void DetachSink() {
        }

        protected override void OnHandleCreated(EventArgs e) {
            base.OnHandleCreated(e);
            if (this.ocx == null) {
                this.ocx = CreateControl(this.clsid);
                if (this.ocx is Control control) {
                    control.Dock = DockStyle.Fill;
                    this.Controls.Add(control);
                }
            }
            this.AttachInterfaces();
            this.CreateSink();
        }

        protected override void OnHandleDestroyed(EventArgs e) {
            this.DetachSink();
            base.OnHandleDestroyed(e);
        }

        private static object CreateControl(Guid clsid) {
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll")) {
                Type type = null;
                try {
                    type = Assembly.Load(AssemblyName.GetAssemblyName(file)).GetTypes()
                        .FirstOrDefault(t => t.IsClass && !t.IsImport && t.GUID == clsid);
                }
                catch (Exception) {
                    // Not a .NET assembly, or one that does not load here: no control class in it.
                }
                if (type != null) {
                    return Activator.CreateInstance(type);
                }
            }
            return null;
        }

        [AttributeUsage(AttributeTargets.Class)]
        public sealed class ClsidAttribute : Attribute {

            public ClsidAttribute(string clsid) {
            }
        }

        public enum ActiveXInvokeKind {
            MethodInvoke,
        }

        public class InvalidActiveXStateException : Exception {

            public InvalidActiveXStateException(string name, ActiveXInvokeKind kind) :
                    base(kind + " of '" + name + "' is not valid while no ActiveX control is attached.") {
            }
        }

        public class ConnectionPointCookie {

            private readonly IConnectionPoint connectionPoint;

            private readonly int cookie;

            public ConnectionPointCookie(object source, object sink, Type eventInterface) {
                Guid iid = eventInterface.GUID;
                ((IConnectionPointContainer)source).FindConnectionPoint(ref iid, out this.connectionPoint);
                this.connectionPoint.Advise(sink, out this.cookie);
            }

            public void Disconnect() {
                this.connectionPoint.Unadvise(this.cookie);
            }
        }
    }
}

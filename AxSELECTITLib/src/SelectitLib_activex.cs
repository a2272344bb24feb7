/*
 * Hosts a COM selection control on a Windows Forms form through AxHost, forwarding four
 * integer-returning calls and one event. AttachInterfaces casts the hosted control to its
 * interface and stores it. Each public method throws InvalidActiveXStateException while that
 * interface is null; otherwise it passes its arguments straight through and returns the control's
 * result. CreateSink connects an AxSelectItEventMulticaster to the control's event source, and
 * DetachSink disconnects it. When the control fires OnSelected, the multicaster packs the text and
 * coordinates into a _DSelectItEvents_OnSelectedEvent and raises AxSelectIt.OnSelected, with the
 * AxSelectIt as sender.
 */
namespace AxSELECTITLib {
    
    
    /// <summary>
    /// AxHost wrapper class for the ActiveX control SELECTITLib/SelectIt.
    ///</summary>
    [System.ComponentModel.DefaultEvent("OnSelected")]
    [System.ComponentModel.DesignTimeVisible(true)]
    [System.Windows.Forms.AxHost.ClsidAttribute("{390a9b5b-a1d5-4cd2-8a8c-744171ceb483}")]
    public class AxSelectIt : System.Windows.Forms.AxHost {
        
        /// <summary>
        /// Null until AttachInterfaces succeeds, and each wrapper method checks it before calling.
        /// </summary>
        private SELECTITLib._DSelectIt ocx;
        
        private AxSelectItEventMulticaster eventMulticaster;
        
        /// <summary>
        /// Kept so that DetachSink can disconnect the same event connection that CreateSink opened.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;
        
        /// <summary>
        /// The same CLSID as the ClsidAttribute above, so AxHost creates this control.
        /// </summary>
        public AxSelectIt() : 
                base("390a9b5b-a1d5-4cd2-8a8c-744171ceb483") {
        }
        
        public event _DSelectItEvents_OnSelectedEventHandler OnSelected;
        
        /// <summary>
        /// Authorize(sN1,sN2,sN3,sN4,sN5)
        ///</summary>
        public virtual int Authorize(int sN1, int sN2, int sN3, int sN4, int sN5) {
            if ((this.ocx == null)) {
                // Thrown while the control is not yet attached or the cast in AttachInterfaces
                // failed, so callers see a host-state error and not a null dereference.
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Authorize", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.Authorize(sN1, sN2, sN3, sN4, sN5);
        }
        
        /// <summary>
        /// IsRunning()
        ///</summary>
        public virtual int IsRunning() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("IsRunning", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.IsRunning();
        }
        
        /// <summary>
        /// StartSelect()
        ///</summary>
        public virtual int StartSelect() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("StartSelect", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.StartSelect();
        }
        
        /// <summary>
        /// StopSelect()
        ///</summary>
        public virtual int StopSelect() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("StopSelect", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.StopSelect();
        }
        
        /// <summary>
        /// Passes ocx as the event source, so it relies on AttachInterfaces having set it. Any
        /// failure is swallowed, which leaves cookie unset and OnSelected never raised, with no
        /// error reported.
        /// </summary>
        protected override void CreateSink() {
            try {
                this.eventMulticaster = new AxSelectItEventMulticaster(this);
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(SELECTITLib._DSelectItEvents));
            }
            catch (System.Exception) {
            }
        }
        
        /// <summary>
        /// If CreateSink failed, cookie is null and the resulting exception is caught here like any
        /// other.
        /// </summary>
        protected override void DetachSink() {
            try {
                this.cookie.Disconnect();
            }
            catch (System.Exception) {
            }
        }
        
        /// <summary>
        /// If the cast fails, ocx stays null and every wrapper method then throws
        /// InvalidActiveXStateException.
        /// </summary>
        protected override void AttachInterfaces() {
            try {
                this.ocx = ((SELECTITLib._DSelectIt)(this.GetOcx()));
            }
            catch (System.Exception) {
            }
        }
        
        /// <summary>
        /// With no handlers subscribed, the event is dropped.
        /// </summary>
        internal void RaiseOnOnSelected(object sender, _DSelectItEvents_OnSelectedEvent e) {
            if ((this.OnSelected != null)) {
                this.OnSelected(sender, e);
            }
        }
    }

    /// <summary>
    /// Arguments of the OnSelected event.
    ///</summary>
    public class _DSelectItEvents_OnSelectedEvent {
        
        /// <summary>
        /// Selected text passed through unchanged from the control.
        /// </summary>
        public string sText;
        
        /// <summary>
        /// Horizontal position reported with the selection, copied as given.
        /// </summary>
        public int iPosX;
        
        public int iPosY;
        
        public _DSelectItEvents_OnSelectedEvent(string sText, int iPosX, int iPosY) {
            this.sText = sText;
            this.iPosX = iPosX;
            this.iPosY = iPosY;
        }
    }
    
    /// <summary>
    /// Sink for the control's _DSelectItEvents that raises them on the AxSelectIt.
    ///</summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxSelectItEventMulticaster : SELECTITLib._DSelectItEvents {
        
        /// <summary>
        /// Target for every event this sink receives.
        /// </summary>
        private AxSelectIt parent;
        
        public AxSelectItEventMulticaster(AxSelectIt parent) {
            this.parent = parent;
        }
        
        /// <summary>
        ///OnSelected(sText,iPosX,iPosY)
        ///</summary>
        public virtual void OnSelected(string sText, int iPosX, int iPosY) {
            // Builds a new argument object for each callback.
            _DSelectItEvents_OnSelectedEvent e = new _DSelectItEvents_OnSelectedEvent(sText, iPosX, iPosY);
            // Passes the parent as sender, so handlers see the AxSelectIt and not this sink.
            this.parent.RaiseOnOnSelected(this.parent, e);
        }
    }
    
    public delegate void _DSelectItEvents_OnSelectedEventHandler(object sender, _DSelectItEvents_OnSelectedEvent e);
}

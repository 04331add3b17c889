using System;
using System.Windows.Forms.Integration;
using System.Windows.Forms;
using ICSharpCode.SharpDevelop.Workbench;
using ICSharpCode.SharpDevelop;
using Obledex.IMotion.Data;
using System.Runtime.CompilerServices;

namespace NcTune.IMotion
{
    /// <summary>
    /// Hosts a WinForms Form as a workbench view through a WindowsFormsHost.
    /// </summary>
    public class WinFormViewContent : AbstractViewContent
    {
        #region Field and Property

        /// <summary>Gets UI control corresponding to IViewContent.</summary>
        public override object Control
        {
            get
            {
                return _host;
            }
        }

        /// <summary>Gets Type of Form inside the host.</summary>
        public Type ChildType
        {
            get
            {
                // Throws if the host has no child.
                return _host.Child.GetType();
            }
        }

        /// <summary>Gets Form inside the host.</summary>
        public Form ChildForm => (Form)_host.Child;

        /// <summary>Form which is hosted by WindowsFormsHost control.</summary>
        public Form ContentForm;

        private bool _disposed;

        /// <summary>WindowsFormsHost control to be pulled host WinForm control.</summary>
        private WindowsFormsHost _host = new WindowsFormsHost();

        #endregion

        /// <summary>
        /// Class constructor.
        /// This is where you trap events associated with the contained Form. 
        /// </summary>
        public WinFormViewContent(Form form)
        {
            ContentForm = form;
            // A Form must stop being top level before it can be placed inside a host control.
            ContentForm.TopLevel = false;
            ContentForm.FormBorderStyle = FormBorderStyle.None;
            ContentForm.WindowState = FormWindowState.Maximized;
            _host.Child = ContentForm;
            this.TitleName = ContentForm.Text;
            // The workbench Disposed event drives the close of the hosted form.
            Disposed += Dispose;
        }

        public void Close()
        {
            if (ContentForm == null) return;
            ContentForm.Close();
        }

        private void Dispose(System.Object sender, System.EventArgs e)
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                // Set before closing so a second Disposed event does nothing.
                this._disposed = true;
                this.Close();
                // ChildForm is the same form as ContentForm unless Child was replaced, so this
                // second Close usually repeats the first.
                this.ChildForm?.Close();
            }
        }
    }
}

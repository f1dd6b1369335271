using System.Windows.Forms;

namespace TechnologicalKernel.Functions
{
	/// <summary>
	/// The window the DTM opens on its own (IDtmApplication.StartApplication), hosting the DTM's user interface.
	/// </summary>
	public class ApplicationForm : Form
	{
		/// <summary>The invoke id of the application the window shows.</summary>
		public string invokeId;

		/// <summary>True once the window is being closed by the DTM.</summary>
		public bool closing;

		private HMIActiveX embeddedHMI;

		public ApplicationForm()
		{
			this.Size = new System.Drawing.Size(800, 600);
			this.StartPosition = FormStartPosition.CenterScreen;
		}

		/// <summary>
		/// Shows the given user interface in the window.
		/// </summary>
		public void SetEmbeddedHMI(HMIActiveX hmi)
		{
			this.embeddedHMI = hmi;
			hmi.Dock = DockStyle.Fill;
			this.Controls.Add(hmi);
		}

		/// <summary>
		/// Asks the embedded user interface whether it can be released.
		/// </summary>
		public bool CanClose()
		{
			return this.embeddedHMI == null || this.embeddedHMI.PrepareToRelease();
		}

		/// <summary>
		/// Releases the embedded user interface and closes the window (from any thread).
		/// </summary>
		public void CloseApplicationForm()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(this.CloseApplicationForm));
				return;
			}

			this.closing = true;
			if (this.embeddedHMI != null)
			{
				this.embeddedHMI.OnReadyToRelease();
				this.embeddedHMI = null;
			}
			this.Close();
		}
	}
}

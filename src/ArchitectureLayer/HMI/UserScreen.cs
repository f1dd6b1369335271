/*
 * Uses the same deferred, lock-counted release scheme as Screen, on a UserControl, but here a
 * release can be refused. Release first checks CanBeClosed. If that is false, it can show a
 * warning box and then asks BeforeClosing. Only when closing is allowed does it destroy the
 * layout, notify the owner and drop its references. The outcome flows back through Releasing and
 * DecreaseLocks, so the container is told it may release only after a successful close. Layout
 * runs on the thread that owns the control.
 */
using System.Windows.Forms;
using KernelInterfaces.Architecture;
using ArchitectureLayer.Properties;
using KernelInterfaces.Techno;

namespace ArchitectureLayer.HMI
{
	[System.ComponentModel.ToolboxItem(false)]
	public class UserScreen : UserControl, IDomainScreen, IScreen
	{

		#region Methods


		public bool Releasing()
		{
			bool canRelease = CanRelease();
			if (canRelease)
			{
				// A refusal from Release comes back as false here without marking a pending
				// release.
				canRelease = Release();
			}
			else
			{
				releaseIsRequired = true;
			}
			return canRelease;
		}


		protected void IncreaseLocks()
		{
			locksCount++;
		}


		protected void DecreaseLocks()
		{
			if (locksCount > 0)
			{
				locksCount--;
			}
			if (locksCount == 0 && releaseIsRequired)
			{
				IScreenContainer container = screenContainer;
				releaseIsRequired = false;
				// The container hears OnReadyToRelease only when Release actually closed the
				// screen. It is captured first because Release clears screenContainer.
				if (Release() && container != null)
				{
					container.OnReadyToRelease();
				}
			}
		}

		protected bool Release()
		{
			if (!CanBeClosed)
			{
				if (DisplayWarningBeforeClosing)
				{
					MessageBox.Show(Resources.CLOSURE_WARNING_MESSAGE, Resources.CLOSURE_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				// Once BeforeClosing returns true the flag stays true, so later attempts skip the
				// warning and the question. A false answer keeps the screen alive, and the next
				// attempt asks again.
				CanBeClosed = BeforeClosing();
			}
                      
			if (CanBeClosed)
			{
				DestroyLayout();

			    if (owner != null)
			    {
                    owner.ScreenReleased(this);
			    }

				screenContainer = null;
				owner = null;
			}

			return CanBeClosed;
		}
		#endregion


		#region IDomainScreen members

		private bool CanRelease()
		{
			bool temp;
			lock (this)
			{
				temp = locksCount < 1;
			}

			return temp;
		}


		public void Display(IScreenContainer container, string context)
		{
			isDisplayed = true;
			screenContainer = container;
			BuildLayout(context);
		}




		protected virtual void BuildLayout(string context)
		{
		}


		protected virtual void DestroyLayout()
		{
		}


		protected virtual void StopAllActions()
		{
		}
		#endregion


		#region IScreen Members

		
		protected virtual bool CanBeClosed
		{
			get
			{
				return canBeClosed;
			}
			set
			{
				canBeClosed = value;
			}
		}

		protected virtual bool DisplayWarningBeforeClosing
		{
			get
			{
				return displayWarningBeforeClosing;
			}
			set
			{
				displayWarningBeforeClosing = value;
			}
		}

		protected virtual bool BeforeClosing()
		{
			return true;
		}

		public virtual void Initialize(ArchitectureLayer.Services.GraphicalService graphicalService)
		{
			owner = graphicalService;
		}

		public void Unload()
		{
			StopAllActions();
			if (isDisplayed)
			{
                if (screenContainer != null)
                {
                    screenContainer.RequestToReleaseScreen();
                }
			}
			else
			{
				Releasing();
			}
		}

		#endregion


		#region Members

		private volatile bool isDisplayed;
		private volatile bool releaseIsRequired;
		private volatile uint locksCount;

		private bool canBeClosed = true;
		
		protected Services.GraphicalService owner;
		private IScreenContainer screenContainer = null;
		private bool displayWarningBeforeClosing;
		#endregion



		#region IDomainScreen Members


		public virtual void SetPresenterProperty(string type, string propertyValue, string propertyName)
		{
		}


		#endregion


		#region ISmLinkListener Members

		public virtual void Removing()
		{}

		#endregion


		#region Methods


		protected override void OnLayout(LayoutEventArgs e)
		{
			OnLayoutDelegate onLayoutDelegate = new OnLayoutDelegate(base.OnLayout);

			// A call from another thread is marshalled with Invoke, which blocks until
			// base.OnLayout has run on the thread that owns the control.
			if (InvokeRequired)
			{
				Invoke(onLayoutDelegate, new object[] { e });
			}
			else
			{
				base.OnLayout(e);
			}
		}
		#endregion


		public delegate void OnLayoutDelegate(LayoutEventArgs e);
	}
}

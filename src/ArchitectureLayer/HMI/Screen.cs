/*
 * Screen control that is built when displayed and torn down on release, with the release postponed
 * while work holds locks. Initialize stores the owning graphical service, and Display stores the
 * container and builds the layout. Unload asks the container to release a displayed screen, or
 * releases an undisplayed one directly. Releasing frees the screen at once when no locks are held.
 * Otherwise it marks the release as pending, so the last DecreaseLocks performs it and tells the
 * container it is ready.
 */
using System;
using System.Windows.Forms;
using KernelInterfaces.Architecture;
using KernelInterfaces.Techno;

namespace ArchitectureLayer.HMI
{
	[Serializable]
	[System.ComponentModel.ToolboxItem(false)]
	public class Screen : ComControl, IDomainScreen, IScreen
	{
		#region Members
		
		private volatile bool isDisplayed = false;
		private volatile bool releaseIsRequired = false;
		private volatile uint locksCount = 0;

		protected Services.GraphicalService owner = null;
		private IScreenContainer screenContainer = null;
		
		#endregion


		#region Constructors

		
		public Screen()
			: base()
		{
		}

		
		public Screen(string text)
			: base(text)
		{
		}

		
		public Screen(string text, int left, int top, int width, int height)
			: base(text, left, top, width, height)
		{
		}

		
		public Screen(Control parent, string text)
			: base(parent, text)
		{
		}

		
		public Screen(Control parent, string text, int left, int top, int width, int height)
			: base(parent, text, left, top, width, height)
		{
		}
		
		#endregion


		#region Methods
		

		/// <summary>
		/// Returns true when the screen was freed now, and false when the release is put off until
		/// the lock count reaches zero.
		/// </summary>
		public bool Releasing()
		{
			bool canRelease = CanRelease();
			if (canRelease)
			{
				Release();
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


		/// <summary>
		/// Example: after two IncreaseLocks and a deferred Releasing, the first call leaves one
		/// lock and does nothing, and the second reaches zero and releases. The count never goes
		/// below zero.
		/// </summary>
		protected void DecreaseLocks()
		{
			if (locksCount > 0)
			{
				locksCount--;
			}
			if (locksCount == 0)
			{
				if (releaseIsRequired)
				{
					// The container is captured before Release, because Release clears
					// screenContainer.
					IScreenContainer container = screenContainer;
					releaseIsRequired = false;
					Release();
					if (container != null)
					{
						container.OnReadyToRelease();
					}
				}
			}
		}


		private void Release()
		{
			DestroyLayout();
			owner.ScreenReleased(this);

			screenContainer = null;
			owner = null;
		}
		

		private bool CanRelease()
		{
			bool temp;
			lock (this)
			{
				temp = locksCount < 1;
			}
			return temp;
		}
		

		#endregion


		#region IScreen Members
		

		public void Display(IScreenContainer container, string context)
		{
			isDisplayed = true;
			screenContainer = container;
			BuildLayout(context);
		}


		public void SetPresenterProperty(string type, string propertyName, string propertyValue)
		{
		}


		protected virtual void BuildLayout(string context)
		{}


		protected virtual void DestroyLayout()
		{}


		protected virtual void StopAllActions()
		{}


		#endregion


		#region IDomainScreen Members


		public virtual void Initialize(ArchitectureLayer.Services.GraphicalService graphicalService)
		{
			owner = graphicalService;
		}

		public void Unload()
		{
			StopAllActions();
			if (isDisplayed)
			{
				screenContainer.RequestToReleaseScreen();
			}
			else
			{
				Releasing();
			}
		}		

		#endregion


		#region ISmLinkListener Members

		public virtual void Removing()
		{}

		#endregion
	}
}

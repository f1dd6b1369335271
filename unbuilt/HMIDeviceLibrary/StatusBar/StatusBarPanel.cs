/*
 * Shows device state in a Syncfusion status bar whose four leading columns have fixed widths:
 * track state, synchronization state, manual indicator and record.
 * SetCellsAndApplyColumnParameters builds a ColumnObject for each key present in the parameter
 * table, tying a column to resource delegates for its icon, text, visibility and blinking.
 * UpdateStatusBar, called by the presenter when a StatusBarInfo event arrives, re-evaluates those
 * delegates and redraws each column. The panel creates its presenter once, and a click on the
 * manual column goes through that presenter to request the modified parameters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.FunctionalPanel;
using GUILibraryInterfaces.UIPresenter;

using UIMessagesLibrary.UISpecificMessages;

using GUILibrary.Helper;

namespace HMIDeviceLibrary.StatusBar
{
	public partial class DeviceStatusBarPanel : FunctionalPanel
	{
		#region Colors
		private readonly Color darkColor = System.Drawing.Color.FromArgb(139, 156, 164);
		private readonly Color mainColor = Color.FromArgb(213, 215, 220);
		#endregion

		/// <summary>
		/// Built by SetCellsAndApplyColumnParameters and walked by UpdateStatusBar; it stays null
		/// until the first setup call, so updates need setup to have run first.
		/// </summary>
		private List<ColumnObject> columnObjectList;

		/// <summary>
		/// Set together with the presenter; holds null when the presenter does not implement
		/// IAsyncInvoker.
		/// </summary>
		private IAsyncInvoker AsyncInvoker;

		/// <summary>
		/// Created once by CreateHMIPresenter and used by the click handler; while it is null,
		/// clicks do nothing.
		/// </summary>
		private StatusBarHMIPresenter statusBarHMIPresenter;
		private readonly NotifySubAreaVisibilityMode subArea;

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public DeviceStatusBarPanel()
		{
			InitializeComponent();

			// Supplies the sub-area count that decides how many columns clearStatusBar creates.
			subArea = new NotifySubAreaVisibilityMode(this);

			// statusBar is used only after InitializeComponent, which in the Windows Forms
			// designer pattern creates the child controls.
			this.statusBar.CultureInfo = CultureInfo.CurrentUICulture;
		}
		#endregion

		#region Methods

		public override HMIPresenter CreateHMIPresenter(string id)
		{
			// Single lazy instance: later calls return the first presenter and ignore the id they
			// pass.
			if (statusBarHMIPresenter == null)
			{
				statusBarHMIPresenter = new StatusBarHMIPresenter(id, this);
				this.AsyncInvoker = statusBarHMIPresenter as IAsyncInvoker;
			}
			return statusBarHMIPresenter;
		}

		/// <summary>
		/// Clears all the elements of the StatusBar.
		/// </summary>
		private void clearStatusBar()
		{
			statusBar.Columns.Clear();
			// Five columns per sub-area, e.g. 2 sub-areas give 10 columns numbered 0 to 9;
			// SetFixedColumnsOnStatusBar indexes columns 0 to 3, so at least one sub-area is
			// needed.
			int columnNumber = 5 * this.subArea.GetNumberOfSubAreas();
			for (int i = 1; i <= columnNumber; i++)
			{
				statusBar.Columns.Add(new Syncfusion.Windows.Forms.Tools.StatusColumn());
			}
			// The columns were just recreated, so the fixed widths are set again on the new ones.
			SetFixedColumnsOnStatusBar();
		}

		/// <summary>
		/// Sets the width of the columns not displayed with the parameters of HMI.
		/// </summary>
		private void SetFixedColumnsOnStatusBar()
		{
			#region Track state
			// Only columns 0 to 3 get a width here; any later columns keep their default width.
			statusBar.Columns[0].Width = 16;		// Track state icon
			#endregion
			#region Synchronization state
			statusBar.Columns[1].Width = 16;		// Synchronization state icon
			#endregion
			#region Manual / No log
			statusBar.Columns[2].Width = 128;		// Manual indicator
			#endregion
			#region Record
			statusBar.Columns[3].Width = 25;		// Record icon
			#endregion

		}

		/// <summary>
		/// Sets all cells of the StatusBar with their values.
		/// </summary>
		/// <param name="statusBarInfoList">List of StatusBarInfo</param>
		internal void SetCellsAndApplyColumnParameters(Dictionary<string, StatusBarInfo> statusBarInfoList)
		{
			/// Parameters of the status bar columns are STATIC. They are no more provided	
			/// by HMI parameters database, wether by the HMI parameter file.
			columnObjectList = new List<ColumnObject>();
			// These are passed to the resource manager as the requested delegate types for icon
			// and text resources.
			Type iconDelegateType = typeof(System.Drawing.Bitmap);
			Type textDelegateType = typeof(System.Func<System.String>);

			#region Track state
			/// Track state part
			if (statusBarInfoList != null && statusBarInfoList.ContainsKey("game_state"))
			{
				ColumnObject columnObject = new ColumnObject();
				columnObject.itsColumnObject = statusBar.Columns[0];

				columnObject.IconMethodDelegateInfo = resourceManager.CreateDelegateInfoForResource("game_state_image", iconDelegateType, null);
				// The image element goes in first, at index 0, which is where
				// SetValuesAndApplyBehaviorForColumns replaces the image for icon columns.
				columnObject.itsColumnObject.Elements.Add(new Syncfusion.Windows.Forms.Tools.StatusBarImage(columnObject.IconMethodDelegateInfo.delegateIntance as Func<Image>));

				// The show and blink entries are stored, not evaluated, here; UpdateStatusBar
				// resolves them again on every update.
				columnObject.ShowAPI = statusBarInfoList["game_state"].show;
				columnObject.BlinkingAPI = statusBarInfoList["game_state"].blink;

				columnObject.TextMethodDelegateInfo = resourceManager.CreateDelegateInfoForResource("game_state_text", textDelegateType, null);

				columnObjectList.Add(columnObject);
			}
			#endregion

			#region Synchronization state
			/// Synchronization state part
			if (statusBarInfoList != null && statusBarInfoList.ContainsKey("sync_state"))
			{
				ColumnObject columnObject = new ColumnObject();
				columnObject.itsColumnObject = statusBar.Columns[1];

				columnObject.IconMethodDelegateInfo = resourceManager.CreateDelegateInfoForResource("sync_state_image", iconDelegateType, null);
				columnObject.itsColumnObject.Elements.Add(new Syncfusion.Windows.Forms.Tools.StatusBarImage(columnObject.IconMethodDelegateInfo.delegateIntance as Func<Image>));

				columnObject.ShowAPI = statusBarInfoList["sync_state"].show;
				columnObject.BlinkingAPI = statusBarInfoList["sync_state"].blink;

				columnObject.TextMethodDelegateInfo = resourceManager.CreateDelegateInfoForResource("sync_state_text", textDelegateType, null);

				columnObjectList.Add(columnObject);
			}
			#endregion

			#region Manual / No log
			/// Manual part
			if (statusBarInfoList != null && statusBarInfoList.ContainsKey("manual"))
			{
				ColumnObject columnObject = new ColumnObject();
				columnObject.itsColumnObject = statusBar.Columns[2];

				// Only the manual column reacts to clicks; TextOnClick routes them to the
				// presenter's modified-parameters request.
				columnObject.itsColumnObject.Click += new EventHandler(TextOnClick);

				columnObject.ShowAPI = statusBarInfoList["manual"].show;
				columnObject.BlinkingAPI = statusBarInfoList["manual"].blink;

				columnObject.TextMethodDelegateInfo = resourceManager.CreateDelegateInfoForResource("manual_text", textDelegateType, null);

				#region 30/03/2010 Dictionaries merge
				// Severity names compare case-insensitively: Nominal sets Color.Empty, Warning
				// yellow and Error red; e.g. "warning" gives a yellow background, while null or
				// any other name leaves the current color.
				if (statusBarInfoList["manual"].bgSeverity != null)
				{
					if ("Nominal".Equals(statusBarInfoList["manual"].bgSeverity, StringComparison.InvariantCultureIgnoreCase))
						columnObject.itsColumnObject.BackColor = Color.Empty;
					else if ("Warning".Equals(statusBarInfoList["manual"].bgSeverity, StringComparison.InvariantCultureIgnoreCase))
						columnObject.itsColumnObject.BackColor = Color.Yellow;
					else if ("Error".Equals(statusBarInfoList["manual"].bgSeverity, StringComparison.InvariantCultureIgnoreCase))
						columnObject.itsColumnObject.BackColor = Color.Red;
				}
				// Same mapping for the text color; the background and foreground are chosen
				// independently.
				if (statusBarInfoList["manual"].fgSeverity != null)
				{
					if ("Nominal".Equals(statusBarInfoList["manual"].fgSeverity, StringComparison.InvariantCultureIgnoreCase))
						columnObject.itsColumnObject.ForeColor = Color.Empty;
					else if ("Warning".Equals(statusBarInfoList["manual"].fgSeverity, StringComparison.InvariantCultureIgnoreCase))
						columnObject.itsColumnObject.ForeColor = Color.Yellow;
					else if ("Error".Equals(statusBarInfoList["manual"].fgSeverity, StringComparison.InvariantCultureIgnoreCase))
						columnObject.itsColumnObject.ForeColor = Color.Red;
				}
				#endregion

				columnObjectList.Add(columnObject);
			}
			#endregion
			#region Record
			/// Record part
			if (statusBarInfoList != null && statusBarInfoList.ContainsKey("record"))
			{
				ColumnObject columnObject = new ColumnObject();
				columnObject.itsColumnObject = statusBar.Columns[3];

				columnObject.IconMethodDelegateInfo = resourceManager.CreateDelegateInfoForResource("record_image", iconDelegateType, null);
				columnObject.itsColumnObject.Elements.Add(new Syncfusion.Windows.Forms.Tools.StatusBarImage(columnObject.IconMethodDelegateInfo.delegateIntance as Func<Image>));

				columnObject.ShowAPI = statusBarInfoList["record"].show;
				columnObject.BlinkingAPI = statusBarInfoList["record"].blink;

				columnObject.TextMethodDelegateInfo = resourceManager.CreateDelegateInfoForResource("record_text", textDelegateType, null);

				columnObjectList.Add(columnObject);
			}
			#endregion
		}

		/// <summary>
		/// Sets the StatusBar.
		/// </summary>
		/// <param name="statusBarInfo">The StatusBarInfo.</param>
		internal void UpdateStatusBar(StatusBarInfo statusBarInfo)
		{
			// A null info, as produced when an event's value is not a StatusBarInfo, leaves the
			// bar unchanged.
			if (statusBarInfo != null)
			{
				Dictionary<string, StatusBarInfo> statusBarInfoList = new Dictionary<string, StatusBarInfo>();
				statusBarInfoList.Add("game_state", statusBarInfo.GetStatusBarInfo("game_state"));
				statusBarInfoList.Add("sync_state", statusBarInfo.GetStatusBarInfo("sync_state"));
				statusBarInfoList.Add("manual", statusBarInfo.GetStatusBarInfo("manual"));
				statusBarInfoList.Add("record", statusBarInfo.GetStatusBarInfo("record"));

				// Only columns set up by SetCellsAndApplyColumnParameters are refreshed, in the
				// order they were added.
				foreach (ColumnObject columnObject in columnObjectList)
				{
					// The stored show and blink entries are resolved again on each update; their
					// results are cast to bool, so each must yield a boolean.
					GUILibrary.Helper.DelegateInfo show = resourceManager.UpdateAndGetDelegateInfoForResource(columnObject.ShowAPI.Value, null);
					GUILibrary.Helper.DelegateInfo blink = resourceManager.UpdateAndGetDelegateInfoForResource(columnObject.BlinkingAPI.Value, null);

					#region Get and apply fields
					// Icon, text and severity delegates are refreshed only for shown columns; a
					// hidden column keeps its earlier results.
					if ((bool)show.result == true)
					{
						// Bitmap has been specified
						if (columnObject.IconMethodDelegateInfo != null)
						{
							columnObject.IconMethodDelegateInfo = resourceManager.UpdateAndGetDelegateInfoForResource(columnObject.IconMethodDelegateInfo.id, null);
						}

						// Label has been specified
						if (columnObject.TextMethodDelegateInfo != null)
						{
							columnObject.TextMethodDelegateInfo = resourceManager.UpdateAndGetDelegateInfoForResource(columnObject.TextMethodDelegateInfo.id, null);
						}

						// Color has been specified --> meaning that severity has also been specified
						if (columnObject.SeverityMethodDelegateInfo != null)
						{
							columnObject.SeverityMethodDelegateInfo = resourceManager.UpdateAndGetDelegateInfoForResource(columnObject.SeverityMethodDelegateInfo.id, null);
						}
					}
					#endregion

					#region Set values & Behavior

					// Visibility is set before the value step because that step returns early for
					// hidden columns, leaving their content and blink state untouched.
					columnObject.itsColumnObject.Visible = (bool)show.result;
					SetValuesAndApplyBehaviorForColumns(columnObject, (bool)blink.result);

					#endregion
				}

				// The fixed widths are applied again after the column contents have been updated.
				SetFixedColumnsOnStatusBar();
			}
		}

		private void SetValuesAndApplyBehaviorForColumns(ColumnObject columnObject, bool blink)
		{
			if (columnObject.itsColumnObject.Visible == false)
			{
				return;
			}

			#region Values
			// Delegate instance
			string text = columnObject.TextMethodDelegateInfo == null ? "" : (columnObject.TextMethodDelegateInfo.result as Func<String>)();

			// There is an image associated to the column
			if (columnObject.IconMethodDelegateInfo != null)
			{
				// Second element is for text information
				if (columnObject.itsColumnObject.Elements.Count == 2)
				{
					columnObject.itsColumnObject.Elements[0] = new Syncfusion.Windows.Forms.Tools.StatusBarImage(columnObject.IconMethodDelegateInfo.result as Func<Image>);

					Syncfusion.Windows.Forms.Tools.StatusBarLabel label = (columnObject.itsColumnObject.Elements[1] as Syncfusion.Windows.Forms.Tools.StatusBarLabel);
					// Text equal to the label's Tag is skipped, so only a change reaches
					// label.Update.
					if (!String.Equals(text, label.Tag))
						label.Update(text);
				}
				else
				{
					columnObject.itsColumnObject.Elements[0] = new Syncfusion.Windows.Forms.Tools.StatusBarImage(columnObject.IconMethodDelegateInfo.result as Func<Image>);
				}
			}
			else if (columnObject.itsColumnObject.Elements.Count == 1)
			{
				Syncfusion.Windows.Forms.Tools.StatusBarLabel label = (columnObject.itsColumnObject.Elements[0] as Syncfusion.Windows.Forms.Tools.StatusBarLabel);
				if (!String.Equals(text, label.Tag))
					label.Update(text);
			}
			#endregion

			#region Behavior
			// Blinking is applied to every visible column, including those whose text was not
			// updated.
			columnObject.itsColumnObject.CanBlink = blink;
			#endregion
		}

		private void TextOnClick(object sender, EventArgs e)
		{
			// Before CreateHMIPresenter has run the click is ignored; after that, repeated clicks
			// are filtered by the presenter until its response arrives.
			if (statusBarHMIPresenter != null)
			{
				// Get the differences between the parameters, and display the dialog
				statusBarHMIPresenter.GetListOfModifiedParameters();
			}
		}
		#endregion
	}
}

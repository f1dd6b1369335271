using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GUILibraryInterfaces.DialogBox;

namespace AladdinDrivePanels.Dialog
{
	/// <summary>
	/// The units the DTM shows the drive's values in (gui id "UnitCustomizationDialog", opened by 001 UnitCustomizationService,
	/// its presenter 050 UnitCustomizationPresenter): length, weight, motor rating, date format and temperature, each a choice of
	/// the drive model's unit values (0 or 1, as INIT_DATA gives them and "Unit" takes them back). OK answers 1, Cancel 0.
	/// </summary>
	public class UnitCustomizationDialog : PSDialogBoxGeneric
	{
		private static readonly string[][] Units =
		{
			new[] { "Length", "mm", "in" }, new[] { "Weight", "kg", "lb" }, new[] { "Motor rating", "kW", "hp" },
			new[] { "Date format", "dd/MM/yyyy", "MM/dd/yyyy" }, new[] { "Temperature", "°C", "°F" }
		};

		private readonly List<ComboBox> unitBoxes = new List<ComboBox>();

		public UnitCustomizationDialog()
		{
			for (int i = 0; i < Units.Length; i++)
			{
				Controls.Add(new Label { Text = Units[i][0], Location = new System.Drawing.Point(10, 13 + 30 * i), Width = 110 });
				ComboBox unitBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(130, 10 + 30 * i), Width = 130 };
				unitBox.Items.AddRange(new object[] { Units[i][1], Units[i][2] });
				unitBoxes.Add(unitBox);
				Controls.Add(unitBox);
			}
			Button ok = new Button { Text = "OK", Location = new System.Drawing.Point(80, 165) };
			ok.Click += delegate { Close(true); };
			Button cancel = new Button { Text = "Cancel", Location = new System.Drawing.Point(170, 165) };
			cancel.Click += delegate { Close(false); };
			Controls.Add(ok);
			Controls.Add(cancel);
			Size = new System.Drawing.Size(280, 200);
		}

		public override void BuildLayout(string context)
		{
			base.BuildLayout(context);
			List<UInt16> units = hmiPresenter.GetInfo("INIT_DATA") as List<UInt16>;
			for (int i = 0; units != null && i < units.Count && i < unitBoxes.Count; i++)
			{
				unitBoxes[i].SelectedIndex = units[i];
			}
		}

		private void Close(bool ok)
		{
			if (ok)
			{
				hmiPresenter.SetInfo("Unit", unitBoxes.ConvertAll(unitBox => (UInt16)Math.Max(0, unitBox.SelectedIndex)));
			}
			Result[0] = ok ? 1 : 0;
			CloseDialogBox();
		}
	}
}

using System;
using System.Drawing;
using System.Windows.Forms;
using DtmCommonShared.Diagnostics;

namespace GarneVik.CustomControls
{
    /// <summary>
    /// A force-command toggle: three positions OFF, AUTO and ON, the one of the current state shown selected.
    /// A click on a position asks that state through OnToggleClick.
    /// </summary>
    public class StateToggleButton : Control
    {
        private static readonly ToggleState[] Positions = { ToggleState.OFF, ToggleState.AUTO, ToggleState.ON };
        private static readonly string[] PositionTexts = { "OFF", "AUTO", "ON" };
        private readonly Button[] buttons = new Button[Positions.Length];
        private ToggleState stateToggleButtonValue = ToggleState.AUTO;
        private Color selectedBackColor = Color.SteelBlue;
        private Color selectedForeColor = Color.White;
        private Color unSelectedBackColor = Color.Gainsboro;
        private Color unSelectedForeColor = Color.Black;

        public event EventHandler<ForceCommandEventArgs> OnToggleClick;

        public StateToggleButton()
        {
            for (int i = 0; i < Positions.Length; i++)
            {
                ToggleState position = Positions[i];
                buttons[i] = new Button { Text = PositionTexts[i], FlatStyle = FlatStyle.Flat, Margin = Padding.Empty };
                buttons[i].Click += (sender, e) => ToggleClicked(position);
            }

            Controls.AddRange(buttons);

            Size = new Size(150, 24);
            ShowState();
        }

        public ToggleState StateToggleButtonValue
        {
            get { return stateToggleButtonValue; }
            set
            {
                stateToggleButtonValue = value;
                ShowState();
            }
        }

        public Color SelectedBackColor
        {
            get { return selectedBackColor; }
            set { selectedBackColor = value; ShowState(); }
        }

        public Color SelectedForeColor
        {
            get { return selectedForeColor; }
            set { selectedForeColor = value; ShowState(); }
        }

        public Color UnSelectedBackColor
        {
            get { return unSelectedBackColor; }
            set { unSelectedBackColor = value; ShowState(); }
        }

        public Color UnSelectedForeColor
        {
            get { return unSelectedForeColor; }
            set { unSelectedForeColor = value; ShowState(); }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int width = ClientSize.Width / buttons.Length;
            for (int i = 0; i < buttons.Length; i++)
                buttons[i].SetBounds(i * width, 0, width, ClientSize.Height);
        }

        private void ToggleClicked(ToggleState position)
        {
            StateToggleButtonValue = position;
            if (OnToggleClick != null)
                OnToggleClick(this, new ForceCommandEventArgs(position));
        }

        private void ShowState()
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                bool selected = Positions[i] == stateToggleButtonValue;
                buttons[i].BackColor = selected ? selectedBackColor : unSelectedBackColor;
                buttons[i].ForeColor = selected ? selectedForeColor : unSelectedForeColor;
            }
        }
    }
}

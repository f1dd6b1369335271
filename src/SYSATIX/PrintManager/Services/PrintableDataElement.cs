/*
 * Keeps one printable element of a print set: its title, owning set, enabled flag, child elements
 * and a selection flag. Handlers of selectedStateChangedEvent are told of a selection only when it
 * actually changes.
 */
using System.Collections.Generic;

namespace SYSATIX.PrintManager.Services
{
    /// <summary>
    /// A printable data of a printable data set, which the user selects for printing or not.
    /// </summary>
    public class PrintableDataElement
    {
        public delegate void SelectedStateChangedHandler(PrintableDataElement changedElement, bool isSelected);

        public event SelectedStateChangedHandler selectedStateChangedEvent;

        /// <summary>
        /// Childs hands out this list itself, so adding or removing through Childs changes this
        /// element's children.
        /// </summary>
        private readonly List<PrintableDataElement> childs = new List<PrintableDataElement>();
        private bool isSelected;

        public PrintableDataElement(PrintableDataSet owner, string title)
        {
            this.Owner = owner;
            this.Title = title;
            this.IsEnabled = true;
        }

        public string Title { get; private set; }

        public PrintableDataSet Owner { get; private set; }

        public bool IsEnabled { get; set; }

        public IList<PrintableDataElement> Childs
        {
            get { return this.childs; }
        }

        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                // Assigning the current value again raises no event, so handlers see only real
                // changes.
                if (this.isSelected != value)
                {
                    this.isSelected = value;
                    // The event field is null while no handler is subscribed.
                    if (this.selectedStateChangedEvent != null)
                    {
                        this.selectedStateChangedEvent(this, value);
                    }
                }
            }
        }
    }
}

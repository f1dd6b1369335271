/*
 * Base of the scope's parameter widgets: a tree of the parameters a subclass offers, a list of
 * those it has chosen, and Add and Delete buttons calling the subclass's AddItem and DeleteItem.
 * EditItem rebuilds both controls from Offered and Chosen; tree nodes carry parameters in their
 * Tag and list items wrap them, which is how SelectedOffered and SelectedChosen read the user's
 * choice back.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ScopeCommon;
using ScopeGUI.IView;

namespace ScopeGUI.ScopeViewBase
{
    /// <summary>
    /// A widget of the scope screen choosing device parameters: the parameters its controller offers (a tree), the ones
    /// chosen (a list), and Add / Delete buttons handing the choice on to the controller.
    /// </summary>
    public abstract class ParameterWidget : UserControl, IWidgetBase
    {
        protected readonly TreeView parameters = new TreeView();
        protected readonly ListBox chosen = new ListBox();
        protected readonly FlowLayoutPanel buttons = new FlowLayoutPanel();
        private readonly GroupBox frame = new GroupBox();

        protected ParameterWidget(string title)
        {
            frame.Text = title;
            frame.Dock = DockStyle.Fill;
            parameters.Dock = DockStyle.Fill;
            // Keeps the selected node highlighted while focus moves to a button.
            parameters.HideSelection = false;
            chosen.Dock = DockStyle.Bottom;
            chosen.Height = 70;
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 30;
            AddButton("Add", AddItem);
            AddButton("Delete", DeleteItem);
            // WinForms docks the last added control first: the list takes the bottom edge, the
            // buttons sit above it, and the tree fills the rest.
            frame.Controls.Add(parameters);
            frame.Controls.Add(buttons);
            frame.Controls.Add(chosen);
            Controls.Add(frame);
        }

        public string TitleText
        {
            get { return frame.Text; }
            set { frame.Text = value; }
        }

        public bool IsVisible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        protected void AddButton(string text, MethodInvoker click)
        {
            Button button = new Button { Text = text, AutoSize = true };
            // The handler ignores sender and arguments, so any parameterless method can serve as a
            // button action.
            button.Click += delegate { click(); };
            buttons.Controls.Add(button);
        }

        /// <summary>The parameters the controller offers, the ones chosen.</summary>
        protected abstract ParameterTreeInfo Offered();

        protected abstract IEnumerable<ParamControlInfo> Chosen();

        /// <summary>The parameter of the selected tree node (its tag), or null.</summary>
        protected ParamControlInfo SelectedOffered
        {
            get { return parameters.SelectedNode != null ? parameters.SelectedNode.Tag as ParamControlInfo : null; }
        }

        protected ParamControlInfo SelectedChosen
        {
            // Every list item is a ChosenItem added by EditItem, so the cast holds.
            get { return chosen.SelectedItem != null ? ((ChosenItem)chosen.SelectedItem).Parameter : null; }
        }

        public abstract void AddItem();

        public abstract void DeleteItem();

        /// <summary>Reads the offered and chosen parameters again.</summary>
        public virtual void EditItem()
        {
            parameters.BeginUpdate();
            // Clearing removes every node, so the tree's selection does not survive a refresh; the
            // root gets no node of its own.
            parameters.Nodes.Clear();
            ParameterTreeInfo root = Offered();
            if (root != null)
            {
                AddNodes(parameters.Nodes, root);
            }
            parameters.ExpandAll();
            parameters.EndUpdate();

            chosen.Items.Clear();
            foreach (ParamControlInfo parameter in Chosen())
            {
                chosen.Items.Add(new ChosenItem(parameter));
            }
        }

        private static void AddNodes(TreeNodeCollection nodes, ParameterTreeInfo info)
        {
            // A null child list ends the recursion; node text falls back from Label to Id to empty
            // text.
            if (info.ChildParameters == null)
            {
                return;
            }
            foreach (ParameterTreeInfo child in info.ChildParameters)
            {
                TreeNode node = nodes.Add(child.Label ?? child.Id ?? string.Empty);
                node.Tag = child.Tag;
                AddNodes(node.Nodes, child);
            }
        }

        private sealed class ChosenItem
        {
            public readonly ParamControlInfo Parameter;

            public ChosenItem(ParamControlInfo parameter)
            {
                Parameter = parameter;
            }

            public override string ToString()
            {
                // Without a long label, device "D1" and path "a.b" read "D1 a.b".
                return string.IsNullOrEmpty(Parameter.LongLabel) ? Parameter.DeviceName + " " + Parameter.Path : Parameter.LongLabel;
            }
        }
    }
}

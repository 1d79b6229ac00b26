/*
 * A Windows Forms host window embeds the tree list from TreeListFactory, gives it five text
 * columns, and writes each tree message to the console. The "New parameter..." button opens
 * ParameterDefinitionDialog and answers its events from a ParameterInfo and the parameters
 * dictionary. Each created parameter becomes a row in the tree, and its multi-value list entries
 * become that row's child rows. Double-clicking a parameter row opens ValueListEditDialog, and an
 * accepted list replaces those child rows. The dictionary is keyed by tree node id and is the
 * state that links rows back to their parameters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Inventor.Forms;
using Autodesk.Inventor.Forms.ParameterEditor;
using CustomTreeListLib;

namespace Example
{
    /// <summary>
    /// Plays the host application's part: a main window with the tree list in it, and the
    /// parameter dialogs opened from it. Every message of the tree list is written to the console.
    /// </summary>
    internal class HostWindow : Form
    {
        private readonly ITreeControlDotNET tree = TreeListFactory.CreateTreeList();
        /// <summary>
        /// Keyed by the node id that AddNodeEx returns; name validation and EditValueList both read
        /// from it.
        /// </summary>
        private readonly Dictionary<int, ParameterCreatingEventArgs> parameters = new Dictionary<int, ParameterCreatingEventArgs>();
        private readonly Button newParameterButton = new Button { Text = "New parameter...", Location = new Point(8, 8), AutoSize = true };

        private HostWindow()
        {
            Text = "Host application";
            ClientSize = new Size(760, 420);
            Controls.Add(newParameterButton);
            newParameterButton.Click += (sender, e) => DefineParameters();

            // Reading Handle creates the form's window here, so the tree can be parented to it
            // before the form is shown.
            tree.SetParent(Handle);
            tree.SetLocation(8, 44);
            FitTree();
            Resize += (sender, e) => FitTree();
            foreach (string column in new[] { "Name", "Type", "Unit", "Equation", "Comment" })
            {
                tree.AddColumn(column, column, column, true, true, ColumnEditType.eTextEdit, true);
            }
            tree.Message += OnTreeMessage;
        }

        private void FitTree()
        {
            // Keeps an 8-pixel margin on each side and leaves 44 pixels above for the button. At
            // 760x420 the tree is 744x368.
            tree.SetSize(ClientSize.Width - 16, ClientSize.Height - 52);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            CommonForm.SetCommonWindowOwner(Handle);
            CommonForm.SetInventorDisplayFont(Font);
        }

        private void OnTreeMessage(IntPtr window, CustomEventType eventType, EventArgs data)
        {
            // Lists the public fields of the event data by reflection, for example "nodeId=3".
            string fields = string.Join(" ", data.GetType().GetFields().Select(f => f.Name + "=" + f.GetValue(data)));
            Console.WriteLine(eventType + " " + fields);
            var doubleClick = data as CellLeftDoubleClickData;
            if (doubleClick != null && parameters.ContainsKey(doubleClick.nodeId))
            {
                // BeginInvoke posts the modal dialog to run after this message handler has
                // returned, instead of opening it inside the tree's callback.
                BeginInvoke(new Action(() => EditValueList(doubleClick.nodeId)));
            }
        }

        /// <summary>
        /// Opens the parameter dialog and answers its events as the host does.
        /// </summary>
        private void DefineParameters()
        {
            var info = new ParameterInfo();
            using (var dialog = new ParameterDefinitionDialog(info))
            {
                var equationBox = new TextBox();
                dialog.Load += (sender, e) =>
                {
                    // The host's own equation control, placed where the dialog leaves room for it. That
                    // cell keeps its bounds when the dialog is resized, and so does the control.
                    Control panel = dialog.Controls.OfType<TableLayoutPanel>().First();
                    Rectangle bounds = dialog.EquationControlBounds;
                    bounds.Offset(panel.Location);
                    equationBox.Bounds = bounds;
                    equationBox.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                    dialog.Controls.Add(equationBox);
                    equationBox.BringToFront();
                };
                // Only a parameter of type double counts as numeric; bool and text do not.
                dialog.ParameterTypeSelected += (sender, e) => info.IsRealParameter = e.ParameterType == typeof(double);
                // Rejects a name that an existing parameter already has. The comparison is exact
                // and case-sensitive.
                dialog.NameValidating += (sender, e) => e.Cancel = parameters.Values.Any(p => p.Name == (string)sender);
                dialog.UnitEnter += (sender, e) =>
                {
                    // An empty unit field is filled with "mm" when the user enters it.
                    if (dialog.Unit.Length == 0)
                    {
                        dialog.Unit = "mm";
                    }
                };
                // The dialog passes a StringBuilder as sender and reads the equation from it; here
                // the equation comes from the host's own text box.
                dialog.EquationRequested += (sender, e) => ((System.Text.StringBuilder)sender).Append(equationBox.Text);
                dialog.ParameterCreating += (sender, e) =>
                {
                    AddParameter(e);
                    e.Created = true;
                    // Empties the host's equation box after a parameter is created.
                    equationBox.Text = string.Empty;
                };
                dialog.ShowDialog();
            }
        }

        private void AddParameter(ParameterCreatingEventArgs parameter)
        {
            // double gives "Numeric", bool gives "True/False", and any other type gives "Text".
            // Only numeric rows show a unit.
            string type = parameter.ParameterType == typeof(double) ? "Numeric" : parameter.ParameterType == typeof(bool) ? "True/False" : "Text";
            string unit = parameter.ParameterType == typeof(double) ? parameter.Unit : string.Empty;
            var cells = new[] { parameter.Name, type, unit, parameter.Equation, parameter.Comment }
                .Select(value => new _CellInfo { value = value, nPic = -1, ForeColor = -1, BackColor = -1 }).ToArray();
            int id = tree.AddNodeEx(new _RowInfo { CellinfoArray = cells }, -1);
            if (parameter.Key)
            {
                tree.SetRowFontBold(id, true);
            }
            // The row is stored before its children are built, so it can be found by id at once.
            parameters[id] = parameter;
            SetListValues(id, parameter.MultiValueListValues);
        }

        private void SetListValues(int id, IEnumerable<string> values)
        {
            // FirstChild walks visible nodes, so the row must be expanded for its children to be
            // found.
            tree.FullExpandNode(id);
            // Removes one child at a time and looks up the new first child after each removal.
            while (FirstChild(id) != -1)
            {
                tree.RemoveNode(FirstChild(id));
            }
            // A null list gives a row with no children.
            foreach (string value in values ?? Enumerable.Empty<string>())
            {
                // With no delimiter set, the whole text is the value of the first column.
                tree.AddNode(value, id);
            }
        }

        private int FirstChild(int id)
        {
            int next = tree.GetNextVisibleNodeId(id);
            // The next visible node is the first child only if its parent is id. If the next id is
            // id itself or has another parent, the row has no child and -1 is returned.
            return next != id && tree.GetParentNodeId(next) == id ? next : -1;
        }

        /// <summary>
        /// Opens the value list of a parameter's row and writes the accepted list back.
        /// </summary>
        private void EditValueList(int id)
        {
            ParameterCreatingEventArgs parameter = parameters[id];
            var info = new ParameterInfo { IsRealParameter = parameter.ParameterType == typeof(double) };
            using (var dialog = new ValueListEditDialog(info, parameter.MultiValueListValues, string.Empty, 0))
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // The accepted values are copied into a list and stored on the parameter, so
                    // the next edit starts from them.
                    parameter.MultiValueListValues = dialog.GetListValues().ToList();
                    SetListValues(id, parameter.MultiValueListValues);
                }
            }
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new HostWindow());
        }
    }

    /// <summary>
    /// The host's answer about the parameter being edited: numeric or not, and whether an
    /// equation is valid (here: whether it reads as a number).
    /// </summary>
    internal class ParameterInfo : IParameterInfo
    {
        public bool IsRealParameter { get; set; }

        public bool ParameterEquationIsValid(string equation)
        {
            // An equation is valid only when it parses as a floating-point number in the current
            // culture. For example, "2.5" and "1e3" pass in an English culture, and "d1*2" fails.
            return double.TryParse(equation, NumberStyles.Float, CultureInfo.CurrentCulture, out _);
        }
    }
}

/*
 * Drives the parameter definition and value-list dialogs through their real controls, the way a
 * caller would. ShowDialog opens a dialog modally and runs the test's steps from its Shown event,
 * so the steps act on a live window inside the modal loop. Guard catches any failure in those
 * steps, stores it in error and closes the dialog so ShowDialog can return; ShowDialog then
 * rethrows it. Watch covers dialogs that a step itself opens modally: a 50 ms timer closes message
 * boxes, records their titles and hands the first visible value-list dialog to its steps once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Windows.Forms;
using Autodesk.Inventor.Forms;
using Autodesk.Inventor.Forms.ParameterEditor;
using Xunit;

namespace TreeControlDotNET.Tests
{
    /// <summary>
    /// The parameter dialogs, opened and used as a caller does, and the rules they rest on.
    /// </summary>
    public class DialogTests
    {
        /// <summary>
        /// Every parameter counts as real. An equation is valid when it parses as a double or has
        /// only letters, so "5" and "abc" pass but "not valid" fails because of its space.
        /// </summary>
        private class Info : IParameterInfo
        {
            public bool IsRealParameter { get; set; } = true;

            public bool ParameterEquationIsValid(string equation) => double.TryParse(equation, out _) || equation.All(char.IsLetter);
        }

        /// <summary>
        /// Set by Guard on the UI thread during the modal loop and read by ShowDialog after the
        /// loop ends. It is never cleared, so within one test instance every later ShowDialog call
        /// rethrows the first failure.
        /// </summary>
        private Exception error;
        /// <summary>
        /// Titles of the message boxes Watch closed, in the order they were found.
        /// </summary>
        private readonly List<string> messageBoxes = new List<string>();

        /// <summary>
        /// Searches child controls at any depth. Single throws unless exactly one control has the
        /// name.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        /// <summary>Runs the steps once the modal dialog shows; they must close it.</summary>
        private DialogResult ShowDialog(Form dialog, Action<Form> steps)
        {
            // Subscribing before ShowDialog means the steps run once the window is up and the
            // modal loop is pumping.
            dialog.Shown += (s, e) => Guard(dialog, steps);
            var result = dialog.ShowDialog();
            // ExceptionDispatchInfo rethrows the failure with the stack trace of the assertion
            // that failed, not one starting here.
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            return result;
        }

        /// <summary>
        /// Without the Close in the catch, a failing step would leave the modal ShowDialog call
        /// open and the test would hang.
        /// </summary>
        private void Guard(Form dialog, Action<Form> steps)
        {
            try { steps(dialog); }
            catch (Exception e) { error = e; dialog.Close(); }
        }

        /// <summary>Acts on the next value-list dialog another dialog opens, and closes message boxes.</summary>
        private Timer Watch(Action<ValueListEditDialog> steps)
        {
            // A timer is used because the nested dialog or message box opens modally and blocks
            // the step that opened it; the ticks still run from that inner message loop.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Any modal form that is not a CommonForm is treated as a message box. ToList
                // takes a snapshot first because closing a form changes OpenForms.
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !(f is CommonForm)).ToList())
                {
                    messageBoxes.Add(box.Text);
                    box.Close();
                }

                // Only a visible value-list dialog is picked, so one that is not yet shown or is
                // already hidden is skipped.
                var list = Application.OpenForms.OfType<ValueListEditDialog>().FirstOrDefault(f => f.Visible);
                if (list != null && steps != null)
                {
                    // Clearing steps before running it stops later ticks from running it a second
                    // time; the local copy keeps it for this run.
                    var act = steps;
                    steps = null;
                    // Guard closes the list dialog if a step fails, so the outer step that opened
                    // it gets control back.
                    Guard(list, d => act((ValueListEditDialog)d));
                }
            };
            timer.Start();
            return timer;
        }

        [Fact]
        public void SharedOwnerAndFontAreAppliedOnLoadUnlessAnOwnerIsGiven()
        {
            using (var host = new Form())
            using (var other = new Form())
            using (var font = new Font(FontFamily.GenericSansSerif, 14f))
            using (var shared = new ParameterDefinitionDialog(new Info()))
            using (var explicitOwner = new ParameterDefinitionDialog(new Info()))
            {
                // Both forms are shown so their handles exist and can become owners.
                host.Show();
                other.Show();
                CommonForm.SetCommonWindowOwner(host.Handle);
                CommonForm.SetInventorDisplayFont(font);
                try
                {
                    // Shown without an owner, so the shared host is applied. The Show(other) call
                    // below checks that an owner given by the caller wins over the shared one.
                    shared.Show();
                    explicitOwner.Show(other);
                    Assert.Same(host, shared.Owner);
                    Assert.Equal(font, shared.Font);
                    Assert.Same(other, explicitOwner.Owner);
                }
                finally
                {
                    // Resets the shared static owner and font so they do not leak into other
                    // tests.
                    CommonForm.CommonWindowOwner = null;
                    CommonForm.CommonWindowFont = null;
                }
            }
        }

        [Fact]
        public void PersistedDialogComesBackWhereItWasClosed()
        {
            var bounds = new Rectangle(123, 87, 620, 270);
            var shown = Rectangle.Empty;
            // The first dialog is moved and closed, and the second one must open at exactly those
            // bounds.
            ShowDialog(new ParameterDefinitionDialog(new Info()), d => { d.Bounds = bounds; d.Close(); });
            ShowDialog(new ParameterDefinitionDialog(new Info()), d => { shown = d.Bounds; d.Close(); });
            Assert.Equal(bounds, shown);

            // The fixed value-list dialog keeps its designed size, whatever size is stored.
            var list = new ValueListEditDialog(new Info());
            var designed = list.Size;
            ShowDialog(list, d => { shown = d.Bounds; d.Close(); });
            Assert.Equal(designed, shown.Size);
        }

        [Fact]
        public void ParameterDialogDefinesParametersUntilClosed()
        {
            var types = new List<Type>();
            var lists = new List<IEnumerable<string>>();
            var created = new List<ParameterCreatingEventArgs>();
            var dialog = new ParameterDefinitionDialog(new Info());
            // Setting Cancel refuses a name; here only "taken" is refused.
            dialog.NameValidating += (name, e) => e.Cancel = (string)name == "taken";
            dialog.ParameterTypeSelected += (s, e) => types.Add(e.ParameterType);
            // Fills in the unit as soon as the unit box gets focus, which is how the created
            // parameter gets "mm".
            dialog.UnitEnter += (s, e) => dialog.Unit = "mm";
            dialog.MultiValueListEdited += (s, e) => lists.Add(e.Values.ToList());
            // The dialog asks for the equation through a StringBuilder passed as the sender. Every
            // created parameter must then carry "d0 * 2".
            dialog.EquationRequested += (sb, e) => ((StringBuilder)sb).Append("d0 * 2");
            dialog.ParameterCreating += (s, e) =>
            {
                created.Add(e);
                Assert.Equal("d0 * 2", e.Equation);
                // Created = true reports success. The checks below show the dialog then clears the
                // name and relabels Cancel as Close.
                e.Created = true;
            };

            var result = ShowDialog(dialog, d =>
            {
                var name = Find<TextBox>(d, "nameTextBox");
                var apply = Find<Button>(d, "applyButton");
                var type = Find<ComboBox>(d, "typeComboBox");
                var unit = Find<TextBox>(d, "unitTextBox");
                var export = Find<CheckBox>(d, "exportCheckBox");
                var defineList = Find<Button>(d, "defineListButton");
                var cancel = Find<Button>(d, "cancelButton");

                // A blank name and a name refused by NameValidating both leave Apply disabled.
                name.Text = "  ";
                Assert.False(apply.Enabled);
                name.Text = "taken";
                Assert.False(apply.Enabled);
                name.Text = "width";
                Assert.True(apply.Enabled);

                // The enabled states show that index 2 allows no export, unit or value list, and
                // index 1 allows only a value list.
                type.SelectedIndex = 2;
                Assert.False(export.Enabled || unit.Enabled || defineList.Enabled);
                type.SelectedIndex = 1;
                Assert.True(defineList.Enabled);
                Assert.False(export.Enabled || unit.Enabled);
                apply.PerformClick();
                // A type with export disabled reports Export as null, not false.
                Assert.Null(created.Last().Export);
                Assert.Equal("Close", cancel.Text);
                Assert.Equal("", name.Text);

                name.Text = "length";
                type.SelectedIndex = 0;
                Assert.True(export.Enabled && unit.Enabled);
                export.Checked = true;
                // Focusing the unit box raises UnitEnter, whose handler sets "mm".
                unit.Focus();
                Find<TextBox>(d, "commentTextBox").Text = "side";
                Find<CheckBox>(d, "keyCheckBox").Checked = true;
                // defineList opens the value-list dialog modally, so the Watch timer types into it
                // and confirms it. Disposing the timer stops it once the click returns.
                using (Watch(list =>
                {
                    // Entered out of order; MultiValueListEdited reports them sorted as 1 then 2.
                    list.TextBox1.Text = "2\r\n1";
                    list.ButtonAddNew.PerformClick();
                    list.OK_Button.PerformClick();
                }))
                    defineList.PerformClick();
                apply.PerformClick();
                // "height" is created without defining a new list, and the last created parameter
                // has null MultiValueListValues, so the list is not carried over.
                name.Text = "height";
                apply.PerformClick();
                cancel.PerformClick();
            });

            // Closing with the button now labelled Close still returns Cancel.
            Assert.Equal(DialogResult.Cancel, result);
            // Each type pick and each reset after a created parameter raises
            // ParameterTypeSelected. The list starts with the initial double and ends with three
            // doubles.
            Assert.Equal(new[] { typeof(double), typeof(bool), typeof(string), typeof(string), typeof(double), typeof(double), typeof(double) }, types);
            Assert.Equal(new[] { "1", "2" }, lists.Single());
            Assert.Null(created.Last().MultiValueListValues);
            // created[0] is "width", created[1] is "length" and created[2] is "height".
            var p = created[1];
            Assert.Equal(("length", typeof(double), "mm", "side", (bool?)true, true), (p.Name, p.ParameterType, p.Unit, p.Comment, p.Export, p.Key));
            Assert.Equal(new[] { "1", "2" }, p.MultiValueListValues);
        }

        [Fact]
        public void ValueListDialogEditsTheList()
        {
            var dialog = new ValueListEditDialog(new Info()) { AllowCustomValue = true, AllowCustomOrder = true };
            dialog.AllowCustomOrder = false;
            // A new dialog reports no changes and keeps OK disabled until the list is edited.
            Assert.False(dialog.Changed);
            Assert.False(dialog.OK_Button.Enabled);

            var result = ShowDialog(dialog, d =>
            {
                var items = dialog.ListView1.Items;
                // The blank line is dropped and the repeated 9 is kept once. Values sort as
                // numbers, not text, so 10 and 12 come after 9.
                dialog.TextBox1.Text = "10\r\n9\r\n\r\n9\r\n12\r\n3";
                dialog.ButtonAddNew.PerformClick();
                Assert.Equal(new[] { "3", "9", "10", "12" }, dialog.GetListValues());
                Assert.True(dialog.OK_Button.Enabled);

                // 3 is removed with the Delete button. Then 9 is removed by the Delete key-up
                // below, sent straight to the list view's protected WndProc through reflection.
                items[0].Selected = true;
                dialog.ButtonDelete.PerformClick();
                items[0].Selected = true;
                // While an item is selected, Delete is the accept button.
                Assert.Same(dialog.ButtonDelete, dialog.AcceptButton);
                var keyUp = Message.Create(dialog.ListView1.Handle, 0x101, (IntPtr)Keys.Delete, IntPtr.Zero);
                typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog.ListView1, new object[] { keyUp });
                Assert.Equal(new[] { "10", "12" }, dialog.GetListValues());

                // Moving 12 above 10 turns custom order on. New values are then appended rather
                // than sorted, so 5 ends up last.
                items[1].Selected = true;
                dialog.ButtonUpOrder.PerformClick();
                Assert.True(dialog.AllowCustomOrder);
                dialog.TextBox1.Text = "5";
                dialog.ButtonAddNew.PerformClick();
                Assert.Equal(new[] { "12", "10", "5" }, dialog.GetListValues());

                // An empty label is refused: CancelEdit is set, the item keeps "12" and a message
                // box appears. Watch(null) closes that box and records its title. OnAfterLabelEdit
                // is protected, so it is invoked through reflection.
                var edit = new LabelEditEventArgs(0, "");
                using (Watch(null))
                    typeof(ListView).GetMethod("OnAfterLabelEdit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog.ListView1, new object[] { edit });
                Assert.True(edit.CancelEdit);
                Assert.Equal("12", items[0].Text);
                dialog.OK_Button.PerformClick();
            });

            Assert.Equal(DialogResult.OK, result);
            // The refused label edit produced the only message box.
            Assert.Single(messageBoxes);
        }

        [Fact]
        public void ValidatingSelectsTheInvalidLine()
        {
            using (var dialog = new ValueListEditDialog(new Info()))
            {
                dialog.Show();
                // The blank lines before the bad line use both CRLF and LF endings. The selection
                // must still cover exactly "not valid".
                dialog.TextBox1.Text = "1\r\n\r\n2\n\nnot valid\r\n3";
                dialog.TextBox1.Focus();
                // Validation shows a message box modally; Watch(null) closes it and records its
                // title.
                using (Watch(null))
                    dialog.ValidateChildren();
                Assert.Equal("not valid", dialog.TextBox1.SelectedText);
                Assert.Equal(Properties.Resources.YouMustEnterANumberOrAValidEquation, dialog.ErrorProvider1.GetError(dialog.TextBox1));
                Assert.Equal(new[] { Properties.Resources.iLogicValueListEditor }, messageBoxes);
            }
        }

        [Fact]
        public void ExportChoiceIsKeptAcrossNonNumericTypes()
        {
            using (var dialog = new ParameterDefinitionDialog(new Info()))
            {
                dialog.Show();
                var type = Find<ComboBox>(dialog, "typeComboBox");
                var export = Find<CheckBox>(dialog, "exportCheckBox");
                // Export is checked, then hidden by the type at index 2, and comes back checked at
                // index 0. The dialog keeps the user's choice separate from the box's shown state.
                export.Checked = true;
                type.SelectedIndex = 1;
                type.SelectedIndex = 2;
                Assert.False(export.Checked);
                type.SelectedIndex = 0;
                Assert.True(export.Checked);
            }
        }
    }
}

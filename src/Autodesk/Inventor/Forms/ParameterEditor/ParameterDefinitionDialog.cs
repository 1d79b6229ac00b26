/*
 * Collects the definition of a new parameter (name, type, unit, optional value list, comment,
 * export and key flags) and hands it to subscribers through events instead of creating anything
 * itself. Apply builds a ParameterCreatingEventArgs from the controls; if a ParameterCreating
 * handler sets Created, the form clears itself for the next entry. The equation is not read from
 * the dialog: the args pull it on demand from EquationRequested handlers. Changing the type
 * toggles the unit and export controls and remembers the export choice while a non-numeric type is
 * selected.
 */
namespace Autodesk.Inventor.Forms.ParameterEditor;

using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;

using Autodesk.Inventor.Forms;
using Autodesk.Inventor.Forms.Utility;

[Autodesk.Inventor.Forms.Utility.PersistWindowState]
[System.CLSCompliant(false)]
public class ParameterDefinitionDialog : Autodesk.Inventor.Forms.CommonForm
{
    /// <summary>
    /// These indices follow the order of the three items added to typeComboBox in
    /// InitializeComponent, so reordering the items means changing these constants.
    /// </summary>
    private const int numericIndex = 0, stringIndex = 1, booleanIndex = 2;

    private IParameterInfo m_parameterInfo;
    /// <summary>
    /// Holds the export choice made while the type was numeric, so it can be restored on returning
    /// to numeric.
    /// </summary>
    private bool exportWasChecked;
    /// <summary>
    /// The accepted value list is read from this dialog at apply time; null means no list.
    /// </summary>
    private ValueListEditDialog m_valueListEditDialog;

    private IContainer components;
    private TableLayoutPanel tableLayoutPanel1;
    private Button cancelButton;
    private Button applyButton;
    private CheckBox exportCheckBox;
    private CheckBox keyCheckBox;
    private TextBox nameTextBox;
    private ComboBox typeComboBox;
    private TextBox unitTextBox;
    private Button defineListButton;
    private TextBox commentTextBox;
    private Label unitLabel;
    private TextBox equationTextBox;
    private Button closeButton;

    public ParameterDefinitionDialog()
    {
        this.InitializeComponent();
    }

    #region Public Interface

    /// <summary>
    /// parameterInfo is handed to every ValueListEditDialog; the parameterless constructor leaves
    /// it null.
    /// </summary>
    public ParameterDefinitionDialog(IParameterInfo parameterInfo)
        : this()
    {
        m_parameterInfo = parameterInfo;
    }

    /// <summary>
    /// With initializing true, the type refresh is skipped because OnLoad sets SelectedIndex next,
    /// which raises SelectedIndexChanged itself.
    /// </summary>
    private void OnParameterCreated_(bool initializing)
    {
        this.nameTextBox.Text = string.Empty;
        this.nameTextBox.Focus();
        // Apply stays disabled until the name passes validation again.
        this.applyButton.Enabled = false;
        this.commentTextBox.Text = string.Empty;
        // The next parameter starts without the value list of the one just created, whose
        // values still read from that list's dialog.
        m_valueListEditDialog = null;

        if (!initializing)
        {
            this.cancelButton.Text = this.closeButton.Text;
            // Re-runs the type handler so the unit and export controls and ParameterTypeSelected
            // listeners match the type that is still selected.
            this.typeComboBox_SelectedIndexChanged(this.typeComboBox, EventArgs.Empty);
        }
    }

    private void OnParameterCreated()
    {
        this.OnParameterCreated_(false);
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        this.OnParameterCreated_(true);

        this.typeComboBox.SelectedIndex = numericIndex;
    }

    public string Unit
    {
        get
        {
            return this.unitTextBox.Text;
        }

        set
        {
            this.unitTextBox.Text = value;
        }
    }

    /// <summary>
    /// Throws when no item is selected (index -1), so it is only valid once OnLoad has chosen the
    /// numeric type.
    /// </summary>
    private Type ParameterType
    {
        get
        {
            switch (this.typeComboBox.SelectedIndex)
            {
                case numericIndex:
                    return typeof(double);

                case booleanIndex:
                    return typeof(bool);

                case stringIndex:
                    return typeof(string);

                default:
                    throw new InvalidOperationException("Unknown equation style");
            }
        }
    }
    #endregion

    #region Public Events
    public event EventHandler<ParameterTypeSelectedEventArgs> ParameterTypeSelected;

    private void typeComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        var selectedIndex = typeComboBox.SelectedIndex;
        // A boolean parameter cannot have a value list.
        this.defineListButton.Enabled = selectedIndex != booleanIndex;

        if (selectedIndex != numericIndex)
        {
            // Saves only while the box is still enabled. Example: numeric with export checked,
            // then string saves true, boolean skips because the box is already cleared, and
            // numeric restores true.
            if (this.exportCheckBox.Enabled)
            {
                this.exportWasChecked = this.exportCheckBox.Checked;
            }

            this.exportCheckBox.Checked = false;
            this.exportCheckBox.Enabled = false;

            this.unitTextBox.Enabled = this.unitLabel.Enabled = false;
        }
        else
        {
            this.exportCheckBox.Enabled = true;
            this.exportCheckBox.Checked = this.exportWasChecked;

            this.unitTextBox.Enabled = this.unitLabel.Enabled = true;
        }

        var eventArgs = new ParameterTypeSelectedEventArgs {
            ParameterType = ParameterType
        };

        this.ParameterTypeSelected?.Invoke(this, eventArgs);
    }

    public event EventHandler UnitEnter;
    private void unitTextBox_Enter(object sender, EventArgs e)
    {
        UnitEnter?.Invoke(this, e);
    }

    /// <summary>
    /// Null when no list was defined, or when the last edit was cancelled.
    /// </summary>
    private IEnumerable<string> MultiValueListValues
    {
        get
        {
            if (m_valueListEditDialog is null)
            {
                return null;
            }

            return m_valueListEditDialog.GetListValues();
        }
    }

    public event EventHandler<MultiValueListEditedEventArgs> MultiValueListEdited;

    private void defineListButton_Click(object sender, EventArgs e)
    {
        m_valueListEditDialog?.Dispose();
        m_valueListEditDialog = new ValueListEditDialog(m_parameterInfo);
        var result = m_valueListEditDialog.ShowDialog();

        // On OK the dialog is kept so apply can read its list; cancelling discards it, which also
        // drops a list accepted earlier.
        if (result == DialogResult.OK)
        {
            var vals = m_valueListEditDialog.GetListValues();
            if (vals is not null)
            {
                var eventArgs = new MultiValueListEditedEventArgs {
                    Values = vals
                };

                this.MultiValueListEdited?.Invoke(this, eventArgs);
            }
        }
        else
        {
            m_valueListEditDialog.Dispose();
            m_valueListEditDialog = null;
        }
    }

    public event EventHandler EquationRequested;

    public event EventHandler<ParameterCreatingEventArgs> ParameterCreating;

    private void applyButton_Click(object sender, EventArgs e)
    {
        // The args capture the EquationRequested handlers subscribed at this moment, because
        // delegates are immutable.
        var eventArgs = new ParameterCreatingEventArgs(this.EquationRequested) {
            Name = this.nameTextBox.Text,
            ParameterType = this.ParameterType,
            MultiValueListValues = this.MultiValueListValues,
            Unit = this.unitTextBox.Text,
            Comment = this.commentTextBox.Text,
            Key = this.keyCheckBox.Checked
        };

        // Export is null for string and boolean types, which tells "not applicable" apart from
        // false.
        if (this.exportCheckBox.Enabled)
        {
            eventArgs.Export = this.exportCheckBox.Checked;
        }
        else
        {
            eventArgs.Export = null;
        }

        if (ParameterCreating is not null)
        {
            ParameterCreating(this, eventArgs);

            // A handler signals success by setting Created; otherwise the fields stay so the user
            // can correct them.
            if (eventArgs.Created)
            {
                OnParameterCreated();
            }
        }
    }

    public event CancelEventHandler NameValidating;

    private void nameTextBox_Validating(object sender, CancelEventArgs e)
    {
        var paramName = nameTextBox.Text;
        // Empty or whitespace-only names fail before any host validator is asked.
        if (String.IsNullOrEmpty(paramName) || String.IsNullOrEmpty(paramName.Trim()))
        {
            e.Cancel = true;
        }

        if (!e.Cancel && NameValidating is not null)
        {
            // The sender passed is the name string, not the text box.
            NameValidating(paramName, e);
        }

        this.applyButton.Enabled = !e.Cancel;
    }

    private void nameTextBox_TextChanged(object sender, EventArgs e)
    {
        // Validates on every keystroke only when a host validator exists; otherwise Apply changes
        // only when normal validation runs.
        if (NameValidating is not null)
        {
            nameTextBox_Validating(sender, new CancelEventArgs());
        }
    }

    private void cancelButton_Click(object sender, EventArgs e)
    {
        this.Close();
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        // Stops an invalid name from blocking the close, including the validation that has
        // already run and cancelled it.
        this.AutoValidate = AutoValidate.Disable;
        e.Cancel = false;
        base.OnClosing(e);

        // Every close reports Cancel, even after parameters were created; callers learn of those
        // through ParameterCreating.
        this.DialogResult = DialogResult.Cancel;
    }
    #endregion

    #region Layout

    /// <summary>
    /// These bounds are relative to tableLayoutPanel1, the text box's parent.
    /// </summary>
    public System.Drawing.Rectangle EquationControlBounds
    {
        get
        {
            return this.equationTextBox.Bounds;
        }
    }
    #endregion

    protected override void Dispose(bool disposing)
    {
        if (disposing && components is not null)
        {
            components.Dispose();
        }

        if (disposing)
        {
            // The value list dialog is not in components, so it is disposed here.
            m_valueListEditDialog?.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// typeComboBox and cancelButton have CausesValidation off, so choosing a type or cancelling
    /// does not trigger name validation.
    /// </summary>
    private void InitializeComponent()
    {
        Label label1;
        var resources = new ComponentResourceManager(typeof(ParameterDefinitionDialog));
        this.unitLabel = new Label();
        this.tableLayoutPanel1 = new TableLayoutPanel();
        this.exportCheckBox = new CheckBox();
        this.keyCheckBox = new CheckBox();
        this.nameTextBox = new TextBox();
        this.typeComboBox = new ComboBox();
        this.applyButton = new Button();
        this.unitTextBox = new TextBox();
        this.defineListButton = new Button();
        this.commentTextBox = new TextBox();
        this.cancelButton = new Button();
        this.equationTextBox = new TextBox();
        this.closeButton = new Button();
        label1 = new Label();
        Label label2 = new Label();
        Label label3 = new Label();
        Label label4 = new Label();
        this.tableLayoutPanel1.SuspendLayout();
        this.SuspendLayout();
        // 
        // label1
        // 
        resources.ApplyResources(label1, "label1");
        this.tableLayoutPanel1.SetColumnSpan(label1, 6);
        label1.Name = "label1";
        // 
        // label2
        // 
        resources.ApplyResources(label2, "label2");
        this.tableLayoutPanel1.SetColumnSpan(label2, 4);
        label2.Name = "label2";
        // 
        // label3
        // 
        resources.ApplyResources(label3, "label3");
        this.tableLayoutPanel1.SetColumnSpan(label3, 2);
        label3.Name = "label3";
        // 
        // label4
        // 
        resources.ApplyResources(label4, "label4");
        this.tableLayoutPanel1.SetColumnSpan(label4, 2);
        label4.Name = "label4";
        // 
        // unitLabel
        // 
        resources.ApplyResources(this.unitLabel, "unitLabel");
        this.tableLayoutPanel1.SetColumnSpan(this.unitLabel, 2);
        this.unitLabel.Name = "unitLabel";
        // 
        // tableLayoutPanel1
        // 
        resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
        this.tableLayoutPanel1.Controls.Add(this.unitLabel, 4, 0);
        this.tableLayoutPanel1.Controls.Add(label4, 2, 0);
        this.tableLayoutPanel1.Controls.Add(label3, 0, 0);
        this.tableLayoutPanel1.Controls.Add(this.exportCheckBox, 0, 7);
        this.tableLayoutPanel1.Controls.Add(this.keyCheckBox, 1, 7);
        this.tableLayoutPanel1.Controls.Add(this.nameTextBox, 0, 1);
        this.tableLayoutPanel1.Controls.Add(this.typeComboBox, 2, 1);
        this.tableLayoutPanel1.Controls.Add(this.applyButton, 3, 7);
        this.tableLayoutPanel1.Controls.Add(this.unitTextBox, 4, 1);
        this.tableLayoutPanel1.Controls.Add(this.defineListButton, 4, 3);
        this.tableLayoutPanel1.Controls.Add(this.commentTextBox, 0, 5);
        this.tableLayoutPanel1.Controls.Add(label1, 0, 4);
        this.tableLayoutPanel1.Controls.Add(label2, 0, 2);
        this.tableLayoutPanel1.Controls.Add(this.cancelButton, 5, 7);
        this.tableLayoutPanel1.Controls.Add(this.equationTextBox, 0, 3);
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        // 
        // exportCheckBox
        // 
        resources.ApplyResources(this.exportCheckBox, "exportCheckBox");
        this.exportCheckBox.Name = "exportCheckBox";
        this.exportCheckBox.UseVisualStyleBackColor = true;
        // 
        // keyCheckBox
        // 
        resources.ApplyResources(this.keyCheckBox, "keyCheckBox");
        this.keyCheckBox.Name = "keyCheckBox";
        this.keyCheckBox.UseVisualStyleBackColor = true;
        // 
        // nameTextBox
        // 
        resources.ApplyResources(this.nameTextBox, "nameTextBox");
        this.tableLayoutPanel1.SetColumnSpan(this.nameTextBox, 2);
        this.nameTextBox.Name = "nameTextBox";
        this.nameTextBox.TextChanged += new EventHandler(this.nameTextBox_TextChanged);
        this.nameTextBox.Validating += new CancelEventHandler(this.nameTextBox_Validating);
        // 
        // typeComboBox
        // 
        resources.ApplyResources(this.typeComboBox, "typeComboBox");
        this.typeComboBox.CausesValidation = false;
        this.tableLayoutPanel1.SetColumnSpan(this.typeComboBox, 2);
        this.typeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        this.typeComboBox.FormattingEnabled = true;
        this.typeComboBox.Items.AddRange(new object[] {
            resources.GetString("typeComboBox.Items"),
            resources.GetString("typeComboBox.Items1"),
            resources.GetString("typeComboBox.Items2")});
        this.typeComboBox.Name = "typeComboBox";
        this.typeComboBox.SelectedIndexChanged += new EventHandler(this.typeComboBox_SelectedIndexChanged);
        // 
        // applyButton
        // 
        resources.ApplyResources(this.applyButton, "applyButton");
        this.tableLayoutPanel1.SetColumnSpan(this.applyButton, 2);
        this.applyButton.Name = "applyButton";
        this.applyButton.UseVisualStyleBackColor = true;
        this.applyButton.Click += new EventHandler(this.applyButton_Click);
        // 
        // unitTextBox
        // 
        resources.ApplyResources(this.unitTextBox, "unitTextBox");
        this.tableLayoutPanel1.SetColumnSpan(this.unitTextBox, 2);
        this.unitTextBox.Name = "unitTextBox";
        this.unitTextBox.ReadOnly = true;
        this.unitTextBox.Enter += new EventHandler(this.unitTextBox_Enter);
        // 
        // defineListButton
        // 
        resources.ApplyResources(this.defineListButton, "defineListButton");
        this.tableLayoutPanel1.SetColumnSpan(this.defineListButton, 2);
        this.defineListButton.Name = "defineListButton";
        this.defineListButton.UseVisualStyleBackColor = true;
        this.defineListButton.Click += new EventHandler(this.defineListButton_Click);
        // 
        // commentTextBox
        // 
        resources.ApplyResources(this.commentTextBox, "commentTextBox");
        this.tableLayoutPanel1.SetColumnSpan(this.commentTextBox, 6);
        this.commentTextBox.MinimumSize = new System.Drawing.Size(4, 20);
        this.commentTextBox.Name = "commentTextBox";
        // 
        // cancelButton
        // 
        resources.ApplyResources(this.cancelButton, "cancelButton");
        this.cancelButton.CausesValidation = false;
        this.cancelButton.DialogResult = DialogResult.Cancel;
        this.cancelButton.Name = "cancelButton";
        this.cancelButton.UseVisualStyleBackColor = true;
        this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
        // 
        // equationTextBox
        // 
        resources.ApplyResources(this.equationTextBox, "equationTextBox");
        this.tableLayoutPanel1.SetColumnSpan(this.equationTextBox, 4);
        this.equationTextBox.Name = "equationTextBox";
        // 
        // closeButton
        // 
        resources.ApplyResources(this.closeButton, "closeButton");
        this.closeButton.Name = "closeButton";
        this.closeButton.UseVisualStyleBackColor = true;
        // 
        // ParameterDefinitionDialog
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = AutoScaleMode.Font;
        this.CancelButton = this.cancelButton;
        this.Controls.Add(this.closeButton);
        this.Controls.Add(this.tableLayoutPanel1);
        this.HelpButton = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "ParameterDefinitionDialog";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.SizeGripStyle = SizeGripStyle.Show;
        this.tableLayoutPanel1.ResumeLayout(false);
        this.tableLayoutPanel1.PerformLayout();
        this.ResumeLayout(false);
    }
}

#region Custom Events
/// <summary>
/// Raised after every type change, including the refresh after a parameter is created.
/// </summary>
public class ParameterTypeSelectedEventArgs : System.EventArgs
{

    public Type ParameterType
    {
        get;
        set;
    }
}

public class MultiValueListEditedEventArgs : System.EventArgs
{
    public IEnumerable<string> Values
    {
        get;
        set;
    }
}

public class ParameterCreatingEventArgs : System.EventArgs
{
    private EventHandler EquationRequested;

    public ParameterCreatingEventArgs(EventHandler equationRequested)
    {
        this.EquationRequested = equationRequested;
    }

    public string Name
    {
        get;
        set;
    }

    public Type ParameterType
    {
        get;
        set;
    }

    public string Unit
    {
        get;
        set;
    }

    public IEnumerable<string> MultiValueListValues
    {
        get;
        set;
    }

    public string Comment
    {
        get;
        set;
    }

    /// <summary>
    /// Null when export does not apply to the selected type.
    /// </summary>
    public bool? Export
    {
        get;
        set;
    }

    public bool Key
    {
        get;
        set;
    }

    /// <summary>
    /// Each read calls the handlers again with a new StringBuilder as sender; they append to it,
    /// and with no handler the result is empty.
    /// </summary>
    public string Equation
    {
        get
        {
            var stringBuilder = new StringBuilder();

            this.EquationRequested?.Invoke(stringBuilder, EventArgs.Empty);

            return stringBuilder.ToString();
        }
    }

    /// <summary>
    /// Set by a ParameterCreating handler to tell the dialog that creation succeeded.
    /// </summary>
    public bool Created
    {
        get;
        set;
    }
}
#endregion

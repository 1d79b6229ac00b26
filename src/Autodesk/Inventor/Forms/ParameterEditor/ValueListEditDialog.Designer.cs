using System.ComponentModel;
using ComponentResourceManager = System.ComponentModel.ComponentResourceManager;

namespace Autodesk.Inventor.Forms.ParameterEditor
{
    partial class ValueListEditDialog
    {
        //Form overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        internal System.Windows.Forms.TableLayoutPanel TableLayoutPanel1;
        internal System.Windows.Forms.Button OK_Button;
        internal System.Windows.Forms.Button Cancel_Button;
        internal System.Windows.Forms.ListView ListView1;
        internal System.Windows.Forms.TextBox TextBox1;
        internal System.Windows.Forms.Button ButtonAddNew;
        internal System.Windows.Forms.GroupBox AddNewItemsGroupBox;
        internal System.Windows.Forms.Button ButtonDelete;
        internal System.Windows.Forms.Button ButtonUpOrder;
        internal System.Windows.Forms.Button ButtonDownOrder;       
        internal System.Windows.Forms.ErrorProvider ErrorProvider1;
        internal System.Windows.Forms.ColumnHeader ColumnHeader1;
        internal System.Windows.Forms.Button ButtonClear;
        internal System.Windows.Forms.TableLayoutPanel MainTableLayoutPanel;
        internal System.Windows.Forms.HelpProvider HelpProvider1;
        internal System.Windows.Forms.TableLayoutPanel ValueListTableLayoutPanel;
        internal System.Windows.Forms.TableLayoutPanel AddNewItemTableLayoutPanel;
        internal System.Windows.Forms.ToolTip ToolTip1;
        private System.Windows.Forms.CheckBox allowCustomCheckBox;
        private System.Windows.Forms.CheckBox allowCustomOrderCheckBox;

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ValueListEditDialog));
            this.TableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.OK_Button = new System.Windows.Forms.Button();
            this.Cancel_Button = new System.Windows.Forms.Button();
            this.allowCustomCheckBox = new System.Windows.Forms.CheckBox();
            this.allowCustomOrderCheckBox = new System.Windows.Forms.CheckBox();
            this.ListView1 = new System.Windows.Forms.ListView();
            this.ColumnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.TextBox1 = new System.Windows.Forms.TextBox();
            this.ButtonAddNew = new System.Windows.Forms.Button();
            this.AddNewItemsGroupBox = new System.Windows.Forms.GroupBox();
            this.AddNewItemTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.ButtonClear = new System.Windows.Forms.Button();
            this.ButtonDelete = new System.Windows.Forms.Button();
            this.ButtonUpOrder = new System.Windows.Forms.Button();
            this.ButtonDownOrder = new System.Windows.Forms.Button();
            this.ErrorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.HelpProvider1 = new System.Windows.Forms.HelpProvider();
            this.MainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.ValueListTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
            TableLayoutPanel1.SuspendLayout();
            AddNewItemsGroupBox.SuspendLayout();
            AddNewItemTableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)(this.ErrorProvider1)).BeginInit();
            MainTableLayoutPanel.SuspendLayout();
            ValueListTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();

            resources.ApplyResources(TableLayoutPanel1, "TableLayoutPanel1");
            TableLayoutPanel1.Controls.Add(OK_Button, 2, 1);
            TableLayoutPanel1.Controls.Add(Cancel_Button, 3, 1);
            TableLayoutPanel1.Controls.Add(allowCustomCheckBox, 0, 0);
            TableLayoutPanel1.Controls.Add(allowCustomOrderCheckBox, 0, 1);
            TableLayoutPanel1.Name = "TableLayoutPanel1";

            resources.ApplyResources(OK_Button, "OK_Button");
            OK_Button.DialogResult = System.Windows.Forms.DialogResult.OK;
            OK_Button.Name = "OK_Button";

            resources.ApplyResources(Cancel_Button, "Cancel_Button");
            Cancel_Button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Cancel_Button.Name = "Cancel_Button";

            resources.ApplyResources(allowCustomCheckBox, "allowCustomCheckBox");
            allowCustomCheckBox.Name = "allowCustomCheckBox";
            allowCustomCheckBox.UseVisualStyleBackColor = true;
            allowCustomCheckBox.CheckedChanged += allowCustomCheckBox_CheckedChanged;

            resources.ApplyResources(allowCustomOrderCheckBox, "allowCustomOrderCheckBox");
            allowCustomOrderCheckBox.Name = "allowCustomOrderCheckBox";
            allowCustomOrderCheckBox.UseVisualStyleBackColor = true;
            allowCustomOrderCheckBox.CheckedChanged += allowCustomOrderCheckBox_CheckedChanged;
            ToolTip1.SetToolTip(allowCustomOrderCheckBox, resources.GetString("allowCustomOrderCheckBox.ToolTip"));

            ListView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { ColumnHeader1 });
            resources.ApplyResources(ListView1, "ListView1");
            ListView1.FullRowSelect = true;
            ListView1.GridLines = true;
            ListView1.LabelEdit = true;
            ListView1.Name = "ListView1";
            if (!allowCustomOrderCheckBox.Checked)
            {
                ListView1.Sorting = System.Windows.Forms.SortOrder.Ascending;
            }
            else
            {
                ListView1.Sorting = System.Windows.Forms.SortOrder.None;
            }

            ValueListTableLayoutPanel.SetRowSpan(ListView1, 3);
            ListView1.UseCompatibleStateImageBehavior = false;
            ListView1.View = System.Windows.Forms.View.Details;
            ListView1.AfterLabelEdit += ListView1_AfterLabelEdit;
            ListView1.SelectedIndexChanged += ListView1_SelectedIndexChanged;
            ListView1.Layout += ListView1_Layout;
            ListView1.KeyUp += ListView1_KeyUp;

            resources.ApplyResources(ColumnHeader1, "ColumnHeader1");
            TextBox1.AcceptsReturn = true;
            TextBox1.AllowDrop = true;
            resources.ApplyResources(TextBox1, "TextBox1");
            TextBox1.Name = "TextBox1";
            AddNewItemTableLayoutPanel.SetRowSpan(TextBox1, 2);
            TextBox1.TextChanged += TextBox1_TextChanged;
            TextBox1.Validated += TextBox1_Validated;
            TextBox1.Validating += TextBox1_Validating;

            resources.ApplyResources(ButtonAddNew, "ButtonAddNew");
            ButtonAddNew.Name = "ButtonAddNew";
            ToolTip1.SetToolTip(ButtonAddNew, resources.GetString("ButtonAddNew.ToolTip"));
            ButtonAddNew.UseVisualStyleBackColor = true;
            ButtonAddNew.Click += ButtonAddNew_Click;

            AddNewItemsGroupBox.Controls.Add(this.AddNewItemTableLayoutPanel);
            resources.ApplyResources(AddNewItemsGroupBox, "AddNewItemsGroupBox");
            AddNewItemsGroupBox.Name = "AddNewItemsGroupBox";
            AddNewItemsGroupBox.TabStop = false;

            resources.ApplyResources(AddNewItemTableLayoutPanel, "AddNewItemTableLayoutPanel");
            AddNewItemTableLayoutPanel.Controls.Add(ButtonAddNew, 1, 0);
            AddNewItemTableLayoutPanel.Controls.Add(TextBox1, 0, 0);
            AddNewItemTableLayoutPanel.Controls.Add(ButtonClear, 1, 1);
            AddNewItemTableLayoutPanel.Name = "AddNewItemTableLayoutPanel";

            resources.ApplyResources(ButtonClear, "ButtonClear");
            ButtonClear.Name = "ButtonClear";
            ToolTip1.SetToolTip(ButtonClear, resources.GetString("ButtonClear.ToolTip"));
            ButtonClear.UseVisualStyleBackColor = true;
            ButtonClear.Click += ButtonClear_Click;

            resources.ApplyResources(ButtonDelete, "ButtonDelete");
            ButtonDelete.Name = "ButtonDelete";
            ToolTip1.SetToolTip(ButtonDelete, resources.GetString("ButtonDelete.ToolTip"));
            ButtonDelete.UseVisualStyleBackColor = true;
            ButtonDelete.Click += ButtonDelete_Click;

            resources.ApplyResources(ButtonUpOrder, "ButtonUpOrder");
            ButtonUpOrder.Name = "ButtonUpOrder";
            ToolTip1.SetToolTip(ButtonUpOrder, resources.GetString("ButtonUpOrder.ToolTip"));
            ButtonUpOrder.UseVisualStyleBackColor = true;
            ButtonUpOrder.Click += ButtonUpOrder_Click;

            resources.ApplyResources(ButtonDownOrder, "ButtonDownOrder");
            ButtonDownOrder.Name = "ButtonDownOrder";
            ToolTip1.SetToolTip(ButtonDownOrder, resources.GetString("ButtonDownOrder.ToolTip"));
            ButtonDownOrder.UseVisualStyleBackColor = true;
            ButtonDownOrder.Click += ButtonDownOrder_Click;

            ErrorProvider1.ContainerControl = this;

            resources.ApplyResources(MainTableLayoutPanel, "MainTableLayoutPanel");
            MainTableLayoutPanel.Controls.Add(TableLayoutPanel1, 0, 2);
            MainTableLayoutPanel.Controls.Add(AddNewItemsGroupBox, 0, 0);
            MainTableLayoutPanel.Controls.Add(ValueListTableLayoutPanel, 0, 1);
            MainTableLayoutPanel.Name = "MainTableLayoutPanel";

            resources.ApplyResources(ValueListTableLayoutPanel, "ValueListTableLayoutPanel");
            ValueListTableLayoutPanel.Controls.Add(ButtonDelete, 1, 0);
            ValueListTableLayoutPanel.Controls.Add(ListView1, 0, 0);
            ValueListTableLayoutPanel.Controls.Add(ButtonUpOrder, 1, 1);
            ValueListTableLayoutPanel.Controls.Add(ButtonDownOrder, 1, 2);
            ValueListTableLayoutPanel.Name = "ValueListTableLayoutPanel";

            this.AcceptButton = ButtonAddNew;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = Cancel_Button;
            this.Controls.Add(MainTableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            HelpProvider1.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            HelpProvider1.SetHelpNavigator(this, (System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ValueListEditDialog";
            HelpProvider1.SetShowHelp(this, (bool)(resources.GetObject("$this.ShowHelp")));
            this.ShowInTaskbar = false;
            TableLayoutPanel1.ResumeLayout(false);
            TableLayoutPanel1.PerformLayout();
            AddNewItemsGroupBox.ResumeLayout(false);
            AddNewItemTableLayoutPanel.ResumeLayout(false);
            AddNewItemTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.ErrorProvider1).EndInit();
            MainTableLayoutPanel.ResumeLayout(false);
            MainTableLayoutPanel.PerformLayout();
            ValueListTableLayoutPanel.ResumeLayout(false);
            ValueListTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

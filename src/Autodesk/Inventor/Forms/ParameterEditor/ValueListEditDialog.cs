/*
 * Lets the user edit a parameter's list of text values in a ListView. Lines typed into TextBox1
 * are added when they are not duplicates, and for real parameters every entry is first checked
 * through IParameterInfo as a number or equation. The list is either kept in ascending order,
 * using a numeric comparer for real parameters, or put in custom order with the up and down
 * buttons, which switch custom order on. Any edit sets Changed, which enables OK. Callers read the
 * result through GetListValues and AllowCustomValue/AllowCustomOrder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Inventor.Forms.Utility;
using TreeControlDotNET.Properties;

namespace Autodesk.Inventor.Forms.ParameterEditor
{
	[PersistWindowState]
	[CLSCompliant(false)]
	public partial class ValueListEditDialog : CommonForm
	{
		private readonly IParameterInfo m_parameterInfo;
		/// <summary>
		/// Delays the column resize so that a burst of Layout events leads to a single resize.
		/// </summary>
		private Timer m_columnSizeTimer;
		/// <summary>
		/// True while AllowCustomOrder sets the check box from code, so the CheckedChanged handler
		/// re-sorts without marking the dialog changed.
		/// </summary>
		private bool _inSystemCustomOrderChange;

		[SuppressMessage("ReSharper", "InconsistentNaming")]
		public ValueListEditDialog(IParameterInfo parameterInfo)
			: this(parameterInfo, null, string.Empty, 0)
		{
		}

		/// <summary>
		/// Holds selected item texts across a move, since Remove/Insert loses the selection; filled
		/// by SaveSelection and emptied by RestoreSelection.
		/// </summary>
		private readonly List<string> _selectedStrings = new List<string>();
		[SuppressMessage("ReSharper", "InconsistentNaming")]
		public ValueListEditDialog(IParameterInfo parameterInfo, IEnumerable<string> values, string fontFace, uint fontSize)
		{
			InitializeComponent();

			// With a 20 ms interval, ListView1_Layout starts it and ResizeColumn stops it.
			m_columnSizeTimer = new Timer();
			m_columnSizeTimer.Interval = 20;
			m_columnSizeTimer.Enabled = false;
			m_columnSizeTimer.Tick += ResizeColumn;


			if (parameterInfo == null)
				throw new ArgumentNullException("parameterInfo");

			m_parameterInfo = parameterInfo;
			SortingInit();
			// In ascending mode each item added below goes into its sorted position and does not
			// keep the order of values.
			ListView1.Sorting = SortOrder.Ascending;

			if (values != null)
			{
				foreach (var value in values)
				{
					//don't allow empty strings to be added
					if (!string.IsNullOrEmpty(value))
						ListView1.Items.Add(value);
				}
			}

			if (!string.IsNullOrEmpty(fontFace))
			{
				// fontSize is taken as the em size, so a caller that passes a face must pass a
				// positive size, because Font rejects zero.
				Font = new System.Drawing.Font(fontFace, Convert.ToSingle(fontSize));
			}
		}

		public string HelpNamespace { get; set; }

		public bool AllowCustomValue
		{
			get { return allowCustomCheckBox.Checked; }
			set
			{
				// The handler is detached so that setting the value from code does not set
				// Changed.
				allowCustomCheckBox.CheckedChanged -= allowCustomCheckBox_CheckedChanged;
				allowCustomCheckBox.Checked = value;
				allowCustomCheckBox.CheckedChanged += allowCustomCheckBox_CheckedChanged;
			}
		}

		public bool AllowCustomOrder
		{
			get { return allowCustomOrderCheckBox.Checked; }
			set
			{
				// Unlike AllowCustomValue, the handler still runs here so that ListView1.Sorting
				// follows the new value; the flag only suppresses Changed.
				_inSystemCustomOrderChange = true;
				try
				{
					allowCustomOrderCheckBox.Checked = value;
				}
				finally
				{
					_inSystemCustomOrderChange = false;
				}
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Assigned at load, so callers set HelpNamespace after construction and before the
			// dialog is shown.
			HelpProvider1.HelpNamespace = HelpNamespace;
		}

		private void SortingInit()
		{
			// Non-real parameters keep the ListView's default text ordering.
			if (IsRealParameter)
			{
				ListView1.ListViewItemSorter = new ListViewNumericComparer();
			}
		}

		/// <summary>
		/// Once OK is enabled it becomes the accept button and takes focus, so Enter then closes
		/// the dialog.
		/// </summary>
		public bool Changed
		{
			get { return m_changed; }
			internal set
			{
				m_changed = value;
				OK_Button.Enabled = Changed;

				if (OK_Button.Enabled)
				{
					AcceptButton = OK_Button;
					OK_Button.Focus();
				}
			}
		}
		private bool m_changed;

		public void ListValues()
		{
			foreach (ListViewItem item in ListView1.Items)
			{
			}
		}

		/// <summary>
		/// Returns items in their displayed order, which is sorted or custom depending on
		/// AllowCustomOrder.
		/// </summary>
		public IEnumerable<string> GetListValues()
		{
			return ListView1.Items.Cast<ListViewItem>().Select(item => item.Text).Where(text => !string.IsNullOrEmpty(text));
		}

		bool IsRealParameter => m_parameterInfo.IsRealParameter;

		private bool ParamEquationIsValid(string eq)
		{
			return m_parameterInfo.ParameterEquationIsValid(eq);
		}

		private void TextBox1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (IsRealParameter)
			{
				if (string.IsNullOrEmpty(TextBox1.Text))
				{
					//user is not adding anything - don't check validity. 
					return;
				}

				// ActiveControl is already the control receiving focus, so clicking Clear or
				// Cancel skips validation.
				if (ActiveControl == ButtonClear || ActiveControl == Cancel_Button)
				{
					//user is merely clearing textbox or pressing cancel - don't check validity. 
					return;
				}

				string msg = Resources.YouMustEnterANumberOrAValidEquation;

				// Example: for Text "1\r\n\r\n1" the first "1" is found at 0 and index becomes 1,
				// so the second search finds position 4 rather than the first "1" again.
				int index = 0;
				foreach (string s in TextBox1.Lines)
				{
					if (s.Length != 0)
					{
						// Found from the end of the last checked line, past blank lines and breaks.
						index = TextBox1.Text.IndexOf(s, index, StringComparison.Ordinal);
						if (!ParamEquationIsValid(s))
						{
							// Cancelling keeps focus in the text box, with the first invalid line
							// selected.
							e.Cancel = true;
							TextBox1.SelectionStart = index;
							TextBox1.SelectionLength = s.Length;

							MessageBox.Show(msg,
								Resources.iLogicValueListEditor);

							this.ErrorProvider1.SetError(TextBox1, msg);
							return;
						}

						index += s.Length;
					}
				}
			}
		}

		private void TextBox1_Validated(object sender, EventArgs e)
		{
			//clear the error
			ErrorProvider1.SetError(TextBox1, string.Empty);
		}

		/// <summary>
		/// Each non-empty line is added unless its text matches an existing item. Lines already
		/// added in this loop count, so "2" and "2" on two lines add one item.
		/// </summary>
		private void ButtonAddNew_Click(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(TextBox1.Text))
				return;

			string sNumber = null;

			//deals with more than one input lines
			foreach (string s in TextBox1.Lines)
			{
				if (!string.IsNullOrEmpty(s))
				{
					//don't allow duplicates
					bool isDuplicate = false;

					//disallow empty strings for real parameters
					if (IsRealParameter && s.Length == 0)
						isDuplicate = true;
					else
					{
						foreach (ListViewItem listItem in ListView1.Items)
						{
							if (listItem.Text == s)
							{
								isDuplicate = true;
								break;
							}
						}
					}

					if (!isDuplicate)
					{
						ListView1.Items.Add(s);
						sNumber = s;
						Changed = true;
					}
				}
			}

			// sNumber is the last line added; because duplicates are rejected, the first matching
			// text is that item.
			if (sNumber != null)
			{
				//scroll to show the number as added. 
				for (int i = 0; i < ListView1.Items.Count; i++)
				{
					if (ListView1.Items[i].Text == sNumber)
					{
						ListView1.EnsureVisible(i);
						break;
					}
				}
			}
		}

		private void ButtonDelete_Click(object sender, EventArgs e)
		{
			if (ListView1.SelectedItems.Count == 0)
				return;

			// The selection is copied first because removing items changes SelectedItems.
			var items = new List<ListViewItem>();

			foreach (ListViewItem item in ListView1.SelectedItems)
			{
				items.Add(item);
			}

			ListView1.SelectedItems.Clear();

			foreach (var item in items)
			{
				ListView1.Items.Remove(item);
				Changed = true;
			}
		}

		private void ButtonUpOrder_Click(object sender, EventArgs e)
		{
			if (ListView1.SelectedItems.Count == 0)
				return;

			// This switches Sorting to None through the CheckedChanged handler before any move;
			// otherwise sorted mode would put each inserted item back in its sorted place.
			allowCustomOrderCheckBox.Checked = true;

			var items = new List<ListViewItem>();
			var indices = new HashSet<int>();

			foreach (ListViewItem item in ListView1.SelectedItems)
			{
				items.Add(item);

				int i = ListView1.Items.IndexOf(item);

				indices.Add(i);
			}

			// When both of the first two rows are selected, nothing is moved.
			if (indices.Contains(0) && indices.Contains(1))
			{
				//no need for us to move any items up
				//put the ActiveControl back on the ListView
				//so the user can use the keyboard to do the same
				ListView1.Focus();
				return;
			}

			SaveSelection();
			ListView1.SelectedItems.Clear();

			// Count - 1 serves as "nothing moved"; EnsureVisible runs only when some item moved to
			// a lower index.
			int scrollToThis = ListView1.Items.Count - 1;

			// SelectedItems comes in index order, so the topmost item moves first. Example: with
			// rows 2 and 3 selected, 2 moves to 1, then 3 moves to 2, and row 1 is scrolled into
			// view.
			foreach (var item in items)
			{
				var index = ListView1.Items.IndexOf(item);

				if (index != 0)
				{
					ListView1.Items.Remove(item);
					ListView1.Items.Insert(index - 1, item);
					Changed = true;

					if ((index - 1) < scrollToThis)
						scrollToThis = index - 1;
				}
			}

			if (scrollToThis != ListView1.Items.Count - 1)
				ListView1.EnsureVisible(scrollToThis);

			RestoreSelection();
		}

		private void ButtonDownOrder_Click(object sender, EventArgs e)
		{
			if (ListView1.SelectedItems.Count == 0)
				return;

			allowCustomOrderCheckBox.Checked = true;

			var items = new List<ListViewItem>();
			var indices = new HashSet<int>();

			foreach (ListViewItem item in ListView1.SelectedItems)
			{
				items.Add(item);
                var index = ListView1.Items.IndexOf(item);
				indices.Add(index);
			}

			var n = ListView1.Items.Count;
			if (indices.Contains(n - 1) && indices.Contains(n - 2))
			{
				//no need for us to move any items down
				//put the ActiveControl back on the ListView
				//so the user can use the keyboard to do the same
				ListView1.Focus();
				return;
			}

			SaveSelection();
			ListView1.SelectedItems.Clear();

			// Moving the bottom item first stops one selected item from being swapped with
			// another. Example: with 3 and 4 selected among 6 rows, 4 moves to 5, then 3 moves to
			// 4.
			items.Reverse();

			int scrollToThis = 0;

			foreach (var item in items)
			{
				var index = ListView1.Items.IndexOf(item);

				if (index != ListView1.Items.Count - 1)
				{
					ListView1.Items.Remove(item);
					ListView1.Items.Insert(index + 1, item);
					Changed = true;

					if ((index + 1) > scrollToThis)
						scrollToThis = index + 1;
				}
			}

			if (scrollToThis != 0)
				ListView1.EnsureVisible(scrollToThis);

			RestoreSelection();
		}

		private void SaveSelection()
		{
			_selectedStrings.Clear();
			foreach (ListViewItem item in ListView1.SelectedItems)
			{
				_selectedStrings.Add(item.Text);
			}
		}

		/// <summary>
		/// Matches by text and selects the first item with each saved text; duplicates are kept out
		/// of the list, so this is the moved item.
		/// </summary>
		private void RestoreSelection()
		{
			foreach (string text in _selectedStrings)
			{
				foreach (ListViewItem item in ListView1.Items)
				{
					if (item.Text == text)
					{
						item.Selected = true;
						item.Focused = true;
						break;
					}
				}
			}

			_selectedStrings.Clear();
			ListView1.Focus();
		}

		/// <summary>
		/// Compares numerically when both texts parse as doubles in the current culture, so "9"
		/// comes before "10"; otherwise it falls back to a culture string compare.
		/// </summary>
		private class ListViewNumericComparer : System.Collections.IComparer
		{
			public int Compare(object x_, object y_)
			{
				var xText = ((ListViewItem)x_).Text;
				var yText = ((ListViewItem)y_).Text;

				double x, y;

				if (double.TryParse(xText, out x) && double.TryParse(yText, out y))
				{
					return Comparer<double>.Default.Compare(x, y);
				}
				else
				{
					return string.Compare(xText, yText, StringComparison.CurrentCulture);
				}
			}
		}

		private void ListView1_AfterLabelEdit(object sender, LabelEditEventArgs e)
		{
			// A null Label means the edit ended without a change.
			if (e.Label == null)
				return;

			if (string.IsNullOrEmpty(e.Label))
			{
				e.CancelEdit = true;
				MessageBox.Show(Resources.YouMustEnterSomething + Environment.NewLine + Resources.UseDeleteIfYouWantToDeleteThisEntry, "iLogic");
				return;
			}

			if (IsRealParameter && !ParamEquationIsValid(e.Label))
			{
				e.CancelEdit = true;
				MessageBox.Show(Resources.YouMustEnterANumberOrAValidEquation, "iLogic");
				return;
			}

			// Shows the accepted text in the text box, as selecting a single item does.
			TextBox1.Text = e.Label;
			this.Changed = true;
		}

		private void ListView1_KeyUp(object sender, KeyEventArgs e)
		{
			// The handler ignores its arguments, so null is passed.
			if (e.KeyCode == Keys.Delete)
				ButtonDelete_Click(null, null);
		}

		private void ListView1_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (ListView1.SelectedItems.Count == 1)
				TextBox1.Text = ListView1.SelectedItems[0].Text;
			else
				TextBox1.Text = string.Empty;
			// Set after the text, whose TextChanged handler makes ButtonAddNew the accept button.
			// While the list has focus, Enter deletes the selection.
			AcceptButton = ButtonDelete;
		}

		private void ButtonClear_Click(object sender, EventArgs e)
		{
			TextBox1.Text = string.Empty;
		}

		private void allowCustomCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			Changed = true;
		}

		private void allowCustomOrderCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (!_inSystemCustomOrderChange)
			{
				Changed = true;
			}

			if (allowCustomOrderCheckBox.Checked)
			{
				ListView1.Sorting = SortOrder.None;
			}
			else
			{
				ListView1.Sorting = SortOrder.Ascending;
				SortingInit();
			}
		}

		private void TextBox1_TextChanged(object sender, EventArgs e)
		{
			// if the user is typing we want our OK button to be the ENTER key. 
			AcceptButton = ButtonAddNew; // so if the user enters a value and presses ENTER, only new value is added to the list
		}

		private void ListView1_Layout(object sender, LayoutEventArgs e)
		{
			// defer the column resize until layout has settled
			if (m_columnSizeTimer != null && !m_columnSizeTimer.Enabled)
				m_columnSizeTimer.Start();
		}

		private void ResizeColumn(object sender, EventArgs e)
		{
			m_columnSizeTimer.Stop();
			// Makes the single column fill the list's client width.
			ColumnHeader1.Width = ListView1.ClientSize.Width;
		}
	}
}

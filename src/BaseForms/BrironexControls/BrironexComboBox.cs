// BrironexControls: the project's multi-column combo on the C1.Win.C1List.C1Combo replacement.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1List;
using WinComboBox = System.Windows.Forms.ComboBox;

namespace BrironexControls
{
    public class BrironexComboBox : C1Combo
    {
        public delegate void MyEventHandlerBeforeDropDown(object sender, CancelEventArgs e);

        public delegate void MyEventHandlerSelectedValueChanged(object sender, EventArgs e);

        /// <summary>Raised before the list opens (a handler can fill it first, or cancel the opening).</summary>
        public event MyEventHandlerBeforeDropDown BeforeDropDown;

        /// <summary>Raised when the user commits a choice from the list.</summary>
        public event MyEventHandlerSelectedValueChanged SelectionChangeCommit;

        private bool filterOnKeyPress;

        public BrironexComboBox()
        {
            WinComboBox lvInner = Inner;
            if (lvInner != null)
            {
                lvInner.TextChanged += SelectTypedRow;
                lvInner.Leave += SelectTypedRow;
            }
        }

        private WinComboBox Inner
        {
            get { return Controls.Count > 0 ? Controls[0] as WinComboBox : null; }
        }

        /// <summary>Typed (or completed) text that is a row's text selects that row.</summary>
        private void SelectTypedRow(object sender, EventArgs e)
        {
            WinComboBox lvInner = Inner;
            if (!filterOnKeyPress || lvInner.SelectedIndex >= 0 || lvInner.Text.Length == 0)
            {
                return;
            }
            int lvIndex = lvInner.FindStringExact(lvInner.Text);
            if (lvIndex >= 0)
            {
                int lvStart = lvInner.SelectionStart;
                int lvLength = lvInner.SelectionLength;
                lvInner.SelectedIndex = lvIndex;
                lvInner.Select(lvStart, lvLength);
            }
        }

        /// <summary>Typing completes the text from the rows of the list and selects the row it names (off by default).</summary>
        public bool FilterOnKeyPress
        {
            get { return filterOnKeyPress; }
            set
            {
                filterOnKeyPress = value;
                WinComboBox lvInner = Inner;
                if (lvInner != null)
                {
                    lvInner.AutoCompleteMode = value ? AutoCompleteMode.Append : AutoCompleteMode.None;
                    lvInner.AutoCompleteSource = value ? AutoCompleteSource.ListItems : AutoCompleteSource.None;
                }
            }
        }

        /// <summary>When set, SelectedValue gives an Int64 for a value that is a whole number.</summary>
        public bool SelectedValueIsInt { get; set; }

        public new object SelectedValue
        {
            get
            {
                object lvValue = base.SelectedValue;
                long lvNumber;
                if (SelectedValueIsInt && lvValue != null && lvValue != DBNull.Value
                    && long.TryParse(Convert.ToString(lvValue), out lvNumber))
                {
                    return lvNumber;
                }
                return lvValue;
            }
            set { base.SelectedValue = value; }
        }

        protected override void OnBeforeOpen(CancelEventArgs e)
        {
            BeforeDropDown?.Invoke(this, e);
            base.OnBeforeOpen(e);
        }

        protected override void OnSelectionChangeCommitted(EventArgs e)
        {
            base.OnSelectionChangeCommitted(e);
            SelectionChangeCommit?.Invoke(this, e);
        }
    }
}

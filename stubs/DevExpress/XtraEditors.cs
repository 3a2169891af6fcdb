// Stand-in for DevExpress (DevExpress.XtraEditors), not the vendor's code: written from the Mail forms' calls.
// The repository items describe how a TreeList column shows and edits its cells; the TreeList stand-in does the work.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    // Edit values are compared as text: the data holds Int32 (or other numbers) where the forms set Int32.
    internal static class EditValues
    {
        internal static bool Same(object a, object b)
        {
            return Convert.ToString(a, CultureInfo.InvariantCulture) == Convert.ToString(b, CultureInfo.InvariantCulture);
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        public RepositoryItem() { AutoHeight = true; }
        public string Name { get; set; }
        public bool AutoHeight { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) { foreach (RepositoryItem item in items) Add(item); }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public RepositoryItemCheckEdit() { ValueChecked = true; ValueUnchecked = false; }
        public bool AllowGrayed { get; set; }
        public object ValueChecked { get; set; }
        public object ValueUnchecked { get; set; }
        public object ValueGrayed { get; set; }
        public event EventHandler CheckedChanged;
        public event EventHandler CheckStateChanged;

        internal CheckState ToCheckState(object value)
        {
            if (EditValues.Same(value, ValueChecked)) return CheckState.Checked;
            if (EditValues.Same(value, ValueUnchecked)) return CheckState.Unchecked;
            return AllowGrayed || EditValues.Same(value, ValueGrayed) ? CheckState.Indeterminate : CheckState.Unchecked;
        }

        // A click or space: unchecked -> checked -> (grayed when AllowGrayed) -> unchecked.
        internal object NextValue(object value)
        {
            CheckState st = ToCheckState(value);
            if (st == CheckState.Unchecked) return ValueChecked;
            if (st == CheckState.Checked && AllowGrayed) return ValueGrayed;
            return ValueUnchecked;
        }

        /// <summary>
        /// Both events fire with the repository item as sender, whereas in DevExpress a repository
        /// item's events are raised by the active editor, which is the sender.
        /// </summary>
        internal void RaiseChanged()
        {
            if (CheckedChanged != null) CheckedChanged(this, EventArgs.Empty);
            if (CheckStateChanged != null) CheckStateChanged(this, EventArgs.Empty);
        }
    }

    public class RepositoryItemImageComboBox : RepositoryItem
    {
        public RepositoryItemImageComboBox() { Buttons = new EditorButtonCollection(); Items = new ImageComboBoxItemCollection(); }
        public EditorButtonCollection Buttons { get; private set; }
        public ImageComboBoxItemCollection Items { get; private set; }
        public object SmallImages { get; set; }
        public object LargeImages { get; set; }

        internal string GetDescription(object value)
        {
            foreach (ImageComboBoxItem item in Items)
                if (EditValues.Same(item.Value, value)) return item.Description;
            return "";
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>
    /// Only Combo is defined here, whereas DevExpress's ButtonPredefines also has kinds such as
    /// Ellipsis and Delete.
    /// </summary>
    public enum ButtonPredefines { Combo = 0 }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; set; }
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons) { foreach (EditorButton b in buttons) Add(b); }
    }

    public class ImageComboBoxItem
    {
        public ImageComboBoxItem(string description, object value, int imageIndex)
        {
            Description = description; Value = value; ImageIndex = imageIndex;
        }
        public string Description { get; set; }
        public object Value { get; set; }
        public int ImageIndex { get; set; }
    }

    public class ImageComboBoxItemCollection : Collection<ImageComboBoxItem>
    {
        public void AddRange(ImageComboBoxItem[] items) { foreach (ImageComboBoxItem i in items) Add(i); }
    }
}

// Stand-in for the product's HTML editor (WrenchEditorControl.LAMBEditor), not the product's code: written from
// the Mail forms' calls. It edits the text of an HTML message in a plain text box and gives it back as HTML.
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace WrenchEditorControl
{
    public enum FontSize { XXSmall, XSmall, Small, Medium, Large, XLarge, XXLarge }

    public class LAMBEditor : UserControl
    {
        static readonly float[] Points = { 7f, 8f, 10f, 12f, 14f, 18f, 24f };
        readonly TextBox txtEditor;
        string uri;
        FontSize fontSize = FontSize.XSmall;

        public LAMBEditor()
        {
            txtEditor = new TextBox();
            txtEditor.Multiline = true;
            txtEditor.AcceptsReturn = true;
            txtEditor.ScrollBars = ScrollBars.Vertical;
            txtEditor.Dock = DockStyle.Fill;
            Controls.Add(txtEditor);
        }

        // A path of an HTML file: its text is shown for editing.
        public string URI
        {
            get { return uri; }
            set
            {
                uri = value;
                if (string.IsNullOrEmpty(value)) return;
                string path = File.Exists(value) ? value : value.Replace('\\', Path.DirectorySeparatorChar);
                txtEditor.Text = HtmlToText(File.ReadAllText(path));
            }
        }

        // The edited text as an HTML fragment: lines joined by <BR>.
        public string DocumentText
        {
            get
            {
                string[] lines = txtEditor.Text.Replace("\r\n", "\n").Split('\n');
                for (int i = 0; i < lines.Length; i++)
                    lines[i] = lines[i].Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
                return string.Join("<BR>", lines);
            }
            set { txtEditor.Text = HtmlToText(value ?? ""); }
        }

        public Color EditorBackColor { get { return txtEditor.BackColor; } set { txtEditor.BackColor = value; } }
        public Color EditorForeColor { get { return txtEditor.ForeColor; } set { txtEditor.ForeColor = value; } }

        public FontSize FontSize
        {
            get { return fontSize; }
            set { fontSize = value; txtEditor.Font = new Font(txtEditor.Font.FontFamily, Points[(int)value]); }
        }

        // Line breaks of the source are spaces (none next to a tag); <BR> and </p> end a line; other tags go.
        static string HtmlToText(string html)
        {
            string s = Regex.Replace(html, @"<(head|script|style)\b.*?</\1\s*>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            s = Regex.Replace(s, @"\s*[\r\n]+\s*(?=<)|(?<=>)\s*[\r\n]+\s*", "");
            s = Regex.Replace(s, @"\s*[\r\n]+\s*", " ");
            s = Regex.Replace(s, @"<br\s*/?>|</p\s*>", "\r\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"<[^>]*>", "");
            return WebUtility.HtmlDecode(s);
        }
    }
}

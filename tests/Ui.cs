using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Drives the forms as a user does: answers the modal windows (message boxes, dialogs) that an action opens.
	/// </summary>
	public static class Ui
	{
		/// <summary>
		/// Runs the action; each modal window it opens is handed to answer (on the UI thread, inside the modal loop).
		/// Message boxes not handled by answer get bMessageBoxAnswer. Returns the texts of the message boxes shown.
		/// </summary>
		public static List<string> Run(Action act, DialogResult eMessageBoxAnswer = DialogResult.OK, Func<Form, bool> answer = null)
		{
			List<string> oTexts = new List<string>();
			// Forms already open before the action are never answered.
			HashSet<Form> oSeen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
			Timer oTimer = new Timer();
			oTimer.Interval = 50;
			oTimer.Tick += delegate
			{
				foreach (Form oForm in Application.OpenForms.Cast<Form>().ToList())
				{
					// The timer also ticks inside a modal loop, so dialogs opened by the action
					// are reached. Only new, visible, modal forms are handled.
					if (oSeen.Contains(oForm) || !oForm.Visible || !oForm.Modal)
						continue;
					oSeen.Add(oForm);
					// A private field named msgbox_text marks a message box; its value is the text
					// shown.
					FieldInfo oText = oForm.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					if (oText != null)
					{
						oTexts.Add((string)oText.GetValue(oForm));
						if (answer == null || !answer(oForm))
							oForm.DialogResult = eMessageBoxAnswer;
					}
					else if (answer != null && !answer(oForm))
						oSeen.Remove(oForm);
				}
			};
			oTimer.Start();
			try
			{
				// tests/App.config's viewer path is relative to the checkout; the runner and the file dialog move the current directory
				Environment.CurrentDirectory = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
				act();
				// Runs pending ticks and posted calls, such as the BeginInvoke in SendReply,
				// before the timer stops.
				Application.DoEvents();
			}
			finally
			{
				oTimer.Stop();
				oTimer.Dispose();
			}
			return oTexts;
		}

		/// <summary>
		/// Clicks a toolbar or menu item of the form, answering what it opens as Run does
		/// </summary>
		public static List<string> Click(Form oForm, string sItem, Func<Form, bool> answer = null, DialogResult eAnswer = DialogResult.OK)
		{
			return Run(() => Find<ToolStripItem>(oForm, sItem).PerformClick(), eAnswer, answer);
		}

		/// <summary>
		/// A catalog message as the forms show it, with its id
		/// </summary>
		public static string Msg(string sCode, int iId)
		{
			return WMsg.MsgManager.GetMessage(sCode) + " [" + iId + "]";
		}

		/// <summary>
		/// Shows the form as the host does and lets its Load run
		/// </summary>
		public static T Show<T>(T oForm) where T : Form
		{
			oForm.Show();
			Application.DoEvents();
			return oForm;
		}

		/// <summary>
		/// The viewer (tests/viewer.sh) was started on the file, which holds the content
		/// </summary>
		public static void AssertViewed(string sPath, string sContent)
		{
			// Waits up to 100 × 50 ms = 5 s for the viewer to log the path.
			for (int i = 0; i < 100 && !(File.Exists(sViewerLog) && File.ReadAllLines(sViewerLog).Contains(sPath)); i++)
				System.Threading.Thread.Sleep(50);
			Assert.Contains(sPath, File.Exists(sViewerLog) ? File.ReadAllLines(sViewerLog) : new string[0]);
			Assert.Equal(sContent, File.ReadAllText(sPath));
		}

		public const string sViewerLog = "/tmp/wrench-viewer.log";

		public static T Find<T>(Control oParent, string sName) where T : class
		{
			// ToolStripItems and menus are not in Controls, so a field of that name is the
			// fallback. A control of another type gives null.
			Control[] oFound = oParent.Controls.Find(sName, true);
			if (oFound.Length > 0)
				return oFound[0] as T;
			FieldInfo oField = oParent.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
			// Throws when no field has that name.
			return (T)oField.GetValue(oParent);
		}
	}

	/// <summary>
	/// The test database: recreated from the schema and the sample data for each test.
	/// </summary>
	public static class Db
	{
		// held from one Reset to the next, so that test runs sharing the database take turns
		private static NpgsqlConnection oLock = null;

		public static Shared.Tools Reset(string sLogin)
		{
			// Releasing here lets another run that is waiting on the same key go first.
			if (oLock != null)
			{
				Exec(oLock, "SELECT pg_advisory_unlock_all()");
				oLock.Dispose();
			}
			// Deleted so AssertViewed sees only this test's viewer starts.
			File.Delete(Ui.sViewerLog);
			oLock = Open();
			// Blocks while another session holds the same advisory key.
			Exec(oLock, "SELECT pg_advisory_lock(54329)");
			using (NpgsqlConnection oConn = Open())
			{
				// Dropping the whole schema makes every test start from schema.sql and sample.sql
				// alone.
				Exec(oConn, "DROP SCHEMA public CASCADE; CREATE SCHEMA public;");
				Exec(oConn, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")));
				Exec(oConn, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.sql")));
			}
			return new Shared.Tools(sLogin);
		}

		public static DataTable Query(string sSQL)
		{
			DataTable oDt = new DataTable();
			using (NpgsqlConnection oConn = Open())
				new NpgsqlDataAdapter(sSQL, oConn).Fill(oDt);
			return oDt;
		}

		public static object Scalar(string sSQL)
		{
			using (NpgsqlConnection oConn = Open())
				return new NpgsqlCommand(sSQL, oConn).ExecuteScalar();
		}

		/// <summary>
		/// The mail's recipient rows, "MAIL_TO,MAIL_MODE,MAIL_STATUS,FOLDER_ID,EXT_MAIL_PENDING" each, by MAIL_TO
		/// </summary>
		public static string Recipients(int iMailId)
		{
			return string.Join(" ", Query("SELECT MAIL_TO, MAIL_MODE, MAIL_STATUS, FOLDER_ID, EXT_MAIL_PENDING FROM MAIL_RECIPIENTS WHERE MAIL_ID = " + iMailId + " ORDER BY MAIL_TO")
				.Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray)));
		}

		public static void Exec(string sSQL)
		{
			using (NpgsqlConnection oConn = Open())
				Exec(oConn, sSQL);
		}

		private static void Exec(NpgsqlConnection oConn, string sSQL)
		{
			new NpgsqlCommand(sSQL, oConn).ExecuteNonQuery();
		}

		private static NpgsqlConnection Open()
		{
			NpgsqlConnection oConn = new NpgsqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["WRENCH"].ConnectionString);
			oConn.Open();
			return oConn;
		}
	}
}

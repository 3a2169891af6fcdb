/*
 * Keeps one DataSet of user, system-configuration and attachment-type tables per Tools instance.
 * It is filled by a single GetData call on first request and handed out one table at a time as a
 * copy.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;

namespace Nucleus.Client.SystemFramework
{
	/// <summary>
	/// Master data the client keeps in memory: loaded once per Tools, handed out as a copy.
	/// </summary>
	public class CacheManager
	{
		/// <summary>
		/// ConditionalWeakTable ties each cache to the lifetime of its Tools instance, so the entry
		/// goes when that object is collected.
		/// </summary>
		private static ConditionalWeakTable<Shared.Tools, DataSet> oCaches = new ConditionalWeakTable<Shared.Tools, DataSet>();
		private Shared.Tools oTools;

		public CacheManager(ref Shared.Tools roTools)
		{
			oTools = roTools;
		}

		public int GetFromCache(string sName, ref DataSet roDs, ref string rsErr)
		{
			DataSet oCache;
			if (!oCaches.TryGetValue(oTools, out oCache))
			{
				string[] sSQL = new string[] {
					"USER_MASTER,SELECT LOGIN_NAME, USER_NAME, EMAIL_ID FROM USER_MSTR",
					"SYS_CONFIG,SELECT * FROM SYS_CONFIG",
					"MAIL_FILEATTACHTYPE,SELECT FILETYPE, FILETYPE_ID FROM MAIL_FILEATTACHTYPE" };
				// A failed load stores nothing, so the next call tries again.
				if (oTools.GetData(oTools.Native, sSQL, ref oCache, ref rsErr) < 0)
					return -1;
				oCaches.Add(oTools, oCache);
			}
			if (!oCache.Tables.Contains(sName))
			{
				rsErr = "Nothing named " + sName + " is cached.";
				return -1;
			}
			roDs = new DataSet();
			// Copy duplicates schema and rows, so changes by the caller never reach the cache.
			roDs.Tables.Add(oCache.Tables[sName].Copy());
			return 1;
		}
	}
}

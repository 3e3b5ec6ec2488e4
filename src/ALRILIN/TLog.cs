/*
 * Wraps Unity's Debug logging. Each line gets a local timestamp prefix to the millisecond, and
 * everything is dropped while ShowLog is false. The object overloads convert with ToString and
 * forward to the string overloads.
 */
using UnityEngine;
using System;
using System.Diagnostics;

namespace ALRILIN
{
	/// <summary>
	/// 日志管理
	/// </summary>
	public static class TLog
	{
        /// <summary>
	    /// 是否打印log
	    /// </summary>
	    public static bool ShowLog = true;

        /// 获得头
        private static string getHead()
        {
            return "[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff") + "] ";
        }
			
		public static void Log (object log)
		{
			if (ShowLog)
				Log (log.ToString ());
		}
			
		public static void Log (string log)
		{
			if (ShowLog)
				UnityEngine.Debug.Log (getHead () + log);
		}

		/// <summary>
		/// Joins the arguments with tabs and trims the one trailing tab, so LogObjs("a", 1) logs
		/// "a\t1". With no arguments, an empty line is logged after the timestamp.
		/// </summary>
		public static void LogObjs (params object[] objs)
		{
			if (ShowLog) {
				string log = "";
				foreach (object o in objs) {
					log += o.ToString () + "\t";
				}
				if (log.Length > 0) {
					log = log.Remove (log.Length - 1);
				}
				Log (log);
			}
		}

		public static void LogWarning (object log)
		{
			if (ShowLog)
				LogWarning (log.ToString ());
		}
			
		public static void LogWarning (string log)
		{
			if (ShowLog)
				UnityEngine.Debug.LogWarning (getHead () + log);
		}

		public static void LogError (object log)
		{
			if (ShowLog)
				LogError (log.ToString ());
		}
			
		public static void LogError (string log)
		{
			if (ShowLog)
				UnityEngine.Debug.LogError (getHead () + log);
		}


		private static string GetStackTrace ()
		{
			return new StackTrace (true).ToString ();
		}
	}
}

/*
 * Appends timestamped, level-tagged lines to one UTF-8 log file in the configured logs directory
 * and echoes them to Trace. Every public method funnels into Write, which formats outside a static
 * lock, then creates the directory, appends and traces inside it so threads don't interleave
 * lines.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.IO;

namespace BravaTro
{
	public class NQLog
	{
		static readonly object _serialWriteLock=new object(); // for serialized write
		
		public static void Error (Exception ex)
	    {Write(ex.ToString(), "ERROR");}

		public static void Debug(string message)
	    {Write(message, "DEBUG");}

		public static void DebugFormat(string format, params object[] args)
		{Debug(string.Format(format, args));}
		
		public static void Error(string message)
	    {Write(message, "ERROR");}
		
	    public static void Warn (string message)
	    {Write(message, "WARN");}

	    public static void Info (string message)
	    {Write(message, "INFO");}
	    	
	    static string LogsDirPath
		{get { return ConfigSettings.SharedSettings.LogsDirPath; }}
		
	    static void Write(string message, string level)
	    {
	    	string buff = string.Format("{0} {1} {2}{3}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), level, message, Environment.NewLine);
	    	// Read on each call, so a changed settings path applies to the next write.
	    	string dirPath=LogsDirPath;
	    	
	    	lock(_serialWriteLock) // serialized write
	    	{
	    	Directory.CreateDirectory(dirPath);
			File.AppendAllText(Path.Combine(dirPath, "bravatro.log"), buff, Encoding.UTF8);
			Trace.Write (buff);
	    	}
	    }
	}
}

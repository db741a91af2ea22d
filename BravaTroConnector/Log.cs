/*
 * Appends timestamped, leveled lines to bravatro.connector.log in the configured logs folder, or
 * the temp folder when that setting can't be read. Every public method goes through Write, which
 * formats the line before taking a static lock so that appends from several threads don't
 * interleave.
 */
using System;
using System.IO;
using System.Text;
using BravaTro;
using static BravaTro.ConfigSettings;

internal class Log
{
    private static readonly object m_serialWriteLock = new object();

    public static void Error(string message)
    {
        Write(message, "ERROR");
    }

    public static void Error(Exception ex)
    {
        Write(ex.ToString(), "ERROR");
    }

    public static void Debug(string message)
    {
        Write(message, "DEBUG");
    }

    public static string GetLogsDirPath()
    {
        try
        {
            // Any exception from reading the shared setting is swallowed, so a missing or failing
            // setting doesn't stop logging; the temp path is used instead.
            return SharedSettings.LogsDirPath;
        }
        catch (Exception)
        {
        }

        return Path.GetTempPath();
    }

    private static void Write(string message, string level)
    {
        var str = string.Format(
            "{0} {1} {2}{3}",
            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
            level,
            message,
            Environment.NewLine);
        var logsDirPath = GetLogsDirPath();

        lock (m_serialWriteLock)
        {
            Directory.CreateDirectory(logsDirPath);
            File.AppendAllText(Path.Combine(logsDirPath, "bravatro.connector.log"), str, Encoding.UTF8);
        }
    }

    private static string GetDefaultLogsDirPath()
    {
        return Path.GetTempPath();
    }
}

/*
 * Copies each file directly inside persistentDataPath/Local (not its subfolders) into a new
 * timestamped folder under BugReport, and adds descript.txt holding the given text.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Keeps a copy of the save files, with what went wrong, for a bug report.
/// </summary>
public static class BugReporterManager
{
    public static void BackupSavedatas(string descript)
    {
        try
        {
            var source = Application.persistentDataPath + "/Local";
            // The milliseconds give two backups made in the same second their own folders.
            var target = Application.persistentDataPath + "/BugReport/" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff");
            Directory.CreateDirectory(target);
            if (Directory.Exists(source))
            {
                foreach (var file in Directory.GetFiles(source))
                {
                    File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
                }
            }
            File.WriteAllText(Path.Combine(target, "descript.txt"), descript);
        }
        catch (Exception e)
        {
            // An IO failure is logged and not thrown, so the caller is never stopped; files copied
            // before the failure stay.
            Debug.LogWarning(e.ToString());
        }
    }
}

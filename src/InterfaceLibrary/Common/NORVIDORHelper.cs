/*
 * Static helpers that copy objects through a JSON round trip, list installed programs from the
 * registry, and launch programs through the shell.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Newtonsoft.Json;
using RalrinorLoggingStatic;

namespace roaster_core.InterfaceLibrary.Common
{
    public class NORVIDORHelper
    {
        public static T DeepClone<T>(T obj)
        {
            // With Replace, deserializing builds fresh collections instead of adding to ones a
            // constructor already filled, so the copy gets no duplicate items.
            var settings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };
            string json = JsonConvert.SerializeObject(obj, settings);

            return JsonConvert.DeserializeObject<T>(json, settings);
        }
        public static List<string> GetInstalledApps()
        {
            string registryKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
            List<string> installedApps = new List<string>();

            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(registryKey))
            {
                foreach (string subKeyName in key.GetSubKeyNames())
                {
                    using (RegistryKey subKey = key.OpenSubKey(subKeyName))
                    {
                        try
                        {
                            // A subkey with no DisplayName makes GetValue return null and ToString
                            // throw; the error is logged and that entry skipped.
                            installedApps.Add(subKey.GetValue("DisplayName").ToString());
                        }
                        catch (Exception ex)
                        {
                            LLog.AppLog.Error(ex.Message);
                        }
                    }
                }
            }

            return installedApps;
        }
        public static void Open(string app, string args)
        {
            using (System.Diagnostics.Process p = new System.Diagnostics.Process())
            {
                // Shell execution lets a bare name such as "code" or "Excel" be resolved by the
                // shell rather than taken as a file path.
                p.StartInfo.UseShellExecute = true;
                p.StartInfo.FileName = app;
                p.StartInfo.Arguments = args;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
            }
        }
        public static void OpenVsCode(string filePath)
        {
            // Quoting keeps a path with spaces as one argument.
            Open("code", "\"" + filePath + "\"");
        }
        public static void OpenExcel(string filePath)
        {
            Open("Excel", "\"" + filePath + "\"");
        }

    }
}

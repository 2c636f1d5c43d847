/*
 * Holds stateless static helpers that do not depend on one another. They cover enum description
 * lookup, probes for a locked file and a writable directory, a JSON round-trip deep copy, a
 * tolerance comparison, and conversion of Fahrenheit to signed tenths.
 */
using Ralrinor.Logging;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

namespace roaster_core.Globals
{
    public static class CoreCommon
    {
        public delegate void SimpleStringHandler(string Update);

        public const UInt16 MAXUSHORTGRP_SIZE = 120;
        public const UInt16 MAXBOOLGRP_SIZE = 2000;

        public static string GetEnumDescription(Enum value)
        {
            // Looks up the enum field named by value.ToString(). A combined flags value or an
            // undefined number has no such field and yields "".
            System.Reflection.FieldInfo fi = value.GetType().GetField(value.ToString());

            if (fi != null)
            {
                // The first DescriptionAttribute wins; without one the member name is returned.
                DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attributes != null && attributes.Length > 0)
                    return attributes[0].Description;
                else
                    return value.ToString();
            }
            else
            {
                return "";
            };
        }

        public static Boolean IsFileInUse(String path)
        {
            if (String.IsNullOrEmpty(path))
            {
                throw new ArgumentException("'path' cannot be null or empty", "path");
            }

            try
            {
                // Opening for read only proves the file can be opened, and the stream is closed at
                // once.
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                { };
            }
            catch (IOException ex) when (!(ex is FileNotFoundException) && !(ex is DirectoryNotFoundException))
            {
                return true;
            }

            return false;
        }

        public static Boolean DirectoryWritable(String path)
        {
            Boolean Allow = false;
            Boolean Deny = false;
            try
            {
                var dirInfo = new DirectoryInfo(path);
                var dirAccess = dirInfo.GetAccessControl();
                if (dirAccess == null)
                    return false;

                // Get all of the explicit FileSystemAccessRules, 
                // all the inherited FileSystemAccessRules, 
                // and order by the inherited rules last
                var rules = dirAccess.
                            GetAccessRules(true, true, typeof(SecurityIdentifier));
                if (rules == null)
                    return false;

                foreach (FileSystemAccessRule rule in rules)
                {
                    // FileSystemRights.Write combines several bits, so a rule counts only if it
                    // holds all of them. Rules for every identity are counted, not only those for
                    // the current user.
                    if ((FileSystemRights.Write & rule.FileSystemRights) ==
                                    FileSystemRights.Write)
                    {
                        if (rule.AccessControlType == AccessControlType.Allow)
                            Allow = true;
                        else if (rule.AccessControlType == AccessControlType.Deny)
                            Deny = true;
                    }
                }
            }
            catch
            {
                // Any failure while reading the access list, a missing directory included, makes
                // the result false.
                Allow = false;
            };

            // The directory counts as writable only with at least one allowing Write rule and no
            // denying one.
            if (Allow == true)
            {
                return !Deny;
            }
            return false;
        }


        /// <summary>
        /// Creates a deep copy of an object by serialising it to JSON and back.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objectToCopy"></param>
        /// <returns></returns>
        public static T DeepCopy<T>(this T objectToCopy) 
            where T : class
        {
            try
            {
                if (objectToCopy == null)
                {
                    return default(T);
                }
                // Only what Json.NET serialises survives the round trip. A failure is logged and
                // returns null, the same as a null input.
                return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(objectToCopy));
            }
            catch (Exception Ex)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error(nameof(DeepCopy), Ex);
                return default(T);
            }

        }

        public static bool InRange(double baseVar, double comparevar, double plusminus)
        {
            // The bound is inclusive, so InRange(100, 102.5, 3) is true, as is a difference
            // exactly equal to plusminus.
            return Math.Abs(comparevar - baseVar) <= plusminus;
        }

        /// <summary>
        /// Degrees F to the controller's signed tenths of a degree F: 412.5 gives 4125, -1.0 gives 65526.
        /// </summary>
        public static ushort CovertToLSRTempFromDegF(double DegF)
        {
            // Math.Round rounds halves to even, so 0.25 gives 2. The short-to-ushort cast then
            // stores negatives in two's complement.
            return (ushort)(short)Math.Round(DegF * 10.0);
        }


    }
}

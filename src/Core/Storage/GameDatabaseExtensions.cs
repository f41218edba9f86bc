/*
 * Extension methods that layer typed values over the database's string storage. Longs are stored
 * as Base64 of their BitConverter bytes, dates as DateTime.ToBinary longs with -1 meaning no date,
 * versions as their string form, and string dictionaries as "key=value;" pairs. The getters return
 * null, or -1 for GetLong, when the key is missing.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Assets.Classes.Core.Storage
{
    public static class GameDatabaseExtensions
    {
        public static void SetDate(this IGameDatabase db, string key, DateTime? value)
        {
            if (value.HasValue)
            {
                db.SetLong(key, value.Value.ToBinary());
            }
            else
            {
                // A null date is written as -1, which GetDate maps back to null.
                db.SetLong(key, -1L);
            }
        }

        public static DateTime? GetDate(this IGameDatabase db, string key)
        {
            if (!db.ContainsKey(key))
            {
                return null;
            }

            long binaryDate = db.GetLong(key);
            if (binaryDate == -1L)
            {
                return null;
            }

            return DateTime.FromBinary(binaryDate);
        }

        public static void SetLong(this IGameDatabase db, string key, long value)
        {
            // The byte order follows the platform's endianness, as BitConverter does.
            byte[] bytes = BitConverter.GetBytes(value);
            db.SetString(key, Convert.ToBase64String(bytes));
        }

        public static long GetLong(this IGameDatabase db, string key)
        {
            if (!db.ContainsKey(key))
            {
                // A missing key reads as -1, the same value a stored -1 gives.
                return -1L;
            }

            byte[] bytes = Convert.FromBase64String(db.GetString(key));
            return BitConverter.ToInt64(bytes, 0);
        }

        public static void SetVersion(this IGameDatabase db, string key, Version version)
        {
            db.SetString(key, version.ToString());
        }
        
        public static Version GetVersion(this IGameDatabase db, string key)
        {
            if (!db.ContainsKey(key))
            {
                return null;
            }

            return new Version(db.GetString(key));
        }

        public static void SetStringsDictionary(this IGameDatabase db, string key, IDictionary<string, string> flagsSet)
        {
            var resultBuilder = new StringBuilder();
            foreach (var flag in flagsSet)
            {
                // Keys and values must not contain "=" or ";", because GetStringsDictionary splits
                // on them. For example, {a:1, b:2} becomes "a=1;b=2;".
                resultBuilder.Append(flag.Key + "=" + flag.Value + ";");
            }

            db.SetString(key, resultBuilder.ToString());
        }

        public static IDictionary<string, string> GetStringsDictionary(this IGameDatabase db, string key)
        {
            if (!db.ContainsKey(key))
            {
                return null;
            }

            var result = new Dictionary<string, string>();
            string rawValue = db.GetString(key);
            // RemoveEmptyEntries drops the empty piece after the trailing ";".
            string[] pairs = rawValue.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var pair in pairs)
            {
                string[] parts = pair.Split(new string[] { "=" }, StringSplitOptions.None);
                // Each pair needs an "=" for parts[1] to exist, and a repeated key makes
                // Dictionary.Add throw.
                result.Add(parts[0], parts[1]);
            }

            return result;
        }
    }
}

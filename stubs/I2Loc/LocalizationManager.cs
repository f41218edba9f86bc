// Stand-in for I2 Localization's I2.Loc.LocalizationManager: the terms come from Terms.txt next to the
// program, one `Term=Text` per line; lines starting with "# " are comments.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        const string TermsFileName = "Terms.txt";

        static Dictionary<string, string> terms;

        public static string GetTermTranslation(string Term, params object[] args)
        {
            if (terms == null)
            {
                terms = LoadTerms(Path.Combine(AppContext.BaseDirectory, TermsFileName));
            }

            string text;
            if (!terms.TryGetValue(Term, out text))
            {
                Debug.LogWarning("I2.Loc: missing term " + Term);
                return Term;
            }
            return args.Length == 0 ? text : string.Format(text, args);
        }

        static Dictionary<string, string> LoadTerms(string path)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (!File.Exists(path))
            {
                Debug.LogWarning("I2.Loc: no terms file at " + path);
                return result;
            }

            foreach (string line in File.ReadAllLines(path))
            {
                // Terms may start with '#' themselves ("#GameName"), so a comment is '#' then a space.
                if (line.Trim() == "#" || line.StartsWith("# "))
                {
                    continue;
                }
                int separator = line.IndexOf('=');
                if (separator <= 0)
                {
                    continue;
                }
                result[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
            }
            return result;
        }
    }
}

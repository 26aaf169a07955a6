/*
 * Builds a readable message from an exception, putting string entries from its Data dictionary
 * first and then either the message or the full ToString output.
 */
using System;

namespace SolvoRo.WCF.Host;




public static class Rozszerzenia
{
               
        public static string DajTresc(this Exception e)
        {
            return DajTresc(e, false, false);
        }
        
        public static string DajTresc(this Exception e, bool pCzyTrescSzczegolowa)
        {
            return DajTresc(e, pCzyTrescSzczegolowa, false);
        }
        
        public static string DajTresc(this Exception e, bool pCzyTrescSzczegolowa, bool pCzyBezSeparacjiLinii)
        {
            // A null exception gives null, not an empty string.
            if (e == null) return null;
            var bufor = new System.Text.StringBuilder();
            // An attached debugger forces the detailed form even when the flag is false.
            if (pCzyTrescSzczegolowa || System.Diagnostics.Debugger.IsAttached)
			{
			    foreach (System.Collections.DictionaryEntry de in e.Data)
			    {
			        // Non-string Data values are skipped. Unless separation is switched off, each
			        // entry after the first gets an extra line break, leaving a blank line: values
			        // "A" and "B" give "A", an empty line, then "B".
			        if (de.Value is string) bufor.AppendLine((!pCzyBezSeparacjiLinii && bufor.Length != 0 ? "\r\n" : string.Empty) + de.Value + " (" + de.Key + ")");
			    }
			    bufor.Append(e.ToString());
			}
            else
			{
			    foreach (System.Collections.DictionaryEntry de in e.Data)
			    {
			        if (de.Value is string) bufor.AppendLine((!pCzyBezSeparacjiLinii && bufor.Length != 0 ? "\r\n" : string.Empty) + de.Value);
			    }
			    // The message is never preceded by a blank line, and it ends with a newline.
			    bufor.AppendLine(e.Message);
			}
            return bufor.ToString();
        }

}

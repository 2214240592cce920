/*
 * Parses command-line arguments into named parameters and free options. Each argument that is not
 * an existing file or directory is split at most twice, on a leading -, -- or / and on = or :. The
 * number of parts tells apart a bare value, a key alone, and a key with its value. A key waits for
 * the next bare value; if another key or the end comes first, it is stored as "true". Keys are
 * lowercased, and the first value given for a key wins.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Collections.Specialized;
namespace ProppFrexx
{
	public class Arguments
	{
        // Variables
        private StringDictionary Parameters;
        /// <summary>
        /// Arguments that are neither keys nor values of a pending key, in the order given.
        /// </summary>
        public List<String> Options;
        // Constructor
        public Arguments(string[] Args)
        {
            Options = new List<String>();
            Parameters = new StringDictionary();
            if (Args == null)
                return;
            Regex Spliter = new Regex(@"^-{1,2}|^/|=|:", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            // Strips one optional quote from each end, so a quoted value loses its quotes.
            Regex Remover = new Regex(@"^['""]?(.*?)['""]?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            // Key seen but not yet given a value; null when none is pending.
            string Parameter = null;
            string[] Parts;

            foreach (string Txt in Args)
            {
                    // Look for new parameters (-,/ or --)
                    Parts = System.IO.File.Exists(Txt) || System.IO.Directory.Exists(Txt) ? new[] { Txt } : Spliter.Split(Txt, 3);
                    // One part is a bare value, two a key such as "-flag" (with an empty first
                    // part), and three a key with its inline value.
                    switch (Parts.Length)
                    {
                       
                        case 1:
                            // Found a value (for the last parameter found (space seperator))
                            if (Parameter != null)
                            {
                                // A repeated key keeps its first value; the later value is dropped
                                // but still ends the pending key.
                                if (!Parameters.ContainsKey(Parameter.ToLower()))
                                {
                                    Parts[0] = Remover.Replace(Parts[0], "$1");
                                    Parameters.Add(Parameter.ToLower(), Parts[0]);
                                }
                                Parameter = null;
                            }
                            else
                            {
                                // assigned as is..
                                Options.Add(Parts[0]);
                            }
                            break;
                        case 2:
                            // A key followed directly by another key becomes a flag with the value
                            // "true".
                            if (Parameter != null)
                            {
                                if (!Parameters.ContainsKey(Parameter.ToLower()))
                                    Parameters.Add(Parameter.ToLower(), "true");
                            }
                            Parameter = Parts[1];
                            break;

                        case 3:
                            if (Parameter != null)
                            {
                                if (!Parameters.ContainsKey(Parameter.ToLower()))
                                    Parameters.Add(Parameter.ToLower(), "true");
                            }
                            // The inline value is taken at once, so nothing stays pending
                            // afterwards.
                            Parameter = Parts[1];
                            if (!Parameters.ContainsKey(Parameter.ToLower()))
                            {
                                Parts[2] = Remover.Replace(Parts[2], "$1");
                                Parameters.Add(Parameter.ToLower(), Parts[2]);
                            }
                           
                            Parameter = null;
                            break;
                    }
                
            }
				// A key left as the last argument becomes a flag.
				if (Parameter != null)
				{
					if (!Parameters.ContainsKey(Parameter.ToLower())) 
						Parameters.Add(Parameter.ToLower(), "true");
				}
		}

        
		/// <summary>
		/// Lowercases the name to match the stored keys; an absent key yields null from
		/// StringDictionary.
		/// </summary>
		public string this[ string Param ] {
			get
			{
				return Parameters[Param.ToLower()];
			}
		}
        /// <summary>
        /// Counts named parameters only, not Options.
        /// </summary>
        public int Count
        {
            get { return Parameters.Count; }
        }
        /// <summary>
        /// Ignored if the key is already present; a null or empty value is stored as "true".
        /// </summary>
        public void Add(String parameter, String value)
        {
             if (!Parameters.ContainsKey(parameter.ToLower()))
                Parameters.Add(parameter.ToLower(), string.IsNullOrEmpty(value) ? "true" : value);

        }
    }
}

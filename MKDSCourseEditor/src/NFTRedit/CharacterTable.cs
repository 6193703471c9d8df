/*
 * Keeps a two-way map between characters and 16-bit codes in two sorted dictionaries that always
 * hold the same pairs, inverted, so each code has one character and each character one code. Load
 * fills both from lines of the form hex=char, Save writes them back in ascending code order, and
 * Reassign and Remove change both dictionaries together. The Get methods throw for an absent key,
 * and Exists lets callers test first.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;

#endregion

namespace NFTRedit
{
    public class CharacterTable
    {
        #region Fields
        /// <summary>
        /// Must stay the exact inverse of codeToChar; every method that adds or removes a pair
        /// changes both.
        /// </summary>
        SortedDictionary<char, ushort> charToCode = new SortedDictionary<char, ushort>();
        SortedDictionary<ushort, char> codeToChar = new SortedDictionary<ushort, char>();
        #endregion Fields

        #region Methods

        public bool Exists(char c)
        {
            ushort code;
            return charToCode.TryGetValue(c, out code);
        }

        public bool Exists(ushort code)
        {
            char c;
            return codeToChar.TryGetValue(code, out c);
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException when the code has no character.
        /// </summary>
        public char GetCharByCode(ushort code)
        {
            return codeToChar[code];
        }

        public ushort GetCodeByChar(char c)
        {
            return charToCode[c];
        }

        public void Load(StreamReader data)
        {
            // Both maps are cleared first, so a load that fails keeps only the lines parsed before
            // the bad one.
            codeToChar.Clear();
            charToCode.Clear();
            string line;
            while ((line = data.ReadLine()) != null)
            {
                int pos = line.IndexOf('=');
                ushort key = 0;
                // Lines without '=' are skipped.
                if (pos != -1)
                {
                    string keystr = line.Substring(0, pos);
                    // The width of the key decides its range: "41=A" gives 0x41 through ToByte,
                    // and "8140= " maps 0x8140 to a space. Any other width throws.
                    switch (pos)
                    {
                        case 2:
                            key = Convert.ToByte(keystr, 16);
                            break;
                        case 4:
                            key = Convert.ToUInt16(keystr, 16);
                            break;
                        default:
                            throw new FormatException("Character table contains badly formatted entry " + line);
                    }
                    string chrstr = line.Substring(pos + 1);
                    // The value must be exactly one character, so both "41=" and "41=AB" throw.
                    if (chrstr.Length != 1)
                    {
                        throw new FormatException("Character table contains two characters for entry " + keystr);
                    }
                    char chr = chrstr[0];
                    try
                    {
                        // A duplicate code throws before anything is added, so the maps stay
                        // paired.
                        codeToChar.Add(key, chr);
                    }
                    catch (ArgumentException)
                    {
                        throw new ArgumentException("Duplicate entry found for code " + keystr + ".");
                    }
                    try
                    {
                        charToCode.Add(chr, key);
                    }
                    catch (ArgumentException)
                    {
                        // Undoes the code entry added above, so a duplicate character leaves both
                        // maps still paired.
                        codeToChar.Remove(key);
                        throw new ArgumentException("Duplicate entry found for character " + chr + ".");
                    }
                }
            }
        }

        public bool Reassign(ushort code, char c)
        {
            // Refuses a character that is already mapped, even when it is already mapped to this
            // same code, and changes nothing.
            if (Exists(c))
                return false;
            // Frees the code's old character first. For example, with 0x41 mapped to 'A',
            // Reassign(0x41, 'B') leaves 'A' unmapped and 0x41 mapped to 'B'.
            Remove(code);
            codeToChar.Add(code, c);
            charToCode.Add(c, code);
            return true;
        }

        public bool Remove(ushort code)
        {
            if (!Exists(code))
                return false;
            char c = codeToChar[code];
            codeToChar.Remove(code);
            charToCode.Remove(c);
            return true;
        }

        public void Save(StreamWriter data)
        {
            // SortedDictionary enumerates in ascending code order. Codes below 256 are written
            // with two hex digits, so Load reads them back through its two-digit branch: 0x41
            // becomes "41=A" and 0x100 becomes "0100=".
            foreach (KeyValuePair<ushort, char> pair in codeToChar)
            {
                if (pair.Key < 256)
                    data.WriteLine(string.Format("{0:x2}={1}", pair.Key, pair.Value));
                else
                    data.WriteLine(string.Format("{0:x4}={1}", pair.Key, pair.Value));
            }
        }

        #endregion Methods
    }
}

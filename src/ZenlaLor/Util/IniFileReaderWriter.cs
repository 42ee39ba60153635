/*
 * Reads and writes a Windows INI file through the kernel32 private-profile functions, holding only
 * the file path and a current section name. The constructors fix the path and the section, and the
 * sectionName property can change the section later. The typed getters and setters turn values to
 * and from text around GetPrivateProfileString and WritePrivateProfileString. Deletions and the
 * key and section listings use the Win32 convention of passing null for the key or the value. Each
 * overload that takes only a key forwards to the matching two-argument method, using the current
 * section.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace ZenlaLor.Util
{
    public class IniFileReaderWriter
    {
        /// <summary>
        /// Section used by the key-only overloads until a constructor or the sectionName property
        /// replaces it.
        /// </summary>
        private const string DEFAULT_SECTION = "config";
        private const string DEFAULT_STR = "";
        private const int DEFAULT_INT = 0;
        /// <summary>
        /// Byte capacity for key and section lists in getAllKeysOf; getValue uses its own
        /// 1024-character buffer for single values.
        /// </summary>
        private const int BUFF_SIZE = 2048;
        /// <summary>
        /// The kernel returns name lists with a null character after each name, so this is the
        /// character the list is split on.
        /// </summary>
        private const char SEP_CHAR = (char)0;
        private string sSecNm, sIniPath;

        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileString")]
        private static extern uint GetPrivateProfileString(
            string lpAppName, string lpKeyName, string lpDefault,
            StringBuilder lpReturnedString, uint nSize, string lpFileName);

        /// <summary>
        /// The ANSI entry point fills a raw byte array, which getAllKeysOf decodes itself because a
        /// null-separated list cannot come back intact through a StringBuilder.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringA")]
        private static extern uint GetPrivateProfileStringByByteArray(
            string lpAppName, string lpKeyName, string lpDefault,
            byte[] lpReturnedString, uint nSize, string lpFileName);

        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileInt")]
        private static extern uint GetPrivateProfileInt(
            string lpAppName, string lpKeyName, int nDefault, string lpFileName);

        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileString")]
        private static extern uint WritePrivateProfileString(
            string lpAppName, string lpKeyName, string lpString, string lpFileName);

        public IniFileReaderWriter()
        {
            sSecNm = DEFAULT_SECTION;
            // The default path is <directory>\<name>.ini, with both parts taken from
            // EnvironmentParams built from the command-line arguments.
            EnvironmentParams eparam = new EnvironmentParams(Environment.GetCommandLineArgs());
            sIniPath = eparam.getMyDirectory() + "\\" + eparam.getMyName(false) + ".ini";
        }

        public IniFileReaderWriter(string filePath)
        {
            sSecNm = DEFAULT_SECTION;
            sIniPath = filePath;
        }

        /// <summary>
        /// Chains to the one-argument constructor so the path is set, then replaces the default
        /// section.
        /// </summary>
        public IniFileReaderWriter(string filePath, string sectionName)
            : this(filePath)
        {
            sSecNm = sectionName;
        }

        ///<summary>
        /// Returns whether the ini file exists.
        ///</summary>
        public bool isIniFileExists()
        {
            return System.IO.File.Exists(sIniPath);
        }

        ///<summary>
        ///Returns or sets section name of the ini.
        ///</summary>
        public string sectionName
        {
            get { return this.sSecNm; }
            set { this.sSecNm = value; }
        }

        public void setValue(string sectionName, string key, string value)
        {
            WritePrivateProfileString(sectionName, key, value, this.sIniPath);
        }
        public void setValue(string sectionName, string key, uint value)
        {
            WritePrivateProfileString(sectionName, key, value.ToString(), this.sIniPath);
        }
        public void setValue(string sectionName, string key, bool value)
        {
            WritePrivateProfileString(sectionName, key, value.ToString(), this.sIniPath);
        }
        public void setValue(string sectionName, string key, DateTime value)
        {
            WritePrivateProfileString(sectionName, key, value.ToString(), this.sIniPath);
        }
        ///<summary>
        ///Remove specified key 'key' of specified section 'sectionName'.
        ///</summary>
        public bool removeValue(string sectionName, string key)
        {
            // Empty or null names are rejected before the call because a null key would delete the
            // whole section rather than one key.
            if (sectionName == null || sectionName.Length < 1 || key == null || key.Length < 1)
            {
                return false;
            }
            // A null value tells WritePrivateProfileString to delete the key. Its return value is
            // not checked, so true only means the arguments passed the guard.
            WritePrivateProfileString(sectionName, key, null, this.sIniPath);
            return true;
        }
        ///<summary>
        ///Remove values specified section 'sectionName'.
        ///</summary>
        public bool removeValuesOf(string sectionName)
        {
            if (sectionName == null || sectionName.Length < 1)
            {
                return false;
            }
            // With both key and value null, the whole section and all its keys are deleted.
            WritePrivateProfileString(sectionName, null, null, this.sIniPath);
            return true;
        }
        ///<summary>
        ///Remove section and all keys of the ini-file.
        ///</summary>
        public void removeAll()
        {
            // The result is null when getAllKeysOf finds no sections. Otherwise each listed
            // section is deleted in turn.
            string[] sections = getAllSections();
            if (sections == null) return;
            foreach (string s in sections) removeValuesOf(s);
        }

        public string getValue(string sectionName, string key)
        {
            StringBuilder sb = new StringBuilder(1024);
            // A missing key yields DEFAULT_STR, the empty string. Longer values are cut to the
            // buffer capacity.
            GetPrivateProfileString(sectionName, key, DEFAULT_STR, sb, (uint)sb.Capacity, this.sIniPath);
            return sb.ToString();
        }
        public uint getValueAsUint(string sectionName, string key)
        {
            // A missing or non-numeric value gives DEFAULT_INT, which is 0.
            return GetPrivateProfileInt(sectionName, key, DEFAULT_INT, sIniPath);
        }
        public bool getValueAsBool(string sectionName, string key)
        {
            string ret = getValue(sectionName, key);
            if (ret == null || ret.Length < 1) return false;

            bool val = false;
            // The result is true only when the text parses and is true. For example, "True" gives
            // true, while "False", "yes" or other text give false.
            bool isBool = bool.TryParse(ret, out val);
            if (val) 
                return isBool;
            else
                return false;
        }
        public DateTime getValueAsDateTime(string sectionName, string key)
        {
            string val = getValue(sectionName, key);
            if (val == null || val.Length < 1) return DateTime.MinValue;

            // A missing key gives DateTime.MinValue, but non-empty text that is not a date makes
            // DateTime.Parse throw a FormatException.
            return DateTime.Parse(val);
        }
        public string[] getAllKeysOf(string sectionName)
        {
            byte[] btArr = new byte[BUFF_SIZE];
            // A null key asks for every key name in the section. A null section, as passed by
            // getAllSections, asks for the section names.
            uint nSize = GetPrivateProfileStringByByteArray(sectionName, null, DEFAULT_STR, btArr, (uint)btArr.Length, this.sIniPath);
            if (nSize < 1) return null; // means none

            // nSize - 1 drops the separator after the last name, so Split yields no trailing empty
            // entry. For example, keys a and b fill "a\0b\0", nSize is 4, and 3 bytes decode to
            // "a\0b", which splits to ["a","b"].
            string src = System.Text.Encoding.Default.GetString(btArr, 0, (int)(nSize - 1));
            char[] dividers = new char[] { SEP_CHAR };
            return src.Split(dividers);
        }
        public string[] getAllSections()
        {
            return getAllKeysOf(null);
        }

        /// <summary>
        /// These key-only overloads read and write the current section, sSecNm.
        /// </summary>
        public void setValue(string key, string value)
        {
            setValue(this.sSecNm, key, value);
        }
        public void setValue(string key, uint value)
        {
            setValue(this.sSecNm, key, value);
        }
        public void setValue(string key, bool value)
        {
            setValue(this.sSecNm, key, value);
        }
        public void setValue(string key, DateTime value)
        {
            setValue(this.sSecNm, key, value);
        }
        ///<summary>
        ///Remove specified key 'key' of specified section default section.
        ///</summary>
        public bool removeValue(string key)
        {
            return removeValue(this.sSecNm, key);
        }
        ///<summary>
        ///Remove values of default section.
        ///</summary>
        public bool removeValuesOfCurrentSection()
        {
            return removeValuesOf(this.sSecNm);
        }

        public string getValue(string key)
        {
            return getValue(this.sSecNm, key);
        }
        public uint getValueAsUint(string key)
        {
            return getValueAsUint(this.sSecNm, key);
        }
        public bool getValueAsBool(string key)
        {
            return getValueAsBool(this.sSecNm, key);
        }
        public DateTime getValueAsDateTime(string key)
        {
            return getValueAsDateTime(this.sSecNm, key);
        }
        public string[] getAllKeys()
        {
            return getAllKeysOf(this.sSecNm);
        }
    }
}

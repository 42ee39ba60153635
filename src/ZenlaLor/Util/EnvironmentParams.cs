/*
 * Splits command-line arguments into switches and plain parameters. The constructor walks the
 * array in order. The first element, and any later argument that does not start with '/' or '-',
 * goes into an ordered list. Switches are parsed into a table keyed by lower-cased name, and the
 * value is the text after the first ':', or "1" when there is no ':'. getMyDirectory and getMyName
 * treat list element 0 as the program path. With a null or empty array, both collections stay
 * null, and every query returns null, false or 0.
 */
using System;
using System.Collections;
using System.IO;


namespace ZenlaLor.Util
{
    /// <summary>
    /// コンソールからのパラメータ解析結果を記憶しておくクラス
    /// </summary>
    public class EnvironmentParams
    {
        /// <summary>
        /// コンソールからのパラメータのうち、スイッチ形式で渡されたものを Hashtable に登録し、
        /// それ以外のパラメータを ArrayList に登録する。
        /// Environment クラスから取得したパラメータ配列を渡すこと。
        /// スイッチ形式以外のパラメータは入力された順番が保持されるが、
        /// 入力位置と処理順序が必ずしも一致しないスイッチ形式を扱う上で、
        /// 個々の処理にスイッチ形式のパラメータの入力位置を考慮する必要を無くす。
        /// </summary>
        private ArrayList     al = null;
        /// <summary>
        /// Maps each lower-cased switch name to its value string.
        /// </summary>
        private Hashtable     ht = null;
        public EnvironmentParams() 
            : this(Environment.GetCommandLineArgs()){}

        public EnvironmentParams(string[] args)
        {
            // Leaves al and ht null, and every accessor checks for that.
            if(args == null || args.Length < 1){
                return;
            }
            al = new ArrayList();
            ht = new Hashtable();
            foreach (string s in args)
            {
                // The first element is the program path, never a switch, even where it starts
                // with '/' as on Linux.
                if (al.Count > 0 && (s.StartsWith("/") ||
                    s.StartsWith("-")))
                {
                    checkParam(s);
                }
                else
                {
                    // Order is kept, so index 1 is the first non-switch argument after the program
                    // path.
                    al.Add(s);
                }
            }
        }
        private void checkParam(string s)
        {
            if (s.Length < 2)
            {
                // '-' のみの場合はパラメータでは無い
                return;
            }
            int    sepIndex     = s.IndexOf(":");
            bool   containsSep  = sepIndex >= 0;
            if(!containsSep)
            {
                // Without ':' the key runs to the end of the argument, so "/v" gives key "v".
                sepIndex = s.Length;
            }
            //   /path:c:\windows の場合、/ の次のインデックスが p なので、
            //   1 で始めることで、"path" が取り出せる。
            //   1 以降:の前までのインデックスが max 値となるため、
            //   セパレータの位置から 1 戻してあげる。
            sepIndex--;
            // For "/path:c:\windows", sepIndex goes from 5 to 4, so the key is Substring(1,4) =
            // "path". "/:x" gives an empty key.
            string key   = s.Substring(1,sepIndex);
            string value = null;
            if (containsSep)
            {
                // Starts just past the first ':', so later colons stay in the value
                // ("c:\windows"), and "/k:" gives an empty string.
                value = s.Substring(sepIndex + 2);
            }
            else
            {
                // A bare switch is stored as "1", so both hasSwitch and getSwitchValue can see it.
                value = "1";
            }
            // Keys are lower-cased so lookups ignore case; a switch given twice, even in a
            // different case, keeps the last value.
            ht[key.ToLower()] = value;
        }
        /// <summary>
        /// 実行しているアプリケーションのディレクトリパスを返す
        /// </summary>
        /// <returns>Application.StartupPathからディレクトリ部分を抜き出した文字列</returns>
        public string getMyDirectory()
        {
            if (al == null || al.Count < 1)
            {
                return null;
            }
            string myPath = (string)al[0];
            // FileInfo resolves a relative path against the current directory before taking its
            // directory.
            FileInfo info = new FileInfo(myPath);
            return info.DirectoryName;
        }
        /// <summary>
        /// 実行しているアプリケーションのファイル名を返す
        /// </summary>
        /// <returns>Application.StartupPathからファイル名部分を抜き出した文字列</returns>
        public string getMyName()
        {
            return getMyName(true);
        }
        public string getMyName(bool extension)
        {
            if (al == null || al.Count < 1)
            {
                return null;
            }
            string path = (string)al[0];
            FileInfo finfo = new FileInfo(path);
            // LastIndexOf drops only the final extension, so "a.b.exe" gives "a.b".
            int ext = finfo.Name.LastIndexOf(".");
            // A name with no '.' is returned whole, even when extension is false.
            if (extension || ext < 0)
            {
                return finfo.Name;
            }
            else
            {
                return finfo.Name.Substring(0, ext);
            }
        }
        /// <summary>
        /// スイッチ形式(/アルファベット:XXXX)で渡されているパラメータの値を返す。
        /// スイッチキーは大文字小文字を区別しない。
        /// </summary>
        /// <param name="key">スイッチキー</param>
        /// <returns>スイッチ形式で渡されている場合には値を、渡されていない場合にはnullを返す。</returns>
        public string getSwitchValue(string key)
        {
            if (key == null || ht == null)
            {
                return null;
            }
            // The Hashtable indexer yields null for a missing key, which becomes the result here.
            return (string)ht[key.ToLower()];
        }
        /// <summary>
        /// スイッチ形式(/アルファベット:XXXX)が複数渡ってきてる場合、
        /// その複数のキーの一覧を配列形式で返す。
        /// </summary>
        /// <returns>キー一覧配列</returns>
        public string[] getSwitchKeys()
        {
            if (ht == null || ht.Count < 1)
            {
                return null;
            }
            // Key order follows the Hashtable, not the order given on the command line.
            ArrayList keys = new ArrayList(ht.Keys);
            return (string[])keys.ToArray(typeof(string));
        }
        /// <summary>
        /// 指定したキーがスイッチキーとして入力されているかどうか調べる
        /// </summary>
        /// <param name="key">スイッチキー</param>
        /// <returns>入力されていたら true。入力されていなかったら false。</returns>
        public bool hasSwitch(string key)
        {
            if (key == null || ht == null)
            {
                return false;
            }
            return ht.Contains(key.ToLower());
        }
        /// <summary>
        /// インデックスを指定して、そのインデックスに該当するパラメータの文字列を返す
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <returns>このインデックスに該当する文字列</returns>
        public string this[int index]
        {
            get
            {
                // Only an index at or beyond the count returns null here. A negative index goes on
                // to the ArrayList indexer, which throws ArgumentOutOfRangeException.
                if (al == null || al.Count <= index)
                {
                    return null;
                }
                return (string)al[index];
            }
        }
        /// <summary>
        /// スイッチ形式以外のパラメータの文字列の配列を返す
        /// </summary>
        /// <returns>パラメータ文字列配列</returns>
        public string[] getOtherParams()
        {
            if (al == null || al.Count < 1)
            {
                return null;
            }
            // Element 0, the program path, is included.
            return (string[])al.ToArray(typeof(string));
        }
        /// <summary>
        /// 指定した区切り文字で始まる最初のパラメータを返す。
        /// </summary>
        /// <param name="sep">区切り文字</param>
        /// <param name="fromIndex">検索を開始するインデックス</param>
        /// <returns>区切り文字で始まるものを返す</returns>
        public string getStartsWith(string sep,int fromIndex)
        {
            if (al == null || al.Count < 1 || fromIndex < 0
               || al.Count <= fromIndex || sep == null)
            {
                return null;
            }
            for (int i = fromIndex; i < al.Count; i++)
            {
                // Only sep is lower-cased, not the argument: sep "AB" becomes "ab", which matches
                // "ab1" but not "AB1".
                if (((string)al[i]).StartsWith(sep.ToLower()))
                {
                    return (string)al[i];
                }
            }
            return null;
        }
        /// <summary>
        /// 指定した区切り文字で終わる最初のパラメータを返す。
        /// </summary>
        /// <param name="sep">区切り文字</param>
        /// <param name="fromIndex">検索を開始するインデックス</param>
        /// <returns>区切り文字で終わるものを返す</returns>
        public string getEndsWith(string sep,int fromIndex)
        {
            if (al == null || al.Count < 1 || fromIndex < 0
               || al.Count <= fromIndex || sep == null)
            {
                return null;
            }
            for (int i = fromIndex; i < al.Count; i++)
            {
                if (((string)al[i]).EndsWith(sep.ToLower()))
                {
                    return (string)al[i];
                }
            }
            return null;
        }
        /// <summary>
        /// パラメータの総数
        /// </summary>
        public int paramCount
        {
            get
            {
                // Counts the program path plus distinct switch keys, so a switch that is repeated
                // counts once.
                int l = al != null ?   al.Count : 0;
                int m = ht != null ? ht.Count : 0;
                return l + m;
            }
        }
        /// <summary>
        /// スイッチ型入力パラメータの数
        /// </summary>
        public int switchParamCount
        {
            get
            {
                if (ht == null)
                {
                    return 0;
                }
                // Keys are distinct after lower-casing, so "/A" and "/a" count as one.
                return ht.Count;
            }
        }
        /// <summary>
        /// その他のパラメータ数
        /// </summary>
        public int otherParamCount
        {
            get
            {
                if (al == null)
                {
                    return 0;
                }
                // The program path is included in this count.
                return al.Count;
            }
        }
   }
}

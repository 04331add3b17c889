/*
 * CMprCodeValueReader turns an MPR text file into code/value pairs, reading one non-blank line per
 * Next call. MPRElement holds one <ID block: its numeric kind, its raw number text and its items.
 * The caller calls Next until Code is null or "!" and then disposes the reader, which closes the
 * file.
 */
using netCore;
using netCore.Model;
using netDxf;
using netDxf.Entities;
using netHole;
using netModel;
using netToolLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace netMap
{
    internal class CMprCodeValueReader : IDisposable
    {
        private System.IO.TextReader reader;

        #region Fields
        private string code;
        private string value;
        #endregion

        #region Constructors
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal CMprCodeValueReader(string fileName)
        {
            // The file is read with the platform's default encoding, unless a byte order mark at
            // the start of the file names another encoding.
            reader = new StreamReader(fileName, System.Text.Encoding.Default, true);
        }
        #endregion

        #region Properties & Indexers
        internal string Code
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return code;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set
            {
                code = value;
            }
        }

        internal string Value
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set
            {
                this.value = value;
            }
        }
        #endregion

        #region Methods
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void Next()
        {
            // 下一个非空行: KEY="value" 给出 KEY 与 value; 块头 <102 \BohrVert\ 给出 <102 与 \BohrVert\;
            // 段头 [001 / ]1 / ! 只有代码. 文件结束时 Code 为 null.
            string line;
            // Blank and whitespace-only lines are skipped, so a Code is never an empty string.
            do
            {
                line = reader.ReadLine();
            } while (line != null && line.Trim().Length == 0);
            if (line == null)
            {
                Code = null;
                Value = null;
                return;
            }
            line = line.Trim();
            int eq = line.IndexOf('=');
            int sp = line.IndexOf(' ');
            // An '=' splits the line only when it is not at the start and the line does not begin
            // with '<'. For example, KEY="value" gives KEY and value, while a block header is
            // split at its first space even if it contains '='.
            if (eq > 0 && line[0] != '<')
            {
                Code = line.Substring(0, eq).Trim();
                // Trim('"') removes every leading and trailing quote, not just one pair.
                Value = line.Substring(eq + 1).Trim().Trim('"');
            }
            else if (sp > 0)
            {
                // For example, "<102 \BohrVert\" gives the Code "<102" and the Value "\BohrVert\".
                Code = line.Substring(0, sp);
                Value = line.Substring(sp + 1).Trim();
            }
            else
            {
                // Lines with no '=' or space, such as "[001", "]1" or "!", become a Code with an
                // empty Value.
                Code = line;
                Value = string.Empty;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return Code + "=" + Value;
        
        }

        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // Setting reader to null makes a second Dispose call do nothing.
            if (reader != null)
                reader.Dispose();
            reader = null;
        }
        #endregion
    }

    /// <summary>
    /// One parsed &lt;ID block. BlockID is the parsed numeric kind used for dispatch, and Number is
    /// the raw text after '&lt;', which becomes the machining ID.
    /// </summary>
    internal class MPRElement
    {
        private BlockFlag blockID;
        private Dictionary<string, string> itemAndValues;
        private string number;

        internal BlockFlag BlockID
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return blockID;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set
            {
                blockID = value;
            }
        }

        internal Dictionary<string, string> ItemAndValues
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return itemAndValues;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set
            {
                itemAndValues = value;
            }
        }

        internal string Number
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return number;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set
            {
                number = value;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal MPRElement(BlockFlag blockID, string number)
        {
            BlockID = blockID;
            Number = number;
            ItemAndValues = new Dictionary<string, string>();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void AddItemAndValue(string item, string value)
        {
            // If an item name repeats within a block, the later value replaces the earlier one.
            itemAndValues[item] = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Gives the raw number, the block kind and the item count, which makes a block easy to
            // identify in a debugger.
            return "<" + Number + " " + BlockID + " (" + itemAndValues.Count + ")";
        }
    }    
}

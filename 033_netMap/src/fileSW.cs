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
    /// <summary>
    /// Built from a file name, so this reader opens its own TextReader; wrap it in using or call
    /// Dispose so the file is released.
    /// </summary>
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
        }
        #endregion

        #region Properties & Indexers
        /// <summary>
        /// Code and Value have private setters, so only this reader can change them, and they hold
        /// the pair read last.
        /// </summary>
        internal string Code
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set
            {
            }
        }

        internal string Value
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set
            {
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Each call moves Code and Value on to the next pair; keep any earlier value yourself
        /// before calling again.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void Next()
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return null;
        
        }

        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Dispose()
        {
        }
        #endregion
    }

    /// <summary>
    /// One parsed block: its ID, its number and the item/value pairs listed under it.
    /// </summary>
    internal class MPRElement
    {
        private BlockFlag blockID;
        /// <summary>
        /// Keys are item names, so a block can hold at most one value per item.
        /// </summary>
        private Dictionary<string, string> itemAndValues;
        /// <summary>
        /// The number is kept as text, just as it stands in the file.
        /// </summary>
        private string number;

        internal BlockFlag BlockID
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return default(BlockFlag);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set
            {
            }
        }

        /// <summary>
        /// The setter is private, so pairs can only be added through AddItemAndValue.
        /// </summary>
        internal Dictionary<string, string> ItemAndValues
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set
            {
            }
        }

        internal string Number
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set
            {
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal MPRElement(BlockFlag blockID, string number)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void AddItemAndValue(string item, string value)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return null;
        }
    }    
}

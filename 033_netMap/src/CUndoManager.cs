using System.Collections.Generic;
using Obledex;

namespace netMap
{
    internal class CUndoManager
    {
        /// <summary>
        /// Holds executed commands in order; nextUndo is meant as the index of the next command to
        /// undo.
        /// </summary>
        List<CCommand> historyList = new List<CCommand>();
        int nextUndo = 0;

        public CUndoManager() { }

        public bool CanUndo
        {
            get
            {
                // Always true, so callers cannot use this to disable an undo button on an empty
                // history.
                return true;
            }
        }

        public bool CanRedo { get { return true; } }

        public void ClearHistory()
        {
        }

        public void AddCommandToHistory(CCommand command)
        {
        }

        public void Undo(IxneNia map)
        {
        }

        public void Redo(IxneNia map)
        {
        }

        void TrimHistoryList()
        {
        }
    }
}

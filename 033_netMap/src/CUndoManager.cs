using System.Collections.Generic;
using Obledex;

namespace netMap
{
    internal class CUndoManager
    {
        /// <summary>
        /// Holds executed commands in order; nextUndo is the index after the last command done, so
        /// commands from nextUndo on are the ones that Redo replays.
        /// </summary>
        List<CCommand> historyList = new List<CCommand>();
        int nextUndo = 0;

        public CUndoManager() { }

        public bool CanUndo
        {
            get
            {
                return nextUndo > 0;
            }
        }

        public bool CanRedo { get { return nextUndo < historyList.Count; } }

        public void ClearHistory()
        {
            historyList.Clear();
            nextUndo = 0;
        }

        public void AddCommandToHistory(CCommand command)
        {
            // a new command drops the redo path
            TrimHistoryList();
            historyList.Add(command);
            nextUndo++;
        }

        public void Undo(IxneNia map)
        {
            if (!CanUndo)
                return;
            nextUndo--;
            historyList[nextUndo].Undo(map);
        }

        public void Redo(IxneNia map)
        {
            if (!CanRedo)
                return;
            historyList[nextUndo].Redo(map);
            nextUndo++;
        }

        void TrimHistoryList()
        {
            if (nextUndo < historyList.Count)
                historyList.RemoveRange(nextUndo, historyList.Count - nextUndo);
        }
    }
}

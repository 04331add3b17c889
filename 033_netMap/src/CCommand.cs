namespace netMap
{
    /// <summary>
    /// Base for undoable edits; Undo and Redo each act on the map passed in.
    /// </summary>
    public abstract class CCommand
    {
        /// <summary>
        /// 撤销
        /// </summary>
        /// <param name="map"></param>
        public abstract void Undo(IxneNia map);
        /// <summary>
        /// 重做
        /// </summary>
        /// <param name="map"></param>
        public abstract void Redo(IxneNia map);
    }
}

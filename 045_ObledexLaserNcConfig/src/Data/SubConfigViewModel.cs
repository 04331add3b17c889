
/*
 * Child view model whose modified flag is linked to an owner's. Becoming modified marks the owner
 * modified, and clearing the owner's flag clears this one. Clearing this flag does not clear the
 * owner, and marking the owner does not mark this one.
 */
namespace Obledex.Laser.NcConfig.Data
{
    /// <summary>
    /// Tracking owner ITraceable changes.
    /// </summary>
    public class SubConfigViewModel : ConfigViewModel
    {
        protected ITraceable Owner { get; }

        public SubConfigViewModel(ITraceable owner)
        {
            Owner = owner;
            Owner.IsModifiedChangedEvent += Owner_IsModifiedChangedEvent;
            IsModifiedChangedEvent += SubConfigViewModel_IsModifiedChangedEvent;
        }

        void SubConfigViewModel_IsModifiedChangedEvent()
        {
            if (IsModified)
            {
                Owner.IsModified = true;
            }
        }

        void Owner_IsModifiedChangedEvent()
        {
            if (!Owner.IsModified)
            {
                IsModified = false;
            }
        }

        /// <summary>
        /// Unhooks both handlers, so the owner's event no longer references this instance.
        /// </summary>
        public override void Dispose()
        {
            this.IsModifiedChangedEvent -= SubConfigViewModel_IsModifiedChangedEvent;
            Owner.IsModifiedChangedEvent -= Owner_IsModifiedChangedEvent;
            base.Dispose();
        }
    }
}

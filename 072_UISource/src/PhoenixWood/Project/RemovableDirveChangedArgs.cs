/*
 * Event data reporting which drive changed and what kind of change it was.
 */
using System;
namespace PhoenixWood.Project
{
    internal class RemovableDirveChangedArgs : EventArgs
    {
        public DriveChangeType ChangeType { get; set; }
        public string ChangedDrive { get; set; }
    }
}

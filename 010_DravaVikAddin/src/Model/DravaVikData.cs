/*
 * Plain data shapes for parameter grouping. ParameterGroup forms a two-level tree: top-level
 * groups whose Nodes hold the second level, and ModNodeProperty flattens both levels into its two
 * combo-box option lists. PrimaryGroup and SecondGroup mirror those two levels as bindable
 * objects, and CustomParamEx carries one group pair together with a path.
 */
using System.Collections.Generic;

namespace DravaVik.Addin.Model
{
    public class CustomParamEx
    {
        public string PrimaryGroup { get; set; }
        public string SecondGroup { get; set; }
        public string Path { get; set; }
    }
    /// <summary>
    /// Name and Nodes are stored in plain fields without SetProperty, so changing them raises no
    /// change notification.
    /// </summary>
    public class ParameterGroup : Obledex.Laser.NcConfig.NotifyModel
    {
        private string name;

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        private List<ParameterGroup> nodes;

        public List<ParameterGroup> Nodes
        {
            get
            {
                return nodes;
            }
            set
            {
                nodes = value;
            }
        }

        public ParameterGroup()
        {

        }

        /// <summary>
        /// Writes the fields directly, so building a tree raises no notifications; the list is kept
        /// as passed, not copied.
        /// </summary>
        public ParameterGroup(string name, List<ParameterGroup> nodes)
        {
            this.name = name;
            this.nodes = nodes;
        }
    }

    /// <summary>
    /// Unlike ParameterGroup, its setters go through SetProperty, so a bound view sees edits.
    /// </summary>
    public class PrimaryGroup : Obledex.Laser.NcConfig.NotifyModel
    {
        private string primaryGroupName;

        public string PrimaryGroupName
        {
            get
            {
                return primaryGroupName;
            }
            set
            {
                base.SetProperty(ref primaryGroupName, value, nameof(PrimaryGroupName));
            }
        }

        private List<SecondGroup> listSecondGroup;

        public List<SecondGroup> ListSecondGroup
        {
            get
            {
                return listSecondGroup;
            }
            set
            {
                base.SetProperty(ref listSecondGroup, value, nameof(ListSecondGroup));
            }
        }

        public PrimaryGroup()
        {

        }

        /// <summary>
        /// Writes the fields directly, bypassing SetProperty, so construction raises no
        /// notification.
        /// </summary>
        public PrimaryGroup(string primaryGroupName, List<SecondGroup> listSecondGroup)
        {
            this.primaryGroupName = primaryGroupName;
            this.listSecondGroup = listSecondGroup;
        }

    }

    public class SecondGroup : Obledex.Laser.NcConfig.NotifyModel
    {
        private string secondGroupName;

        public string SecondGroupName
        {
            get
            {
                return secondGroupName;
            }
            set
            {
                base.SetProperty(ref secondGroupName, value, nameof(SecondGroupName));
            }
        }

        public SecondGroup()
        {

        }

        /// <summary>
        /// Writes the field directly, bypassing SetProperty, so construction raises no
        /// notification.
        /// </summary>
        public SecondGroup(string secondGroupName)
        {
            this.secondGroupName = secondGroupName;
        }
    }
}

/*
 * Builds this add-in's logical port definitions from a mod file. GetLogicalPortDefinitions creates
 * one group, fills it through BuildPorts and returns it in a new set. BuildPorts opens the mod
 * file through the mod file manager service fetched in the constructor. It turns each node with a
 * Port attribute into a configurable port definition.
 */
using System.Collections.Generic;
using Obledex.Laser.NcConfig.Data;
using Obledex.Laser.NcConfig.Services;
using ICSharpCode.Core;
using NcConfig;

namespace DravaVik.Addin
{
    public class LogicalPortDefinitionProvider : ILogicalPortDefinitionProvider
    {
        private IModFileManager _modFileManager;
        public LogicalPortDefinitionProvider()
        {
            _modFileManager = LaserNc.GetService<IModFileManager>();
        }
        public LogicalPortDefinitionSet GetLogicalPortDefinitions()
        {
            var group = new LogicalPortDefinitionGroup
            {
                Index = int.MaxValue,
                Name = Localizer.LS("DravaVik.Addin.DravaVik", "客户插件")
            };
            BuildPorts(group);

            var set = new LogicalPortDefinitionSet();
            set.Add(group);
            return set;
        }

        private void BuildPorts(LogicalPortDefinitionGroup group)
        {
            var modPath = FileOperationHelper.GetDefaultPath(@"Tocs\DravaVik\DravaVik.mod");
            var modFile = _modFileManager.Open(modPath);
            // If the file cannot be opened, the group is returned with no ports.
            if (modFile == null)
            {
                return;
            }

            modFile.Mods().ForEach((mod) => {
                foreach (var node in mod.Value)
                {
                    var logicalPort = new LogicalPortDefinition();

                    // Nodes without a Port attribute are not turned into ports.
                    if (node.Attrs.ContainsKey("Port"))
                    {
                        if (node.Attrs.TryGetValue("Port", out var port))
                        {
                            // Any value other than exactly "In" becomes an output port.
                            logicalPort.Type = port.Equals("In") ? PortTypes.In : PortTypes.Out;
                            // The Port and Desc attributes are removed from the node itself once
                            // read, so the node no longer carries them after this call.
                            node.Attrs.Remove("Port");
                        }

                        if (node.Type != "Boolean")
                        {
                            // Non-Boolean nodes also get the Raw flag, so an "In" node of another
                            // type ends up as In | Raw.
                            logicalPort.Type |= PortTypes.Raw;
                        }


                        // The global path is the fixed prefix followed by the node name, so nodes
                        // with the same name get the same path.
                        logicalPort.GPath = "Phoenix.G.DravaVik." + node.Name;

                        if (node.Attrs.TryGetValue("Desc", out var desc))
                        {
                            logicalPort.Desc = desc.LSFromExpression();
                            node.Attrs.Remove("Desc");
                        }

                        logicalPort.Configurable = true;

                        group.Add(logicalPort);
                    }
                }
            });
        }
    }
}

/*
 * Builds controller port models from *.device XML files in a folder, then overlays per-port input
 * settings stored in BitPort.cfg under the default config directory. GetController turns one file
 * into a ControllerNode whose ports take their type from each element's tag under Ports.
 * GetAllControllers does this for every file in the folder, then applies Polarity, IsFilter and
 * SampleInterval from the matching Controller and InputBitPort entries. A null folder means the
 * driver directory.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Obledex.Laser.NcConfig.Data;

namespace Obledex.Laser.NcConfig.Services
{
    using Phoenix = global::NcConfig.Phoenix;

    public class DeviceInfoService : IDeviceInfoService
    {
        private readonly string _defaultDir = FileNames.DriverCH365Dir;

        private const string SearchPattern = "*.device";

        /// <summary>
        /// This is an iterator, so the null check and the directory scan run only when the result
        /// is first enumerated; a missing folder throws at that point, not at the call.
        /// </summary>
        public IEnumerable<string> GetControllersNames(string dir)
        {
            if(dir == null)
            {
                dir = _defaultDir;
            }

            var files = Directory.GetFiles(dir, SearchPattern);

            foreach (var fileName in files)
            {
                var controllerName = Path.GetFileNameWithoutExtension(fileName);
                yield return controllerName;
            }
        }

        public IEnumerable<ControllerNode> GetAllControllers(string dir)
        {
            if(dir == null)
            {
                dir = _defaultDir;
            }

            var nodes = new List<ControllerNode>();

            var files = Directory.GetFiles(dir, SearchPattern);
            foreach (var fileName in files)
            {
                var controller = GetController(fileName);
                if (controller != null)
                {
                    nodes.Add(controller);
                }
            }

            // Controllers are matched by Name against the device file name without extension, and
            // ports by Name; entries for unknown controllers or ports are skipped. Only attributes
            // that are present and non-empty change a port, so values from the device file stay
            // otherwise.
            var portPath = Path.Combine(Phoenix.Instance.DefaultConfigDir, "BitPort.cfg");
            if (File.Exists(portPath))
            {
                var root = XElement.Load(portPath);
                foreach (var controllerNode in root.Elements("Controller"))
                {
                    var controllerName = controllerNode.Attribute("Name")?.Value;
                    var node = nodes.FirstOrDefault(t => t.Name == controllerName);
                    if (node != null)
                    {
                        foreach (var portNode in controllerNode.Elements("InputBitPort"))
                        {
                            var portName = portNode.Attribute("Name")?.Value;
                            var port = node.PhysicalPorts.FirstOrDefault(t => t.Name == portName);
                            if (port == null) continue;
                            var polarityAttr = portNode.Attribute("Polarity")?.Value;
                            if (!string.IsNullOrEmpty(polarityAttr))
                            {
                                // Only a case-insensitive "true" gives true, so "TRUE" gives true
                                // and "1" gives false.
                                port.Polarity = bool.TrueString.Equals(polarityAttr, System.StringComparison.OrdinalIgnoreCase);
                            }
                            var isFilterAttr = portNode.Attribute("IsFilter")?.Value;
                            if (!string.IsNullOrEmpty(isFilterAttr))
                            {
                                port.IsFilter = bool.TrueString.Equals(isFilterAttr, System.StringComparison.OrdinalIgnoreCase);
                            }
                            var sampleIntervalAttr = portNode.Attribute("SampleInterval")?.Value;
                            // Non-numeric text such as "10ms" leaves SampleInterval unchanged.
                            if (!string.IsNullOrEmpty(sampleIntervalAttr) && int.TryParse(sampleIntervalAttr, out var sampleInterval))
                            {
                                port.SampleInterval = sampleInterval;
                            }
                        }
                    }
                }
            }
            return nodes;
        }

        public ControllerNode GetController(string fileName)
        {
            var fileNameWithPath = fileName;
            // A name that is not an existing path is retried as a bare controller name, so "Foo"
            // becomes the default folder plus "/Foo.device"; if that file is also absent the
            // result is null.
            if (!File.Exists(fileName))
            {
                var newFileName =  _defaultDir + "/" + fileName + ".device";
                if (!File.Exists(newFileName))
                {
                    return null;
                }

                fileNameWithPath = newFileName;
            }
            var name = Path.GetFileNameWithoutExtension(fileNameWithPath);
            var controller = ControllerNode.Create(null, 0, name);
            foreach (var port in XElement.Load(fileNameWithPath).Elements("Ports").Elements())
            {
                var portName = port.Attribute("Name")?.Value;
                var canSetPolarity = GetAttribute(port.Attribute("CanSetPolarity")?.Value);
                var polarity = GetAttribute(port.Attribute("Polarity")?.Value);
                var canSetFilter = GetAttribute(port.Attribute("CanSetFilter")?.Value);
                var type = GetPortType(port.Name.ToString());
                var p = new PhysicalPort
                {
                    Name = portName,
                    Owner = controller,
                    Type = type,
                    CanSetPolarity = canSetPolarity,
                    Polarity = polarity,
                    CanSetFilter = canSetFilter,
                };
                // The tag-derived type keeps its bits, and the outer-port and PWM bits are OR-ed
                // in when CheckOutsidePort or CheckPwmPort returns true.
                if (p.CheckOutsidePort())
                {
                    p.Type |= PortTypes.OuterPort;
                }
                if(p.CheckPwmPort())
                {
                    p.Type |= PortTypes.PWMPort;
                }
                controller.PhysicalPorts.Add(p);
            }
            
            return controller;
        }

        private static bool? GetAttribute(string attribute)
        {
            // Three-way read: an absent attribute stays null, "true" in any case gives true, and
            // unparsable text such as "yes" gives false rather than null.
            return attribute == null ? null : (bool.TryParse(attribute, out var attri) && attri);
        }

        PortTypes GetPortType(string value)
        {
            // Tags that are not PortTypes members map to NotPort.
            return !System.Enum.TryParse(value, out PortTypes portTypes) ? PortTypes.NotPort : portTypes;
        }
    }
}

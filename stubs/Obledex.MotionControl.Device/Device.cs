// Stand-in for the board driver Device.dll (Obledex.MotionControl.Device, not available): lists the controller types described by the *.device files of a folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Obledex.MotionControl
{
    /// <summary>One controller type the driver supports.</summary>
    public class ControllerDescriptor
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string Dll { get; set; }
        /// <summary>The controller category (1 controller, 2 board, 3 panel, 4 PS2 panel, 5 EXIO, 6 panel adaptor, 7 standard IO).</summary>
        public byte CType { get; set; }
        public bool? HasHandwheel { get; set; }
        public string DescriptorCH { get; set; }
        public string DescriptorEN { get; set; }
    }

    /// <summary>Marks a driver class as a controller type.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TypeAttribute : Attribute
    {
        public bool IsController { get; set; }
    }

    public static class Device
    {
        /// <summary>
        /// The controller types of the driver folder: one per &lt;Name&gt;.device file, whose root element
        /// says &lt;Device Type="" Dll="" CType="" HasHandwheel="" DescriptorCH="" DescriptorEN=""&gt; (Name
        /// defaults to the file name; the port lists below it are read by the caller).
        /// </summary>
        public static List<ControllerDescriptor> GetControllers(string directory)
        {
            var result = new List<ControllerDescriptor>();
            if (!Directory.Exists(directory))
                return result;
            var files = Directory.GetFiles(directory, "*.device");
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            foreach (var file in files)
            {
                var root = XElement.Load(file);
                bool hasHandwheel;
                byte ctype;
                result.Add(new ControllerDescriptor
                {
                    Name = (string)root.Attribute("Name") ?? Path.GetFileNameWithoutExtension(file),
                    Type = (string)root.Attribute("Type") ?? string.Empty,
                    Dll = (string)root.Attribute("Dll") ?? string.Empty,
                    CType = byte.TryParse((string)root.Attribute("CType"), out ctype) ? ctype : (byte)1,
                    HasHandwheel = bool.TryParse((string)root.Attribute("HasHandwheel"), out hasHandwheel) ? hasHandwheel : null,
                    DescriptorCH = (string)root.Attribute("DescriptorCH"),
                    DescriptorEN = (string)root.Attribute("DescriptorEN"),
                });
            }
            return result;
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Linq;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using Machine;
using MCodeConfig;
using NcConfig;
using Xunit;

namespace MCodeConfig.Tests
{
    /// <summary>
    /// A machine configuration tree: Bin\Bootstrapper.cfg, the Default/OEM/Active config folders and the base Tocs folder
    /// with the bundled User Toc (User.toc, User.mod). MachineComponentsViewModel's constructor names WPF types, which Mono
    /// cannot compile, so the tree's paths are put into an instance made without it (the paths its constructor reads from
    /// Bootstrapper.cfg); MCodeManager and MCodeViewModel are the program's singletons, made once on this tree.
    /// </summary>
    public class ConfigTree
    {
        /// <summary>
        /// A new GUID per fixture keeps parallel or repeated runs from sharing files.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "mcode-049-" + Guid.NewGuid().ToString("N"));

        public string Dir(params string[] parts)
        {
            // The path ends in a separator so callers can append file names with +, as in Default
            // + "Tocs.lua".
            return Path.Combine(new[] { Root }.Concat(parts).ToArray()) + Path.DirectorySeparatorChar;
        }

        public string Bin => Dir("Bin");
        public string Default => Dir("DefaultConfig");
        public string Oem => Dir("OEMConfig");
        public string Active => Dir("ActiveConfig");
        public string Tocs => Dir("Tocs");

        public static void Write(string path, string text)
        {
            // Creates missing parent folders and leaves an existing folder as it is. Tocs is not
            // in the constructor's loop and gets its folders here.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        public ConfigTree()
        {
            foreach (var d in new[] { Bin, Default, Oem, Active })
                Directory.CreateDirectory(d);
            Write(Bin + "Bootstrapper.cfg", new XElement("Bootstrapper",
                new XElement("ActiveConfigDir", Active), new XElement("OEMConfigDir", Oem),
                new XElement("DefaultConfigDir", Default), new XElement("TocsDir", Tocs)).ToString());
            Write(Default + "Tocs.lua", "Tocs = { __TocFiles = { {'Base', 'Tocs/Base/'} } }");
            Write(Tocs + "User/User.toc", "Tocs.User = { Manifest = {} }");
            Write(Tocs + "User/User.mod", new XElement("Mods", new XElement("User",
                new XElement("Member", new XAttribute("Type", "Boolean"), new XAttribute("Name", "D0"), new XAttribute("Value", "False"),
                    new XElement("Attrs", new XElement("Param", "Control"), new XElement("Name", "Clamp"), new XElement("Desc", "Clamp closed"),
                        new XElement("Tag", "Manufacturer"), new XElement("Unit", "s"))))).ToString());
            Write(Default + "MCodeBindings.ncprog", "NC.M3 = PortOpen(\"Y.Spindle\")\nNC.M5 = PortClose(\"Y.Spindle\")\n");
            // M101 points at UsersMCode while M8 points at a port; the first test checks which of
            // them a save keeps.
            Write(Active + "MCodeBindings.ncprog", "-- bindings of this machine\nNC.M8 = PortOpen(\"Y.Coolant\")\nNC.M101 = UsersMCode.Old\n");
            Write(Default + "MFunctionDescriptions.xml", "<Functions>\r<Action Path=\"103\" Desc=\"${LS:A,Home}\"/>\r</Functions>");

            ConfigManager.BaseDirectory = Bin;
            Phoenix.Reload();
            // GetUninitializedObject runs no constructor or field initializer. Every field stays
            // null or zero except the three paths set below.
            var machine = (MachineComponentsViewModel)FormatterServices.GetUninitializedObject(typeof(MachineComponentsViewModel));
            foreach (var p in new[] { "ActivePath", "OEMPath", "DefaultPath" })
                typeof(MachineComponentsViewModel).GetProperty(p).SetValue(machine, Dir(p == "ActivePath" ? "ActiveConfig" : p == "OEMPath" ? "OEMConfig" : "DefaultConfig"));
            typeof(MachineComponentsViewModel).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, machine);
        }
    }

    /// <summary>
    /// One ConfigTree serves all tests of this class, so each test puts back what it changes.
    /// </summary>
    public class MCodeConfigTests : IClassFixture<ConfigTree>
    {
        readonly ConfigTree tree;

        public MCodeConfigTests(ConfigTree tree)
        {
            this.tree = tree;
        }

        [Fact]
        public void SavingAUserMCodeWritesTheNcprogListDescriptionsAndBindingAndSeedsTheOemUserToc()
        {
            var manager = MCodeManager.Instance;
            // What the M-code editor's Save does (MCodeAdd.btn_Save_Click; the window is WPF) for "100".
            manager.CopyUserDefineToc();
            string lua = Path.Combine(manager.UsersDefineDestPath, "100.lua");
            manager.WriteFile(lua, "M100 = function()\r\n  Action(\"103\")\r\nend");
            manager.MCodeAdds.Add(new MCodeAddViewModel { MCodeName = "100", MCodeDescribe = "M100", MCodePath = lua, MCodeValue = "UsersMCode.M100" });
            manager.SaveMCodeFile();
            // Save is checked below to clear this flag again.
            MCodeViewModel.Instance.IsModified = true;
            MCodeViewModel.Instance.Save();

            Assert.Contains("table.insert(Tocs.User.Manifest, \"MCode.ncprog\")", File.ReadAllText(tree.Oem + "Tocs/User/User.toc"));
            string ncprog = File.ReadAllText(tree.Oem + "Tocs/User/MCode.ncprog");
            Assert.Contains("UsersMCode = {", ncprog);
            // The description follows "--" on its own line, and the script gets ";" after its last
            // end.
            Assert.Contains("--M100" + Environment.NewLine + "M100 = function()\r\n  Action(\"103\")\r\nend;", ncprog);
            // The fields in order are name, description, value and script path.
            Assert.Equal("100,M100,UsersMCode.M100," + lua, File.ReadAllLines(tree.Oem + "Tocs/User/MCode.list")[0]);
            Assert.Contains("<Action Path=\"UsersMCode.M100\" Desc=\"${LS:UsersMCode.M100,M100}\"/>", File.ReadAllText(tree.Default + "MFunctionDescriptions.xml"));
            // The user M-code replaces the old user binding; the machine's own lines stay.
            Assert.Equal(new[] { "-- bindings of this machine", "NC.M8 = PortOpen(\"Y.Coolant\")", "NC.M100 = UsersMCode.M100" },
                File.ReadAllLines(tree.Active + "MCodeBindings.ncprog").Where(l => l.Length > 0));
            // Key 3 is M3 from the DefaultConfig bindings.
            Assert.True(MCodeViewModel.Instance.DefaultAndOemConfigBindings.ContainsKey(3));
            Assert.False(MCodeViewModel.Instance.IsModified);

            // Restoring the factory settings removes the user M-code, its description, its binding and the OEM User Toc.
            MCodeViewModel.Instance.RecoverToFactorySetting();
            MCodeViewModel.Instance.Save();
            Assert.Empty(manager.MCodeAdds);
            Assert.False(Directory.Exists(tree.Oem + "Tocs/User"));
            Assert.DoesNotContain("UsersMCode.M100", File.ReadAllText(tree.Default + "MFunctionDescriptions.xml"));
            Assert.DoesNotContain("NC.M100", File.ReadAllText(tree.Active + "MCodeBindings.ncprog"));
        }

        [Fact]
        public void AUserMCodeKeepsItsScriptWordsAndReplacesOnlyItsOwnDescriptionLine()
        {
            var manager = MCodeManager.Instance;
            manager.CopyUserDefineToc();
            string descriptions = tree.Default + "MFunctionDescriptions.xml", shipped = File.ReadAllText(descriptions);
            // UsersMCode.M1010 starts with UsersMCode.M101, so matching by prefix would replace
            // the wrong line; the M1010 entry must survive unchanged.
            File.WriteAllText(descriptions, "<Functions>\r<Action Path=\"UsersMCode.M1010\" Desc=\"${LS:UsersMCode.M1010,Other}\"/>\r</Functions>");
            string lua = Path.Combine(manager.UsersDefineDestPath, "101.lua");
            // Both endTime and the inner function() end contain "end", and only the final end may
            // gain the ";".
            manager.WriteFile(lua, "M101 = function()\r\n  local endTime = 1\r\n  pcall(function() end)\r\nend");
            // The & must read back as & once the XML is loaded, so the attribute has to be written
            // escaped.
            manager.MCodeAdds.Add(new MCodeAddViewModel { MCodeName = "101", MCodeDescribe = "Clamp & lift", MCodePath = lua, MCodeValue = "UsersMCode.M101" });
            try
            {
                manager.SaveMCodeFile();

                Assert.Contains("  local endTime = 1\r\n  pcall(function() end)\r\nend;", File.ReadAllText(tree.Oem + "Tocs/User/MCode.ncprog"));
                Assert.Equal(new[] { "UsersMCode.M1010 ${LS:UsersMCode.M1010,Other}", "UsersMCode.M101 ${LS:UsersMCode.M101,Clamp & lift}" },
                    XElement.Load(descriptions).Elements("Action").Select(a => (string)a.Attribute("Path") + " " + (string)a.Attribute("Desc")));
            }
            finally
            {
                // The factory reset and Save remove the user M-code, and the shipped descriptions
                // are put back for the other tests.
                MCodeViewModel.Instance.RecoverToFactorySetting();
                MCodeViewModel.Instance.Save();
                File.WriteAllText(descriptions, shipped);
            }
        }

        [Fact]
        public void TheModVariablesOfUserModLoadAndSaveBack()
        {
            var manager = MCodeManager.Instance;
            manager.LoadMod();
            var mod = Assert.Single(manager.MCodeMods);
            Assert.Equal("D0", mod.Addressing);
            Assert.Equal(DataTypeFlag.Boolean, mod.DataType);
            Assert.Equal(ClassifyFlag.Control, mod.Classify);
            Assert.Equal(PermissionsFlag.Manufacturer, mod.Permissions);
            Assert.Equal("Clamp closed", mod.Describe);

            // SaveMod (it shows WPF boxes on invalid input) turns the rows into members; the view model writes them.
            var member = (ModMemberModel)manager.ModView.Mods[0].Children[0];
            member.Value = "True";
            member.Attrs.First(a => a.Key == "Unit").Value = "ms";
            manager.ModView.Save();
            var saved = XElement.Load(manager.ModView.FileName).Element("User").Element("Member");
            Assert.Equal("True", (string)saved.Attribute("Value"));
            Assert.Equal("ms", (string)saved.Element("Attrs").Element("Unit"));

            // The checks SaveMod rests on.
            Assert.True(member.ValueIsValid);
            member.Value = "maybe";
            Assert.False(member.ValueIsValid);
            Assert.Equal("NcConfig.ModEditor.MemberCheck.ValueInvalid maybe Boolean", member.ValueInvalidMessage);
            // The same name D0 under the same parent counts as a duplicate.
            var other = new ModMemberModel { Name = "D0", Parent = manager.ModView.Mods[0] };
            Assert.False(other.NameIsValid);
            // A name beginning with a digit, as in 1D, is rejected too.
            other.Name = "1D";
            Assert.False(other.NameIsValid);
            // A key containing a space is rejected.
            Assert.False(new AttrObj { Key = "a b" }.KeyIsValid);
        }

        [Fact]
        public void AVariableEditedOnTheFirstSaveReadsBackFromTheOemUserMod()
        {
            // What the editor's Save does first (MCodeAdd.btn_Save_Click) while the OEM has no User Toc yet: the bundled
            // User Toc is copied to OEM, then the variables are saved.
            var manager = MCodeManager.Instance;
            manager.LoadMod();
            manager.MCodeMods.Single().Describe = "Clamp edited";
            manager.CopyUserDefineToc();
            manager.SaveMod();
            manager.ModView.Save();
            try
            {
                // The next load reads the OEM copy; the bundled User.mod stays as shipped.
                var next = new MCodeManager();
                next.LoadMod();
                Assert.Equal("Clamp edited", next.MCodeMods.Single().Describe);
                Assert.DoesNotContain("Clamp edited", File.ReadAllText(tree.Tocs + "User/User.mod"));
            }
            finally
            {
                // Removes the OEM User Toc so other tests again start with only the bundled one.
                MCodeViewModel.Instance.RecoverToFactorySetting();
            }
        }

        [Fact]
        public void TheSyntaxCheckReportsZuaErrorsInTheBuildPad()
        {
            var manager = MCodeManager.Instance;
            // Both #User.D0 and a table mixing , and ; separators must parse; an empty pad means
            // no error.
            manager.ParseDocument("M100 = function()\r\n  if #User.D0 then Action(\"103\") end\r\n  local t = { 1, 2; x = 3 }\r\nend");
            Assert.Equal("", TaskService.BuildMessageViewCategory.Text);

            manager.ParseDocument("M100 = function()\r\n  if x then\r\nend");
            Assert.Contains("line 3", TaskService.BuildMessageViewCategory.Text);
        }
    }
}

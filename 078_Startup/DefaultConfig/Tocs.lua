-- The machine's components (NcConfig's components page edits the OEM copy and adds each before the last three entries,
-- one of each folder kind it writes; their names start with SpecialDir, which the readers pass over); none switched on.
local tocsDir = Phoenix.G.Setting.TocsDir
local binDir = Phoenix.G.Setting.BootDir
local oemDir = #Setting.OEMConfigDir
local defaultDir = #Setting.DefaultConfigDir

Tocs = { }
Tocs.__TocFiles = {
	{"SpecialDirBin", binDir};
	{"SpecialDirDefault", defaultDir .. "Tocs/" .. "SpecialDirDefault/"};
	{"SpecialDirOEM", oemDir .. "Tocs/" .. "SpecialDirOEM/"};
}

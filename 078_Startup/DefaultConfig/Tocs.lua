-- The machine's components (NcConfig's components page edits the OEM copy): { name, folder } each; none switched on.
local tocsDir = Phoenix.G.Setting.TocsDir
local binDir = Phoenix.G.Setting.BootDir
local oemDir = #Setting.OEMConfigDir
local defaultDir = #Setting.DefaultConfigDir

Tocs = { }
Tocs.__TocFiles = {
}

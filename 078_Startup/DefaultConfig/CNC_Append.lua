-- The OEM's additions to CNC.lua (an OEMConfig copy of this file takes its place); run before CNC.lua.
CNC_User = { }

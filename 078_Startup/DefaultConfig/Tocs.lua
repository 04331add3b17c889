-- The machine's components (NcConfig's components page edits the OEM copy): { name, folder } each; none switched on.
Tocs = { }
Tocs.__TocFiles = {
}

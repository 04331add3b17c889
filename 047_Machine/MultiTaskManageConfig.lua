-- The multi-task page's display settings in the machine program's Bin (beside DefaultConfig); NcConfig's
-- components save rewrites them for the double-area mode.
		WorkCoorColumnVisibility = "True";
		IsAreaNumberVisibility = "False";
		IsDoublePageEnabled = "False";

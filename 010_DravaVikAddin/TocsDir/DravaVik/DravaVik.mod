<?xml version="1.0" encoding="utf-8"?>
<!-- The DravaVik custom parameters: Mods/DravaVik/Member (Type, Name, Value; Attrs). None yet. -->
<Mods>
  <DravaVik />
</Mods>

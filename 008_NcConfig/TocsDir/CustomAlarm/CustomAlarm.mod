<?xml version="1.0" encoding="utf-8"?>
<!-- The custom alarms' texts: Alarm1..Alarm10 (Attrs/Desc, the page writes the port name there); the OEM copy (OEMConfig\Tocs\CustomAlarm) wins. -->
<Mods>
  <CustomAlm>
    <Member Name="Alarm1"><Attrs><Desc /></Attrs></Member>
    <Member Name="Alarm2"><Attrs><Desc /></Attrs></Member>
    <Member Name="Alarm3"><Attrs><Desc /></Attrs></Member>
    <Member Name="Alarm4"><Attrs><Desc /></Attrs></Member>
    <Member Name="Alarm5"><Attrs><Desc /></Attrs></Member>
    <Member Name="Alarm6"><Attrs><Desc /></Attrs></Member>
    <Member Name="Alarm7"><Attrs><Desc /></Attrs></Member>
    <Member Name="Alarm8"><Attrs><Desc /></Attrs></Member>
    <Member Name="Alarm9"><Attrs><Desc /></Attrs></Member>
    <Member Name="Alarm10"><Attrs><Desc /></Attrs></Member>
  </CustomAlm>
</Mods>

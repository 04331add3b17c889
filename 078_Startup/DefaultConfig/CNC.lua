-- The machine that NcStudio's default configuration describes: a three-axis router with a servo spindle.
-- CNC.Axes[i]: Name, Id (the axis number), Type (0 linear, 1 rotary, 2 spindle), AxisNameType (0 X, 1 Y, 2 Z,
-- 3 A ...; -1 none), IsAxisEnable, IsParallel, Channel (the channel of the axis, 0 when absent).
-- No servo axis and no double (slave) axis; the spindle S (axis 3) is a servo spindle.
CNC = {
    InitAxesCount = 3,
    AxesCount = 4,
    ActualAxesCount = 4,
    Axes = {
        [0] = { Name = "X", Id = 0, Type = 0, AxisNameType = 0, IsAxisEnable = true, IsParallel = false },
        [1] = { Name = "Y", Id = 1, Type = 0, AxisNameType = 1, IsAxisEnable = true, IsParallel = false },
        [2] = { Name = "Z", Id = 2, Type = 0, AxisNameType = 2, IsAxisEnable = true, IsParallel = false },
        [3] = { Name = "S", Id = 3, Type = 2, AxisNameType = -1, IsAxisEnable = true, IsParallel = false },
    },
    SlaveIndex = -1,
    ServoAxis = { IsEnableServo = false, ServoIndex = -1 },
    DblAxis = { IsEnableDbl = false, Master = 1 },
    ServoSpindle = { IsServoSpindle = true, Index = { 3 } },
}

-- The disc tool changer is driven through the motion device.
DiscalToolLibrary = { DeviceAdapterPath = "Phoenix.G.DeviceManager" }

-- Rigid tapping on channel 0: the spindle (channel axis 3) and the axis it feeds (Z, axis 2).
DrillTap = { Map = { [3] = 2 } }

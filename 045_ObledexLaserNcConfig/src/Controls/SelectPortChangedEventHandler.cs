namespace Obledex.Laser.NcConfig.Controls;

/// <summary>
/// 选择端口改变 事件
/// </summary>
public delegate void SelectPortChangedEventHandler(PortSelector sender, SelectPortChangedEventArgs e);

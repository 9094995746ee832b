/// <summary>
/// Lists six rotation modes, from Blip through Custom, as plain enum values.
/// </summary>
public enum RotationMode {Blip, View, Target, Billboard, BillboardWithOffset, Custom}

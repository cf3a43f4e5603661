/// <summary>
/// Values for a banner's gravity field; the main menu's banner uses bottom.
/// </summary>
public enum BannerGravity { top, bottom };

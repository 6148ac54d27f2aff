/// <summary>
/// Value type holding six strings for one device; even the size is kept as text.
/// </summary>
public struct DeviceInfo
{
    public string DriveLetter;
    public string PhysicalDrive;
    public string DriveName;
    public string Version;
    public string Model;
    public string Size;
}

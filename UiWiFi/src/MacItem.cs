namespace UiWiFi
{
    /// <summary>
    /// One row in a list of device MAC addresses.
    /// </summary>
    public class MacItem
    {
        public string MacAddr { get; set; }
    }
}
